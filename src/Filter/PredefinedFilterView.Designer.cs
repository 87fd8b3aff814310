using Vector.CANalyzer.DiagnosticParameterWindow.Properties;

namespace Vector.CANalyzer.DiagnosticParameterWindow.Filter
{
    partial class PredefinedFilterView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PredefinedFilterView));
            this.mPredefFilterPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // mPredefFilterPanel
            // 
            resources.ApplyResources(this.mPredefFilterPanel, "mPredefFilterPanel");
            this.mPredefFilterPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mPredefFilterPanel.Name = "mPredefFilterPanel";
            // 
            // PredefinedFilterView
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.mPredefFilterPanel);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.MinimumSize = new System.Drawing.Size(98, 0);
            this.Name = "PredefinedFilterView";
            this.Resize += new System.EventHandler(this.FilterView_Resize);
            this.ResumeLayout(false);

        }
        
        #endregion
        private System.Windows.Forms.Panel mPredefFilterPanel;
    }
}
