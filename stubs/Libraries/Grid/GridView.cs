// Stand-in for the DevExpress grid views (BaseView, GridView): the bound list's rows through the columns,
// the new-item row, row filter, selection, focus, cell editing and validation, painting, hit tests and best fit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
  /// <summary>A view shown by a GridControl; BeginUpdate/EndUpdate batch its repaints.</summary>
  public partial class BaseView : Component, ISupportInitialize
  {
    private GridControl mGrid;
    private int mLockUpdate;

    public string Name { get; set; }
    public string PaintStyleName { get; set; }

    public GridControl GridControl
    {
      get { return mGrid; }
      set
      {
        if (mGrid == value) return;
        mGrid = value;
        if (value != null && value.MainView == null) value.MainView = this;
        OnDataSourceChanged();
      }
    }

    public event EventHandler Click, DoubleClick;
    public event KeyEventHandler KeyUp;

    internal void RaiseClick() { Click?.Invoke(this, EventArgs.Empty); }
    internal void RaiseDoubleClick() { DoubleClick?.Invoke(this, EventArgs.Empty); }
    internal void RaiseKeyUp(KeyEventArgs e) { KeyUp?.Invoke(this, e); }

    public virtual void BeginInit() { }
    public virtual void EndInit() { OnDataSourceChanged(); }

    public void BeginUpdate() { mLockUpdate++; }

    public void EndUpdate()
    {
      if (mLockUpdate == 0) return;
      if (--mLockUpdate == 0) LayoutChanged();
    }

    internal bool IsUpdateLocked { get { return mLockUpdate > 0; } }

    /// <summary>Recalculates the layout and repaints (deferred while an update is open).</summary>
    internal virtual void LayoutChanged() { if (!IsUpdateLocked) mGrid?.Invalidate(); }

    internal void Invalidate() { if (!IsUpdateLocked) mGrid?.Invalidate(); }

    internal virtual void OnDataSourceChanged() { }
    internal virtual void OnListChanged(ListChangedEventArgs e) { }
  }
}

namespace DevExpress.XtraGrid.Views.Grid
{
  /// <summary>A table of the bound rows. A data row's handle is its index in the list; the new-item row has
  /// GridControl.NewItemRowHandle.</summary>
  public partial class GridView : BaseView
  {
    private readonly List<GridColumn> mVisibleColumns = new List<GridColumn>();
    private readonly List<int> mRows = new List<int>();
    private readonly HashSet<object> mSelection = new HashSet<object>();
    private readonly RepositoryItemTextEdit mDefaultEdit = new RepositoryItemTextEdit();
    private object mFocusedRow;
    private bool mFocusNewItemRow, mFocusInitialized, mListDirty;
    private int mFocusedVisible;
    private GridColumn mFocusedColumn;
    private int mTopIndex, mLeft, mCapacity = 1, mRowHeight = -1, mAnchorHandle = GridControl.InvalidRowHandle;
    private Rectangle mDataBounds;
    // editing
    private BaseEdit mEditor;
    private object mEditRow;
    private GridColumn mEditColumn;
    private bool mEditorModified;
    private object mModifiedRow;
    private int mPendingNewIndex = -1;

    public GridView()
    {
      Columns = new GridColumnCollection(this);
    }

    public GridColumnCollection Columns { get; }
    public GridViewAppearances Appearance { get; } = new GridViewAppearances();
    /// <summary>The appearances in effect when painting.</summary>
    public GridViewAppearances PaintAppearance { get { return Appearance; } }
    public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
    public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
    public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
    public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
    public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();
    public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
    public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
    public GridOptionsView OptionsView { get; } = new GridOptionsView();

    /// <summary>Height of a data row in pixels; -1 follows the font.</summary>
    public int RowHeight { get { return mRowHeight; } set { mRowHeight = value; LayoutChanged(); } }

    #region Events
    public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
    public event RowCellCustomDrawEventHandler CustomDrawCell;
    public event RowCellStyleEventHandler RowCellStyle;
    public event CustomRowCellEditEventHandler CustomRowCellEdit;
    public event PopupMenuShowingEventHandler PopupMenuShowing;
    public event GridMenuItemClickEventHandler GridMenuItemClick;
    public event SelectionChangedEventHandler SelectionChanged;
    public event CancelEventHandler ShowingEditor;
    public event EventHandler ShownEditor;
    public event FocusedRowChangedEventHandler FocusedRowChanged;
    public event FocusedColumnChangedEventHandler FocusedColumnChanged;
    public event ValidateRowEventHandler ValidateRow;
    public event RowFilterEventHandler CustomRowFilter;
    public event BaseContainerValidateEditorEventHandler ValidatingEditor;
    #endregion

    #region Data and row handles
    internal IList DataList { get { return GridControl?.DataList; } }
    internal int DataRowCount { get { return DataList?.Count ?? 0; } }
    /// <summary>Rows shown (passing the filter), the new-item row included.</summary>
    internal int RowCount { get { return mRows.Count; } }
    private bool HasNewItemRow { get { return OptionsView.NewItemRowPosition != NewItemRowPosition.None && DataList != null; } }

    internal bool IsValidRowHandle(int rowHandle) { return IsDataRow(rowHandle) || (rowHandle == GridControl.NewItemRowHandle && HasNewItemRow); }
    private bool IsDataRow(int rowHandle) { return rowHandle >= 0 && rowHandle < DataRowCount; }
    internal bool IsNewItemRow(int rowHandle) { return rowHandle == GridControl.NewItemRowHandle; }

