using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vector.Common.Forms;

namespace Vector.CANalyzer.DiagnosticParameterWindow.Configuration
{
    /// <summary>
    /// General configuration page of the diagnostic parameter window.
    /// </summary>
    internal class GeneralConfigPage : ConfigurationPageView, IConfigurationPageController, IConfigPage
    {
        #region private components
        private IContainer components;
        private Vector.Common.Forms.TitledGroup mGroupAutoRead;
        private NumericUpDown mNumericRequestErrorLimit;
        private Label mRequestErrorLimitPre;
        private Label mRequestErrorLimitPost;
        #endregion

        /// <summary>
        /// Gets the configdialog this page belongs too.
        /// </summary>
        private DiagParamWindowConfigDialog ConfigDialog { get; set; }

        /// <summary>
        /// Construcor for GeneralConfigPage.
        /// </summary>
        /// <param name="configDialog">Config dialog class</param>
        public GeneralConfigPage(DiagParamWindowConfigDialog configDialog)
        {
            InitializeComponent();
            ConfigDialog = configDialog;
            // Cleared before InitPage so the initial load of the stored value is not counted as a
            // user change.
            DataChanged = false;

            // InitPage sets the value before hooking ValueChanged; reversing that order would mark
            // the page changed on open.
            InitPage();

            Disposed += new EventHandler(GeneralConfigPage_Disposed);
        }

        private void GeneralConfigPage_Disposed(object sender, EventArgs e)
        {
            Disposed -= new EventHandler(GeneralConfigPage_Disposed);

            // Matches the subscription made in InitPage.
            mNumericRequestErrorLimit.ValueChanged -= new EventHandler(Control_ValueChanged);
        }

        #region IConfigurationPageController Members
        /// <summary>
        /// Rolls back any uncommited updates to the page.
        /// Called when the user changes his decision to close the configuration
        /// dialog, or if someone else has cancelled closing the dialog.
        /// </summary>
        public void CancelPageData()
        {
        }

        /// <summary>
        /// Gets the configuration page view control.
        /// </summary>
        /// <value>The configuration page.</value>
        public Control ConfigurationPageView
        {
            get { return this; }
        }

        /// <summary>
        /// The Id of the Helptopic.
        /// </summary>
        public uint HelpID
        {
            get { return 351; }
        }

        /// <summary>
        /// Notification function to signal the configurationPageController that the containing dialog
        /// has been closed.
        /// </summary>
        public void OnViewClosed()
        {
        }

        /// <summary>
        /// Called when the containing dialog gets closed.
        /// </summary>
        /// <param name="closingReason">the result of the ShowDialog() method.</param>
        /// <returns>True if page does not permit this view controller should be closed,
        /// false if the configuration controller may be closed.</returns>
        public bool OnViewClosing(DialogResult closingReason)
        {
            // Always permits closing; the page has no validation that could block the dialog.
            return true;
        }

        /// <summary>
        /// Notification function to signal the configurationPageController that the containing dialog
        /// has been opened.
        /// </summary>
        public void OnViewOpened()
        {
        }

        /// <summary>
        /// Notification function to signal the configurationPageController that the containing dialog
        /// is going to be opened.
        /// </summary>
        public void OnViewOpening()
        {
        }

        /// <summary>
        /// The unique identifier of this controller. This Id must not be used by any other controller of
        /// the configuration dialog.
        /// </summary>
        public uint PageID
        {
            // The page ID is derived from PageType, so two pages of the same type would collide on
            // the required unique ID.
            get { return (uint)PageType; }
        }

        /// <summary>
        /// Commits pending updates to the measurement setup.
        /// </summary>
        /// <returns>True if data was changed, false otherwise.</returns>
        public bool SavePageData()
        {
            if (DataChanged)
            {
                // Written back only when the user touched the spin box; untouched pages leave the
                // stored value as is. The control's 1 to 2147483647 range keeps the conversion
                // within uint.
                ConfigDialog.ConfigurationData.RequestErrorLimit = Convert.ToUInt32(mNumericRequestErrorLimit.Value);
            }

            // Returns the flag whether or not a write happened, so callers learn if anything
            // changed.
            return DataChanged;
        }

