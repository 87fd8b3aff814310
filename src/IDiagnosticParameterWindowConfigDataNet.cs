/*
 * Carries one configuration value, a request error limit, passed through Get- and
 * SetConfigurationData.
 */
namespace Vector.CANalyzer.DiagnosticParameterWindow
{
    public interface IDiagnosticParameterWindowConfigDataNet
    {
        uint RequestErrorLimit { get; set; }
    }
}
