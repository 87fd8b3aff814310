/*
 * Classifies a diagnostic symbol item as a request, positive response or negative response.
 */
namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    enum SymbolItemPrimitiveType
    {
        /// <summary>
        /// With Unknown at -1, Request becomes 0 and so is the enum's default value.
        /// </summary>
        Unknown = -1,
        Request,
        PositiveResponse,
        NegativeResponse,
    }
}
