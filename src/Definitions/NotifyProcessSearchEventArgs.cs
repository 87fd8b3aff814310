namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Argument class for the event handling for the next/previous search
    /// </summary>
    internal class NotifyProcessSearchEventArgs : EventArgs
    {
        /// <summary>
        /// ctor
        /// </summary>
        public NotifyProcessSearchEventArgs(bool previous)
        {
            // Only stores the direction flag for the search request.
            this.Previous = previous;
        }

        /// <summary>
        /// Indicates if the search is carried out toward the top or from the top to one message
        /// </summary>
        public bool Previous { get; private set; }
    }
}
