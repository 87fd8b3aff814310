namespace Vector.CANalyzer.DiagnosticParameterWindow.Controls
{
    using System;
    using System.Windows.Forms;
    using Vector.CANalyzer.DiagnosticParameterWindow.Definitions;

    /// <summary>
    /// ToolStrip wrapper class for the search popup control
    /// </summary>
    internal class ToolStripSearchControlHost : ToolStripControlHost
    {
        /// <summary>
        /// Gets the combobox control
        /// </summary>
        public SearchPopupCtrl ComboBoxCtrl { get; private set; }

        /// <summary>
        /// Standard ctor
        /// </summary>
        public ToolStripSearchControlHost()
            : base(new SearchPopupCtrl())
        {
            // The control is created in the base constructor call, so it is read back from Control
            // here.
            this.ComboBoxCtrl = this.Control as SearchPopupCtrl;

            this.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this.ComboBoxCtrl.AutoSize = false;
            // AutoSize is turned off so that Dock fill can size the control to the host.
            this.ComboBoxCtrl.Dock = System.Windows.Forms.DockStyle.Fill;

            // register Disposed event
            this.Disposed += new EventHandler(this.ToolStripSearchControlHost_Disposed);

            // register GUI events
            this.ComboBoxCtrl.NotifySelectNextItem += this.ComboBoxCtrl_NotifySelectNextItem;
        }

        /// <summary>
        /// Occurs when the ToolStripSearchControlHost is disposed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void ToolStripSearchControlHost_Disposed(object sender, EventArgs e)
        {
            // Unhooks both handlers so the hosted control does not keep a reference to this host
            // after disposal.
            this.Disposed -= new EventHandler(this.ToolStripSearchControlHost_Disposed);
            this.ComboBoxCtrl.NotifySelectNextItem -= this.ComboBoxCtrl_NotifySelectNextItem;
        }

        /// <summary>
        /// Notification that the next item has to be selected
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">NotifySelectNextItemEventArgs</param>
        private void ComboBoxCtrl_NotifySelectNextItem(object sender, NotifySelectNextItemEventArgs e)
        {
            // move the selection to the next valid tool strip item...
            ToolStripItem nextItem = this.GetCurrentParent().GetNextItem(this, e.Direction);

            // GetNextItem returns null when there is no item in that direction, and then the focus
            // stays here.
            if (nextItem != null)
            {
                // The parent tool strip is selected first so that it takes focus before the item
                // is selected.
                this.GetCurrentParent().Select();

                nextItem.Select();
            }
        }
    }
}
