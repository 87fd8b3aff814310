// Stand-in for Vector.Common.DevExpress (the general and keyboard navigation services of a grid view) and
// Vector.ValidationFramework (GUIValidator: collected errors per object property, marks and tool tips in grid cells).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Vector.Common.DevExpress
{
  /// <summary>Common look and behaviour of a grid view: appearance, repainting on focus changes, grayed cells,
  /// the row's background continued right of the last column, the column chooser in the header menu.</summary>
  public partial class XtraGridGeneralService
  {
    private readonly GridView mView;

    public XtraGridGeneralService(GridView view) { mView = view; }

    /// <summary>Selected and focused rows in the system highlight colours.</summary>
    public void InitAppearance()
    {
      mView.Appearance.SelectedRow.BackColor = SystemColors.Highlight;
      mView.Appearance.SelectedRow.ForeColor = SystemColors.HighlightText;
      mView.Appearance.FocusedRow.BackColor = SystemColors.Highlight;
      mView.Appearance.FocusedRow.ForeColor = SystemColors.HighlightText;
      mView.Invalidate();
    }

    /// <summary>A text editor opens with its whole text selected, so typing replaces it.</summary>
    public void ShownEditor()
    {
      if (mView.ActiveEditor is TextEdit te) te.MaskBox.SelectAll();
    }

    /// <summary>Repaints the focused row's cells of the column left and the column entered.</summary>
    public void FocusedColumnChanged(FocusedColumnChangedEventArgs e)
    {
      if (e.PrevFocusedColumn != null) mView.InvalidateRowCell(mView.FocusedRowHandle, e.PrevFocusedColumn);
      if (e.FocusedColumn != null) mView.InvalidateRowCell(mView.FocusedRowHandle, e.FocusedColumn);
    }

    /// <summary>Repaints the row left and the row entered.</summary>
    public void FocusedRowChanged(FocusedRowChangedEventArgs e)
    {
      mView.InvalidateRow(e.PrevFocusedRowHandle);
      mView.InvalidateRow(e.FocusedRowHandle);
    }

    /// <summary>Draws the cell grayed: gray text (grayText), inactive check boxes and buttons (inactive).</summary>
    public void CustomDrawCell(RowCellCustomDrawEventArgs e, bool grayText, bool inactive)
    {
      if (grayText) e.Appearance.ForeColor = SystemColors.GrayText;
      e.Disabled = inactive;
    }

    /// <summary>For the last column's cell: continues the row's background to the right edge of the grid.</summary>
    public void CustomDrawCellRowContinuation(RowCellCustomDrawEventArgs e)
    {
      var columns = mView.VisibleColumns;
      if (columns.Count == 0 || e.Column != columns[columns.Count - 1] || mView.GridControl == null) return;
      int right = mView.GridControl.ClientSize.Width;
      if (e.Bounds.Right >= right) return;
      using (var brush = new SolidBrush(mView.IsRowSelected(e.RowHandle) ? e.Appearance.BackColor : SystemColors.Window))
        e.Graphics.FillRectangle(brush, Rectangle.FromLTRB(e.Bounds.Right, e.Bounds.Top, right, e.Bounds.Bottom - 1));
    }

    /// <summary>Adds a check item per column to the header menu: it shows or hides the column.</summary>
    public void PopupMenuShowing(PopupMenuShowingEventArgs e)
    {
      if (e.MenuType != GridMenuType.Column || e.Menu == null) return;
      bool first = true;
      foreach (var column in mView.Columns)
      {
        var c = column;
        var item = new DXMenuCheckItem(ColumnText(c), c.Visible, (s, a) => c.Visible = !c.Visible) { BeginGroup = first };
        item.Enabled = !(c.Visible && mView.VisibleColumns.Count == 1);
        e.Menu.Items.Add(item);
        first = false;
      }
    }

    /// <summary>The caption, or for a column without one its name in words ("mColSingleRequest" gives "Single Request").</summary>
    private static string ColumnText(GridColumn c)
    {
      if (!string.IsNullOrEmpty(c.Caption)) return c.Caption;
      string name = Regex.Replace(c.Name ?? c.FieldName ?? "", "^m?[Cc]ol", "");
      return Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ");
    }

    /// <summary>A press outside the rows closes (posts) the open editor.</summary>
    public void MouseDown(MouseEventArgs e)
    {
      if (mView.ActiveEditor != null && !mView.CalcHitInfo(e.Location).InRow) mView.CloseEditor();
    }
  }

  /// <summary>Keyboard navigation of a grid view: Enter and Tab move to the next cell (Shift+Tab back), also out of an
  /// open editor once its value is accepted; at the last cell Tab leaves the grid.</summary>
  public partial class XtraGridKeyboardNavigationService
  {
    private readonly GridView mView;
    private GridColumn mEditColumn;

    public XtraGridKeyboardNavigationService(GridView view) { mView = view; }

    /// <summary>Remembers the column of the cell whose editor opened.</summary>
    public void GridViewShownEditor()
    {
      mEditColumn = mView.FocusedColumn;
    }

    public void GridControlProcessGridKey(KeyEventArgs e)
    {
      if (e.KeyCode != Keys.Tab && e.KeyCode != Keys.Enter) return;
      e.Handled = true;
      if (!MoveNext(e.KeyCode == Keys.Tab && e.Shift) && e.KeyCode == Keys.Tab)
        mView.GridControl.Parent?.SelectNextControl(mView.GridControl, !e.Shift, true, true, true);
    }

    public void GridControlEditorKeyDown(KeyEventArgs e)
    {
      if (e.KeyCode != Keys.Tab && e.KeyCode != Keys.Enter) return;
      e.Handled = true;
      if (!mView.PostEditorCore(true)) return;
      mView.HideEditor();
      if (mView.FocusedColumn == mEditColumn) MoveNext(e.KeyCode == Keys.Tab && e.Shift);
    }

    /// <summary>Focuses the next (previous) visible cell, wrapping to the next (previous) row; false at the end.</summary>
    private bool MoveNext(bool back)
    {
      if (mView.MoveFocusedColumn(back ? -1 : 1)) return true;
      int vi = mView.GetVisibleIndex(mView.FocusedRowHandle) + (back ? -1 : 1);
      if (vi < 0 || vi >= mView.RowCount || mView.VisibleColumns.Count == 0) return false;
      int h = mView.GetVisibleRowHandle(vi);
      if (!mView.SetFocusedRow(h, true)) return true;
      mView.ClearSelection();
      mView.SelectRow(h);
      mView.FocusedColumn = mView.VisibleColumns[back ? mView.VisibleColumns.Count - 1 : 0];
      return true;
    }
  }
}

