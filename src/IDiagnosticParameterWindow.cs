/*
 * Declares what the window offers its host: taking a callbacks object, reacting to description and
 * tester-present changes, registering items, and two display-format flags.
 */
using System.Collections.Generic;

namespace Vector.CANalyzer.DiagnosticParameterWindow
{
    public interface IDiagnosticParameterWindow
    {
        IDiagnosticParameterWindowCallbacks DiagnosticParameterWindowCallbacks { set; }
        void OnDiagDescriptionsChangedNative();
        void OnSendingTesterPresentForEcuChangedNative(string ecuQualifier, bool active);
        List<IDiagnosticParameterWindowItemCallbacksNet> AddDiagnosticParameterWindowItemManaged(List<IDiagnosticParameterWindowItemNet> items);
        bool DisplayFormatDecimal { get; set; }
        bool DisplayFormatSymbols{ get; set; }
    }
}
