using System.Windows.Forms;

namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Diagnostics;
    using Vector.CANalyzer.DataExchange;
    using System.Diagnostics.CodeAnalysis;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>
    /// Drag'n drop handling class for the symbol values
    /// </summary>
    internal sealed class DiagnosticParameterExchangeClient : IDataExchangeClient
    {
        #region Members

        /// <summary>
        /// this is a singleton
        /// </summary>
        private static class Nested
        {
            /// <summary>
            /// A nested static class makes the runtime create the instance on first access, and
            /// that creation is thread-safe.
            /// </summary>
            internal static readonly DiagnosticParameterExchangeClient instance = new DiagnosticParameterExchangeClient();
        }

        /// <summary>
        /// dropped symbols
        /// </summary>
        private List<SymbolSelectionItem> mDroppedSymbols = new List<SymbolSelectionItem>();

        /// <summary>
        /// last valid left mouse click point
        /// </summary>
        private Point mLastLeftMouseDown;

        #endregion

        #region Ctor

        /// <summary>
        /// Private ctor
        /// </summary>
        private DiagnosticParameterExchangeClient()
        {
            // Reset puts int.MinValue into both coordinates, the marker that means no left mouse
            // click has been recorded.
            this.Reset();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static DiagnosticParameterExchangeClient Instance
        {
            get { return Nested.instance; }
        }

        /// <summary>
        /// A list of dropped symbols
        /// </summary>
        internal List<SymbolSelectionItem> DroppedSymbols
        {
            get { return this.mDroppedSymbols; }
        }

        /// <summary>
        /// last mouse down position
        /// </summary>
        public Point LastLeftMouseDown
        {
            [DebuggerStepThrough]
            get { return this.mLastLeftMouseDown; }
            [DebuggerStepThrough]
            set { this.mLastLeftMouseDown = value; }
        }

        /// <summary>
        /// Hit info
        /// </summary>
        public GridHitInfo LastGridHitInfo { get; set; }

        /// <summary>
        /// Checks whether we have a left mouse click
        /// </summary>
        public bool HasLastLeftMouseClick
        {
            // Both coordinates are checked against the int.MinValue marker set by Reset.
            get { return this.mLastLeftMouseDown.X != int.MinValue && this.mLastLeftMouseDown.Y != int.MinValue; }
        }
        #endregion

        /// <summary>
        /// Called after data processing end
        /// </summary>
        void IDataExchangeClient.DataProcessingEnded()
        {
        }

        /// <summary>
        /// Called when data processing starts
        /// </summary>
        void IDataExchangeClient.DataProcessingStarting()
        {
            // Each drop processing run starts with an empty list, so DroppedSymbols only holds the
            // symbols from the latest drop.
            this.mDroppedSymbols.Clear();
        }

        /// <summary>
        /// Called when any control data is passed
        /// </summary>
        /// <param name="controlData">control data object</param>
        void IDataExchangeClient.ProcessControlData(object controlData)
        {
        }

        /// <summary>
        /// Called for every signal to process, always signal info and value
        /// </summary>
        /// <param name="signalInfo"></param>
        /// <param name="controlData"></param>
        /// <param name="dataValues"></param>
        public void ProcessSignalInfo(ISignalInfo signalInfo, object controlData, IntPtr dataValues)
        {
        }

        /// <summary>
        /// Called when a symbolic data item is processed, signal data values in ValueInfo can be IntPtr to a struct
        /// depending on the type of the attached symbolic object
        ///
        /// Using this method is obsolete, please use DataExchangeClient.ProcessSignalInfo instead
        /// </summary>
        /// <param name="symbolicData">symbolic data, can be null e.g. if dropping multiple bus/raw signals</param>
        /// <param name="controlData">control data</param>
        /// <param name="signalInfo">always signal info, if a symbol is dragged this is attached as meta data in binary format</param>
        /// <param name="dataValues">data values, varies per symbol type</param>
        public void ProcessSymbolicInfo(SymbolSelectionItem symbolicData, object controlData, ISignalInfo signalInfo, IntPtr dataValues)
        {
            // Symbolic data can be null, for example when several bus or raw signals are dropped.
            if (symbolicData == null)
            {
                return;
            }

            // Only signal values with ID 1 and variables are collected. IsValidDropData applies
            // the same rule again.
            if ((symbolicData.ItemType == SymbolItemType.SignalValue && symbolicData.ID == 1) ||
                symbolicData.ItemType == SymbolItemType.Variable)
            {
                this.mDroppedSymbols.Add(symbolicData);
            }
        }

        /// <summary>
        /// Resets this exchange client
        /// </summary>
        internal void Reset()
        {
            this.mLastLeftMouseDown.X = int.MinValue;
            this.mLastLeftMouseDown.Y = int.MinValue;
            this.mDroppedSymbols.Clear();
            this.LastGridHitInfo = null;
        }

        /// <summary>
        /// Passes all actually selected rows to the client
        /// </summary>
        /// <param name="gridView">grid view</param>
        internal void DragSelectedGridRows(GridView gridView)
        {
            // When no rows are selected, this returns without calling Reset.
            int[] selectedRows = gridView.GetSelectedRows();

            if (selectedRows.Length == 0)
            {
                return;
            }

            IExchangeDataList dataList = DataExchangeFactory.CreateExchangeDataList();

            DiagnosticParameterWindowItem item = null;

            bool canDragAndDrop = true;

            for (int i = 0; i < selectedRows.Length; i++)
            {
                item = gridView.GetRow(selectedRows[i]) as DiagnosticParameterWindowItem;

                if (item != null && item.ParameterEditValue != null && item.ParameterEditValue.Item is Vector.PopupList.Data.SymbolListItem)
                {
                    Vector.PopupList.Data.SymbolListItem symbItem = item.ParameterEditValue.Item as Vector.PopupList.Data.SymbolListItem;
                    dataList.AddSymbolicData(symbItem.SymbolSelectionItem, null);
                    // Despite its name, the flag turns false once any row was added, and the drag
                    // only starts then.
                    canDragAndDrop = false;
                }
            }

            if (!canDragAndDrop)
            {
                DragAndDrop.DragDataList(dataList);
            }

            // The list is disposed whether or not a drag took place.
            dataList.Dispose();

            // Clears the stored mouse point and hit info, so the next drag needs a new mouse-down.
            this.Reset();
        }

        /// <summary>
        /// Checks whether the dropped data holds only default signal values or variables
        /// </summary>
        internal static bool IsValidDropData(IDataObject data)
        {
            // Dropping the data makes the framework call this client's callbacks, which refill
            // DroppedSymbols. The result therefore depends on that shared singleton state.
            DragAndDrop.Drop(data, Instance);

            // An empty drop, or one that held only filtered-out items, counts as invalid.
            if (Instance.DroppedSymbols.Count == 0)
                return false;

            foreach (Vector.CANalyzer.DataExchange.SymbolSelectionItem item in Instance.DroppedSymbols)
            {
                if (item.ItemType != Vector.CANalyzer.DataExchange.SymbolItemType.SignalValue &&
                    item.ItemType != Vector.CANalyzer.DataExchange.SymbolItemType.Variable)
                {
                    return false;
                }

                if (item.ItemType == Vector.CANalyzer.DataExchange.SymbolItemType.SignalValue && (int)item.ID !=1)
                {
                    return false;
                }
            }

            return true;

        }
    }
}
