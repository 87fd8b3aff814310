/*
 * Shows one filter as a checkbox whose tick and font (italic when inactive) follow the Active flag
 * of the PredefFilterData it is given. UpdateFilterData must supply that data before Active or
 * FilterName is read. FilterGroup must be set before the user can toggle, since a click writes the
 * new state into the data and then calls the group's FilterChanged. Changes made in code pass
 * through guards that keep the checkbox from reporting back to the group.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vector.CANalyzer.DiagnosticParameterWindow.Filter
{
    /// <summary>
    /// class to handle a single Filter
    /// </summary>
    public partial class PredefFilterControl : UserControl
    {
        private PredefFilterData mPredefFilterData = null;
        private PredefFilterGroup mFilterGroup;

        private Font mFontCheckBoxActive = null;
        /// <summary>
        /// Derived from the checkbox's own font and disposed together with this control; the active
        /// font is only borrowed and is not disposed here.
        /// </summary>
        private Font mFontCheckBoxInactive = null;
        private bool mInitInProgress;

        /// <summary>
        /// Filterstate of a PredefinedFilter-Element
        /// </summary>
        internal bool Active
        {
            get
            {
                return this.mPredefFilterData.Active;
            }
            set
            {
                // Detaching the handler lets the group set every child from its own checkbox
                // without each child calling FilterChanged back on the group.
                mFilterVisibleCheckBox.CheckedChanged -= new System.EventHandler(this.mFilterVisibleCheckBox_CheckedChanged);
                this.mPredefFilterData.Active = value;
                UpdateFilterView();
                mFilterVisibleCheckBox.CheckedChanged += new System.EventHandler(this.mFilterVisibleCheckBox_CheckedChanged);
            }
        }

        /// <summary>
        /// FilterName of a PredefinedFilter-Element
        /// </summary>
        internal string FilterName
        {
            get
            {
                return this.mPredefFilterData.Name;
            }
        }

        /// <summary>
        /// Filtergroup
        /// </summary>
        internal PredefFilterGroup FilterGroup
        {
            get
            {
                return this.mFilterGroup;
            }
            set
            {
                this.mFilterGroup = value;
            }
        }

        public PredefFilterControl()
        {
            // Set while the checkbox is built and, in UpdateFilterData, while new data is shown,
            // so the handler ignores those changes.
            mInitInProgress = true;
            this.InitializeComponent();
            this.mFontCheckBoxActive = mFilterVisibleCheckBox.Font;
            this.mFontCheckBoxInactive = new Font(mFontCheckBoxActive, FontStyle.Italic);
            this.Disposed += PredefFilterControl_Disposed;
            this.mFilterVisibleCheckBox.CheckedChanged += mFilterVisibleCheckBox_CheckedChanged;
            this.mInitInProgress = false;
        }

        private void PredefFilterControl_Disposed(object sender, EventArgs e)
        {
            this.Disposed -= PredefFilterControl_Disposed;
            this.mFilterVisibleCheckBox.CheckedChanged -= mFilterVisibleCheckBox_CheckedChanged;
            this.mFontCheckBoxInactive.Dispose();
        }

        internal void UpdateFilterData(PredefFilterData predefFilterData)
        {
            mInitInProgress = true;
            this.mPredefFilterData = predefFilterData;
            this.mFilterVisibleCheckBox.Text = predefFilterData.Name;
            UpdateFilterView();
            mInitInProgress = false;
        }

        internal void UpdateFilterView()
        {
            this.mFilterVisibleCheckBox.Visible = true;
            this.mFilterVisibleCheckBox.Checked = this.Active;
            // Reads the data directly rather than the checkbox, so the font always matches the
            // stored flag.
            this.mFilterVisibleCheckBox.Font = this.mPredefFilterData.Active ? this.mFontCheckBoxActive : this.mFontCheckBoxInactive;
        }

        private void mFilterVisibleCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.mInitInProgress == true)
            {
                return;
            }

            this.mPredefFilterData.Active = this.mFilterVisibleCheckBox.Checked;
            UpdateFilterView();

            // The data is written first, so the group's recompute already sees this filter's new
            // state.
            this.mFilterGroup.FilterChanged();
        }
    }

}
