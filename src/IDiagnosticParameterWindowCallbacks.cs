/*
 * Declares the services the window calls back into: marking dirty, adding, removing and reordering
 * items by numeric identity, per-ECU tester present, overload and measurement reset, and
 * configuration exchange.
 */
using System;
using System.Collections.Generic;

namespace Vector.CANalyzer.DiagnosticParameterWindow
{
    public interface IDiagnosticParameterWindowCallbacks : IDisposable
    {
        void SetGlobalDirtyFlag();
        IDiagnosticParameterWindowItemNet AddDiagnosticParameterWindowItemNative(int targetIndex, IDiagnosticParameterWindowItemCallbacksNet callbacks);
        void RemoveDiagnosticParameterWindowItems(List<uint> identities);
        void OpenGlobalDisplayOptions();
        void UpdateDiagnosticParameterWindowItemOrder(List<uint> orderList);
        void SetSendingTesterPresentForEcu(string ecuQualifier, bool active);
        /// <summary>
        /// Keyed by ECU qualifier, the same string the filter view uses as a filter group name.
        /// </summary>
        bool IsSendingTesterPresentActive(string ecuQualifier);
        void SetOverloadChanged(bool overload);
        void ResetMeasurementData();
        void GetConfigurationData(IDiagnosticParameterWindowConfigDataNet configData);
        void SetConfigurationData(IDiagnosticParameterWindowConfigDataNet configData);
    }
}
