namespace Vector.CANalyzer.DiagnosticParameterWindow.Controls
{
    using System;
    using Vector.PopupList.Data;
    using Vector.SymbolSelection.Controls;
    using Vector.CANalyzer.DataExchange;

    /// <summary>
    /// This class encapsulates handling and providing of symbol list data delivers by IApplication
    /// for the diagnostic parameter window.
    /// </summary>
    internal class SymbolPopupListDataProvider : SymbolListDataProvider
    {
        #region Members

        /// <summary>
        /// The single instance
        /// </summary>
        private static SymbolPopupListDataProvider sInstance = null;

        /// <summary>
        /// Current instance count
        /// </summary>
        private static uint sInstanceRefCount = 0;

        /// <summary>
        /// The IApplication instance
        /// </summary>
        private IApplication mApplication = null;

        /// <summary>
        /// Is initialied for GUI
        /// </summary>
        private bool mIsInitializedForGui = false;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the single instance, creates it on first access
        /// </summary>
        public static SymbolPopupListDataProvider Instance
        {
            // Not thread-safe: two threads reaching this getter at once could each build an
            // instance. Creation is separate from Init, so the instance exists before any
            // application is attached.
            get { return sInstance ?? (sInstance = new SymbolPopupListDataProvider()); }
        }

        #endregion

        #region ctors and dtor

        /// <summary>
        /// Private ctor
        /// </summary>
        private SymbolPopupListDataProvider()
        {
        }

        #endregion

        #region Init and Terminate

        /// <summary>
        /// Initialize the singleton
        /// </summary>
        /// <param name="application">application</param>
        public void Init(IApplication application)
        {
            // Each Init call counts as one reference and must be matched by one DisposeSingleton
            // call. Only the first caller's application is kept; later calls just add to the
            // count.
            sInstanceRefCount += 1;

            if (sInstanceRefCount > 1)
            {
                return; // already done
            }

            mApplication = application;
        }

        /// <summary>
        /// Initialization for GUI
        /// </summary>
        public void InitForGui()
        {
            if (mIsInitializedForGui)
            {
                return; // already done
            }

            // If Init has not run, this returns without setting the flag, so a later call after
            // Init can still do the GUI setup.
            if (mApplication == null)
            {
                return;
            }

            // The data source must be advised before the symbol types and options are set, since
            // those filter what this source supplies.
            DataSources.AdviseDataSource(mApplication.SymbolAccess);

            // The popup list also offers diagnostic read-DID events, while the filtered dialog
            // below excludes events.
            SelectableSymbolTypes = Vector.PopupList.Data.SymbolTypes.SignalValue | Vector.PopupList.Data.SymbolTypes.Variable | Vector.PopupList.Data.SymbolTypes.EventDiagReadDID;
            Options.VisibleDiagnosticsPrimitiveTypes = Vector.PopupList.Data.DiagnosticsPrimitiveTypes.String;

            AdviseSymbolSelectionDialog(mApplication.GetSymbolSelectionDialog() as SymbolSelectionDialog);

            // Set last, so a call that returned early above can retry the setup.
            mIsInitializedForGui = true;
        }

        /// <summary>
        /// Clean up
        /// </summary>
        /// <param name="disposing">disposing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // MRU items are only cleared when GUI setup ran, since they are only filled in
                // that mode.
                if (mIsInitializedForGui)
                {
                    this.MRUItems.Clear();
                    mIsInitializedForGui = false;
                }

                mApplication = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Dispose the singleton instance
        /// </summary>
        public static void DisposeSingleton()
        {
            // A DisposeSingleton call without a matching Init would make the unsigned count wrap
            // around, so this returns when the count is already zero.
            if (sInstanceRefCount == 0)
            {
                return; // that's it, or not initialized
            }

            sInstanceRefCount -= 1;

            // The instance is only disposed when the last reference is released. Example: two Init
            // calls need two DisposeSingleton calls. Setting the field to null lets the next
            // Instance access create a fresh provider.
            if (sInstanceRefCount == 0 && sInstance != null)
            {
                sInstance.Dispose();
                sInstance = null;
            }
        }

        #endregion

        #region TooltipTexts

        /// <summary>
        /// Raised when an item's tooltip text is needed
        /// </summary>
        /// <param name="e">PopupListItemToolTipTextNeededEventArgs</param>
        protected override void OnItemToolTipTextNeeded(PopupListItemToolTipTextNeededEventArgs e)
        {
            // The base sets its default first; the tooltip is only replaced for symbol items that
            // carry a selection item.
            base.OnItemToolTipTextNeeded(e);

            SymbolListItem symbolListItem = e.Item as SymbolListItem;

            if (symbolListItem == null)
            {
                return;
            }

            SymbolSelectionItem ssi = symbolListItem.SymbolSelectionItem;

            if (ssi == null)
            {
                return;
            }

            e.ToolTipText = this.GetSymbolTooltip(ssi);
        }

        /// <summary>
        /// Gets the symbol tooltip for the given symbol selection item
        /// </summary>
        /// <param name="ssi"></param>
        /// <returns></returns>
        private string GetSymbolTooltip(SymbolSelectionItem ssi)
        {
            // This needs Init to have run; mApplication is set only there and is cleared on
            // dispose.
            ISymbolTooltipProvider service = mApplication.GetSymbolTooltipProvider();

            if (service == null)
            {
                return string.Empty;
            }

            return service.GetTooltip(ssi);
        }

        #endregion

        #region GetSymbolSelectionDialog

        /// <summary>
        /// Gets the filtered symbol selection dialog for selecting values
        /// </summary>
        /// <returns></returns>
        public SymbolSelectionDialog GetFilteredSymbolSelectionDialog()
        {
            // The dialog comes from the application each time, so these settings are applied again
            // on every call.
            SymbolSelectionDialog dialog = mApplication.GetSymbolSelectionDialog() as SymbolSelectionDialog;

            if (dialog != null)
            {
                // Uses the SymbolSelection.Controls enums, which are separate from the
                // PopupList.Data ones used in InitForGui.
                dialog.SelectableSymbolTypes = Vector.SymbolSelection.Controls.SymbolTypes.SignalValue | Vector.SymbolSelection.Controls.SymbolTypes.Variable; // no events
                dialog.Options.VisibleDiagnosticsPrimitiveTypes = Vector.SymbolSelection.Controls.DiagnosticsPrimitiveTypes.String;
                dialog.Options.MultiSelect = false; // single step processing, no multi select
                dialog.ShowApplyButton = false;
                dialog.ShowHelpButton = false;
            }

            return dialog;
        }

        #endregion

    }
}
