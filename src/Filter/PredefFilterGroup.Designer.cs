namespace Vector.CANalyzer.DiagnosticParameterWindow.Filter
{
    partial class PredefFilterGroup
    {

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mExpandablePanelIntern = new ScalableExpandablePanel();
            this.mcbTesterPresent = new DevExpress.XtraEditors.CheckButton();
            this.mChkbActive = new System.Windows.Forms.CheckBox();
            this.mExpandablePanelIntern.SuspendLayout();
            this.SuspendLayout();
            // 
            // mExpandablePanelIntern
            // 
            this.mExpandablePanelIntern.AnimationTime = 0;
            this.mExpandablePanelIntern.CanvasColor = System.Drawing.SystemColors.Control;
            this.mExpandablePanelIntern.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.mExpandablePanelIntern.Controls.Add(this.mcbTesterPresent);
            this.mExpandablePanelIntern.Controls.Add(this.mChkbActive);
            this.mExpandablePanelIntern.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mExpandablePanelIntern.Location = new System.Drawing.Point(0, 0);
            this.mExpandablePanelIntern.Name = "mExpandablePanelIntern";
            this.mExpandablePanelIntern.Size = new System.Drawing.Size(186, 111);
            this.mExpandablePanelIntern.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.mExpandablePanelIntern.Style.BackColor1.Color = System.Drawing.SystemColors.Window;
            this.mExpandablePanelIntern.Style.BackColor2.Color = System.Drawing.SystemColors.Window;
            this.mExpandablePanelIntern.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.mExpandablePanelIntern.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.mExpandablePanelIntern.Style.GradientAngle = 90;
            this.mExpandablePanelIntern.TabIndex = 0;
            this.mExpandablePanelIntern.TitleStyle.BackColor1.Color = System.Drawing.SystemColors.ControlLightLight;
            this.mExpandablePanelIntern.TitleStyle.BackColor2.Color = System.Drawing.SystemColors.ControlLight;
            this.mExpandablePanelIntern.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.mExpandablePanelIntern.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.mExpandablePanelIntern.TitleStyle.ForeColor.Color = System.Drawing.SystemColors.ControlText;
            this.mExpandablePanelIntern.TitleStyle.GradientAngle = 90;
            this.mExpandablePanelIntern.TitleStyle.MarginLeft = 23;
            this.mExpandablePanelIntern.TitleStyle.MarginRight = 23;
            this.mExpandablePanelIntern.TitleText = "Title Bar";
            this.mExpandablePanelIntern.ExpandedChanged += new DevComponents.DotNetBar.ExpandChangeEventHandler(this.mExpandablePanelIntern_ExpandedChanged);
            this.mExpandablePanelIntern.SizeChanged += new System.EventHandler(this.mExpandablePanelIntern_SizeChanged);
            // 
            // mcbTesterPresent
            // 
            this.mcbTesterPresent.AllowFocus = false;
            this.mcbTesterPresent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mcbTesterPresent.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            this.mcbTesterPresent.Enabled = false;
            this.mcbTesterPresent.ImageOptions.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.TesterPresentOn;
            this.mcbTesterPresent.Location = new System.Drawing.Point(137, 3);
            this.mcbTesterPresent.Name = "mcbTesterPresent";
            this.mcbTesterPresent.Size = new System.Drawing.Size(24, 20);
            this.mcbTesterPresent.TabIndex = 2;
            this.mcbTesterPresent.CheckedChanged += new System.EventHandler(this.mcbTesterPresent_CheckedChanged);
            // 
            // mChkbActive
            // 
            this.mChkbActive.AutoSize = true;
            this.mChkbActive.Checked = true;
            this.mChkbActive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mChkbActive.Location = new System.Drawing.Point(3, 7);
            this.mChkbActive.Name = "mChkbActive";
            this.mChkbActive.Size = new System.Drawing.Size(15, 14);
            this.mChkbActive.TabIndex = 1;
            this.mChkbActive.UseVisualStyleBackColor = true;
            // 
            // PredefFilterGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mExpandablePanelIntern);
            this.DoubleBuffered = true;
            this.Name = "PredefFilterGroup";
            this.Size = new System.Drawing.Size(186, 111);
            this.mExpandablePanelIntern.ResumeLayout(false);
            this.mExpandablePanelIntern.PerformLayout();
            this.ResumeLayout(false);

        }
        private ScalableExpandablePanel mExpandablePanelIntern;
        private System.Windows.Forms.CheckBox mChkbActive;
        private DevExpress.XtraEditors.CheckButton mcbTesterPresent;
    }
}
