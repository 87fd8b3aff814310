/*
 * Holds the request error limit that the general configuration page loads and writes back on save.
 */
namespace Vector.CANalyzer.DiagnosticParameterWindow.Configuration
{
    internal class DiagnosticParameterWindowConfigurationData : IDiagnosticParameterWindowConfigDataNet
    {
        public DiagnosticParameterWindowConfigurationData()
        {
        }

        public uint RequestErrorLimit
        {
            get;
            set;
        }
    }
}