    public object GetRow(int rowHandle) { return IsDataRow(rowHandle) ? DataList[rowHandle] : null; }
    public int GetRowHandle(int dataSourceIndex) { return IsDataRow(dataSourceIndex) ? dataSourceIndex : GridControl.InvalidRowHandle; }
    public int GetDataSourceRowIndex(int rowHandle) { return IsDataRow(rowHandle) ? rowHandle : GridControl.InvalidRowHandle; }

    /// <summary>The handle of the row object, InvalidRowHandle when the list doesn't hold it.</summary>
    public int FindRow(object row)
    {
      int i = row == null || DataList == null ? -1 : DataList.IndexOf(row);
      return i >= 0 ? i : GridControl.InvalidRowHandle;
    }

    /// <summary>Position among the shown rows; -1 for a row the filter hides (or an invalid handle).</summary>
    public int GetVisibleIndex(int rowHandle) { return mRows.IndexOf(rowHandle); }
    internal int GetVisibleRowHandle(int visibleIndex) { return visibleIndex >= 0 && visibleIndex < mRows.Count ? mRows[visibleIndex] : GridControl.InvalidRowHandle; }

    public object GetFocusedRow() { return GetRow(FocusedRowHandle); }
    public int GetFocusedDataSourceRowIndex() { return GetDataSourceRowIndex(FocusedRowHandle); }

    private PropertyDescriptor GetProperty(GridColumn column)
    {
      var list = DataList;
      if (column == null || string.IsNullOrEmpty(column.FieldName) || list == null) return null;
      var props = list is ITypedList typed ? typed.GetItemProperties(null) : list.Count > 0 ? TypeDescriptor.GetProperties(list[0]) : null;
      return props?.Find(column.FieldName, false);
    }

    internal object GetRowCellValue(int rowHandle, GridColumn column)
    {
      var row = GetRow(rowHandle);
      var pd = row == null ? null : GetProperty(column);
      return pd?.GetValue(row);
    }

    private void SetValue(object row, GridColumn column, object value)
    {
      var pd = GetProperty(column);
      if (pd == null || pd.IsReadOnly) return;
      if (value != null && !pd.PropertyType.IsInstanceOfType(value))
      {
        var conv = TypeDescriptor.GetConverter(pd.PropertyType);
        try { value = conv.CanConvertFrom(value.GetType()) ? conv.ConvertFrom(value) : Convert.ChangeType(value, pd.PropertyType); }
        catch (Exception) { return; }
      }
      pd.SetValue(row, value);
    }

    /// <summary>The text shown in a cell: the value's text, then CustomColumnDisplayText.</summary>
    internal string GetRowCellDisplayText(int rowHandle, GridColumn column)
    {
      object value = GetRowCellValue(rowHandle, column);
      // The text is the value's Convert.ToString, or "Checked"/"Unchecked" for any bool, with no
      // display format applied. DevExpress instead formats the value through the cell's repository
      // item and the column's DisplayFormat before CustomColumnDisplayText is raised.
      string text = value is bool b ? (b ? "Checked" : "Unchecked") : Convert.ToString(value) ?? string.Empty;
      var e = new CustomColumnDisplayTextEventArgs(column, GetDataSourceRowIndex(rowHandle), text);
      CustomColumnDisplayText?.Invoke(this, e);
      return e.DisplayText ?? string.Empty;
    }

    /// <summary>The cell's editor settings: the column's ColumnEdit, or what CustomRowCellEdit chooses.</summary>
    internal RepositoryItem GetRowCellRepositoryItem(int rowHandle, GridColumn column)
    {
      var e = new CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit ?? mDefaultEdit);
      CustomRowCellEdit?.Invoke(this, e);
      return e.RepositoryItem ?? mDefaultEdit;
    }

    internal override void OnDataSourceChanged() { RefreshData(); }

    internal override void OnListChanged(ListChangedEventArgs e)
    {
      if (e.ListChangedType == ListChangedType.ItemChanged) { InvalidateRow(e.NewIndex); return; }
      if (IsUpdateLocked) mListDirty = true; // rebuilt once at EndUpdate (rows moved inside an update keep their selection)
      else RefreshData();
    }

    /// <summary>Runs the row filter (CustomRowFilter) again and repaints.</summary>
    public void RefreshData()
    {
      mListDirty = false;
      int focusedVisible = GetVisibleIndex(FocusedRowHandle);
      if (focusedVisible < 0) focusedVisible = mFocusedVisible;
      mRows.Clear();
      var list = DataList;
      for (int i = 0; list != null && i < list.Count; i++)
      {
        var e = new RowFilterEventArgs(i, true);
        CustomRowFilter?.Invoke(this, e);
        if (!e.Handled || e.Visible) mRows.Add(i);
      }
      if (HasNewItemRow)
      {
        if (OptionsView.NewItemRowPosition == NewItemRowPosition.Top) mRows.Insert(0, GridControl.NewItemRowHandle);
        else mRows.Add(GridControl.NewItemRowHandle);
      }
      if (mEditor != null && mEditRow != null && FindRow(mEditRow) < 0) HideEditor();
      if (mModifiedRow != null && FindRow(mModifiedRow) < 0) { mModifiedRow = null; mPendingNewIndex = -1; }
      if (mSelection.RemoveWhere(o => GetVisibleIndex(FindRow(o)) < 0) > 0)
        SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
      if (mFocusInitialized && GetVisibleIndex(FocusedRowHandle) < 0)
        SetFocusedRow(GetVisibleRowHandle(Math.Max(0, Math.Min(focusedVisible, mRows.Count - 1))), false);
      mFocusedVisible = GetVisibleIndex(FocusedRowHandle);
      LayoutChanged();
    }
    #endregion

    #region Columns
    internal List<GridColumn> VisibleColumnsList { get { return mVisibleColumns; } }
    internal IList<GridColumn> VisibleColumns { get { return mVisibleColumns.AsReadOnly(); } }

