/*
 * Shows one ECU's filters as an expandable panel with a group checkbox, a tester-present toggle
 * and one PredefFilterControl per service qualifier. UpdateFilterGroup reconciles the child
 * controls with freshly built data, then reorders, resizes and recomputes the group state. The
 * group checkbox pushes its value down to every child. FilterChanged derives the tri-state
 * checkbox from the children and notifies the owning PredefinedFilterView, which reads CheckState
 * and IsFilterActive.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Vector.CANalyzer.DiagnosticParameterWindow.Properties;

namespace Vector.CANalyzer.DiagnosticParameterWindow.Filter
{
    /// <summary>
    /// class to handle a FilterGroup
    /// </summary>
    internal partial class PredefFilterGroup : UserControl
    {
        private PredefFilterGroupData mPredefFilterGroupData = null;
        /// <summary>
        /// Keyed by service qualifier; being sorted, it enumerates in ascending key order, which
        /// the reordering in UpdateFilterGroup relies on.
        /// </summary>
        private IDictionary<string, PredefFilterControl> mFilters = null;
        private PredefinedFilterView mFilterView;
        private bool mInitInProgress;

        public CheckState CheckState
        {
            get
            {
                // Before the designer controls exist, the group reports Checked, which makes the
                // view show every parameter of this ECU.
                if (this.mChkbActive != null)
                {
                    return this.mChkbActive.CheckState;
                }

                return CheckState.Checked;
            }
        }
        public PredefFilterGroup(PredefinedFilterView parent, PredefFilterGroupData newFilterGroupData)
        {
            // While the flag is set, the expansion handler returns at once; Expanded is assigned
            // below before mFilters is created, so AdjustPanelSize must not run yet.
            mInitInProgress = true;
            InitializeComponent();
            this.mFilterView = parent;
            this.mPredefFilterGroupData = newFilterGroupData;
            this.mExpandablePanelIntern.TitleText = this.mPredefFilterGroupData.Name;
            this.mExpandablePanelIntern.Expanded = this.mPredefFilterGroupData.Expanded;
            this.mFilters = new SortedDictionary<string, PredefFilterControl>();
            Disposed += PredefFilterGroup_Disposed;
            this.mChkbActive.CheckedChanged += mChkbActive_CheckedChanged;
            this.mInitInProgress = false;
        }

        private void PredefFilterGroup_Disposed(object sender, EventArgs e)
        {
            Disposed -= PredefFilterGroup_Disposed;
            this.mChkbActive.CheckedChanged -= mChkbActive_CheckedChanged;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            AdjustPanelSize();
        }

        internal void UpdateFilterGroup(PredefFilterGroupData newFilterGroupData)
        {
            mExpandablePanelIntern.SuspendLayout();
            this.SuspendLayout();

            bool sortFilters = false;
            #region Create FilterControls for new FilterData
            // For a known key, the control's current Active is copied into the new data, so a
            // user's choice survives a rebuild. With ForceActivateFilter, the new data's own
            // Active is kept instead, and a re-sort and state recompute follow.
            foreach (var newFilterData in newFilterGroupData.Filters)
            {
                if (this.mFilters.ContainsKey(newFilterData.Key))
                {
                    if (newFilterGroupData.Filters[newFilterData.Key].ForceActivateFilter)
                    {
                        // Service qualifier was added in Write function of Diagnostic Parameter Item. Set ToolTip to force this filter to be active.
                        sortFilters = true;
                    }
                    else
                    {
                        newFilterGroupData.Filters[newFilterData.Key].Active = this.mFilters[newFilterData.Key].Active;
                    }
                }
                else
                {
                    sortFilters = true;
                    this.AddFilterInternal(newFilterData.Key, new PredefFilterControl());
                }
                // Runs under the control's init guard, so refreshing each checkbox does not call
                // FilterChanged once per filter; the single recompute happens below.
                this.mFilters[newFilterData.Key].UpdateFilterData(newFilterGroupData.Filters[newFilterData.Key]);
            }
            #endregion
            #region Remove obsolete FilterControls
            // Must run before mPredefFilterGroupData is replaced at the end; entries of the old
            // data that the comparer does not match in the new data lose their controls.
            var obsoleteFilters = mPredefFilterGroupData.Filters.Except(newFilterGroupData.Filters, new PredefFilterDataComparer()).ToList();
            foreach (var filterToRemove in obsoleteFilters)
            {
                this.RemoveFilterInternal(filterToRemove.Key);
                sortFilters = true;
            }
            #endregion

            mPredefFilterGroupData = newFilterGroupData;

            if (sortFilters)
            {
                // Each control is moved to child index 0 in ascending key order, so the first key
                // ends at the highest index, which top docking places uppermost. Keys A, B, C give
                // indices C=0, B=1, A=2 and tab indices 2, 3, 4.
                int sizeForHeight = 1;
                foreach (var filter in this.mFilters)
                {
                    this.mExpandablePanelIntern.Controls.SetChildIndex(filter.Value, 0);
                    filter.Value.TabIndex = ++sizeForHeight;
                }

                AdjustPanelSize();
                FilterChanged();
            }
            mExpandablePanelIntern.ResumeLayout();
            this.ResumeLayout();
        }

        private void mcbTesterPresent_CheckedChanged(object sender, EventArgs e)
        {
            mFilterView.SendingTesterPresentChanged(mPredefFilterGroupData.Name, mcbTesterPresent.Checked);
        }

        private void AddFilterInternal(string key, PredefFilterControl filter)
        {
            // A null control is ignored; the caller checks ContainsKey first, because Add on the
            // dictionary throws for a duplicate key.
            if (filter != null)
            {
                filter.FilterGroup = this;
                filter.Dock = DockStyle.Top;
                this.mExpandablePanelIntern.Controls.Add(filter);
                this.mFilters.Add(key, filter);
            }
        }

        private void RemoveFilterInternal(string key)
        {
            if (mFilters.ContainsKey(key))
            {
                PredefFilterControl filterToRemove = this.mFilters[key];
                this.mExpandablePanelIntern.Controls.Remove(filterToRemove);
                this.mFilters.Remove(key);
                filterToRemove.Dispose();
            }
        }

        private void AdjustPanelSize()
        {
            // A collapsed panel keeps its size; reopening it calls this method again, so changes
            // made in the meantime are applied then.
            if (this.mExpandablePanelIntern.Expanded == false)
            {
                return;
            }

            int calculatedHeight = 0;
            foreach (var filter in this.mFilters)
            {
                calculatedHeight += filter.Value.Height;
            }

            // The height is the sum of the filter heights plus 1.2 title heights, truncated; three
            // 20-pixel filters and a 26-pixel title give 60 + 31 = 91, and the width is kept.
            this.Size = new Size(this.Size.Width, calculatedHeight + (int)(1.2 * this.mExpandablePanelIntern.TitleHeight));
        }

        /// <summary>
        /// Adopts the size of the expandable panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mExpandablePanelIntern_SizeChanged(object sender, EventArgs e)
        {
            this.Size = new Size(this.mExpandablePanelIntern.Width, this.mExpandablePanelIntern.Height);
        }

        private void mExpandablePanelIntern_ExpandedChanged(object sender, ExpandedChangeEventArgs e)
        {
            if (mInitInProgress == true)
            {
                return;
            }
            this.mChkbActive.Visible = true;
            this.mcbTesterPresent.Visible = true;

            if(this.mExpandablePanelIntern.Expanded == true)
            {
                //Open: Adjust panel size of panel since filter changes are possible when panel is closed
                //Close: Don't adjust size, because Dock style of content of filter view scrolles the filter views and hides data.
                AdjustPanelSize();
            }
        }

        private void mChkbActive_CheckedChanged(object sender, EventArgs e)
        {
            //Deactivate all filters below
            foreach (var filter in this.mFilters)
            {
                // Each Active setter detaches that control's own handler, so no per-filter
                // FilterChanged runs and the view is notified once below.
                filter.Value.Active = this.mChkbActive.Checked;
            }

            if (this.mFilterView != null)
            {
                //Update displayed parameters
                this.mFilterView.FilterChanged();
            }
        }

        public void FilterChanged()
        {
            // Both flags start true and each filter can clear one. With no filters, both stay set
            // and the result is Checked; one active and one inactive filter clear both and give
            // Indeterminate.
            bool filterIsChecked = true;
            bool filterIsUnchecked = true;
            foreach (var filter in this.mFilters)
            {
                //if the value of at least one filter is set to true the filter group can't be displayed by the Unchecked-Icon
                if (filter.Value.Active == true)
                {
                    filterIsUnchecked = false;
                }
                
                //if the value of at least one filter is set to false the filter group can't be displayed by the Checked-Icon
                if (filter.Value.Active ==false)
                {
                    filterIsChecked = false;
                }
            }

            //Temporarily remove OnCheckedChanged
            mChkbActive.CheckedChanged -= new System.EventHandler(this.mChkbActive_CheckedChanged);
            // The handler is detached around this block, so setting the state does not write it
            // back onto every filter.
            if (filterIsChecked == true)
            {
                mChkbActive.CheckState = CheckState.Checked;
            }
            else if (filterIsUnchecked == true)
            {
                mChkbActive.CheckState = CheckState.Unchecked;
            }
            else
            {
                mChkbActive.CheckState = CheckState.Indeterminate;
            }

            //Reactivate OnCheckedChanged
            mChkbActive.CheckedChanged += new System.EventHandler(this.mChkbActive_CheckedChanged);

            if (this.mFilterView != null)
            {
                this.mFilterView.FilterChanged();
            }
        }

        public bool IsFilterActive(string serviceQualifier)
        {
            // An unknown qualifier counts as inactive; the view asks this only when the group is
            // Indeterminate.
            return mFilters.ContainsKey(serviceQualifier) && mFilters[serviceQualifier].Active;
        }

        public void UpdateTesterPresentState(bool enabled, bool active)
        {
            // The toggle is checked only when both arguments are true; with enabled false, it is
            // unchecked and disabled.
            this.mcbTesterPresent.Checked = enabled && active ? true : false;
            this.mcbTesterPresent.Enabled = enabled;
        }
    }
}
