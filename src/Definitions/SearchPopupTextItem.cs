namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    /// <summary>
    /// a simple text item
    /// </summary>
    internal class SearchPopupTextItem : SearchPopupItem
    {
        /// <summary>
        /// The standard ctor
        /// </summary>
        /// <param name="text">text</param>
        public SearchPopupTextItem(string text)
            : base(text)
        {
        }
    }
}
