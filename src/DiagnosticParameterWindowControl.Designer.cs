namespace Vector.CANalyzer.DiagnosticParameterWindow
{
    internal partial class DiagnosticParameterWindowControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagnosticParameterWindowControl));
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            this.mToolStrip = new System.Windows.Forms.ToolStrip();
            this.mToolStripButtonECUFilter = new System.Windows.Forms.ToolStripButton();
            this.mToolStripDelete = new System.Windows.Forms.ToolStripButton();
            this.mToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mToolStripSelectAll = new System.Windows.Forms.ToolStripButton();
            this.mToolStripSearchNext = new System.Windows.Forms.ToolStripButton();
            this.mToolStripSearchPrevious = new System.Windows.Forms.ToolStripButton();
            this.mToolStripSearch = new Vector.CANalyzer.DiagnosticParameterWindow.Controls.ToolStripSearchControlHost();
            this.mToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mToolStripButtonGlobalOptions = new System.Windows.Forms.ToolStripButton();
            this.mToolStripButtonConfiguration = new System.Windows.Forms.ToolStripButton();
            this.mToolStripButtonBestFit = new System.Windows.Forms.ToolStripButton();
            this.mToolStripButtonResetMeasurementData = new System.Windows.Forms.ToolStripButton();
            this.mPanelBackground = new Vector.CANalyzer.DiagnosticParameterWindow.Controls.MyPanel();
            this.mGridControl = new DevExpress.XtraGrid.GridControl();
            this.mBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.mGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.mColName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.mRepositoryItemSymbol = new Vector.PopupList.Editors.RepositoryItemPopupListEdit();
            this.mColAutoRead = new DevExpress.XtraGrid.Columns.GridColumn();
            this.mRepositoryItemCheckBox = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.mColCycleTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.mRepositoryItemIntegerEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.mColValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.mRepositoryItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.mColSingleRequest = new DevExpress.XtraGrid.Columns.GridColumn();
            this.mRepositoryItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.mColUnit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.mColRawValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.mRepositoryItemTextEditWarning = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.mRepositoryItemTextEditError = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.mToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.mVerticalSplitter = new Vector.Common.Forms.ExpandableSplitter();
            this.myPanelECUFilter = new Vector.CANalyzer.DiagnosticParameterWindow.Controls.MyPanel();
            this.mToolStrip.SuspendLayout();
            this.mPanelBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemCheckBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemIntegerEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemTextEditWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemTextEditError)).BeginInit();
            this.SuspendLayout();
            // 
            // mToolStrip
            // 
            this.mToolStrip.AllowMerge = false;
            this.mToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mToolStripButtonECUFilter,
            this.mToolStripDelete,
            this.mToolStripSeparator1,
            this.mToolStripSelectAll,
            this.mToolStripSearchNext,
            this.mToolStripSearchPrevious,
            this.mToolStripSearch,
            this.mToolStripSeparator2,
            this.mToolStripButtonGlobalOptions,
            this.mToolStripButtonConfiguration,
            this.mToolStripButtonBestFit,
            this.mToolStripButtonResetMeasurementData});
            resources.ApplyResources(this.mToolStrip, "mToolStrip");
            this.mToolStrip.Name = "mToolStrip";
            // 
            // mToolStripButtonECUFilter
            // 
            this.mToolStripButtonECUFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mToolStripButtonECUFilter.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.Filter;
            resources.ApplyResources(this.mToolStripButtonECUFilter, "mToolStripButtonECUFilter");
            this.mToolStripButtonECUFilter.Name = "mToolStripButtonECUFilter";
            this.mToolStripButtonECUFilter.Click += new System.EventHandler(this.mToolStripButtonECUFilter_Click);
            // 
            // mToolStripDelete
            // 
            this.mToolStripDelete.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mToolStripDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mToolStripDelete.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.Delete;
            resources.ApplyResources(this.mToolStripDelete, "mToolStripDelete");
            this.mToolStripDelete.Name = "mToolStripDelete";
            this.mToolStripDelete.Click += new System.EventHandler(this.mToolStripDelete_Click);
            // 
            // mToolStripSeparator1
            // 
            this.mToolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mToolStripSeparator1.Name = "mToolStripSeparator1";
            resources.ApplyResources(this.mToolStripSeparator1, "mToolStripSeparator1");
            // 
            // mToolStripSelectAll
            // 
            this.mToolStripSelectAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mToolStripSelectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mToolStripSelectAll.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.FindMarked;
            resources.ApplyResources(this.mToolStripSelectAll, "mToolStripSelectAll");
            this.mToolStripSelectAll.Name = "mToolStripSelectAll";
            this.mToolStripSelectAll.Click += new System.EventHandler(this.mToolStripSelectAll_Click);
            // 
            // mToolStripSearchNext
            // 
            this.mToolStripSearchNext.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mToolStripSearchNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mToolStripSearchNext.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.FindNext;
            resources.ApplyResources(this.mToolStripSearchNext, "mToolStripSearchNext");
            this.mToolStripSearchNext.Name = "mToolStripSearchNext";
            this.mToolStripSearchNext.Click += new System.EventHandler(this.mToolStripSearchNext_Click);
            // 
            // mToolStripSearchPrevious
            // 
            this.mToolStripSearchPrevious.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mToolStripSearchPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mToolStripSearchPrevious.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.FindPrevious;
            resources.ApplyResources(this.mToolStripSearchPrevious, "mToolStripSearchPrevious");
            this.mToolStripSearchPrevious.Name = "mToolStripSearchPrevious";
            this.mToolStripSearchPrevious.Click += new System.EventHandler(this.mToolStripSearchPrevious_Click);
            // 
            // mToolStripSearch
            // 
            this.mToolStripSearch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mToolStripSearch.Margin = new System.Windows.Forms.Padding(2, 1, 2, 1);
            this.mToolStripSearch.Name = "mToolStripSearch";
            resources.ApplyResources(this.mToolStripSearch, "mToolStripSearch");
            // 
            // mToolStripSeparator2
            // 
            this.mToolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mToolStripSeparator2.Name = "mToolStripSeparator2";
            resources.ApplyResources(this.mToolStripSeparator2, "mToolStripSeparator2");
            // 
            // mToolStripButtonGlobalOptions
            // 
            this.mToolStripButtonGlobalOptions.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mToolStripButtonGlobalOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mToolStripButtonGlobalOptions.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.GlobalOptions;
            resources.ApplyResources(this.mToolStripButtonGlobalOptions, "mToolStripButtonGlobalOptions");
            this.mToolStripButtonGlobalOptions.Name = "mToolStripButtonGlobalOptions";
            this.mToolStripButtonGlobalOptions.Click += new System.EventHandler(this.mToolStripButtonGlobalOptions_Click);
            // 
            // mToolStripButtonConfiguration
            // 
            this.mToolStripButtonConfiguration.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mToolStripButtonConfiguration.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mToolStripButtonConfiguration.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.DiagParamConfig;
            resources.ApplyResources(this.mToolStripButtonConfiguration, "mToolStripButtonConfiguration");
            this.mToolStripButtonConfiguration.Name = "mToolStripButtonConfiguration";
            this.mToolStripButtonConfiguration.Click += new System.EventHandler(this.mToolStripButtonConfiguration_Click);
            // 
            // mToolStripButtonBestFit
            // 
            this.mToolStripButtonBestFit.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mToolStripButtonBestFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mToolStripButtonBestFit.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.FitAllColumns;
            resources.ApplyResources(this.mToolStripButtonBestFit, "mToolStripButtonBestFit");
            this.mToolStripButtonBestFit.Name = "mToolStripButtonBestFit";
            this.mToolStripButtonBestFit.Click += new System.EventHandler(this.mToolStripButtonBestFit_Click);
            // 
            // mToolStripButtonResetMeasurementData
            // 
            this.mToolStripButtonResetMeasurementData.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mToolStripButtonResetMeasurementData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mToolStripButtonResetMeasurementData.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.Reload;
            resources.ApplyResources(this.mToolStripButtonResetMeasurementData, "mToolStripButtonResetMeasurementData");
            this.mToolStripButtonResetMeasurementData.Name = "mToolStripButtonResetMeasurementData";
            this.mToolStripButtonResetMeasurementData.Click += new System.EventHandler(this.mToolStripButtonResetMeasurementData_Click);
            // 
            // mPanelBackground
            // 
            this.mPanelBackground.Controls.Add(this.mGridControl);
            this.mPanelBackground.Controls.Add(this.mVerticalSplitter);
            this.mPanelBackground.Controls.Add(this.myPanelECUFilter);
            resources.ApplyResources(this.mPanelBackground, "mPanelBackground");
            this.mPanelBackground.Name = "mPanelBackground";
            // 
            // mGridControl
            // 
            this.mGridControl.AllowDrop = true;
            this.mGridControl.DataSource = this.mBindingSource;
            resources.ApplyResources(this.mGridControl, "mGridControl");
            this.mGridControl.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
            this.mGridControl.LookAndFeel.UseWindowsXPTheme = true;
            this.mGridControl.MainView = this.mGridView;
            this.mGridControl.Name = "mGridControl";
            this.mGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.mRepositoryItemCheckBox,
            this.mRepositoryItemSymbol,
            this.mRepositoryItemButtonEdit,
            this.mRepositoryItemTextEdit,
            this.mRepositoryItemTextEditWarning,
            this.mRepositoryItemTextEditError,
            this.mRepositoryItemIntegerEdit});
            this.mGridControl.ToolTipController = this.mToolTipController;
            this.mGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.mGridView});
            this.mGridControl.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.mGridControl_ProcessGridKey);
            this.mGridControl.EditorKeyDown += new System.Windows.Forms.KeyEventHandler(this.mGridControl_EditorKeyDown);
            this.mGridControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mGridControl_MouseDown);
            this.mGridControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mGridControl_MouseMove);
            this.mGridControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mGridControl_MouseUp);
            // 
            // mBindingSource
            // 
            this.mBindingSource.AllowNew = true;
            this.mBindingSource.DataSource = typeof(Vector.CANalyzer.DiagnosticParameterWindow.DiagnosticParameterWindowItem);
            this.mBindingSource.AddingNew += new System.ComponentModel.AddingNewEventHandler(this.mBindingSource_AddingNew);
            // 
            // mGridView
            // 
            this.mGridView.Appearance.HideSelectionRow.BackColor = ((System.Drawing.Color)(resources.GetObject("mGridView.Appearance.HideSelectionRow.BackColor")));
            this.mGridView.Appearance.HideSelectionRow.ForeColor = ((System.Drawing.Color)(resources.GetObject("mGridView.Appearance.HideSelectionRow.ForeColor")));
            this.mGridView.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.mGridView.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.mGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.mColName,
            this.mColAutoRead,
            this.mColCycleTime,
            this.mColValue,
            this.mColSingleRequest,
            this.mColUnit,
            this.mColRawValue});
            this.mGridView.GridControl = this.mGridControl;
            this.mGridView.Name = "mGridView";
            resources.ApplyResources(this.mGridView, "mGridView");
            this.mGridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
            this.mGridView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this.mGridView.OptionsCustomization.AllowFilter = false;
            this.mGridView.OptionsCustomization.AllowGroup = false;
            this.mGridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.mGridView.OptionsCustomization.AllowSort = false;
            this.mGridView.OptionsDetail.EnableDetailToolTip = true;
            this.mGridView.OptionsFilter.AllowFilterEditor = false;
            this.mGridView.OptionsLayout.Columns.StoreAllOptions = true;
            this.mGridView.OptionsLayout.Columns.StoreAppearance = true;
            this.mGridView.OptionsLayout.StoreAllOptions = true;
            this.mGridView.OptionsLayout.StoreAppearance = true;
            this.mGridView.OptionsMenu.EnableFooterMenu = false;
            this.mGridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.mGridView.OptionsMenu.ShowAddNewSummaryItem = DevExpress.Utils.DefaultBoolean.False;
            this.mGridView.OptionsMenu.ShowAutoFilterRowItem = false;
            this.mGridView.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.mGridView.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.mGridView.OptionsMenu.ShowSplitItem = false;
            this.mGridView.OptionsSelection.MultiSelect = true;
            this.mGridView.OptionsView.ColumnAutoWidth = false;
            this.mGridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.mGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.mGridView.OptionsView.ShowGroupPanel = false;
            this.mGridView.OptionsView.ShowIndicator = false;
            this.mGridView.PaintStyleName = "WindowsXP";
            this.mGridView.RowHeight = 20;
            this.mGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.mGridView_CustomDrawCell);
            this.mGridView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.mGridView_RowCellStyle);
            this.mGridView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.mGridView_CustomRowCellEdit);
            this.mGridView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.mGridView_PopupMenuShowing);
            this.mGridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.mGridView_SelectionChanged);
            this.mGridView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.mGridView_ShowingEditor);
            this.mGridView.ShownEditor += new System.EventHandler(this.mGridView_ShownEditor);
            this.mGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.mGridView_FocusedRowChanged);
            this.mGridView.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this.mGridView_FocusedColumnChanged);
            this.mGridView.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.mGridView_ValidateRow);
            this.mGridView.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.mGridView_CustomRowFilter);
            this.mGridView.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.mGridView_CustomColumnDisplayText);
            this.mGridView.Click += new System.EventHandler(this.mGridView_Click);
            this.mGridView.DoubleClick += new System.EventHandler(this.mGridView_DoubleClick);
            this.mGridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.mGridView_ValidatingEditor);
            // 
            // mColName
            // 
            resources.ApplyResources(this.mColName, "mColName");
            this.mColName.ColumnEdit = this.mRepositoryItemSymbol;
            this.mColName.FieldName = "ParameterEditValue";
            this.mColName.MinWidth = 50;
            this.mColName.Name = "mColName";
            this.mColName.OptionsFilter.AllowFilter = false;
            // 
            // mRepositoryItemSymbol
            // 
            this.mRepositoryItemSymbol.AllowFreeInputText = false;
            this.mRepositoryItemSymbol.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.mRepositoryItemSymbol, "mRepositoryItemSymbol");
            this.mRepositoryItemSymbol.CustomButtonImage = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.SelectSymbols;
            this.mRepositoryItemSymbol.ItemSelectionButtonImage = null;
            this.mRepositoryItemSymbol.Name = "mRepositoryItemSymbol";
            this.mRepositoryItemSymbol.ShowCustomButton = true;
            this.mRepositoryItemSymbol.ShowDropDownArrow = true;
            this.mRepositoryItemSymbol.ShowItemSelectionButton = false;
            this.mRepositoryItemSymbol.ShowNullValuePromptWhenFocused = true;
            this.mRepositoryItemSymbol.CustomButtonClicked += new System.EventHandler(this.mRepositoryItemSymbol_CustomButtonClicked);
            // 
            // mColAutoRead
            // 
            resources.ApplyResources(this.mColAutoRead, "mColAutoRead");
            this.mColAutoRead.ColumnEdit = this.mRepositoryItemCheckBox;
            this.mColAutoRead.FieldName = "AutoRead";
            this.mColAutoRead.MinWidth = 50;
            this.mColAutoRead.Name = "mColAutoRead";
            this.mColAutoRead.OptionsFilter.AllowFilter = false;
            // 
            // mRepositoryItemCheckBox
            // 
            resources.ApplyResources(this.mRepositoryItemCheckBox, "mRepositoryItemCheckBox");
            this.mRepositoryItemCheckBox.Name = "mRepositoryItemCheckBox";
            this.mRepositoryItemCheckBox.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Inactive;
            this.mRepositoryItemCheckBox.CheckedChanged += new System.EventHandler(this.mRepositoryItemCheckBox_CheckedChanged);
            // 
            // mColCycleTime
            // 
            resources.ApplyResources(this.mColCycleTime, "mColCycleTime");
            this.mColCycleTime.ColumnEdit = this.mRepositoryItemIntegerEdit;
            this.mColCycleTime.FieldName = "CycleTime";
            this.mColCycleTime.MinWidth = 50;
            this.mColCycleTime.Name = "mColCycleTime";
            this.mColCycleTime.OptionsFilter.AllowFilter = false;
            // 
            // mRepositoryItemIntegerEdit
            // 
            resources.ApplyResources(this.mRepositoryItemIntegerEdit, "mRepositoryItemIntegerEdit");
            this.mRepositoryItemIntegerEdit.Mask.EditMask = resources.GetString("mRepositoryItemIntegerEdit.Mask.EditMask");
            this.mRepositoryItemIntegerEdit.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("mRepositoryItemIntegerEdit.Mask.MaskType")));
            this.mRepositoryItemIntegerEdit.Name = "mRepositoryItemIntegerEdit";
            // 
            // mColValue
            // 
            resources.ApplyResources(this.mColValue, "mColValue");
            this.mColValue.ColumnEdit = this.mRepositoryItemTextEdit;
            this.mColValue.FieldName = "Value";
            this.mColValue.MinWidth = 50;
            this.mColValue.Name = "mColValue";
            this.mColValue.OptionsColumn.ReadOnly = true;
            this.mColValue.OptionsFilter.AllowFilter = false;
            // 
            // mRepositoryItemTextEdit
            // 
            resources.ApplyResources(this.mRepositoryItemTextEdit, "mRepositoryItemTextEdit");
            this.mRepositoryItemTextEdit.Name = "mRepositoryItemTextEdit";
            // 
            // mColSingleRequest
            // 
            this.mColSingleRequest.ColumnEdit = this.mRepositoryItemButtonEdit;
            resources.ApplyResources(this.mColSingleRequest, "mColSingleRequest");
            this.mColSingleRequest.MaxWidth = 21;
            this.mColSingleRequest.MinWidth = 21;
            this.mColSingleRequest.Name = "mColSingleRequest";
            this.mColSingleRequest.OptionsColumn.AllowSize = false;
            this.mColSingleRequest.OptionsColumn.FixedWidth = true;
            this.mColSingleRequest.OptionsColumn.ReadOnly = true;
            this.mColSingleRequest.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // mRepositoryItemButtonEdit
            // 
            resources.ApplyResources(this.mRepositoryItemButtonEdit, "mRepositoryItemButtonEdit");
            editorButtonImageOptions1.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.DownloadSmall;
            this.mRepositoryItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("mRepositoryItemButtonEdit.Buttons"))), resources.GetString("mRepositoryItemButtonEdit.Buttons1"), ((int)(resources.GetObject("mRepositoryItemButtonEdit.Buttons2"))), ((bool)(resources.GetObject("mRepositoryItemButtonEdit.Buttons3"))), ((bool)(resources.GetObject("mRepositoryItemButtonEdit.Buttons4"))), ((bool)(resources.GetObject("mRepositoryItemButtonEdit.Buttons5"))), editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, resources.GetString("mRepositoryItemButtonEdit.Buttons6"), resources.GetObject("mRepositoryItemButtonEdit.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("mRepositoryItemButtonEdit.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("mRepositoryItemButtonEdit.Buttons9"))))});
            this.mRepositoryItemButtonEdit.LookAndFeel.SkinName = "VS2010";
            this.mRepositoryItemButtonEdit.Name = "mRepositoryItemButtonEdit";
            this.mRepositoryItemButtonEdit.ReadOnly = true;
            this.mRepositoryItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.mRepositoryItemButtonEdit_ButtonClick);
            // 
            // mColUnit
            // 
            resources.ApplyResources(this.mColUnit, "mColUnit");
            this.mColUnit.FieldName = "Unit";
            this.mColUnit.MinWidth = 50;
            this.mColUnit.Name = "mColUnit";
            this.mColUnit.OptionsColumn.ReadOnly = true;
            this.mColUnit.OptionsFilter.AllowFilter = false;
            // 
            // mColRawValue
            // 
            resources.ApplyResources(this.mColRawValue, "mColRawValue");
            this.mColRawValue.FieldName = "RawValue";
            this.mColRawValue.MinWidth = 50;
            this.mColRawValue.Name = "mColRawValue";
            this.mColRawValue.OptionsColumn.ReadOnly = true;
            this.mColRawValue.OptionsFilter.AllowFilter = false;
            // 
            // mRepositoryItemTextEditWarning
            // 
            resources.ApplyResources(this.mRepositoryItemTextEditWarning, "mRepositoryItemTextEditWarning");
            this.mRepositoryItemTextEditWarning.ContextImageOptions.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.Warning;
            this.mRepositoryItemTextEditWarning.Name = "mRepositoryItemTextEditWarning";
            // 
            // mRepositoryItemTextEditError
            // 
            resources.ApplyResources(this.mRepositoryItemTextEditError, "mRepositoryItemTextEditError");
            this.mRepositoryItemTextEditError.ContextImageOptions.Image = global::Vector.CANalyzer.DiagnosticParameterWindow.Properties.Resources.Error;
            this.mRepositoryItemTextEditError.Name = "mRepositoryItemTextEditError";
            // 
            // mToolTipController
            // 
            this.mToolTipController.InitialDelay = 250;
            // 
            // mVerticalSplitter
            // 
            this.mVerticalSplitter.AnimationTime = 0;
            this.mVerticalSplitter.BackColor = System.Drawing.SystemColors.Control;
            this.mVerticalSplitter.BackColor2 = System.Drawing.SystemColors.ControlDarkDark;
            this.mVerticalSplitter.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.None;
            this.mVerticalSplitter.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.None;
            this.mVerticalSplitter.ExpandableControl = this.myPanelECUFilter;
            this.mVerticalSplitter.Expanded = false;
            this.mVerticalSplitter.ExpandFillColor = System.Drawing.SystemColors.ControlDarkDark;
            this.mVerticalSplitter.ExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.None;
            this.mVerticalSplitter.ExpandLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mVerticalSplitter.ExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.mVerticalSplitter.GripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mVerticalSplitter.GripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.mVerticalSplitter.GripLightColor = System.Drawing.SystemColors.ControlLightLight;
            this.mVerticalSplitter.GripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.None;
            this.mVerticalSplitter.HotBackColor = System.Drawing.SystemColors.ActiveCaption;
            this.mVerticalSplitter.HotBackColor2 = System.Drawing.SystemColors.ControlLightLight;
            this.mVerticalSplitter.HotBackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.None;
            this.mVerticalSplitter.HotBackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.None;
            this.mVerticalSplitter.HotExpandFillColor = System.Drawing.SystemColors.ControlDarkDark;
            this.mVerticalSplitter.HotExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.None;
            this.mVerticalSplitter.HotExpandLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mVerticalSplitter.HotExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.mVerticalSplitter.HotGripDarkColor = System.Drawing.SystemColors.ControlDarkDark;
            this.mVerticalSplitter.HotGripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.None;
            this.mVerticalSplitter.HotGripLightColor = System.Drawing.SystemColors.ControlLightLight;
            this.mVerticalSplitter.HotGripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.None;
            resources.ApplyResources(this.mVerticalSplitter, "mVerticalSplitter");
            this.mVerticalSplitter.Name = "mVerticalSplitter";
            this.mVerticalSplitter.Style = DevComponents.DotNetBar.eSplitterStyle.Office2007;
            this.mVerticalSplitter.TabStop = false;
            // 
            // myPanelECUFilter
            // 
            this.myPanelECUFilter.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.myPanelECUFilter, "myPanelECUFilter");
            this.myPanelECUFilter.Name = "myPanelECUFilter";
            // 
            // DiagnosticParameterWindowControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mPanelBackground);
            this.Controls.Add(this.mToolStrip);
            this.Name = "DiagnosticParameterWindowControl";
            this.Load += new System.EventHandler(this.DiagnosticParameterWindowControl_Load);
            this.mToolStrip.ResumeLayout(false);
            this.mToolStrip.PerformLayout();
            this.mPanelBackground.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemCheckBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemIntegerEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemTextEditWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRepositoryItemTextEditError)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip mToolStrip;
        private System.Windows.Forms.ToolStripButton mToolStripButtonECUFilter;
        private Vector.CANalyzer.DiagnosticParameterWindow.Controls.ToolStripSearchControlHost mToolStripSearch;
        private System.Windows.Forms.ToolStripButton mToolStripButtonBestFit;
        private Vector.CANalyzer.DiagnosticParameterWindow.Controls.MyPanel myPanelECUFilter;
        private Vector.Common.Forms.ExpandableSplitter mVerticalSplitter;
        private Vector.CANalyzer.DiagnosticParameterWindow.Controls.MyPanel mPanelBackground;
        private System.Windows.Forms.ToolStripSeparator mToolStripSeparator1;
        private DevExpress.XtraGrid.GridControl mGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView mGridView;
        private DevExpress.XtraGrid.Columns.GridColumn mColName;
        private DevExpress.XtraGrid.Columns.GridColumn mColCycleTime;
        private DevExpress.XtraGrid.Columns.GridColumn mColValue;
        private DevExpress.XtraGrid.Columns.GridColumn mColUnit;
        private DevExpress.XtraGrid.Columns.GridColumn mColAutoRead;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit mRepositoryItemCheckBox;
        private System.Windows.Forms.BindingSource mBindingSource;
        private Vector.PopupList.Editors.RepositoryItemPopupListEdit mRepositoryItemSymbol;
        private System.Windows.Forms.ToolStripButton mToolStripDelete;
        private System.Windows.Forms.ToolStripButton mToolStripSearchPrevious;
        private System.Windows.Forms.ToolStripButton mToolStripSearchNext;
        private System.Windows.Forms.ToolStripSeparator mToolStripSeparator2;
        private System.Windows.Forms.ToolStripButton mToolStripSelectAll;
        private System.Windows.Forms.ToolStripButton mToolStripButtonGlobalOptions;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit mRepositoryItemButtonEdit;
        private DevExpress.XtraGrid.Columns.GridColumn mColRawValue;
        private DevExpress.Utils.ToolTipController mToolTipController;
        private System.Windows.Forms.ToolStripButton mToolStripButtonConfiguration;
        private System.Windows.Forms.ToolStripButton mToolStripButtonResetMeasurementData;
        private DevExpress.XtraGrid.Columns.GridColumn mColSingleRequest;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit mRepositoryItemTextEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit mRepositoryItemTextEditWarning;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit mRepositoryItemTextEditError;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit mRepositoryItemIntegerEdit;
    }
}
