using System;
using Vector.CANalyzer.DiagnosticParameterWindow.Definitions;

namespace Vector.CANalyzer.DiagnosticParameterWindow
{
    /// <summary>
    /// Exposes members which are necessary for the internal exchange of data between our Windows.Forms.UserControl and the GCF Device Explorer.
    /// </summary>
    public interface IDiagnosticParameterWindowItemNet : System.IDisposable
    {
        /// <summary>
        /// Query the identity of this sub window.
        /// </summary>
        /// <returns>The identity of this sub window.</returns>
        UInt32 GetIdentity();

        /// <summary>
        /// Query the parameter of this sub window.
        /// </summary>
        /// <returns>The parameter of this sub window.</returns>
        IConfiguredValueObject GetParameter();

        /// <summary>
        /// Write the parameter of this sub window.
        /// </summary>
        /// <param name="parameter">New value for the parameter.</param>
        void SetParameter(IConfiguredValueObject parameter);

        /// <summary>
        /// Query whether or not the auto read feature is enabled for this sub window.
        /// </summary>
        /// <returns>The setting of the auto read feature for this sub window.</returns>
        bool GetAutoRead();

        /// <summary>
        /// Enable or disable the auto read feature for this sub window.
        /// </summary>
        /// <param name="autoRead">New setting for the auto read feature.</param>
        void SetAutoRead(bool autoRead);

        /// <summary>
        /// Query the cycle time of this sub window.
        /// </summary>
        /// <returns>The cycle time of this sub window.</returns>
        string GetCycleTime();

        /// <summary>
        /// Write the cycle time of this sub window.
        /// </summary>
        /// <param name="cycleTime">New value for the cycle time.</param>
        void SetCycleTime(string cycleTime);

        /// <summary>
        /// Query the user readable extracted or converted value of this sub window.
        /// </summary>
        /// <returns>The value of this sub window.</returns>
        string GetValue();

        /// <summary>
        /// Query the raw value of this sub window.
        /// </summary>
        /// <returns>The raw value of this sub window.</returns>
        string GetRawValue();

        /// <summary>
        /// Query the setting of this sub window whether or not
        /// the auto read feature was deactivated due to negative responses.
        /// </summary>
        /// <returns>The setting of this sub window whether or not
        /// the auto read feature was deactivated due to negative responses.</returns>
        bool GetAutoReadDeactivated();

        /// <summary>
        /// Query the number of discarded diagnostic requests.
        /// </summary>
        /// <returns>The number of discarded diagnostic requests.</returns>
        int GetDiscardedCounter();

        /// <summary>
        /// Query the number of requests that caused a transmit error.
        /// </summary>
        /// <returns>The number of requests that caused a transmit error.</returns>
        int GetTransmitErrorCounter();

        /// <summary>
        /// Query the number of requests that caused a receive error (i.e. time out).
        /// </summary>
        /// <returns>The number of requests that caused a receive error (i.e. time out).</returns>
        int GetReceiveErrorCounter();

        /// <summary>
        /// Query the number of responses that are actually negative responses.
        /// </summary>
        /// <returns>The number of responses that are actually negative responses.</returns>
        int GetNegativeResponseCounter();

        /// <summary>
        /// Query whether or not the sub window addresses a functional group request.
        /// </summary>
        /// <returns><c>true</c> if the sub window addresses a functional group request, <c>false</c> otherwise.</returns>
        bool IsFunctionalGroupRequest();

        /// <summary>
        /// Notifies us that something has changed.
        /// </summary>
        void OnDataChanged();

        /// <summary>
        /// Instructs the window to send a single request. This method does not care about the auto read feature!
        /// </summary>
        void SendSingleRequest();
    }
}