namespace Vector.ValidationFramework
{
  /// <summary>Collects validation errors per object property and shows them: a mark in mapped grid cells and the
  /// error text as the cell's tool tip.</summary>
  public partial class GUIValidator
  {
    internal readonly Dictionary<(object, string), string> Collected = new Dictionary<(object, string), string>();
    internal Dictionary<(object, string), string> Shown = new Dictionary<(object, string), string>();

    public GUIValidator()
    {
      ResultCollector = new ValidationResultCollector(this);
      General = new GeneralValidation(this);
      Grid = new GridValidation(this);
    }

    public ValidationResultCollector ResultCollector { get; }
    public GeneralValidation General { get; }
    public GridValidation Grid { get; }

    /// <summary>Makes the controller's tool tip over a cell with a shown error that error's text.</summary>
    public void RegisterToolTipController(ToolTipController controller) { controller.GetActiveObjectInfo += Controller_GetActiveObjectInfo; }

    internal static string PropertyName(LambdaExpression property)
    {
      var body = property.Body is UnaryExpression u ? u.Operand : property.Body;
      return (body as MemberExpression)?.Member.Name ?? body.ToString();
    }

    private void Controller_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      var view = (e.SelectedControl as GridControl)?.MainView as GridView;
      if (view == null) return;
      var hit = view.CalcHitInfo(e.ControlMousePosition);
      if (!hit.InRowCell) return;
      string text = Grid.GetShownError(hit.Column, view.GetDataSourceRowIndex(hit.RowHandle));
      if (text == null) return;
      text = text.Replace("{0}", view.GetRowCellDisplayText(hit.RowHandle, hit.Column)).Replace("<br/>", Environment.NewLine);
      e.Info = new ToolTipControlInfo(view.GetViewInfo().GetGridCellInfo(hit), text) { IconType = ToolTipIconType.Error };
    }
  }

  public partial class ValidationResultCollector
  {
    private readonly GUIValidator mOwner;
    internal ValidationResultCollector(GUIValidator owner) { mOwner = owner; }

    /// <summary>Records an error (id: the error's kind) for a property of an object; shown after the next activation.</summary>
    public void SetErrorText<T>(uint id, object obj, Expression<Func<T>> property, string text)
    {
      mOwner.Collected[(obj, GUIValidator.PropertyName(property))] = text;
    }
  }

  public partial class GeneralValidation
  {
    private readonly GUIValidator mOwner;
    internal GeneralValidation(GUIValidator owner) { mOwner = owner; }

    /// <summary>Forgets the collected errors (the format and model errors are kept together here).</summary>
    public void Reset(bool resetFormatErrors, bool resetModelErrors)
    {
      if (resetFormatErrors || resetModelErrors) mOwner.Collected.Clear();
    }

    /// <summary>Shows the collected errors: the mapped cells get their marks and tool tips.</summary>
    public void ActivateErrorProvidersForFormatAndModelErrors()
    {
      mOwner.Shown = new Dictionary<(object, string), string>(mOwner.Collected);
      mOwner.Grid.InvalidateViews();
    }
  }

  public partial class GridValidation
  {
    private readonly GUIValidator mOwner;
    private readonly Dictionary<(GridColumn, int), (object, string)> mMapping = new Dictionary<(GridColumn, int), (object, string)>();

    internal GridValidation(GUIValidator owner) { mOwner = owner; }

    /// <summary>Maps a column's cell (by data source index) to an object's property.</summary>
    public void StoreMapping<T>(GridColumn column, int dataSourceIndex, object obj, Expression<Func<T>> property)
    {
      mMapping[(column, dataSourceIndex)] = (obj, GUIValidator.PropertyName(property));
    }

    public void ResetMapping() { mMapping.Clear(); }

    internal string GetShownError(GridColumn column, int dataSourceIndex)
    {
      if (column == null || !mMapping.TryGetValue((column, dataSourceIndex), out var target)) return null;
      mOwner.Shown.TryGetValue(target, out string text);
      return text;
    }

    internal void InvalidateViews()
    {
      var views = new HashSet<GridView>();
      foreach (var key in mMapping.Keys) if (key.Item1.View != null) views.Add(key.Item1.View);
      foreach (var v in views) v.Invalidate();
    }

    /// <summary>While a cell is painted: a mapped cell with a shown error is drawn with an error mark at its right.</summary>
    public void DisplayError(GridColumn column, int dataSourceIndex, RowCellCustomDrawEventArgs e)
    {
      if (GetShownError(column, dataSourceIndex) == null) return;
      e.DefaultDraw();
      var g = e.Graphics;
      var r = new Rectangle(e.Bounds.Right - 15, e.Bounds.Top + (e.Bounds.Height - 12) / 2, 12, 12);
      var smoothing = g.SmoothingMode;
      g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
      g.FillEllipse(Brushes.Red, r);
      g.SmoothingMode = smoothing;
      g.FillRectangle(Brushes.White, r.X + 5, r.Y + 2, 2, 5);
      g.FillRectangle(Brushes.White, r.X + 5, r.Y + 8, 2, 2);
    }
  }
}
