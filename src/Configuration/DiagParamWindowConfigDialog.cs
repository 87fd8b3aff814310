/*
 * Builds the configuration dialog of the diagnostic parameter window on top of
 * ConfigurationDialogBaseForm, keeping the window and its configuration data for the pages to read
 * and write. The InitializeConfigurationPages override creates one GeneralConfigPage, binds it to
 * the mBtnGeneral navigation button and disables it if a measurement is running. A tooltip style
 * handler on that button is attached in the constructor and detached when the dialog raises
 * Disposed. Help requests pass 351 to the window's application.
 */
using DevComponents.DotNetBar;
using System;
using System.Windows.Forms;
using Vector.Common.Forms;

namespace Vector.CANalyzer.DiagnosticParameterWindow.Configuration
{
    /// <summary>
    /// Configuration dialog of the <i><b>Diagnose-Parameterfenster</b></i>.
    /// </summary>
    /// <seealso cref="Configuration.DiagnosticParameterWindowConfigurationData"/>
    internal class DiagParamWindowConfigDialog : ConfigurationDialogBaseForm
    {
        #region private components
        private System.ComponentModel.IContainer components;
        private ButtonItem mBtnGeneral;
        #endregion

        /// <summary>
        /// Gets the corresponding DiagnosticParameterWindow object.
        /// </summary>
        /// <value>The DiagnosticParameterWindow object to which this instance belongs.</value>
        public DiagnosticParameterWindow DiagnosticParameterWindow { get; private set; }

        /// <summary>
        /// Configuration data.
        /// </summary>
        public DiagnosticParameterWindowConfigurationData ConfigurationData { get; private set; }

        #region constructor
        /// <summary>
        /// Null until InitializeConfigurationPages assigns it.
        /// </summary>
        private GeneralConfigPage GeneralConfigPage { get; set; }

        public DiagParamWindowConfigDialog(DiagnosticParameterWindow paramWindow, DiagnosticParameterWindowConfigurationData configData)
        {
            // Must run first: mBtnGeneral is created here, so subscribing to its event before this
            // call would throw a NullReferenceException.
            InitializeComponent();
            DiagnosticParameterWindow = paramWindow;
            ConfigurationData = configData;
            // Size now holds the resource-applied design size, so the user cannot shrink the
            // dialog below its designed layout.
            MinimumSize = this.Size;

            mBtnGeneral.ToolTipVisibleChanged += new EventHandler(Button_ToolTipVisibleChanged);
            Disposed += new EventHandler(DiagParamWindowConfigDialog_Disposed);
        }

        private void DiagParamWindowConfigDialog_Disposed(object sender, EventArgs e)
        {
            // Removing a freshly created delegate works because delegate removal matches by target
            // and method.
            Disposed -= new EventHandler(DiagParamWindowConfigDialog_Disposed);

            mBtnGeneral.ToolTipVisibleChanged -= new EventHandler(Button_ToolTipVisibleChanged);

        }

        // this event is needed to change the tooltip style
        private void Button_ToolTipVisibleChanged(object sender, EventArgs e)
        {
            // Acts only once the tooltip control exists and is visible, so the style is set on the
            // shown tooltip.
            if (sender is ButtonItem && (sender as ButtonItem).ToolTipControl != null && (sender as ButtonItem).ToolTipControl.Visible)
            {
                ((sender as ButtonItem)).ToolTipControl.Style = eDotNetBarStyle.StyleManagerControlled;
            }
        }
        #endregion

        /// <summary>
        /// Adds the necessary config pages to the view
        /// </summary>
        protected override void InitializeConfigurationPages()
        {
            // The page's constructor reads ConfigurationData.RequestErrorLimit through this
            // dialog, so ConfigurationData must already be set when this runs.
            GeneralConfigPage = new GeneralConfigPage(this);
            AddConfigurationPage(mBtnGeneral, GeneralConfigPage);

            // Checked once while pages are built; a measurement that starts later leaves the page
            // enabled.
            if (DiagnosticParameterWindow.Application.IsMeasurementRunning)
            {
                DisablePage(GeneralConfigPage, mBtnGeneral);
            }
        }

