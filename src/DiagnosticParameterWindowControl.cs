using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using Vector.CANalyzer.DiagnosticParameterWindow.Configuration;
using Vector.CANalyzer.DiagnosticParameterWindow.Controls;
using Vector.CANalyzer.DiagnosticParameterWindow.Definitions;
using Vector.CANalyzer.DiagnosticParameterWindow.Filter;
using Vector.CANalyzer.DiagnosticParameterWindow.Properties;
using Vector.Common.DevExpress;
using Vector.Common.Forms;
using Vector.PopupList.Data;
using Vector.PopupList.Editors;
using Vector.SymbolSelection.Controls;
using Vector.ValidationFramework;

using XtraGridGeneralService = Vector.Common.DevExpress.XtraGridGeneralService;
using XtraGridKeyboardNavigationService = Vector.Common.DevExpress.XtraGridKeyboardNavigationService;

namespace Vector.CANalyzer.DiagnosticParameterWindow
{
    /// <summary>
    /// Control for diagnostic parameter window
    /// </summary>
    internal partial class DiagnosticParameterWindowControl : UserControl
    {
        #region Private Members

        private Font mNewCellFont;
        private Font mEditorFont;
 
        /// <summary>
        /// Pending row refreshes keyed by item Identity. A later change for the same identity
        /// replaces the earlier entry, so each item is refreshed at most once per drain.
        /// DoUpdateQueue empties it.
        /// </summary>
        private Dictionary<uint, DiagnosticParameterWindowItem> mUpdateArgs = new Dictionary<uint, DiagnosticParameterWindowItem>();

        private GUIValidator mGuiValidator;

        private XtraGridGeneralService mGeneralService;

        private XtraGridKeyboardNavigationService mKeyboardNavigationService;

        private PredefinedFilterView mFilterView;

        /// <summary>
        /// While true, CustomColumnDisplayText returns the full parameter text instead of the
        /// shortened one. Best-fit widths are therefore measured on the complete name.
        /// </summary>
        private bool mBestFitCalculation;

        #endregion

        #region Properties
 
        internal DiagnosticParameterWindow DiagnosticParameterWindow { get; private set; }

        internal IList ParameterList
        {
            get
            {
                return mBindingSource.List;
            }
        }

        private Timer UpdateTimer { get; set; }

        private bool ReadOnly { get; set; }

        private bool ReadOnlyEventsRegistered { get; set; }

        /// <summary>
        /// Gets the configuration data.
        /// </summary>
        /// <value>The configuration.</value>
        public DiagnosticParameterWindowConfigurationData ConfigurationData { get; private set; }
 
        #endregion

        #region Construction/Destruction

        /// <summary>
        /// Creates a new instance of the <see cref="DiagnosticParameterWindowControl"/> class
        /// </summary>
        /// <param name="parameterWindow">The associated parameter window this control belongs to.</param>
        /// <param name="readOnly">True, if read only mode, otherwise false.</param>
        public DiagnosticParameterWindowControl(DiagnosticParameterWindow parameterWindow, bool readOnly)
        {
            InitializeComponent();

            this.DiagnosticParameterWindow = parameterWindow;
            ReadOnly = readOnly;

            // Italic variant of the row font, used for the name cell of the new-item row in
            // RowCellStyle.
            mNewCellFont = new Font(mGridView.PaintAppearance.Row.Font, FontStyle.Italic);
            // Regular variant, given to the name cell's popup editor in ShownEditor.
            mEditorFont = new Font(mGridView.PaintAppearance.Row.Font, FontStyle.Regular);

            ConfigurationData = new DiagnosticParameterWindowConfigurationData();

            mGuiValidator = new GUIValidator();
            mGuiValidator.RegisterToolTipController(mToolTipController);

            mGeneralService = new XtraGridGeneralService(mGridView);
            mKeyboardNavigationService = new XtraGridKeyboardNavigationService(mGridView);
            mGeneralService.InitAppearance();

            UpdateTimer = new Timer();
            // Changes that arrive during measurement are collected and applied on this tick. A
            // parameter that changes many times within 250 ms is redrawn only once.
            UpdateTimer.Interval = 250;

            // The filter view must exist before the event wiring below subscribes to mFilterView.
            CreateFilterControl();

            //Initialize the search control
            mToolStripSearch.ComboBoxCtrl.Init(this);

            this.Disposed += DiagnosticParameterWindowControl_Disposed;
            UpdateTimer.Tick += UpdateTimer_Tick;
            this.DiagnosticParameterWindow.OnMeasurementInit += OnMeasurementInit;
            this.DiagnosticParameterWindow.OnMeasurementStart += OnMeasurementStart;
            this.DiagnosticParameterWindow.OnMeasurementStop += OnMeasurementStop;
            this.DiagnosticParameterWindow.OnDisplayFormatChanged += OnDisplayFormatChanged;
            this.DiagnosticParameterWindow.OnCommitPendingActions += OnCommitPendingActions;
            this.DiagnosticParameterWindow.OnOverloadChanged += OnOverloadChanged;
            this.DiagnosticParameterWindow.OnDiagDescriptionsChanged += OnDiagDescriptionsChanged;
            this.DiagnosticParameterWindow.OnSendingTesterPresentChangedNative += OnSendingTesterPresentChangedNative;
            this.DiagnosticParameterWindow.OnDiagnosticParameterWindowItemAdded += OnDiagnosticParameterWindowItemAdded;
            this.DiagnosticParameterWindow.OnDiagnosticParameterWindowItemChanged += OnDiagnosticParameterWindowItemChanged;
            mFilterView.OnFilterChanged += OnFilterChanged;
            mFilterView.OnSendingTesterPresentChanged += OnSendingTesterPresentChangedInternal;
            mVerticalSplitter.ExpandedChanged += OnExpandedChanged;
            mVerticalSplitter.SplitterMoved += OnSplitterMoved;
            mToolStripSearch.ComboBoxCtrl.NotifyProcessSearch += OnNotifyProcessSearch;
            mToolTipController.GetActiveObjectInfo += ToolTipController_GetActiveObjectInfo;
            mGridView.GridMenuItemClick += mGridView_GridMenuItemClick;

            // The symbol editor of the name column uses the shared data provider, so it is
            // initialised for GUI use before it is assigned.
            SymbolPopupListDataProvider.Instance.InitForGui();
            mRepositoryItemSymbol.DataProvider = SymbolPopupListDataProvider.Instance;

            SetWindowTitle(false);

            // Registers or removes the drag/drop and Delete key handlers to match the initial
            // read-only state.
            SetReadOnlyStates(ReadOnly);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Each size change subscribes to Application.Idle once more. OnApplicationIdle removes
            // one subscription per call, so all pending subscriptions run and are removed at the
            // same idle pass.
            base.OnSizeChanged(e);

            //We have to react when the idle time is reached, e.g. the UI is showing the parent window.
            //It is not allowed to set properties before this as they will not be saved to the layout on close => set expanded/collapsed.
            Application.Idle += OnApplicationIdle;
        }

        /// <summary>
        /// Called when [application idle].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // The splitter values are restored through helpers that detach the change handlers, so
            // restoring them does not write back into the persistence values being read.
            MoveSplitter(mVerticalSplitter, this.DiagnosticParameterWindow.ControlPersistenceValues.SplitterPos);

            ExpandSplitter(mVerticalSplitter, this.DiagnosticParameterWindow.ControlPersistenceValues.SplitterExpanded);
            // The ECU filter button follows the restored state, which ExpandedChanged did not report.
            UpdateControlStates();

            Application.Idle -= OnApplicationIdle;
        }

