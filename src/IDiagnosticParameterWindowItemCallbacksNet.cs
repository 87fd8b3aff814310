/*
 * Declares two parameterless notifications an item receives: a value update and a request status
 * change.
 */
namespace Vector.CANalyzer.DiagnosticParameterWindow
{
    public interface IDiagnosticParameterWindowItemCallbacksNet
    {
        void UpdateValue();
        void RequestStatusChanged();
    }
}
