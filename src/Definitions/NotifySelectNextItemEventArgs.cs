namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Argument class for selections of the next item
    /// </summary>
    internal class NotifySelectNextItemEventArgs : EventArgs
    {
        /// <summary>
        /// Event handling class for changes in the popup item collection
        /// </summary>
        public NotifySelectNextItemEventArgs(ArrowDirection direction)
        {
            // Only Up and Down are given a meaning, as described on the property below.
            this.Direction = direction;
        }

        /// <summary>
        /// Gets the direction of the next item: Up = previous or Down = next
        /// </summary>
        public ArrowDirection Direction { get; private set; }
    }
}