        /// <summary>
        /// Called when [disposed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DiagnosticParameterWindowControl_Disposed(object sender, EventArgs e)
        {
            this.Disposed -= DiagnosticParameterWindowControl_Disposed;
            UpdateTimer.Tick -= UpdateTimer_Tick;
            UpdateTimer.Dispose();
            this.DiagnosticParameterWindow.OnMeasurementInit -= OnMeasurementInit;
            this.DiagnosticParameterWindow.OnMeasurementStart -= OnMeasurementStart;
            this.DiagnosticParameterWindow.OnMeasurementStop -= OnMeasurementStop;
            this.DiagnosticParameterWindow.OnDisplayFormatChanged -= OnDisplayFormatChanged;
            this.DiagnosticParameterWindow.OnCommitPendingActions -= OnCommitPendingActions;
            this.DiagnosticParameterWindow.OnOverloadChanged -= OnOverloadChanged;
            this.DiagnosticParameterWindow.OnDiagDescriptionsChanged -= OnDiagDescriptionsChanged;
            this.DiagnosticParameterWindow.OnSendingTesterPresentChangedNative -= OnSendingTesterPresentChangedNative;
            this.DiagnosticParameterWindow.OnDiagnosticParameterWindowItemAdded -= OnDiagnosticParameterWindowItemAdded;
            this.DiagnosticParameterWindow.OnDiagnosticParameterWindowItemChanged -= OnDiagnosticParameterWindowItemChanged;
            mFilterView.OnFilterChanged -= OnFilterChanged;
            mFilterView.OnSendingTesterPresentChanged -= OnSendingTesterPresentChangedInternal;
            mVerticalSplitter.ExpandedChanged -= OnExpandedChanged;
            mVerticalSplitter.SplitterMoved -= OnSplitterMoved;
            mToolStripSearch.ComboBoxCtrl.NotifyProcessSearch -= OnNotifyProcessSearch;
            mToolTipController.GetActiveObjectInfo -= ToolTipController_GetActiveObjectInfo;
            mGridView.GridMenuItemClick -= mGridView_GridMenuItemClick;

            // The drag/drop and KeyUp handlers are only attached while not read-only. The flag
            // prevents removing handlers that were never added.
            if (ReadOnlyEventsRegistered)
            {
                mGridControl.DragDrop -= mGridControl_DragDrop;
                mGridControl.DragEnter -= mGridControl_DragEnter;
                mGridControl.DragOver -= mGridControl_DragOver;
                mGridView.KeyUp -= mGridView_KeyUp;
            }
        }
 
        /// <summary>
        /// Load control and apply the saved settings from the control playback values.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">The event args.</param>
        private void DiagnosticParameterWindowControl_Load(object sender, System.EventArgs e)
        {
            // Load the configuration here to ensure the parent CAPL object is fully known by the native host.
            // If we did this in the constructor, we will miss OnMeasurementStart events. 
            this.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.GetConfigurationData(ConfigurationData);

            // Column layout is restored from persistence, in the same field order that
            // UpdatePersistenceInfo writes.
            mColName.VisibleIndex = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnName.ColumnIndex;
            mColName.Width = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnName.ColumnWidth;
            mColName.Visible = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnName.ColumnVisible;

            mColCycleTime.VisibleIndex = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnCycleTime.ColumnIndex;
            mColCycleTime.Width = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnCycleTime.ColumnWidth;
            mColCycleTime.Visible = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnCycleTime.ColumnVisible;

            mColValue.VisibleIndex = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnValue.ColumnIndex;
            mColValue.Width = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnValue.ColumnWidth;
            mColValue.Visible = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnValue.ColumnVisible;

            mColSingleRequest.VisibleIndex = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnSingleRequest.ColumnIndex;
            mColSingleRequest.Width = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnSingleRequest.ColumnWidth;
            mColSingleRequest.Visible = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnSingleRequest.ColumnVisible;

            mColUnit.VisibleIndex = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnUnit.ColumnIndex;
            mColUnit.Width = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnUnit.ColumnWidth;
            mColUnit.Visible = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnUnit.ColumnVisible;

            mColAutoRead.VisibleIndex = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnAutoRead.ColumnIndex;
            mColAutoRead.Width = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnAutoRead.ColumnWidth;
            mColAutoRead.Visible = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnAutoRead.ColumnVisible;

            mColRawValue.VisibleIndex = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnRawValue.ColumnIndex;
            mColRawValue.Width = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnRawValue.ColumnWidth;
            mColRawValue.Visible = this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnRawValue.ColumnVisible;

            // Runs after the configuration is loaded, so the toolbar and single-request button
            // reflect the current splitter and measurement state.
            UpdateControlStates();
        }
 
        #endregion

        #region Callback Handling

        /// <summary>
        /// Called when measurement init.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnMeasurementInit(object sender, EventArgs args)
        {
            //Update values on measurement run
            UpdateValues();
        }

        /// <summary>
        /// Called when measurement start.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnMeasurementStart(object sender, EventArgs args)
        {
            //Make sure we are in no-edit mode during measurement.
            SetReadOnlyStates(ReadOnly);
            SetWindowTitle(false);

            //Start regular value update
            UpdateTimer.Start();
        }

        /// <summary>
        /// Called when measurement stop.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnMeasurementStop(object sender, EventArgs args)
        {
            // Reapplies the configured read-only mode, so an overload deactivation from the last
            // run does not persist after stop.
            SetReadOnlyStates(ReadOnly);
            SetWindowTitle(false);

            //Stop regular value update
            UpdateTimer.Stop();
        }

        /// <summary>
        /// Refreshes every row's value so the new display format shows without waiting for a change
        /// event.
        /// </summary>
        private void OnDisplayFormatChanged(object sender, EventArgs args)
        {
            //Update values after formatting has been changed
            UpdateValues();
        }

        private void OnCommitPendingActions(object sender, EventArgs args)
        {
            // Commits an open cell edit and the current row before the host acts, so a pending
            // edit is not lost.
            PostEditor();

            mGridView.UpdateCurrentRow();
        }

        private void OnOverloadChanged(object sender, IMeasurement.OverloadEventArgs args)
        {
            //In case of overload (or queue warning), set to read-only to not block the
            //transmit queue due to to much buffered operations.
            bool deactivate = !args.QueueStateNormal;

            // An overload forces read-only mode. Read-only mode set at construction stays in force
            // even when the queue is normal again.
            SetReadOnlyStates(deactivate || ReadOnly);
            // The title suffix follows only the queue state, not the configured read-only mode.
            SetWindowTitle(deactivate);

            //Notify overload event to native
            this.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.SetOverloadChanged(deactivate);
        }

        //Potential new filter entries, check if existing
        private void OnDiagDescriptionsChanged(object sender, EventArgs args)
        {
            // Revalidation and filter rebuild happen inside one BeginUpdate/EndUpdate pair, so the
            // grid repaints once.
            mGridView.BeginUpdate();
            ValidateInput();

            mFilterView.UpdatePredefinedFilters();

            mGridView.EndUpdate();
        }

        private void OnSendingTesterPresentChangedNative(object sender, SendingTesterPresentChangedArgs args)
        {
            mFilterView.UpdateTesterPresentState(args.EcuQualifier, args.Active);
        }

        private void OnSendingTesterPresentChangedInternal(object sender, SendingTesterPresentChangedArgs args)
        {
            // Filter view changes are forwarded to the native side. The native echo comes back
            // through OnSendingTesterPresentChangedNative.
            this.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.SetSendingTesterPresentForEcu(args.EcuQualifier, args.Active);
        }

        private void OnDiagnosticParameterWindowItemAdded(object sender, DiagnosticParameterWindowItemsArgs args)
        {
            // Items are added to the binding source inside one update block, so adding many items
            // repaints once.
            mGridView.BeginUpdate();

            foreach (var item in args.DiagnosticParameterWindowItems)
            {
                mBindingSource.Add(item);
            }

            ValidateInput();

            mGridView.EndUpdate();

            // Filters are rebuilt after EndUpdate. New items may belong to ECUs not yet in the
            // filter list.
            mFilterView.UpdatePredefinedFilters();
        }