        /// <summary>
        /// Disables a ConfigPage.
        /// </summary>
        /// <param name="page">The page that should be disabled.</param>
        /// <param name="button">The associated ButtonItem to the given IConfigPage.</param>
        private void DisablePage(IConfigPage page, ButtonItem button)
        {
            // For GeneralConfigPage this sets IsDisabled and turns off its grouped input controls
            // through ConfigPageHelper, leaving labels enabled.
            page.DisablePage();
        }

        /// <summary>
        /// Activates the help for the relevant dialogue in the event of a context
        /// sensitive help call or pressing the help button
        /// </summary>
        protected override void ShowHelp()
        {
            //start online help
            DiagnosticParameterWindow.Application.ShowHelp(351);
        }

        #region dispose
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
            // Called for both disposing values so the base form releases its own resources.
            base.Dispose(disposing);
        }
        #endregion

        #region component designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagParamWindowConfigDialog));
            this.mBtnGeneral = new DevComponents.DotNetBar.ButtonItem();
            this.mNavigationPanel.SuspendLayout();
            this.mNavigationArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHelp
            // 
            resources.ApplyResources(this.mHelp, "mHelp");
            // 
            // mCancel
            // 
            resources.ApplyResources(this.mCancel, "mCancel");
            // 
            // mOK
            // 
            resources.ApplyResources(this.mOK, "mOK");
            // 
            // mNavigationPanel
            // 
            resources.ApplyResources(this.mNavigationPanel, "mNavigationPanel");
            // 
            // mButtonsPanel
            // 
            this.mButtonsPanel.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.mButtonsPanel.BackgroundStyle.BorderColor = System.Drawing.SystemColors.Window;
            this.mButtonsPanel.BackgroundStyle.Class = "ItemPanel";
            this.mButtonsPanel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.mButtonsPanel.ColorScheme.ItemCheckedBackground = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(203)))), ((int)(((byte)(255)))));
            this.mButtonsPanel.ColorScheme.ItemCheckedBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(203)))), ((int)(((byte)(255)))));
            this.mButtonsPanel.ColorScheme.ItemCheckedBorder = System.Drawing.SystemColors.Highlight;
            this.mButtonsPanel.ColorScheme.ItemCheckedText = System.Drawing.SystemColors.HighlightText;
            this.mButtonsPanel.ColorScheme.ItemHotBackground = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(225)))), ((int)(((byte)(255)))));
            this.mButtonsPanel.ColorScheme.ItemHotBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(225)))), ((int)(((byte)(255)))));
            this.mButtonsPanel.ColorScheme.ItemHotBorder = System.Drawing.SystemColors.Highlight;
            this.mButtonsPanel.ColorScheme.ItemPressedBackground = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(203)))), ((int)(((byte)(255)))));
            this.mButtonsPanel.ColorScheme.ItemPressedBackground2 = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(203)))), ((int)(((byte)(255)))));
            this.mButtonsPanel.ColorScheme.ItemPressedBorder = System.Drawing.SystemColors.Highlight;
            this.mButtonsPanel.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.mBtnGeneral});
            resources.ApplyResources(this.mButtonsPanel, "mButtonsPanel");
            // 
            // mConfigurationPagePanel
            // 
            resources.ApplyResources(this.mConfigurationPagePanel, "mConfigurationPagePanel");
            // 
            // mNavigationArea
            // 
            resources.ApplyResources(this.mNavigationArea, "mNavigationArea");
            // 
            // mShowMoreButton
            // 
            resources.ApplyResources(this.mShowMoreButton, "mShowMoreButton");
            // 
            // mBtnGeneral
            // 
            this.mBtnGeneral.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.mBtnGeneral.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mBtnGeneral.ImagePaddingVertical = 5;
            this.mBtnGeneral.Name = "mBtnGeneral";
            resources.ApplyResources(this.mBtnGeneral, "mBtnGeneral");
            // 
            // DiagParamWindowConfigDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DiagParamWindowConfigDialog";
            this.Controls.SetChildIndex(this.mHelp, 0);
            this.Controls.SetChildIndex(this.mCancel, 0);
            this.Controls.SetChildIndex(this.mOK, 0);
            this.Controls.SetChildIndex(this.mNavigationArea, 0);
            this.Controls.SetChildIndex(this.mConfigurationPagePanel, 0);
            this.mNavigationPanel.ResumeLayout(false);
            this.mNavigationPanel.PerformLayout();
            this.mNavigationArea.ResumeLayout(false);
            this.mNavigationArea.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
