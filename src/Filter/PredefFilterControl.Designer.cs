namespace Vector.CANalyzer.DiagnosticParameterWindow.Filter
{
    partial class PredefFilterControl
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
            this.mFilterVisibleCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // mFilterVisibleCheckBox
            // 
            this.mFilterVisibleCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFilterVisibleCheckBox.AutoEllipsis = true;
            this.mFilterVisibleCheckBox.Location = new System.Drawing.Point(5, 3);
            this.mFilterVisibleCheckBox.Name = "mFilterVisibleCheckBox";
            this.mFilterVisibleCheckBox.Size = new System.Drawing.Size(207, 17);
            this.mFilterVisibleCheckBox.TabIndex = 1;
            this.mFilterVisibleCheckBox.Text = "FilterName";
            this.mFilterVisibleCheckBox.UseVisualStyleBackColor = true;
            // 
            // PredefFilterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.mFilterVisibleCheckBox);
            this.DoubleBuffered = true;
            this.Name = "PredefFilterControl";
            this.Size = new System.Drawing.Size(215, 20);
            this.ResumeLayout(false);

        }
        private System.Windows.Forms.CheckBox mFilterVisibleCheckBox;
    }
}