    internal void OnColumnAdded(GridColumn column)
    {
      column.View = this;
      column.AppearanceCell.Parent = Appearance.Row;
      if (column.RequestedVisibleIndex >= 0)
      {
        int pos = mVisibleColumns.Count;
        while (pos > 0 && mVisibleColumns[pos - 1].RequestedVisibleIndex > column.RequestedVisibleIndex) pos--;
        mVisibleColumns.Insert(pos, column);
      }
      LayoutChanged();
    }

    internal void OnColumnRemoved(GridColumn column)
    {
      mVisibleColumns.Remove(column);
      column.View = null;
      if (mFocusedColumn == column) mFocusedColumn = null;
      LayoutChanged();
    }

    /// <summary>Moves a column to a position among the visible columns; a negative index hides it.</summary>
    internal void MoveColumn(GridColumn column, int index)
    {
      if (mEditor != null && mEditColumn == column) CloseEditor();
      mVisibleColumns.Remove(column);
      if (index >= 0) mVisibleColumns.Insert(Math.Min(index, mVisibleColumns.Count), column);
      else if (mFocusedColumn == column) FocusedColumn = mVisibleColumns.FirstOrDefault();
      LayoutChanged();
    }

    /// <summary>Sizes every visible column (except fixed-width ones) to its content.</summary>
    public void BestFitColumns()
    {
      BeginUpdate();
      foreach (var c in mVisibleColumns.ToArray())
        if (!c.OptionsColumn.FixedWidth) BestFitColumn(c);
      EndUpdate();
    }

    internal void BestFitColumn(GridColumn column)
    {
      if (GridControl == null || column.OptionsColumn.FixedWidth) return;
      int w = TextRenderer.MeasureText(column.Caption ?? "", PaintAppearance.HeaderPanel.Font).Width + 14;
      var font = column.AppearanceCell.Font;
      foreach (int h in mRows)
      {
        if (!IsDataRow(h)) continue;
        w = Math.Max(w, CellPainter.MeasureWidth(GetRowCellRepositoryItem(h, column), GetRowCellDisplayText(h, column), font, column.ShowButtonMode == ShowButtonModeEnum.ShowAlways, RowHeightInPixels));
      }
      column.Width = w;
    }
    #endregion

    #region Selection and focus
    public int SelectedRowsCount { get { return GetSelectedRows().Length; } }

    /// <summary>Handles of the selected shown data rows, in display order.</summary>
    public int[] GetSelectedRows() { return mRows.Where(h => IsDataRow(h) && mSelection.Contains(DataList[h])).ToArray(); }

    internal bool IsRowSelected(int rowHandle) { var r = GetRow(rowHandle); return r != null && mSelection.Contains(r); }

    public void SelectRow(int rowHandle)
    {
      var r = GetRow(rowHandle);
      if (r == null || GetVisibleIndex(rowHandle) < 0 || !mSelection.Add(r)) return;
      SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
      InvalidateRow(rowHandle);
    }

    internal void UnselectRow(int rowHandle)
    {
      var r = GetRow(rowHandle);
      if (r == null || !mSelection.Remove(r)) return;
      SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
      InvalidateRow(rowHandle);
    }

    public void ClearSelection()
    {
      if (mSelection.Count == 0) return;
      mSelection.Clear();
      SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
      Invalidate();
    }

    internal void SelectAll()
    {
      foreach (int h in mRows) if (IsDataRow(h)) mSelection.Add(DataList[h]);
      SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
      Invalidate();
    }

    /// <summary>Selects the shown rows between two handles (both included).</summary>
    internal void SelectRange(int startRowHandle, int endRowHandle)
    {
      int a = GetVisibleIndex(startRowHandle), b = GetVisibleIndex(endRowHandle);
      if (a < 0) a = b;
      if (b < 0) return;
      for (int i = Math.Min(a, b); i <= Math.Max(a, b); i++) if (IsDataRow(mRows[i])) mSelection.Add(DataList[mRows[i]]);
      SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
      Invalidate();
    }

    public int FocusedRowHandle
    {
      get
      {
        if (mFocusNewItemRow) return HasNewItemRow ? GridControl.NewItemRowHandle : GridControl.InvalidRowHandle;
        return FindRow(mFocusedRow);
      }
      set { SetFocusedRow(value, true); }
    }