        private void OnDiagnosticParameterWindowItemChanged(object sender, DiagnosticParameterWindowItemsArgs args)
        {
            foreach (DiagnosticParameterWindowItem diagnosticParameterWindowItem in args.DiagnosticParameterWindowItems)
            {
                if (mUpdateArgs.ContainsKey(diagnosticParameterWindowItem.Identity))
                {
                    mUpdateArgs[diagnosticParameterWindowItem.Identity] = diagnosticParameterWindowItem;
                }
                else
                {
                    mUpdateArgs.Add(diagnosticParameterWindowItem.Identity, diagnosticParameterWindowItem);
                }
            }

            // When the timer is stopped, nothing would ever drain the queue, so the change is
            // applied immediately. During measurement it waits for the next tick.
            if (!UpdateTimer.Enabled)
            {
                //The timer is not enabled, means no measurement running => we can do it directly
                DoUpdateQueue();
            }
        }

        private void ToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            GridHitInfo info = mGridView.CalcHitInfo(e.ControlMousePosition);

            // Negative row handles, for example the new-item row, have no counters, so no tooltip
            // is built for them.
            if (info.HitTest == GridHitTest.RowCell && info.RowHandle >= 0)
            {
                if ((info.Column == mColValue) || (info.Column == mColRawValue))
                {
                    GridCellInfo cellInfo = (mGridView.GetViewInfo() as GridViewInfo).GetGridCellInfo(info);

                    // A cell without view info has no context image to hover over.
                    if (null == cellInfo.ViewInfo)
                    {
                        return;
                    }

                    // The value and raw value cells use text edit repository items, so their view
                    // info carries the warning or error context image.
                    TextEditViewInfo textEditViewInfo = cellInfo.ViewInfo as TextEditViewInfo;
                    Point point = e.ControlMousePosition;
                    // ContextImageBounds is relative to the cell. The mouse point is shifted by
                    // the cell origin first. Example: mouse at (130, 45) in a cell at (100, 40)
                    // gives (30, 5).
                    point.Offset(-cellInfo.Bounds.X, -cellInfo.Bounds.Y);

                    if (textEditViewInfo.ContextImageBounds.Contains(point))
                    {
                        DiagnosticParameterWindowItem diagnosticParameterWindowItem = mGridView.GetRow(info.RowHandle) as DiagnosticParameterWindowItem;

                        if (diagnosticParameterWindowItem != null)
                        {
                            string strTooltip = string.Empty;
                            ToolTipIconType toolTipIconType = ToolTipIconType.Warning;

                            // A deactivated auto read is reported alone, as an error. The
                            // individual counters are only listed when auto read is still active.
                            if (diagnosticParameterWindowItem.AutoReadDeactivated)
                            {
                                strTooltip += string.Format(Resources.StrRequestAutoreadDeactivated, ConfigurationData.RequestErrorLimit) + Environment.NewLine;
                                toolTipIconType = ToolTipIconType.Error;
                            }
                            else
                            {
                                // Each counter adds its own line only when it is above zero. This
                                // matches the conditions under which CustomRowCellEdit shows the
                                // warning image.
                                if (diagnosticParameterWindowItem.DiscardedCounter > 0)
                                {
                                    strTooltip += string.Format(Resources.StrRequestDiscarded, diagnosticParameterWindowItem.DiscardedCounter) + Environment.NewLine;
                                }

                                if (diagnosticParameterWindowItem.TransmitErrorCounter > 0)
                                {
                                    strTooltip += string.Format(Resources.StrRequestTransmitErrors, diagnosticParameterWindowItem.TransmitErrorCounter) + Environment.NewLine;
                                }

                                if (diagnosticParameterWindowItem.ReceiveErrorCounter > 0)
                                {
                                    strTooltip += string.Format(Resources.StrRequestReceiveErrors, diagnosticParameterWindowItem.ReceiveErrorCounter) + Environment.NewLine;
                                }

                                if (diagnosticParameterWindowItem.NegativeResponseCounter > 0)
                                {
                                    strTooltip += string.Format(Resources.StrRequestNegativeResponses, diagnosticParameterWindowItem.NegativeResponseCounter) + Environment.NewLine;
                                }
                            }

                            // The tooltip is anchored to the cell object, so it stays up while the
                            // mouse remains within that cell.
                            e.Info = new ToolTipControlInfo(cellInfo, strTooltip);
                            e.Info.IconType = toolTipIconType;
                        }
                    }
                }
            }
        }

        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            DoUpdateQueue();
        }

        private void OnSplitterMoved(object sender, SplitterEventArgs e)
        {
            // Stores the new splitter position as the user moves the splitter. MoveSplitter
            // detaches this handler for programmatic moves.
            this.DiagnosticParameterWindow.ControlPersistenceValues.SplitterPos = mVerticalSplitter.SplitPosition;
        }

        private void OnExpandedChanged(object sender, ExpandedChangeEventArgs e)
        {
            this.DiagnosticParameterWindow.ControlPersistenceValues.SplitterExpanded = mVerticalSplitter.Expanded;
            // Keeps the filter toolbar button's checked state in line with the splitter.
            UpdateControlStates();
        }

        private void OnFilterChanged(object sender, EventArgs args)
        {
            // Reruns CustomRowFilter for all rows.
            mGridView.RefreshData();
        }
 
        #endregion

        #region DevExpress ToolStripButtons Handling

        private void mToolStripButtonECUFilter_Click(object sender, EventArgs e)
        {
            // Toggling the splitter raises ExpandedChanged. That handler persists the state and
            // updates the button.
            mVerticalSplitter.Expanded = !mVerticalSplitter.Expanded;
        }

        private void mToolStripButtonResetMeasurementData_Click(object sender, EventArgs e)
        {
            this.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.ResetMeasurementData();
        }

        private void mToolStripButtonBestFit_Click(object sender, EventArgs e)
        {
            // The flag is set only around the synchronous BestFitColumns call, so widths are
            // measured on unshortened names.
            mBestFitCalculation = true;
            mGridView.BestFitColumns();
            mBestFitCalculation = false;
        }

        private void mToolStripButtonConfiguration_Click(object sender, EventArgs e)
        {
            DiagParamWindowConfigDialog diagParamWindowConfigDialog = new DiagParamWindowConfigDialog(this.DiagnosticParameterWindow, ConfigurationData);

            // The configuration is pushed to the host and the window marked dirty only if the
            // dialog was accepted and something changed.
            if (diagParamWindowConfigDialog.ShowDialog() == DialogResult.OK && diagParamWindowConfigDialog.DirtyFlag)
            {
                this.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.SetConfigurationData(ConfigurationData);
                // Passing false skips the filter rebuild, because the row set is unchanged.
                SetDirtyFlag(false);
            }
        }

        private void mToolStripButtonGlobalOptions_Click(object sender, EventArgs e)
        {
            this.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.OpenGlobalDisplayOptions();
        }

        /// <summary>
        /// Called when [search previous].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void mToolStripSearchPrevious_Click(object sender, EventArgs e)
        {
            // First argument true means find rather than select all; second selects the direction.
            PerformFindAndSelect(true, true);
        }

        /// <summary>
        /// Called when [search next].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void mToolStripSearchNext_Click(object sender, EventArgs e)
        {
            PerformFindAndSelect(true, false);
        }

        /// <summary>
        /// Called when [select all].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void mToolStripSelectAll_Click(object sender, EventArgs e)
        {
            PerformFindAndSelect(false, false);
        }

        /// <summary>
        /// Called when [delete].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void mToolStripDelete_Click(object sender, EventArgs e)
        {
            DeleteSelectedRows();
        }

        private void OnNotifyProcessSearch(object sender, NotifyProcessSearchEventArgs e)
        {
            // The search box's Enter handling uses the same find path as the toolbar buttons.
            PerformFindAndSelect(true, e.Previous);
        }
 
        #endregion

        #region DevExpress RepositoryItem Handling
 
        /// <summary>
        /// Called when [single request].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DevExpress.XtraEditors.Controls.ButtonPressedEventArgs"/> instance containing the event data.</param>
        private void mRepositoryItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The button belongs to the focused row. An item without a native counterpart has not
            // been validated yet and sends nothing.
            DiagnosticParameterWindowItem selectedItem = mGridView.GetFocusedRow() as DiagnosticParameterWindowItem;

            if (selectedItem != null)
            {
                if (selectedItem.ParameterItemNet != null)
                {
                    selectedItem.ParameterItemNet.SendSingleRequest();
                }
            }
        }

        private void mRepositoryItemCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Commits the checkbox immediately, so auto read takes effect on click instead of when
            // the cell loses focus.
            PostEditor();
        }

        private void mRepositoryItemSymbol_CustomButtonClicked(object sender, EventArgs e)
        {
            // A null dialog means no filtered selection is available, so nothing opens.
            SymbolSelectionDialog symbolSelectionDialog = SymbolPopupListDataProvider.Instance.GetFilteredSymbolSelectionDialog();

            if (symbolSelectionDialog == null)
            {
                return;
            }

            // Only a single selection is accepted. Zero or several selected symbols leave the cell
            // unchanged.
            if (symbolSelectionDialog.ShowDialog() == DialogResult.OK && symbolSelectionDialog.SelectedItems.Count == 1)
            {
                PopupListItem newItem = SymbolListItem.Create(SymbolPopupListDataProvider.Instance, symbolSelectionDialog.SelectedItems.ToList().FirstOrDefault());

                if (newItem != null)
                {
                    // The value is written to the active editor, not the row, so it passes
                    // ValidatingEditor like typed input.
                    if (mGridView.ActiveEditor != null)
                    {
                        mGridView.ActiveEditor.EditValue = new PopupListEditValue(newItem);
                    }
                }
            }
        }

        #endregion 

        #region DevExpress BindingSource Handling

        /// <summary>
        /// Called when [add new].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.AddingNewEventArgs"/> instance containing the event data.</param>
        private void mBindingSource_AddingNew(object sender, AddingNewEventArgs e)
        {
            // New rows from the new-item row need the owning window, because the binding source
            // cannot construct the item itself.
            e.NewObject = new DiagnosticParameterWindowItem(this.DiagnosticParameterWindow);
        }

        #endregion

        #region DevExpress GridView Handling

        private void mGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            UpdateControlStates();
        }

        private void mGridView_Click(object sender, EventArgs e)
        {
            GridView gv = sender as GridView;
            Point p = gv.GridControl.PointToClient(Control.MousePosition);
            GridHitInfo hit = gv.CalcHitInfo(p);

            // A click below the last row clears the selection. UpdateControlStates then disables
            // Delete through SelectionChanged.
            if (!hit.InRow)
            {
                //Clear selection when not below available list
                mGridView.ClearSelection();
            }
        }

        private void mGridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //The edit window shall not be opened if...
            //1. We would like to edit the value or the auto read state.
            //2. The parameter name is empty, which would mean that we would edit a deleted parameter that is
            //   still in the table.
            //3. The parameter in the parameter name is not valid => the call is also in the table, but not defined in the database.

            if (mGridView.FocusedColumn != mColName)
            {
                DiagnosticParameterWindowItem diagnosticParameterWindowItem = mGridView.GetFocusedRow() as DiagnosticParameterWindowItem;

                if ((diagnosticParameterWindowItem == null) || (diagnosticParameterWindowItem.ParameterEditValue == null) || (diagnosticParameterWindowItem.ParameterEditValue.Item == null))
                {
                    e.Cancel = true;
                }
            }
        }

        private void mGridView_ShownEditor(object sender, EventArgs e)
        {
            mGeneralService.ShownEditor();
            mKeyboardNavigationService.GridViewShownEditor();

            // reset font change from display text
            if ((mGridView.ActiveEditor != null) && (mGridView.ActiveEditor is PopupListEdit))
            {
                // The name cell's display font, italic for the new-item row, must not carry into
                // the popup editor.
                mGridView.ActiveEditor.Font = mEditorFont;
            }

            // Clears any pending drag start, so a click that opens an editor does not begin a row
            // drag.
            DiagnosticParameterExchangeClient.Instance.Reset(); 
        }

        private void mGridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column == mColName)
            {
                // The handle is resolved from the list source index, because the event reports
                // data source positions.
                DiagnosticParameterWindowItem item = mGridView.GetRow(mGridView.GetRowHandle(e.ListSourceRowIndex)) as DiagnosticParameterWindowItem;

                if (item != null)
                {
                    // Display shortened non-editable display text
                    if (mBestFitCalculation)
                    {
                        // No shortening for calculation.
                        e.DisplayText = item.GetParameterDisplayText();
                    }
                    else
                    {
                        using (Graphics graphics = this.CreateGraphics())
                        {
                            // The focused name cell reserves 50 pixels for the editor's buttons,
                            // other cells only 7. Example: with a 200 pixel column, the focused
                            // cell shortens to 150 pixels and others to 193.
                            if ((this.mGridView.FocusedColumn == mColName) && (e.ListSourceRowIndex == this.mGridView.GetDataSourceRowIndex(this.mGridView.FocusedRowHandle)))
                            {
                                // Use smaller width to make room for the edit button
                                e.DisplayText = item.GetShortenedNameForDisplay(graphics, e.Column.AppearanceCell.Font, mColName.VisibleWidth - 50);
                            }
                            else
                            {
                                e.DisplayText = item.GetShortenedNameForDisplay(graphics, e.Column.AppearanceCell.Font, mColName.VisibleWidth - 7);
                            }
                        }
                    }
                }
            }
        }

        private void mGridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if ((e.Column != mColValue) && (e.Column != mColRawValue))
            {
                return;
            }

            DiagnosticParameterWindowItem diagnosticParameterWindowItem = mGridView.GetRow(e.RowHandle) as DiagnosticParameterWindowItem;

            if (diagnosticParameterWindowItem == null)
            {
                return;
            }

            // Error takes precedence over warning. A deactivated row shows the error image even
            // with non-zero counters.
            if (diagnosticParameterWindowItem.AutoReadDeactivated)
            {
                e.RepositoryItem = mRepositoryItemTextEditError;
                return;
            }

            if (diagnosticParameterWindowItem.DiscardedCounter > 0 ||
                diagnosticParameterWindowItem.TransmitErrorCounter > 0 ||
                diagnosticParameterWindowItem.ReceiveErrorCounter > 0 ||
                diagnosticParameterWindowItem.NegativeResponseCounter > 0)
            {
                e.RepositoryItem = mRepositoryItemTextEditWarning;
                return;
            }

            // The plain editor has no context image, so no tooltip trigger appears.
            e.RepositoryItem = mRepositoryItemTextEdit;
        }

        private void mGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            DiagnosticParameterWindowItem item = mGridView.GetRow(e.RowHandle) as DiagnosticParameterWindowItem;

            // So some customized cell drawing
            if ((item == null) || (item.ParameterEditValue == null) || (item.ParameterEditValue.Item == null))
            {
                // Rows without a resolved parameter are drawn through the general service's custom
                // drawing, except the name cell, which stays editable-looking.
                if (e.Column != mColName)
                {
                    mGeneralService.CustomDrawCell(e, true, true);
                }
            }

            mGeneralService.CustomDrawCellRowContinuation(e);
            // Validation errors are looked up by data source index, which matches the index used
            // in ValidateInput's StoreMapping.
            mGuiValidator.Grid.DisplayError(e.Column, mGridView.GetDataSourceRowIndex(e.RowHandle), e);
        }

        private void mGridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            if (mGridView.FocusedColumn == mColName)
            {
                PopupListEditValue popupListEditValue = e.Value as PopupListEditValue;

                // A name cell cannot be committed without a selected parameter. The editor stays
                // open with this error.
                if ((popupListEditValue == null) || (null == popupListEditValue.Item))
                {
                    e.Valid = false;
                    e.ErrorText = Resources.StrErrorValidateNoParameter;
                }
            }
        }

        private void mGridView_ValidateRow(object sender, ValidateRowEventArgs e)
        {
            DiagnosticParameterWindowItem diagnosticParameterWindowItem = e.Row as DiagnosticParameterWindowItem;

            if (diagnosticParameterWindowItem == null)
            {
                return;
            }

            //Creates a native parameter, if not already done
            if (diagnosticParameterWindowItem.ParameterItemNet == null)
            {
                // Always add new item at the end of list
                diagnosticParameterWindowItem.ParameterItemNet = this.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.AddDiagnosticParameterWindowItemNative(-1, diagnosticParameterWindowItem);

                //Sync all properties to native part
                diagnosticParameterWindowItem.UpdateNativeData();

                // True rebuilds the ECU filters, which may need an entry for the new parameter.
                SetDirtyFlag(true);
            }
        }

        private void mGridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if ((null == e) || (null == e.Appearance) || (null == e.Column))
            {
                return;
            }

            if ((e.Column != mColName) && (e.Column != mColValue) && (e.Column != mColRawValue))
            {
                return;
            }

            DiagnosticParameterWindowItem item = mGridView.GetRow(e.RowHandle) as DiagnosticParameterWindowItem;

            // A null item in the name column means the new-item row. Its prompt is drawn gray and
            // italic.
            if (e.Column == mColName)
            {
                if (item != null)
                {
                    return;
                }

                e.Appearance.Font = mNewCellFont;
                e.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
            }
            else if (e.Column == mColValue || e.Column == mColRawValue)
            {
                // Values of functional group requests are grayed out to set them apart from normal
                // requests.
                if (item != null && item.FunctionalGroupRequest)
                {
                    e.Appearance.ForeColor = System.Drawing.SystemColors.GrayText;
                }
            }
        }

        private void mGridView_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            // FocusedColumnChanged can fire during InitializeComponent, before the constructor
            // creates mGeneralService.
            if (mGeneralService != null)
            {
                mGeneralService.FocusedColumnChanged(e);
            }
        }

        private void mGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            mGeneralService.FocusedRowChanged(e);
        }

        //Hides any entry that does not fulfill the predefined filter conditions
        private void mGridView_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            DiagnosticParameterWindowItem item = mBindingSource[e.ListSourceRow] as DiagnosticParameterWindowItem;

            // Rows without a parameter object have no ECU or service to filter on, so they always
            // stay visible.
            if (item != null && mFilterView != null && item.ParameterCVO != null)
            {
                //How to show: Check if we have to hide the item at ECU qualififer level, then check if hide at ECU filter level.
                e.Visible = mFilterView.IsFilterActive(item.EcuQualifier, item.ServiceQualifier);
            }
            else
            {
                e.Visible = true;
            }

            // Handled makes the grid use this visibility decision instead of its own filter
            // evaluation.
            e.Handled = true;
        }

        //Delete key support
        private void mGridView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteSelectedRows();
            }
        }

        private void mGridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            mGeneralService.PopupMenuShowing(e);
        }

        private void mGridView_GridMenuItemClick(object sender, GridMenuItemClickEventArgs e)
        {
            if (null == e.DXMenuItem)
            {
                return;
            }
		
            // The menu item tag holds the grid string id of the clicked entry. Only Best Fit sets
            // the flag.
            GridStringId? gridStringId = e.DXMenuItem.Tag as GridStringId?;

            //Context menu for best fit columns choosen
            if ((gridStringId != null) && (gridStringId.Value == GridStringId.MenuColumnBestFit))
            {
                // The grid measures right after this event; the posted reset brings the shortened
                // names back once it is done.
                mBestFitCalculation = true;
                BeginInvoke(new Action(() => mBestFitCalculation = false));
            }
        }

        //Resize columns to best fit
        private void mGridView_DoubleClick(object sender, EventArgs e)
        {
            GridView gv = sender as GridView;
            Point p = gv.GridControl.PointToClient(MousePosition);
            GridHitInfo hit = gv.CalcHitInfo(p);

            if (hit.Column == mColName)
            {
                // Only a double click on the name column's right edge triggers best fit. Other
                // double clicks do nothing here.
                if (hit.HitTest == GridHitTest.ColumnEdge)
                {
                    mBestFitCalculation = true;
                    mColName.BestFit();
                    mBestFitCalculation = false;
                }
            }
        }

        #endregion
            
        #region DevExpress GridControl Handling

        private void mGridControl_ProcessGridKey(object sender, KeyEventArgs e)
        {
            mKeyboardNavigationService.GridControlProcessGridKey(e);
        }

        private void mGridControl_EditorKeyDown(object sender, KeyEventArgs e)
        {
            mKeyboardNavigationService.GridControlEditorKeyDown(e);
        }

        #endregion

        #region Drag&Drop
     
        /// <summary>
        /// Called when [drag enter].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
        private void mGridControl_DragEnter(object sender, DragEventArgs e)
        {
            // Drop data from this grid and from external sources is expected as a DataObject.
            DataObject dataObject = (DataObject)e.Data;

            if (!DiagnosticParameterExchangeClient.IsValidDropData(dataObject))
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                //Inbound -> move, Player -> copy
                if (DiagnosticParameterExchangeClient.Instance.HasLastLeftMouseClick)
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }
 
        /// <summary>
        /// Called when [drag drop].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
        private void mGridControl_DragDrop(object sender, DragEventArgs e)
        {
            DataObject dataObject = (DataObject)e.Data;

            if (DiagnosticParameterExchangeClient.IsValidDropData(dataObject))
            {
                GridControl grid = sender as GridControl;
                GridHitInfo hitInfo = mGridView.CalcHitInfo(grid.PointToClient(new Point(e.X, e.Y)));

                // -1 means append at the end. It is used when the drop is not over a data row.
                int insertPos = -1;

                if (hitInfo.RowHandle >= 0)
                {
                    insertPos = mGridView.GetDataSourceRowIndex(hitInfo.RowHandle);
                }

                mGridView.BeginUpdate();

                if (DiagnosticParameterExchangeClient.Instance.HasLastLeftMouseClick)
                {
                    //=== Inbound reordering ===

                    DiagnosticParameterWindowItem hoveredItem = null;
                    // Row handles are read before any list change, because they become stale once
                    // items are removed.
                    int[] selectedRowHandles = mGridView.GetSelectedRows();
                    List<DiagnosticParameterWindowItem> allSelectedItems = new List<DiagnosticParameterWindowItem>();

                    //Selected list can be empty, can thare end make problems being used in search/insert
                    if (hitInfo.RowHandle >= 0)
                    {
                        hoveredItem = mGridView.GetRow(hitInfo.RowHandle) as DiagnosticParameterWindowItem;
                    }

                    //Create item list from selection, exchange client only backups selection handles
                    for (uint i = 0; i < selectedRowHandles.Length; i++)
                    {
                        allSelectedItems.Add(mGridView.GetRow(selectedRowHandles[i]) as DiagnosticParameterWindowItem);
                    }

                    // Dropping onto a row moves the selection in front of it. Example: A B C D
                    // with B selected, dropped on D: after removal A C D, D is at index 2, result
                    // A C B D.
                    if (hoveredItem != null)
                    {
                        // Remove all the elements that are being moved from the data source
                        foreach (DiagnosticParameterWindowItem item in allSelectedItems)
                        {
                            mBindingSource.List.Remove(item);
                        }

                        // Search the index of the item that has been dropped on (hovered item)
                        insertPos = mBindingSource.List.IndexOf(hoveredItem);

                        //If item isn't available anymore, use first position
                        if (insertPos < 0)
                        {
                            insertPos = 0;
                        }

                        // Reinsert the elements and let the data source manage the index
                        foreach (DiagnosticParameterWindowItem item in allSelectedItems)
                        {
                            // The index advances after each insert, so the moved items keep their
                            // relative order.
                            mBindingSource.List.Insert(insertPos++, item);
                        }
                    }
                    else
                    {
                        //Move to the end of list, dotNet uses generic sorting which doesn't support extended stable sorting.
                        foreach (DiagnosticParameterWindowItem item in allSelectedItems)
                        {
                            mBindingSource.List.Remove(item);
                            mBindingSource.List.Add(item);
                        }
                    }

                    //Update native list with new order
                    List<uint> identities = new List<uint>(mBindingSource.List.Count);

                    foreach (var item in mBindingSource.List)
                    {
                        identities.Add((item as DiagnosticParameterWindowItem).Identity);
                    }

                    this.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.UpdateDiagnosticParameterWindowItemOrder(identities);
                }
                else
                {
                    //=== Add new parameter selected from Player or ECU tracer. ===

                    DiagnosticParameterWindowItem newParameterWindowItem = null;
                    foreach (var symbol in DiagnosticParameterExchangeClient.Instance.DroppedSymbols)
                    {
                        newParameterWindowItem = new DiagnosticParameterWindowItem(this.DiagnosticParameterWindow);
                        // The native item is created at the same position where the grid item is
                        // inserted below.
                        newParameterWindowItem.ParameterItemNet = this.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.AddDiagnosticParameterWindowItemNative(insertPos, newParameterWindowItem);
                        newParameterWindowItem.ParameterEditValue = new PopupListEditValue(SymbolListItem.Create(SymbolPopupListDataProvider.Instance, symbol));

                        if (insertPos >= 0)
                        {
                            mBindingSource.List.Insert(insertPos, newParameterWindowItem);
                            // Following symbols go after the previous one, so dropped symbols keep
                            // their order.
                            ++insertPos;
                        }
                        else
                        {
                            mBindingSource.List.Add(newParameterWindowItem);
                        }

                        // Syncs after ParameterEditValue is set, so the native item receives the
                        // chosen symbol.
                        newParameterWindowItem.UpdateNativeData();
                    }

                    // After new entries are inserted, set parameter name column as focused column 
                    mGridView.FocusedColumn = mColName;
                }

                // RefreshData reapplies the row filter to inserted and moved rows before the
                // update block ends.
                mGridView.RefreshData();
                mGridView.EndUpdate();

                // True rebuilds the ECU filters, because dropped symbols may add new ECUs.
                SetDirtyFlag(true);
            }
        }
        
        /// <summary>
        /// Called when [drag over].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
        private void mGridControl_DragOver(object sender, DragEventArgs e)
        {
            // External drags are only evaluated in DragEnter. Here only in-grid reordering changes
            // the effect.
            if (DiagnosticParameterExchangeClient.Instance.HasLastLeftMouseClick)
            {
                GridControl grid = sender as GridControl;
                GridHitInfo hitInfo = mGridView.CalcHitInfo(grid.PointToClient(new Point(e.X, e.Y)));

                if (hitInfo.RowHandle >= 0)
                {
                    int[] selectedRowHandles = mGridView.GetSelectedRows();

                    if (selectedRowHandles.Length > 0)
                    {
                        for (int i = 0; i < selectedRowHandles.Length; i++)
                        {
                            //Don't allow to drag&drop at the same row!
                            if (selectedRowHandles[i] == hitInfo.RowHandle)
                            {
                                e.Effect = DragDropEffects.None;
                                return;
                            }
                        }
                    }
                }

                //Only move, Player drags are handled in the E+E exchange client
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Called when [mouse down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void mGridControl_MouseDown(object sender, MouseEventArgs e)
        {
            GridHitInfo hitInfo = mGridView.CalcHitInfo(e.Location);

            // A drag start is only remembered for a left press on a data row. Any other press
            // clears it, so HasLastLeftMouseClick reflects only row presses.
            if ((MouseButtons.Left == e.Button) && (hitInfo.RowHandle >= 0))
            {
                DiagnosticParameterExchangeClient.Instance.LastLeftMouseDown = e.Location;
            }
            else
            {
                DiagnosticParameterExchangeClient.Instance.Reset();
            }

            mGeneralService.MouseDown(e);
        }
 
        private void mGridControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && DiagnosticParameterExchangeClient.Instance.HasLastLeftMouseClick)
            {
                Point startPoint = DiagnosticParameterExchangeClient.Instance.LastLeftMouseDown;

                // The mouse must move more than 3 pixels on either axis before a drag begins.
                // Example: from (10, 10) to (14, 10) starts a drag; to (13, 12) does not.
                if ((Math.Abs(startPoint.X - e.Location.X) > 3) ||
                    (Math.Abs(startPoint.Y - e.Location.Y) > 3))
                {
                    DiagnosticParameterExchangeClient.Instance.DragSelectedGridRows(mGridView);
                }
            }
        }
 
        /// <summary>
        /// Called when [mouse up].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void mGridControl_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button ends any pending drag start.
            DiagnosticParameterExchangeClient.Instance.Reset();
        }

        #endregion

        /// <summary>
        /// Overrides help behavior. Sets the help topic ID for this help dialog.
        /// </summary>
        /// <param name="hevent">HelpEvent.</param>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            base.OnHelpRequested(hevent);
            // 350u is the help topic for this window.
            this.DiagnosticParameterWindow.Application.ShowHelp(350u);
        }
        
        #region Support methods

        private void SetReadOnlyStates(bool readOnly)
        {
            // Value, raw value, unit and single request columns are read-only in the designer.
            // Only these three toggle.
            mColName.OptionsColumn.AllowEdit = !readOnly;
            mColCycleTime.OptionsColumn.AllowEdit = !readOnly;
            mColAutoRead.OptionsColumn.AllowEdit = !readOnly;

            // Read-only mode removes drag/drop and Delete key handling completely. The flag
            // ensures each handler is attached at most once.
            if (readOnly)
            {
                if (ReadOnlyEventsRegistered)
                {
                    mGridControl.DragDrop -= mGridControl_DragDrop;
                    mGridControl.DragEnter -= mGridControl_DragEnter;
                    mGridControl.DragOver -= mGridControl_DragOver;
                    mGridView.KeyUp -= mGridView_KeyUp;

                    ReadOnlyEventsRegistered = false;
                }
            }
            else
            {
                if (!ReadOnlyEventsRegistered)
                {
                    mGridControl.DragDrop += mGridControl_DragDrop;
                    mGridControl.DragEnter += mGridControl_DragEnter;
                    mGridControl.DragOver += mGridControl_DragOver;
                    mGridView.KeyUp += mGridView_KeyUp;

                    ReadOnlyEventsRegistered = true;
                }
            }
            
            UpdateControlStates();
        }

        /// <summary>
        /// Updates the states of the controls.
        /// </summary>
        private void UpdateControlStates()
        {
            mToolStripButtonECUFilter.Checked = mVerticalSplitter.Expanded;
            // Delete depends on the configured read-only mode only, not on an overload-forced
            // state.
            mToolStripDelete.Enabled = mGridView.SelectedRowsCount > 0 && !ReadOnly;

            //Send single request button
            mRepositoryItemButtonEdit.Buttons.FirstOrDefault().Enabled = this.DiagnosticParameterWindow.Application.IsMeasurementRunning;
        }

        private void MoveSplitter(DevComponents.DotNetBar.ExpandableSplitter splitter, int nTargetPosition)
        {
            //Avoid triggering the event by moving the splitter...
            if (splitter.SplitPosition != nTargetPosition)
            {
                splitter.SplitterMoved -= OnSplitterMoved;
                splitter.SplitPosition = nTargetPosition;
                splitter.SplitterMoved += OnSplitterMoved;
            }
        }

        /// <summary>
        /// Expands the splitter.
        /// </summary>
        /// <param name="splitter">The splitter.</param>
        /// <param name="expanded">if set to <c>true</c> [expanded].</param>
        private void ExpandSplitter(DevComponents.DotNetBar.ExpandableSplitter splitter, bool expanded)
        {
            // Same guard as MoveSplitter, so restoring the state does not write back or trigger
            // UpdateControlStates.
            if (splitter.Expanded != expanded)
            {
                //Avoid triggering the event by changing the state of the expand splitter by ourself
                splitter.ExpandedChanged -= OnExpandedChanged;
                splitter.Expanded = expanded;
                splitter.ExpandedChanged += OnExpandedChanged;
            }
        }

        /// <summary>
        /// Updates the persistence information.
        /// </summary>
        internal void UpdatePersistenceInfo()
        {
            // Writes the values that Load and OnApplicationIdle read back. The field order here
            // matches Load.
            this.DiagnosticParameterWindow.ControlPersistenceValues.SplitterExpanded = mVerticalSplitter.Expanded;
            this.DiagnosticParameterWindow.ControlPersistenceValues.SplitterPos = mVerticalSplitter.SplitPosition;

            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnName.ColumnIndex = mColName.VisibleIndex;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnName.ColumnWidth = mColName.Width;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnName.ColumnVisible = mColName.Visible;

            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnCycleTime.ColumnIndex = mColCycleTime.VisibleIndex;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnCycleTime.ColumnWidth = mColCycleTime.Width;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnCycleTime.ColumnVisible = mColCycleTime.Visible;

            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnValue.ColumnIndex = mColValue.VisibleIndex;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnValue.ColumnWidth = mColValue.Width;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnValue.ColumnVisible = mColValue.Visible;

            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnSingleRequest.ColumnIndex = mColSingleRequest.VisibleIndex;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnSingleRequest.ColumnWidth = mColSingleRequest.Width;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnSingleRequest.ColumnVisible = mColSingleRequest.Visible;

            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnUnit.ColumnIndex = mColUnit.VisibleIndex;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnUnit.ColumnWidth = mColUnit.Width;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnUnit.ColumnVisible = mColUnit.Visible;

            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnAutoRead.ColumnIndex = mColAutoRead.VisibleIndex;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnAutoRead.ColumnWidth = mColAutoRead.Width;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnAutoRead.ColumnVisible = mColAutoRead.Visible;

            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnRawValue.ColumnIndex = mColRawValue.VisibleIndex;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnRawValue.ColumnWidth = mColRawValue.Width;
            this.DiagnosticParameterWindow.ControlPersistenceValues.ColumnRawValue.ColumnVisible = mColRawValue.Visible;
        }

        private void PostEditor()
        {
            // Without an active editor there is nothing to commit, and update locking is skipped.
            if (mGridView.ActiveEditor == null)
            {
                return;
            }

            mGridView.BeginUpdate();
            mGridView.PostEditor();
            mGridView.EndUpdate();
        }

        private void ValidateInput()
        {
            // All previous errors and mappings are cleared, so rows that were deleted or fixed
            // lose their marks.
            mGuiValidator.General.Reset(true, true);
            mGuiValidator.Grid.ResetMapping();

            foreach (DiagnosticParameterWindowItem item in mBindingSource)
            {
                // The mapping index is the binding source position, which CustomDrawCell looks up
                // through GetDataSourceRowIndex.
                mGuiValidator.Grid.StoreMapping(mColName, mBindingSource.IndexOf(item), item, () => item.ParameterEditValue);
                mGuiValidator.Grid.StoreMapping(mColCycleTime, mBindingSource.IndexOf(item), item, () => item.CycleTime);

                // A missing parameter and an invalid one are exclusive. An empty name is reported
                // as missing rather than invalid.
                if (item.ParameterEditValue == null || item.ParameterEditValue.Item == null)
                {
                    mGuiValidator.ResultCollector.SetErrorText(1u, item, () => item.ParameterEditValue, Resources.StrErrorValidateNoParameter);
                }
                else if (item.ParameterCVO == null || item.ParameterCVO.CheckDBConnection() == IConfiguredValueObject.DBChangeResult.Invalidated)
                {
                    mGuiValidator.ResultCollector.SetErrorText(1u, item, () => item.ParameterEditValue, Resources.StrErrorValidateParameterInvalid);
                }

                int nCycleTime;

                // An empty, non-numeric or out-of-range (0..86400000) cycle time is marked invalid.
                // Example: "90000000" fails.
                if (!Int32.TryParse(item.CycleTime, out nCycleTime) || nCycleTime < 0 || nCycleTime > 86400000)
                {
                    mGuiValidator.ResultCollector.SetErrorText(1u, item, () => item.CycleTime, Resources.StrErrorValidateCycleTimeInvalid);
                }
            }

            // Shows the collected errors only after all rows are processed.
            mGuiValidator.General.ActivateErrorProvidersForFormatAndModelErrors();
        }

        /// <summary>
        /// Sets the dirty flag.
        /// </summary>
        /// <param name="updateFilter">If true, just update the list of filters. If false, don't -> e.g. we only change one property in the row.</param>
        public void SetDirtyFlag(bool updateFilter)
        {
            // The host is marked dirty before revalidation, even if validation then finds errors.
            this.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.SetGlobalDirtyFlag();

            mGridView.BeginUpdate();
            ValidateInput();

            if (updateFilter)
            {
                mFilterView.UpdatePredefinedFilters();
            }

            mGridView.EndUpdate();
        }

        private void CreateFilterControl()
        {
            if (mFilterView == null)
            {
                mFilterView = new PredefinedFilterView(this);
                mFilterView.Dock = DockStyle.Fill;
                myPanelECUFilter.Controls.Add(mFilterView);

                //Move to the most front control layer to be able to draw the splitter
                myPanelECUFilter.Controls.SetChildIndex(mFilterView, 0); 
            }
        }

        private void DeleteSelectedRows()
        {
            int[] selectedRowHandles = mGridView.GetSelectedRows();
            List<DiagnosticParameterWindowItem> selectedItems = new List<DiagnosticParameterWindowItem>();

            // Items are collected first, because removing rows invalidates the selected handles.
            for (int i = 0; i < selectedRowHandles.Length; i++)
            {
                selectedItems.Add(mGridView.GetRow(selectedRowHandles[i]) as DiagnosticParameterWindowItem);
            }

            if (selectedItems.Count > 0)
            {
                // Delete the diag call native.
                List<uint> identities = new List<uint>();

                mGridView.BeginUpdate();

                foreach (var item in selectedItems)
                {
                    identities.Add(item.Identity);
                    // Each item is removed from the grid and disposed. The native side gets all
                    // identities in one call afterwards.
                    mBindingSource.Remove(item);
                    item.Dispose();
                }

                this.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.RemoveDiagnosticParameterWindowItems(identities);

                mGridView.EndUpdate();

                // Delete the diag call gui.
                SetDirtyFlag(true);
            }
        }

        /// <summary>
        /// Performs a find and/or select operation on the current view based on the selection within the search control.
        /// </summary>
        /// <param name="findAction">If set to <c>true</c> a find action will be processed.</param>
        /// <param name="previous">If set to <c>true</c> the find operation is processed in the previous direction.</param>
        private void PerformFindAndSelect(bool findAction, bool previous)
        {
            List<SearchPopupItem> strSearchItems;
            List<SearchOptionsPopupCheckItem> searchOptionsList;
            bool bMatchCase;
            bool bWholeWord;

            mToolStripSearch.ComboBoxCtrl.GetSelection(out strSearchItems, out searchOptionsList);

            // Without a search entry or an option list nothing happens. Neither selection nor
            // focus changes.
            if ((null == strSearchItems) || (0 == strSearchItems.Count) || (null == searchOptionsList))
            {
                return;
            }

            //Set the focus to the GridView to enable selection highlightning
            mGridView.Focus();

            GetOptions(searchOptionsList, out bMatchCase, out bWholeWord);

            // Only a single free-text entry is searched. Other item kinds or several entries are
            // ignored.
            if ((strSearchItems.Count == 1) && (strSearchItems[0] is SearchPopupTextItem))
            {
                if (findAction)
                {
                    FindItem(strSearchItems[0].Text, previous, bMatchCase, bWholeWord);
                }
                else
                {
                    SelectAll(strSearchItems[0].Text, bMatchCase, bWholeWord);
                }
            }
        }

        private string CreateRegexPattern(string searchString, bool wholeWord)
        {
            // The search text is matched literally. Example: "a.b" matches only "a.b", not "axb".
            searchString = Regex.Escape(searchString);

            if (wholeWord)
            {
                // The backslash must be escaped, because \b is a backspace within a string literal.
                searchString = "\\b" + searchString + "\\b";
            }

            return searchString;
        }

        private void SelectAll(string searchString, bool matchCase, bool wholeWord)
        {
            DiagnosticParameterWindowItem item = null;
            string pattern = CreateRegexPattern(searchString, wholeWord);
            int rowHandle = -1;
            bool firstMatch = true;

            // Cleared first, so only the matches of this search stay selected.
            mGridView.ClearSelection();

            foreach (object obj in ParameterList)
            {
                rowHandle = mGridView.FindRow(obj);

                //The list can contain entries, that aren't visible due to row filters/hide mechanism
                if (mGridView.GetVisibleIndex(rowHandle) < 0)
                {
                    //entry is hidden due to filtering etc.
                    continue;
                }

                item = obj as DiagnosticParameterWindowItem;

                //Compare according to the case value
                if (Regex.IsMatch(item.GetParameterDisplayText(), pattern, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase))
                {
                    mGridView.SelectRow(rowHandle);

                    //At the first match, focus on this item
                    if (firstMatch)
                    {
                        mGridView.FocusedRowHandle = rowHandle;
                        firstMatch = false;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the specified item.
        /// </summary>
        /// <param name="searchString">The search string.</param>
        /// <param name="previous">Determines to search in forward or in backward direction, <c>true</c> searches previous entry, <c>false</c> next entry.</param>
        /// <param name="matchCase">if set to <c>true</c> [match case].</param>
        /// <param name="wholeWord">if set to <c>true</c> [whole word].</param>
        private void FindItem(string searchString, bool previous, bool matchCase, bool wholeWord)
        {
            if (mBindingSource.Count == 0)
            {
                return;
            }

            DiagnosticParameterWindowItem item = null;
            string pattern = CreateRegexPattern(searchString, wholeWord);
            int focusedRow = mGridView.GetFocusedDataSourceRowIndex();

            //No valid focused entry, start the search so that every entry is checked once
            if (focusedRow < 0 || focusedRow >= mBindingSource.Count)
            {
                focusedRow = mBindingSource.Count - 1;
            }

            int index = focusedRow;
            int rowHandle = -1;

            // Cleared before searching. When no match is found, nothing stays selected.
            mGridView.ClearSelection();

            // Each row is checked once. The starting row comes last, so with another match present
            // the search moves on. With no other match it falls back to the start row itself.
            do
            {
                if (previous)
                {
                    index--;
                }
                else
                {
                    index++;
                }

                // Wrap-around in both directions. Example: with 5 rows, stepping back from 0 gives
                // 4 and stepping forward from 4 gives 0.
                if (index < 0)
                {
                    index = mBindingSource.Count - 1;
                }
                else if (index >= mBindingSource.Count)
                {
                    index = 0;
                }

                rowHandle = mGridView.FindRow(mBindingSource[index]);

                //The list can contain entries, that aren't visible due to row filters/hide mechanism
                if (mGridView.GetVisibleIndex(rowHandle) < 0)
                {
                    //entry is hidden due to filtering etc.
                    continue;
                }

                item = mBindingSource[index] as DiagnosticParameterWindowItem;

                if (Regex.IsMatch(item.GetParameterDisplayText(), pattern, matchCase ? RegexOptions.None : RegexOptions.IgnoreCase))
                {
                    mGridView.SelectRow(rowHandle);
                    mGridView.FocusedRowHandle = rowHandle;

                    break;
                }
            }
            while (index != focusedRow);
        }

        /// <summary>
        /// Gets the current options.
        /// </summary>
        /// <param name="options">Available options of the search control.</param>
        /// <param name="bMatchCase">It true, match case is enabled, otherwise false.</param>
        /// <param name="bWholeWord">If true, whole word option is enabled, otherwise false.</param>
        private void GetOptions(List<SearchOptionsPopupCheckItem> options, out bool bMatchCase, out bool bWholeWord)
        {
            bMatchCase = false;
            bWholeWord = false;

            // Each option that appears in the list counts as enabled. Both default to off.
            foreach (SearchOptionsPopupCheckItem item in options)
            {
                if (item.Text == SearchPopupCtrl.SearchMatchCaseString)
                {
                    bMatchCase = true;
                }

                if (item.Text == SearchPopupCtrl.SearchWholeWordsString)
                {
                    bWholeWord = true;
                }
            }
        }

        /// <summary>
        /// Updates the diagnosticParameterWindowItem values. Only used for rendering purposes (not functional).
        /// </summary>
        private void UpdateValues()
        {
            // All rows are updated inside one update block, so the grid repaints once.
            mGridView.BeginUpdate();

            foreach (object item in mBindingSource.List)
            {
                (item as DiagnosticParameterWindowItem).UpdateValue();
            }

            mGridView.EndUpdate();
        }

        /// <summary>
        /// Sets the window title.
        /// </summary>
        /// <param name="deactivated">if set to <c>true</c> [window is marked as deactivated].</param>
        private void SetWindowTitle(bool deactivated)
        {
            // The deactivated suffix is appended to the base title, never to an already changed
            // title.
            if (deactivated)
            {
                this.Text = Resources.StrMainWindow + Resources.StrDeactivated;
            }
            else
            {
                this.Text = Resources.StrMainWindow;
            }
        }

        /// <summary>
        /// Updates diagnosticParameterWindowItems in list, that have changed.
        /// </summary>
        private void DoUpdateQueue()
        {
            // An empty queue leaves the grid untouched, so idle ticks do no work.
            if (mUpdateArgs.Count == 0)
            {
                return;
            }

            int rowHandle = -1;
            DiagnosticParameterWindowItem diagnosticParameterWindowItem = null;

            foreach (var element in mUpdateArgs)
            {
                diagnosticParameterWindowItem = element.Value;
                // FindRow can return an invalid handle for rows hidden by the filter. Such
                // refreshes simply have no visible effect.
                rowHandle = mGridView.FindRow(diagnosticParameterWindowItem);

                //The list contains ALL parameters available, so the current entry
                //could be below/above the visible range => rowHandle = -1
                //The list can also contain entries, that aren't visible due to row filters/hide mechanism

                //Update auto read state first, cause the following value update uses this flag!
                if (diagnosticParameterWindowItem.AutoReadDeactivated)
                {
                    // An open auto read editor is committed first, so the refreshed checkbox is
                    // not overwritten by a stale edit.
                    if (mGridView.FocusedColumn == mColAutoRead)
                    {
                        PostEditor();
                    }

                    mGridView.RefreshRowCell(rowHandle, mColAutoRead);
                }

                mGridView.RefreshRowCell(rowHandle, mColValue);
                mGridView.RefreshRowCell(rowHandle, mColRawValue);
            }

            //All updates work up, cleanup list
            mUpdateArgs.Clear();
        }
        #endregion
    }
}
