using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Vector.CANalyzer.DiagnosticParameterWindow.Filter
{
    internal partial class PredefinedFilterView : UserControl
    {
        #region Variables
        /// <summary>
        /// Sorted by ECU qualifier, and also looked up by that qualifier in IsFilterActive and
        /// UpdateTesterPresentState.
        /// </summary>
        private IDictionary<string, PredefFilterGroup> mPredefFilterGroups = null;
        internal event EventHandler OnFilterChanged;
        internal event EventHandler<SendingTesterPresentChangedArgs> OnSendingTesterPresentChanged;
        public DiagnosticParameterWindowControl DiagnosticParameterWindowControl { get; private set; }
        #endregion

        #region functions
        /// <summary>
        /// Create object of PredefinedFilterView component
        /// </summary>
        internal PredefinedFilterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Create object of PredefinedFilterView component
        /// </summary>
        /// <param name="diagnosticParameterWindowControl">Reference to DiagnosticParameterWindowControl</param>
        internal PredefinedFilterView(DiagnosticParameterWindowControl diagnosticParameterWindowControl)
        {
            // Set before UpdatePredefinedFilters, which reads the parameter list and measurement
            // state through it.
            this.DiagnosticParameterWindowControl = diagnosticParameterWindowControl;
            InitializeComponent();

            mPredefFilterGroups = new SortedDictionary<string, PredefFilterGroup>();
            this.mPredefFilterPanel.SuspendLayout();
            this.SuspendLayout();

            // Update list of filters
            this.UpdatePredefinedFilters();
            // Outside a measurement tester present starts disabled. During one, the groups keep the
            // state that UpdatePredefinedFilters just queried.
            if (!this.DiagnosticParameterWindowControl.DiagnosticParameterWindow.Application.IsMeasurementRunning)
            {
                UpdateAllTesterPresentStates(false, false);
            }
            
            this.mPredefFilterPanel.ResumeLayout();
            this.ResumeLayout();

            // These subscriptions are removed in Dispose, even when disposing is false.
            this.DiagnosticParameterWindowControl.DiagnosticParameterWindow.OnMeasurementStart += OnMeasurementStart;
            this.DiagnosticParameterWindowControl.DiagnosticParameterWindow.OnMeasurementStop += OnMeasurementStop;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (this.DiagnosticParameterWindowControl != null)
            {
                this.DiagnosticParameterWindowControl.DiagnosticParameterWindow.OnMeasurementStart -= OnMeasurementStart;
                this.DiagnosticParameterWindowControl.DiagnosticParameterWindow.OnMeasurementStop -= OnMeasurementStop;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates FilterData structure from configured parameter list. 
        /// Adds FilterGroups and FilterControls as children to existing filter data.
        /// </summary>
        public void UpdatePredefinedFilters()
        {
            bool isMeasurementRunning = this.DiagnosticParameterWindowControl.DiagnosticParameterWindow.Application.IsMeasurementRunning;

            mPredefFilterPanel.SuspendLayout();
            this.SuspendLayout();

            IDictionary<string, PredefFilterGroupData> newFilterGroupData = this.CreateFilterDataOfParameterList();

            // FilterData for different FilterGroups changed?
            bool sortFilterGroups = false;
            IList<string> filterGroupsToRemove = new List<string>();
            #region Update FilterGroups
            foreach (var filterGroup in this.mPredefFilterGroups)
            {
                if (newFilterGroupData.ContainsKey(filterGroup.Key))
                {
                    filterGroup.Value.UpdateFilterGroup(newFilterGroupData[filterGroup.Key]);
                    // Removing a handled group leaves only groups that need new controls. The
                    // dictionary is a separate local one, so this is safe while iterating
                    // mPredefFilterGroups.
                    newFilterGroupData.Remove(filterGroup.Key);
                }
                else
                {
                    filterGroupsToRemove.Add(filterGroup.Key);
                }
            }
            #endregion
            #region Remove obsolete FilterGroups
            // Removal happens after the loop, because removing entries during enumeration would
            // invalidate the enumerator.
            foreach (var entry in filterGroupsToRemove)
            {
                PredefFilterGroup filterGroup = this.mPredefFilterGroups[entry];
                this.mPredefFilterGroups.Remove(entry);
                this.mPredefFilterPanel.Controls.Remove(filterGroup);
                filterGroup.Dispose();
                sortFilterGroups = true;
            }
            #endregion
            #region Add FilterGroups as new parameters are configured

            foreach (var entry in newFilterGroupData)
            {
                PredefFilterGroup filterGroup = new PredefFilterGroup(this, entry.Value);
                // The data is passed again even though the constructor received it. This call is
                // what creates the filter controls, because the constructor builds none.
                filterGroup.UpdateFilterGroup(entry.Value);
                filterGroup.Dock = DockStyle.Top;
                // Keyed by Name, which equals the ECU qualifier that the group data was built
                // with.
                mPredefFilterGroups.Add(entry.Value.Name, filterGroup);
                this.mPredefFilterPanel.Controls.Add(filterGroup);
                sortFilterGroups = true;
                if(isMeasurementRunning == true)
                {
                    // Only groups created during a measurement query the native state. Existing
                    // groups keep the state they already have.
                    filterGroup.UpdateTesterPresentState(true, DiagnosticParameterWindowControl.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.IsSendingTesterPresentActive(entry.Key));
                }
            }
            #endregion
            #region Sort Filter Groups if list is new
            if (sortFilterGroups)
            {
                // Same reverse-insert trick as in the groups: the first key ends docked at the
                // top, and tab indices start at 1.
                int sizeForHeight = 0;
                foreach (var filterGroup in this.mPredefFilterGroups)
                {
                    this.mPredefFilterPanel.Controls.SetChildIndex(filterGroup.Value, 0);
                    filterGroup.Value.TabIndex = ++sizeForHeight;
                }
            }
            #endregion
            mPredefFilterPanel.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Creates PredefinedFilterGroupData structure from configured parameter list. 
        /// </summary>
        /// <returns>Pre-defined Filter data structure which corresponds to parameters in parameter list</returns>
        private IDictionary<string, PredefFilterGroupData> CreateFilterDataOfParameterList()
        {
            IDictionary<string, PredefFilterGroupData> filterData = new SortedDictionary<string, PredefFilterGroupData>();
            System.Collections.IList parameterItems = this.DiagnosticParameterWindowControl.ParameterList;
            DiagnosticParameterWindowItem parameterItem = null;

            for (int index = 0; index < parameterItems.Count; ++index)
            {
                // The as-cast gives null for a foreign list entry, and the next line would then
                // throw.
                parameterItem = parameterItems[index] as DiagnosticParameterWindowItem;
                // If ParameterCVO is null, parameter is not ready to be displayed in filter view, skip it.
                if (parameterItem.ParameterCVO != null)
                {
                    // Data not contained yet, create FilterGroup
                    if (!filterData.ContainsKey(parameterItem.EcuQualifier))
                    {
                        filterData.Add(parameterItem.EcuQualifier, new PredefFilterGroupData(parameterItem.EcuQualifier, true));
                    }

                    // Data not contained yet, create FilterControl
                    if (filterData[parameterItem.EcuQualifier].Filters.ContainsKey(parameterItem.ServiceQualifier))
                    {
                        // Any item with the flag marks the shared service filter forced, even if
                        // an earlier item for that service had created it unforced.
                        if (parameterItem.ForceActivateFilter)
                        {
                            // Service qualifier was added in Write function of Diagnostic Parameter Item. Set ToolTip to force this filter to be active.
                            filterData[parameterItem.EcuQualifier].Filters[parameterItem.ServiceQualifier].ForceActivateFilter = true;
                        }
                    }
                    else
                    {
                        filterData[parameterItem.EcuQualifier].Filters.Add(parameterItem.ServiceQualifier, new PredefFilterData(parameterItem.ServiceQualifier, true, parameterItem.ForceActivateFilter));
                    }

                    // Reset tooltip
                    parameterItem.ForceActivateFilter = false;
                }
            }

            return filterData;
        }

        private void OnMeasurementStart(object sender, EventArgs args)
        {
            UpdateAllTesterPresentStates(true, false);
        }

        private void OnMeasurementStop(object sender, EventArgs args)
        {
            UpdateAllTesterPresentStates(false, false);
        }

        /// <summary>
        /// Resize of the PredefFilterGroup
        /// </summary>
        /// <param name="sender">Filter View</param>
        /// <param name="e"></param>
        private void FilterView_Resize(object sender, EventArgs e)
        {
            if (this.ActiveControl != mPredefFilterPanel)
            {
                if (this.ActiveControl is PredefFilterGroup || this.ActiveControl is CheckBox)
                {
                    this.ActiveControl = mPredefFilterPanel;
                }
            }
        }

        /// <summary>
        /// Raises event that the filter changed.
        /// </summary>
        public void FilterChanged()
        {
            if (OnFilterChanged != null)
            {
                OnFilterChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises event that sending tester present changed.
        /// </summary>
        public void SendingTesterPresentChanged(string ecuQualifier, bool enabled)
        {
            if (OnSendingTesterPresentChanged != null)
            {
                OnSendingTesterPresentChanged(this, new SendingTesterPresentChangedArgs(ecuQualifier, enabled));
            }
        }

        /// <summary>
        /// Get information if filter is active, so that diagnostic parameter item is shown. 
        /// </summary>
        /// <param name="serviceQualifier">Service qualifier of parameter.</param>
        /// <returns>True, if service qualifier is in filter and enabled.</returns>
        public bool IsFilterActive(string ecuQualifier, string serviceQualifier)
        {
            if (mPredefFilterGroups.ContainsKey(ecuQualifier))
            {
                var group = mPredefFilterGroups[ecuQualifier];
                if(group.CheckState == CheckState.Checked)
                {
                    //Checkbox of the filtergroup is enabled
                    return true;
                }
                else if(group.CheckState == CheckState.Unchecked)
                {
                    //Checkbox of the filtergroup is disabled
                    return false;
                }
                else
                {
                    // Only reached in the mixed state, where a service with no filter is hidden.
                    return group.IsFilterActive(serviceQualifier);
                }
            }
            return true;
        }

        /// <summary>
        /// updates the TesterPresent state for all ECUs
        /// </summary>
        /// <param name="enabled">The enabled state</param>
        /// <param name="active"></param>
        private void UpdateAllTesterPresentStates(bool enabled, bool active)
        {
            foreach (var filterGroup in this.mPredefFilterGroups)
            {
                filterGroup.Value.UpdateTesterPresentState(enabled, active);
            }
        }

        internal void UpdateTesterPresentState(string ecuQualifier, bool active)
        {
            // Sending is only enabled during a measurement, so an active request outside a
            // measurement shows as released.
            bool measurementRunning = DiagnosticParameterWindowControl.DiagnosticParameterWindow.Application.IsMeasurementRunning;
            if (this.mPredefFilterGroups.ContainsKey(ecuQualifier))
            {
                this.mPredefFilterGroups[ecuQualifier].UpdateTesterPresentState(measurementRunning, active);
            }
        }

        #endregion
    }
}

internal enum ConfigPageType
{
    General
};

internal interface IConfigPage
{
    bool DataChanged { get; }
    ConfigPageType PageType { get; }
    bool IsDisabled { get; }
    void DisablePage();
};
