namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    using System;

    /// <summary>
    /// Event handling class for changes in the popup item collection
    /// </summary>
    internal class PopupItemEventArgs : EventArgs
    {
        /// <summary>
        /// Event handling class for changes in the popup item collection
        /// </summary>
        public PopupItemEventArgs(SearchPopupItem item)
        {
            // Carries the item that was added or removed in the collection events.
            this.Item = item;
        }

        /// <summary>
        /// Gets the added/removed item
        /// </summary>
        public SearchPopupItem Item { get; private set; }
    }
}