    /// <summary>Moves the focus to a row: posts the open editor and ends the edit of the row left (ValidateRow).</summary>
    internal bool SetFocusedRow(int rowHandle, bool checkEdit)
    {
      int prev = FocusedRowHandle;
      mFocusInitialized = true;
      if (rowHandle == prev) return true;
      if (checkEdit && (!CloseEditor() || (mModifiedRow != null && GetRow(rowHandle) != mModifiedRow && !EndRowEdit()))) return false;
      mFocusNewItemRow = IsNewItemRow(rowHandle) && HasNewItemRow;
      mFocusedRow = GetRow(rowHandle);
      if (mFocusedColumn == null) FocusedColumn = mVisibleColumns.FirstOrDefault();
      MakeRowVisible(FocusedRowHandle);
      mFocusedVisible = GetVisibleIndex(FocusedRowHandle);
      FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, FocusedRowHandle));
      Invalidate();
      return true;
    }

    public GridColumn FocusedColumn
    {
      get { return mFocusedColumn; }
      set
      {
        if (value == mFocusedColumn || (value != null && !value.Visible)) return;
        if (mEditor != null && !CloseEditor()) return;
        var prev = mFocusedColumn;
        mFocusedColumn = value;
        MakeColumnVisible(value);
        FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(prev, value));
        Invalidate();
      }
    }

    /// <summary>Focuses the first row (and column) once the grid is shown.</summary>
    internal void InitFocus()
    {
      if (mFocusInitialized || mRows.Count == 0) return;
      SetFocusedRow(mRows[0], false);
    }

    /// <summary>Gives the keyboard focus to the grid.</summary>
    public void Focus() { GridControl?.Focus(); }

    internal bool IsFocusedView { get { return GridControl != null && GridControl.ContainsFocus; } }
    #endregion

    #region Editing
    /// <summary>The editor open in the focused cell, or null.</summary>
    public BaseEdit ActiveEditor { get { return mEditor; } }

    /// <summary>Opens the focused cell's editor unless the column, the view or ShowingEditor forbids it.</summary>
    internal void ShowEditor()
    {
      if (mEditor != null || GridControl == null) return;
      int h = FocusedRowHandle;
      var col = mFocusedColumn;
      if (col == null || !IsValidRowHandle(h) || !CanEditColumn(col)) return;
      var item = GetRowCellRepositoryItem(h, col);
      if (item.ReadOnly) return;
      var ce = new CancelEventArgs();
      ShowingEditor?.Invoke(this, ce);
      if (ce.Cancel) return;
      var editor = item.CreateEditor();
      editor.AttachRepositoryItem(item);
      editor.EditValue = GetRowCellValue(h, col);
      editor.Font = col.AppearanceCell.Font;
      editor.Bounds = CellBounds(h, col);
      mEditor = editor;
      mEditRow = GetRow(h);
      mEditColumn = col;
      mEditorModified = false;
      editor.EditValueChanged += Editor_EditValueChanged;
      if (editor is TextEdit te && item is RepositoryItemTextEdit rt && rt.Mask.MaskType != DevExpress.XtraEditors.Mask.MaskType.None)
        te.MaskBox.KeyPress += (s, e) =>
        {
          if (char.IsControl(e.KeyChar)) return;
          var box = te.MaskBox;
          string text = box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, e.KeyChar.ToString());
          if (!rt.Mask.IsValidText(text)) e.Handled = true;
        };
      GridControl.Controls.Add(editor);
      editor.BringToFront();
      editor.Focus();
      ShownEditor?.Invoke(this, EventArgs.Empty);
    }

    private bool CanEditColumn(GridColumn col)
    {
      return OptionsBehavior.Editable && col.OptionsColumn.AllowEdit && !col.OptionsColumn.ReadOnly;
    }

    private void Editor_EditValueChanged(object sender, EventArgs e) { if (sender == mEditor) mEditorModified = true; }

    /// <summary>Writes the editor's value to the row (after ValidatingEditor); the new-item row first gets its row from
    /// the list's AddNew. Returns false when the value was refused (the editor stays open).</summary>
    public bool PostEditor() { return PostEditorCore(false); }

    internal bool PostEditorCore(bool force)
    {
      if (mEditor == null) return true;
      if (!mEditorModified && !(force && mEditRow == null)) return true;
      object value;
      if (!ValidateEditorValue(out value)) return false;
      object row = mEditRow;
      if (row == null)
      {
        row = AddNewRow();
        if (row == null) return false;
        mEditRow = row;
      }
      SetValue(row, mEditColumn, value);
      mModifiedRow = row;
      mEditorModified = false;
      Invalidate();
      return true;
    }

    /// <summary>Raises ValidatingEditor for the editor's value (modified or not); false, with the error text shown, when refused.</summary>
    internal bool ValidateEditor() { object value; return ValidateEditorValue(out value); }

    private bool ValidateEditorValue(out object value)
    {
      value = mEditor?.EditValue;
      if (mEditor == null) return true;
      var e = new BaseContainerValidateEditorEventArgs(value);
      ValidatingEditor?.Invoke(this, e);
      value = e.Value;
      if (!e.Valid) GridControl?.ShowError(e.ErrorText, mEditor.Bounds);
      return e.Valid;
    }

    private object AddNewRow()
    {
      var list = DataList as IBindingList;
      if (list == null || !list.AllowNew) return null;
      object row = list.AddNew();
      mPendingNewIndex = DataList.IndexOf(row);
      if (mFocusNewItemRow)
      {
        int prev = GridControl.NewItemRowHandle;
        mFocusNewItemRow = false;
        mFocusedRow = row;
        FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, FocusedRowHandle));
      }
      return row;
    }

    /// <summary>Posts and closes the editor; false when the value was refused.</summary>
    internal bool CloseEditor()
    {
      if (mEditor == null) return true;
      if (!PostEditorCore(false)) return false;
      HideEditor();
      return true;
    }

    /// <summary>Closes the editor without posting its value.</summary>
    internal void HideEditor()
    {
      var editor = mEditor;
      if (editor == null) return;
      mEditor = null;
      mEditRow = null;
      mEditColumn = null;
      bool hadFocus = editor.ContainsFocus;
      editor.EditValueChanged -= Editor_EditValueChanged;
      GridControl?.HideError();
      GridControl?.Controls.Remove(editor);
      editor.Dispose();
      if (hadFocus) GridControl?.Focus();
      Invalidate();
    }

    /// <summary>Ends the edit of the current row: posts the editor, raises ValidateRow and commits a new row.</summary>
    public bool UpdateCurrentRow()
    {
      return CloseEditor() && EndRowEdit();
    }

    private bool EndRowEdit()
    {
      var row = mModifiedRow;
      if (row == null) return true;
      var e = new ValidateRowEventArgs(row);
      ValidateRow?.Invoke(this, e);
      if (!e.Valid)
      {
        // A refused row shows its error text through the grid control at the row's bounds, and
        // focus stays on the row. DevExpress by default reacts to an invalid row with a message
        // box that asks whether to correct the value.
        GridControl?.ShowError(e.ErrorText, RowBounds(FindRow(row)));
        return false;
      }
      mModifiedRow = null;
      int pending = mPendingNewIndex;
      mPendingNewIndex = -1;
      if (pending >= 0 && DataList is ICancelAddNew cancel) cancel.EndNew(FindRow(row));
      Invalidate();
      return true;
    }

    /// <summary>Drops the edit of the current row: a new row that was not committed is removed again.</summary>
    internal void CancelUpdateCurrentRow()
    {
      HideEditor();
      var row = mModifiedRow;
      mModifiedRow = null;
      if (row != null && mPendingNewIndex >= 0 && DataList is ICancelAddNew cancel)
      {
        mPendingNewIndex = -1;
        cancel.CancelNew(FindRow(row));
      }
      Invalidate();
    }
    #endregion

    #region Layout and hit test
    internal int RowHeightInPixels { get { return mRowHeight > 0 ? mRowHeight : PaintAppearance.Row.Font.Height + 6; } }
    internal int HeaderHeight { get { return OptionsView.ShowColumnHeaders ? PaintAppearance.HeaderPanel.Font.Height + 8 : 0; } }
    private int ContentWidth { get { return mVisibleColumns.Sum(c => c.VisibleWidth); } }

    internal int TopRowIndex
    {
      get { return mTopIndex; }
      set
      {
        int v = Math.Max(0, Math.Min(value, mRows.Count - mCapacity));
        if (v == mTopIndex) return;
        CloseEditor();
        mTopIndex = v;
        LayoutChanged();
      }
    }

    internal int LeftCoord
    {
      get { return mLeft; }
      set
      {
        int v = Math.Max(0, Math.Min(value, ContentWidth - mDataBounds.Width));
        if (v == mLeft) return;
        CloseEditor();
        mLeft = v;
        LayoutChanged();
      }
    }

    internal override void LayoutChanged()
    {
      if (IsUpdateLocked || GridControl == null) return;
      if (mListDirty) { RefreshData(); return; }
      var grid = GridControl;
      var client = grid.ClientRectangle;
      int sbw = SystemInformation.VerticalScrollBarWidth, sbh = SystemInformation.HorizontalScrollBarHeight;
      int rowsHeight = HeaderHeight + mRows.Count * RowHeightInPixels, content = ContentWidth;
      bool v = rowsHeight > client.Height;
      bool hs = content > client.Width - (v ? sbw : 0);
      if (hs && !v) v = rowsHeight > client.Height - sbh;
      mDataBounds = new Rectangle(0, 0, Math.Max(0, client.Width - (v ? sbw : 0)), Math.Max(0, client.Height - (hs ? sbh : 0)));
      mCapacity = Math.Max(1, (mDataBounds.Height - HeaderHeight) / RowHeightInPixels);
      mTopIndex = Math.Max(0, Math.Min(mTopIndex, mRows.Count - mCapacity));
      mLeft = Math.Max(0, Math.Min(mLeft, content - mDataBounds.Width));
      grid.SetScrollBars(v, mRows.Count, mCapacity, mTopIndex, hs, content, mDataBounds.Width, mLeft);
      if (mEditor != null)
      {
        int h = mEditRow == null ? GridControl.NewItemRowHandle : FindRow(mEditRow);
        var r = CellBounds(h, mEditColumn);
        if (r.IsEmpty) HideEditor(); else mEditor.Bounds = r;
      }
      grid.Invalidate();
    }

    private void MakeRowVisible(int rowHandle)
    {
      int vi = GetVisibleIndex(rowHandle);
      if (vi < 0) return;
      if (vi < mTopIndex) TopRowIndex = vi;
      else if (vi >= mTopIndex + mCapacity) TopRowIndex = vi - mCapacity + 1;
    }

    private void MakeColumnVisible(GridColumn column)
    {
      if (column == null || !column.Visible) return;
      int x = ColumnLeft(column);
      if (x < mLeft) LeftCoord = x;
      else if (x + column.Width > mLeft + mDataBounds.Width) LeftCoord = x + column.Width - mDataBounds.Width;
    }

    private int ColumnLeft(GridColumn column)
    {
      int x = 0;
      foreach (var c in mVisibleColumns) { if (c == column) return x; x += c.Width; }
      return -1;
    }

    /// <summary>Bounds of a shown row in grid coordinates; empty when scrolled out or hidden.</summary>
    internal Rectangle RowBounds(int rowHandle)
    {
      int vi = GetVisibleIndex(rowHandle);
      if (vi < mTopIndex || vi >= mTopIndex + mCapacity + 1) return Rectangle.Empty;
      return new Rectangle(-mLeft, HeaderHeight + (vi - mTopIndex) * RowHeightInPixels, ContentWidth, RowHeightInPixels);
    }

    internal Rectangle CellBounds(int rowHandle, GridColumn column)
    {
      var r = RowBounds(rowHandle);
      int x = column == null ? -1 : ColumnLeft(column);
      if (r.IsEmpty || x < 0) return Rectangle.Empty;
      return new Rectangle(x - mLeft, r.Y, column.Width, r.Height);
    }

    /// <summary>What lies at a point of the grid control: a header (or its right edge), a row cell, or empty space.</summary>
    public GridHitInfo CalcHitInfo(Point pt)
    {
      var hit = new GridHitInfo { HitPoint = pt };
      if (!mDataBounds.Contains(pt)) return hit;
      GridColumn column = null;
      int x = -mLeft;
      foreach (var c in mVisibleColumns)
      {
        if (pt.Y < HeaderHeight && Math.Abs(pt.X - (x + c.Width)) <= 3) { hit.Column = c; hit.HitTest = GridHitTest.ColumnEdge; return hit; }
        if (pt.X >= x && pt.X < x + c.Width) column = c;
        x += c.Width;
      }
      hit.Column = column;
      if (pt.Y < HeaderHeight) { hit.HitTest = column != null ? GridHitTest.Column : GridHitTest.ColumnPanel; return hit; }
      int vi = mTopIndex + (pt.Y - HeaderHeight) / RowHeightInPixels;
      if (vi >= mRows.Count) { hit.Column = null; hit.HitTest = GridHitTest.EmptyRow; return hit; }
      hit.RowHandle = mRows[vi];
      hit.HitTest = column != null ? GridHitTest.RowCell : GridHitTest.Row;
      return hit;
    }

    public GridViewInfo GetViewInfo() { return new GridViewInfo(this); }

    /// <summary>A cell's bounds and the layout of its editor (the context image bounds relative to the cell).</summary>
    internal GridCellInfo GetCellInfo(int rowHandle, GridColumn column)
    {
      var bounds = CellBounds(rowHandle, column);
      if (column == null || bounds.IsEmpty) return new GridCellInfo(rowHandle, column, bounds, null);
      var item = GetRowCellRepositoryItem(rowHandle, column);
      var local = new Rectangle(Point.Empty, bounds.Size);
      BaseEditViewInfo info = item is RepositoryItemTextEdit text
        ? new TextEditViewInfo(CellPainter.ContextImageBounds(text, local))
        : new BaseEditViewInfo();
      return new GridCellInfo(rowHandle, column, bounds, info);
    }
    #endregion

    #region Painting
    internal void InvalidateRow(int rowHandle) { if (!IsUpdateLocked) { var r = RowBounds(rowHandle); if (!r.IsEmpty) GridControl?.Invalidate(new Rectangle(0, r.Y, mDataBounds.Width, r.Height)); } }

    internal void InvalidateRowCell(int rowHandle, GridColumn column) { if (!IsUpdateLocked) { var r = CellBounds(rowHandle, column); if (!r.IsEmpty) GridControl?.Invalidate(r); } }

    /// <summary>Repaints one cell (with its current value).</summary>
    public void RefreshRowCell(int rowHandle, GridColumn column) { InvalidateRowCell(rowHandle, column); }

    /// <summary>
    /// Draw paints only the column headers and the visible cells, starting the first column at x =
    /// 0. DevExpress by default also draws a row indicator panel at the left
    /// (OptionsView.ShowIndicator) and a group panel above the headers
    /// (OptionsView.ShowGroupPanel), and it supports grouping and footers; this stub has none of
    /// these.
    /// </summary>
    internal void Draw(Graphics g, Rectangle clip)
    {
      g.Clear(SystemColors.Window);
      g.SetClip(mDataBounds, System.Drawing.Drawing2D.CombineMode.Intersect);
      int rh = RowHeightInPixels;
      for (int vi = mTopIndex; vi < mRows.Count && vi <= mTopIndex + mCapacity; vi++)
      {
        int h = mRows[vi];
        var rb = RowBounds(h);
        if (!rb.IntersectsWith(clip)) continue;
        foreach (var c in mVisibleColumns)
        {
          var cb = CellBounds(h, c);
          if (cb.IntersectsWith(clip) && cb.Right > 0) DrawCell(g, h, c, cb);
        }
      }
      if (HeaderHeight > 0) DrawHeaders(g);
    }

    private void DrawHeaders(Graphics g)
    {
      var font = PaintAppearance.HeaderPanel.Font;
      var all = new Rectangle(0, 0, mDataBounds.Width, HeaderHeight);
      g.FillRectangle(SystemBrushes.Control, all);
      foreach (var c in mVisibleColumns)
      {
        var r = new Rectangle(ColumnLeft(c) - mLeft, 0, c.Width, HeaderHeight);
        if (r.Right <= 0 || r.Left >= mDataBounds.Width) continue;
        ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
        TextRenderer.DrawText(g, c.Caption ?? "", font, Rectangle.Inflate(r, -4, 0), SystemColors.ControlText,
          TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
      }
    }

    private void DrawCell(Graphics g, int rowHandle, GridColumn column, Rectangle bounds)
    {
      var item = GetRowCellRepositoryItem(rowHandle, column);
      var appearance = column.AppearanceCell.CloneEffective();
      // The column AppearanceCell back and fore colors are overwritten here with the window
      // colors. Only the selection colors, RowCellStyle or CustomDrawCell can change them.
      // DevExpress paints a cell with the colors set in its column's AppearanceCell.
      appearance.BackColor = SystemColors.Window;
      appearance.ForeColor = SystemColors.WindowText;
      if (IsRowSelected(rowHandle))
      {
        bool focused = IsFocusedView;
        var hide = Appearance.HideSelectionRow;
        var sel = Appearance.SelectedRow;
        appearance.BackColor = focused ? (sel.Options.UseBackColor ? sel.BackColor : SystemColors.Highlight) : hide.Options.UseBackColor ? hide.BackColor : SystemColors.Control;
        appearance.ForeColor = focused ? (sel.Options.UseForeColor ? sel.ForeColor : SystemColors.HighlightText) : hide.Options.UseForeColor ? hide.ForeColor : SystemColors.ControlText;
      }
      RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(rowHandle, column, appearance));
      var e = new RowCellCustomDrawEventArgs(g, bounds, rowHandle, column, item, appearance,
        GetRowCellValue(rowHandle, column), GetRowCellDisplayText(rowHandle, column), DefaultDrawCell);
      CustomDrawCell?.Invoke(this, e);
      if (!e.Handled) DefaultDrawCell(e);
      g.DrawLine(SystemPens.ControlLight, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
      g.DrawLine(SystemPens.ControlLight, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
      if (rowHandle == FocusedRowHandle && column == mFocusedColumn && IsFocusedView && mEditor == null)
        ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(bounds, -1, -1));
    }

    private void DefaultDrawCell(RowCellCustomDrawEventArgs e)
    {
      bool buttons = e.Column.ShowButtonMode == ShowButtonModeEnum.ShowAlways ||
        (e.RowHandle == FocusedRowHandle && e.Column == mFocusedColumn && e.Column.ShowButtonMode != ShowButtonModeEnum.ShowOnlyInEditor && e.RepositoryItem is RepositoryItemButtonEdit && CanEditColumn(e.Column));
      CellPainter.Draw(e.Graphics, e.Bounds, e.RepositoryItem, e.CellValue, e.DisplayText, e.Appearance, buttons, e.Disabled);
    }
    #endregion

    #region Mouse and keyboard (called by the GridControl)
    private GridHitInfo mDownHit;
    private bool mDownOnFocusedCell, mSelectOnUp;
    private GridColumn mSizing;
    private int mSizingStartX, mSizingStartWidth;

    internal void OnMouseDown(MouseEventArgs e)
    {
      var hit = CalcHitInfo(e.Location);
      mDownHit = hit;
      mSelectOnUp = false;
      mDownOnFocusedCell = hit.InRowCell && hit.RowHandle == FocusedRowHandle && hit.Column == mFocusedColumn;
      if (hit.HitTest == GridHitTest.ColumnEdge && e.Button == MouseButtons.Left && hit.Column.OptionsColumn.AllowSize && !hit.Column.OptionsColumn.FixedWidth && OptionsCustomization.AllowColumnResizing)
      {
        if (!CloseEditor()) return;
        mSizing = hit.Column; mSizingStartX = e.X; mSizingStartWidth = hit.Column.Width;
        return;
      }
      // A press on a header does nothing here unless it lands on a column edge and starts a
      // resize. In DevExpress, clicking a column header sorts the view by that column when sorting
      // is allowed.
      if (!hit.InRow) return;
      if (mEditor != null && !(mDownOnFocusedCell)) { if (!CloseEditor()) return; }
      bool ctrl = (Control.ModifierKeys & Keys.Control) != 0, shift = (Control.ModifierKeys & Keys.Shift) != 0;
      bool multi = OptionsSelection.MultiSelect;
      int h = hit.RowHandle;
      if (!SetFocusedRow(h, true)) return;
      if (hit.Column != null) FocusedColumn = hit.Column;
      if (IsNewItemRow(h)) { if (!ctrl) ClearSelection(); }
      else if (multi && ctrl && e.Button == MouseButtons.Left) { if (IsRowSelected(h)) UnselectRow(h); else SelectRow(h); mAnchorHandle = h; }
      else if (multi && shift && e.Button == MouseButtons.Left) { ClearSelection(); SelectRange(mAnchorHandle, h); }
      else if (IsRowSelected(h)) mSelectOnUp = e.Button == MouseButtons.Left;
      else { ClearSelection(); SelectRow(h); mAnchorHandle = h; }
      if (e.Button == MouseButtons.Left && hit.InRowCell) PressCellButton(hit, e.Location);
    }

    /// <summary>A click on a button drawn in a cell (ShowAlways) presses it: ShowingEditor may refuse, then ButtonClick.</summary>
    private void PressCellButton(GridHitInfo hit, Point pt)
    {
      if (hit.Column.ShowButtonMode != ShowButtonModeEnum.ShowAlways) return;
      var item = GetRowCellRepositoryItem(hit.RowHandle, hit.Column) as RepositoryItemButtonEdit;
      if (item == null || mEditor != null) return;
      var cell = CellBounds(hit.RowHandle, hit.Column);
      foreach (var b in item.Buttons)
      {
        if (!b.Visible || !CellPainter.ButtonBounds(item, b, cell).Contains(pt)) continue;
        if (!b.Enabled) return;
        var ce = new CancelEventArgs();
        ShowingEditor?.Invoke(this, ce);
        if (!ce.Cancel) item.RaiseButtonClick(GridControl);
        mDownHit = null;
        return;
      }
    }

    internal void OnMouseMove(MouseEventArgs e)
    {
      if (mSizing != null) { mSizing.Width = mSizingStartWidth + e.X - mSizingStartX; return; }
      if (e.Button == MouseButtons.None)
        GridControl.Cursor = CalcHitInfo(e.Location).HitTest == GridHitTest.ColumnEdge ? Cursors.VSplit : Cursors.Default;
      else if (mDownHit != null && (Math.Abs(e.X - mDownHit.HitPoint.X) > 3 || Math.Abs(e.Y - mDownHit.HitPoint.Y) > 3))
      { mSelectOnUp = false; mDownHit = null; }
    }

    internal void OnMouseUp(MouseEventArgs e)
    {
      if (mSizing != null) { mSizing = null; return; }
      var down = mDownHit;
      mDownHit = null;
      var hit = CalcHitInfo(e.Location);
      // Only a right-click on the header area raises PopupMenuShowing here. A right-click on a row
      // shows nothing and raises no event. DevExpress also raises PopupMenuShowing for row clicks,
      // with a Row menu type and no menu of its own.
      if (e.Button == MouseButtons.Right && hit.InColumn) { ShowColumnMenu(hit, e.Location); return; }
      if (down == null || e.Button != MouseButtons.Left || !hit.InRowCell || hit.RowHandle != down.RowHandle || hit.Column != down.Column) return;
      if (mSelectOnUp) { mSelectOnUp = false; ClearSelection(); SelectRow(hit.RowHandle); mAnchorHandle = hit.RowHandle; }
      if ((Control.ModifierKeys & (Keys.Control | Keys.Shift)) != 0 || mEditor != null) return;
      var item = GetRowCellRepositoryItem(hit.RowHandle, hit.Column);
      if (item is RepositoryItemCheckEdit)
      {
        ShowEditor();
        (mEditor as CheckEdit)?.Toggle();
      }
      else if (mDownOnFocusedCell || OptionsBehavior.EditorShowMode == EditorShowMode.MouseDown)
        ShowEditor();
    }

    private void ShowColumnMenu(GridHitInfo hit, Point pt)
    {
      if (!OptionsMenu.EnableColumnMenu) return;
      // The column menu holds only the two best-fit items. The column menu of DevExpress also
      // offers sorting, grouping, the column chooser and filter commands.
      var menu = new GridViewMenu();
      var column = hit.Column;
      if (column != null)
        menu.Items.Add(new DXMenuItem(GridLocalizer.GetString(GridStringId.MenuColumnBestFit), (s, a) => column.BestFit()) { Tag = GridStringId.MenuColumnBestFit });
      menu.Items.Add(new DXMenuItem(GridLocalizer.GetString(GridStringId.MenuColumnBestFitAllColumns), (s, a) => BestFitColumns()) { Tag = GridStringId.MenuColumnBestFitAllColumns });
      var e = new PopupMenuShowingEventArgs(GridMenuType.Column, menu);
      PopupMenuShowing?.Invoke(this, e);
      if (!e.Allow || e.Menu == null || e.Menu.Items.Count == 0) return;
      var strip = new ContextMenuStrip();
      foreach (var item in e.Menu.Items)
      {
        if (item.BeginGroup && strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
        var ti = new ToolStripMenuItem(item.Caption) { Enabled = item.Enabled, Checked = (item as DXMenuCheckItem)?.Checked ?? false };
        var captured = item;
        ti.Click += (s, a) =>
        {
          var ce = new GridMenuItemClickEventArgs(captured);
          GridMenuItemClick?.Invoke(this, ce);
          if (!ce.Handled) captured.PerformClick();
        };
        strip.Items.Add(ti);
      }
      strip.Closed += (s, a) => GridControl?.BeginInvoke(new Action(strip.Dispose));
      strip.Show(GridControl, pt);
    }

    /// <summary>Default keys of the grid (without an open editor): arrows, paging, Home/End, F2/Enter open the editor,
    /// Space switches a check box, Ctrl+A selects all, Escape drops a new row's edit.</summary>
    internal void ProcessKey(KeyEventArgs e)
    {
      int vi = GetVisibleIndex(FocusedRowHandle);
      int? target = null;
      switch (e.KeyCode)
      {
        case Keys.Up: target = vi - 1; break;
        case Keys.Down: target = vi + 1; break;
        case Keys.PageUp: target = vi - mCapacity; break;
        case Keys.PageDown: target = vi + mCapacity; break;
        case Keys.Home: if (e.Control) target = 0; else FocusedColumn = mVisibleColumns.FirstOrDefault(); break;
        case Keys.End: if (e.Control) target = mRows.Count - 1; else FocusedColumn = mVisibleColumns.LastOrDefault(); break;
        case Keys.Left: MoveFocusedColumn(-1); break;
        case Keys.Right: MoveFocusedColumn(1); break;
        case Keys.F2: case Keys.Enter: ShowEditor(); break;
        case Keys.Space:
          if (mFocusedColumn != null && GetRowCellRepositoryItem(FocusedRowHandle, mFocusedColumn) is RepositoryItemCheckEdit) { ShowEditor(); (mEditor as CheckEdit)?.Toggle(); }
          break;
        case Keys.A: if (e.Control && OptionsSelection.MultiSelect) SelectAll(); break;
        case Keys.Escape: CancelUpdateCurrentRow(); break;
        default: return;
      }
      e.Handled = true;
      if (target == null || mRows.Count == 0) return;
      int h = mRows[Math.Max(0, Math.Min(target.Value, mRows.Count - 1))];
      if (!SetFocusedRow(h, true)) return;
      if (e.Shift && OptionsSelection.MultiSelect) { ClearSelection(); SelectRange(mAnchorHandle, h); }
      else if (!e.Control) { ClearSelection(); SelectRow(h); mAnchorHandle = h; }
    }

    /// <summary>Moves the focused column by delta visible columns; false at either end.</summary>
    internal bool MoveFocusedColumn(int delta)
    {
      int i = mFocusedColumn == null ? -1 : mVisibleColumns.IndexOf(mFocusedColumn);
      int n = i + delta;
      if (n < 0 || n >= mVisibleColumns.Count) return false;
      FocusedColumn = mVisibleColumns[n];
      return FocusedColumn == mVisibleColumns[n];
    }

    /// <summary>A typed character opens the focused text cell's editor and starts it with that character.</summary>
    internal void ProcessChar(KeyPressEventArgs e)
    {
      if (mEditor != null || char.IsControl(e.KeyChar) || mFocusedColumn == null) return;
      ShowEditor();
      if (mEditor is TextEdit te && !te.Properties.ReadOnly && !(te is ButtonEdit be && be.Properties.TextEditStyle != TextEditStyles.Standard))
      {
        e.Handled = true;
        string text = e.KeyChar.ToString();
        if (!te.Properties.Mask.IsValidText(text)) return;
        te.MaskBox.Text = text;
        te.MaskBox.SelectionStart = text.Length;
      }
    }
    #endregion
  }
}