        /// <summary>
        /// True if data on this page was changed.
        /// </summary>
        public bool DataChanged { get; private set; }
        #endregion

        #region IConfigLabPage implementation
        /// <summary>
        /// PageType of this config page.
        /// </summary>
        public ConfigPageType PageType
        {
            get
            {
                return ConfigPageType.General;
            }
        }

        /// <summary>
        /// True if page is disabled.
        /// </summary>
        public bool IsDisabled { get; private set; }

        /// <summary>
        /// Disable the page.
        /// </summary>
        public void DisablePage()
        {
            IsDisabled = true;
            // Disables the spin box inside the titled group while its labels remain enabled;
            // IsDisabled is set first so it reflects the state even mid-way.
            ConfigPageHelper.EnableControls(this, false); //disable all controls on this page except labels.
        }
        #endregion

        #region modify event handlers
        private void InitPage()
        {
            // A stored value outside 1 to 2147483647, such as 0, is shown at the nearest end of the
            // spin box's range.
            mNumericRequestErrorLimit.Value = Math.Max(mNumericRequestErrorLimit.Minimum, Math.Min(mNumericRequestErrorLimit.Maximum, ConfigDialog.ConfigurationData.RequestErrorLimit));

            mNumericRequestErrorLimit.ValueChanged += new EventHandler(Control_ValueChanged);
        }

        private void Control_ValueChanged(object sender, EventArgs e)
        {
            // Set on any change, including changing and reverting to the original value, so a save
            // may rewrite an equal value.
            DataChanged = true;
        }
        #endregion
        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        /// <param name="disposing"><see cref="true"/> to release both managed and unmanaged resources;
        /// <see cref="false"/> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region component designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralConfigPage));
            this.mGroupAutoRead = new Vector.Common.Forms.TitledGroup();
            this.mRequestErrorLimitPost = new System.Windows.Forms.Label();
            this.mNumericRequestErrorLimit = new System.Windows.Forms.NumericUpDown();
            this.mRequestErrorLimitPre = new System.Windows.Forms.Label();
            this.mGroupAutoRead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mNumericRequestErrorLimit)).BeginInit();
            this.SuspendLayout();
            //
            // mGroupAutoRead
            //
            resources.ApplyResources(this.mGroupAutoRead, "mGroupAutoRead");
            this.mGroupAutoRead.AllowDrop = true;
            this.mGroupAutoRead.AutoSizeGroup = true;
            this.mGroupAutoRead.BackColor = System.Drawing.SystemColors.Window;
            this.mGroupAutoRead.Controls.Add(this.mRequestErrorLimitPost);
            this.mGroupAutoRead.Controls.Add(this.mNumericRequestErrorLimit);
            this.mGroupAutoRead.Controls.Add(this.mRequestErrorLimitPre);
            this.mGroupAutoRead.Image = null;
            this.mGroupAutoRead.Name = "mGroupAutoRead";
            //
            // mRequestErrorLimitPost
            //
            resources.ApplyResources(this.mRequestErrorLimitPost, "mRequestErrorLimitPost");
            this.mRequestErrorLimitPost.Name = "mRequestErrorLimitPost";
            //
            // mNumericRequestErrorLimit
            //
            resources.ApplyResources(this.mNumericRequestErrorLimit, "mNumericRequestErrorLimit");
            this.mNumericRequestErrorLimit.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.mNumericRequestErrorLimit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.mNumericRequestErrorLimit.Name = "mNumericRequestErrorLimit";
            this.mNumericRequestErrorLimit.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            //
            // mRequestErrorLimitPre
            //
            resources.ApplyResources(this.mRequestErrorLimitPre, "mRequestErrorLimitPre");
            this.mRequestErrorLimitPre.Name = "mRequestErrorLimitPre";
            //
            // GeneralConfigPage
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mGroupAutoRead);
            this.Name = "GeneralConfigPage";
            this.mGroupAutoRead.ResumeLayout(false);
            this.mGroupAutoRead.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mNumericRequestErrorLimit)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
