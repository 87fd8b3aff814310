// Stand-in for the DevExpress grid's small types: enums, options, event arguments and handlers, hit and view info,
// grid string ids, menus, appearances and the mask and view info types of the editors that the grid uses.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.Utils
{
  public enum DefaultBoolean { True, False, Default }

  /// <summary>When a click opens a cell's editor: on release over the already focused cell (MouseUp and the others, so a
  /// press can start a drag), or on a click on any editable cell (MouseDown).</summary>
  public enum EditorShowMode { Default, MouseDown, MouseUp }

  public enum ToolTipIconType { None, Error, Exclamation, Hand, Warning }

  public partial class AppearanceOptions
  {
    public bool UseBackColor { get; set; }
    public bool UseForeColor { get; set; }
    internal bool UseFont { get; set; }
  }

  /// <summary>Colours and font of a painted element; unset values come from the parent appearance.</summary>
  public partial class AppearanceObject
  {
    private Color mBackColor = Color.Empty, mForeColor = Color.Empty;
    private Font mFont;

    internal AppearanceObject() { }
    internal AppearanceObject(AppearanceObject parent) { Parent = parent; }

    internal AppearanceObject Parent { get; set; }
    public AppearanceOptions Options { get; } = new AppearanceOptions();

    public Color BackColor
    {
      get { return Options.UseBackColor || Parent == null ? mBackColor : Parent.BackColor; }
      set { mBackColor = value; Options.UseBackColor = !value.IsEmpty; }
    }

    public Color ForeColor
    {
      get { return Options.UseForeColor || Parent == null ? mForeColor : Parent.ForeColor; }
      set { mForeColor = value; Options.UseForeColor = !value.IsEmpty; }
    }

    /// <summary>The font; never null (falls back to the parent's or the default font).</summary>
    public Font Font
    {
      get { return (Options.UseFont ? mFont : null) ?? Parent?.Font ?? Control.DefaultFont; }
      set { mFont = value; Options.UseFont = value != null; }
    }

    /// <summary>A copy of the values in effect, for one paint of one cell.</summary>
    internal AppearanceObject CloneEffective()
    {
      var a = new AppearanceObject();
      if (!BackColor.IsEmpty) a.BackColor = BackColor;
      if (!ForeColor.IsEmpty) a.ForeColor = ForeColor;
      a.Font = Font;
      return a;
    }
  }

  /// <summary>The tool tip of an object under the mouse: its text and icon.</summary>
  public partial class ToolTipControlInfo
  {
    public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
    internal object Object { get; set; }
    internal string Text { get; set; }
    public ToolTipIconType IconType { get; set; }
  }

  public partial class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
  {
    internal ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point position) { SelectedControl = control; ControlMousePosition = position; }
    internal Control SelectedControl { get; }
    public Point ControlMousePosition { get; }
    public ToolTipControlInfo Info { get; set; }
  }

  public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);
}

namespace DevExpress.Utils.Menu
{
  /// <summary>A menu command; Click runs its action.</summary>
  public partial class DXMenuItem
  {
    internal DXMenuItem() { }
    internal DXMenuItem(string caption, EventHandler click = null) { Caption = caption; if (click != null) Click += click; }
    internal string Caption { get; set; }
    public object Tag { get; set; }
    internal bool Enabled { get; set; } = true;
    internal bool BeginGroup { get; set; }
    internal event EventHandler Click;
    internal void PerformClick() { Click?.Invoke(this, EventArgs.Empty); }
  }

  internal partial class DXMenuCheckItem : DXMenuItem
  {
    public DXMenuCheckItem(string caption, bool check, EventHandler click = null) : base(caption, click) { Checked = check; }
    public bool Checked { get; set; }
  }

  internal partial class DXMenuItemCollection : Collection<DXMenuItem> { }

  /// <summary>A context menu; Show builds a ContextMenuStrip from the items.</summary>
  internal partial class DXPopupMenu : DXMenuItem
  {
    public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
  }
}

namespace DevExpress.Data
{
  public partial class SelectionChangedEventArgs : EventArgs
  {
    internal SelectionChangedEventArgs() { }
  }

  public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace DevExpress.XtraEditors.Controls
{
  /// <summary>How a check editor shows a null value.</summary>
  public enum StyleIndeterminate { Unchecked, Inactive, Grayed }

  public partial class BaseContainerValidateEditorEventArgs : EventArgs
  {
    internal BaseContainerValidateEditorEventArgs(object value) { Value = value; }
    public object Value { get; set; }
    public bool Valid { get; set; } = true;
    public string ErrorText { get; set; }
  }

  public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

  public partial class ButtonPressedEventArgs : EventArgs
  {
    internal ButtonPressedEventArgs() { }
  }

  public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
  public enum MaskType { None, Numeric, RegEx }

  /// <summary>The input mask of a text editor: Numeric masks accept digits (and a leading minus unless EditMask is "d"/unsigned).</summary>
  public partial class MaskProperties
  {
    public MaskType MaskType { get; set; }
    public string EditMask { get; set; } = string.Empty;

    /// <summary>True when the text may stand in the editor under this mask.</summary>
    internal bool IsValidText(string text)
    {
      if (MaskType == MaskType.RegEx && !string.IsNullOrEmpty(EditMask))
        return System.Text.RegularExpressions.Regex.IsMatch(text ?? "", "^(?:" + EditMask + ")$");
      // A Numeric mask here accepts only digits and a leading minus, unlike DevExpress, which
      // reads EditMask as a .NET numeric format string, so its numeric masks can also take decimal
      // and group separators when the format allows them.
      if (MaskType != MaskType.Numeric || string.IsNullOrEmpty(text)) return true;
      for (int i = 0; i < text.Length; i++)
        if (!char.IsDigit(text[i]) && !(i == 0 && text[i] == '-' && !EditMask.StartsWith("d"))) return false;
      return true;
    }
  }
}

namespace DevExpress.XtraEditors.ViewInfo
{
  /// <summary>Layout of an editor painted in a cell (coordinates relative to the cell).</summary>
  public partial class BaseEditViewInfo
  {
    internal BaseEditViewInfo() { }
  }

  public partial class TextEditViewInfo : BaseEditViewInfo
  {
    internal TextEditViewInfo(Rectangle contextImageBounds) { ContextImageBounds = contextImageBounds; }
    /// <summary>Where the context image is drawn, relative to the cell; empty without an image.</summary>
    public Rectangle ContextImageBounds { get; }
  }
}

namespace DevExpress.XtraGrid.Localization
{
  public enum GridStringId { MenuColumnBestFit, MenuColumnBestFitAllColumns }

  internal static partial class GridLocalizer
  {
    /// <summary>
    /// Always gives fixed English text, unlike DevExpress, which takes the text from the active
    /// GridLocalizer, so replacing the localizer changes nothing in this stub.
    /// </summary>
    public static string GetString(GridStringId id)
    {
      switch (id)
      {
        case GridStringId.MenuColumnBestFit: return "Best Fit";
        default: return "Best Fit (all columns)";
      }
    }
  }
}

namespace DevExpress.XtraGrid.Menu
{
  internal partial class GridViewMenu : DevExpress.Utils.Menu.DXPopupMenu
  {
  }
}

namespace DevExpress.XtraGrid.Views.Base
{
  public enum ShowButtonModeEnum { Default, ShowAlways, ShowOnlyInEditor }
  /// <summary>
  /// DevExpress also has a ShowAlways value; this stub has only Default and Never.
  /// </summary>
  public enum ShowFilterPanelMode { Default, Never }

  public partial class CustomColumnDisplayTextEventArgs : EventArgs
  {
    internal CustomColumnDisplayTextEventArgs(GridColumn column, int listSourceRowIndex, string displayText)
    { Column = column; ListSourceRowIndex = listSourceRowIndex; DisplayText = displayText; }
    public GridColumn Column { get; }
    public int ListSourceRowIndex { get; }
    public string DisplayText { get; set; }
  }

  public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

  /// <summary>Raised before a cell is painted. Handled skips the default painting; DefaultDraw paints it now.</summary>
  public partial class RowCellCustomDrawEventArgs : EventArgs
  {
    private readonly Action<RowCellCustomDrawEventArgs> mDefaultDraw;

    internal RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, int rowHandle, GridColumn column, RepositoryItem item,
      AppearanceObject appearance, object cellValue, string displayText, Action<RowCellCustomDrawEventArgs> defaultDraw)
    {
      Graphics = graphics; Bounds = bounds; RowHandle = rowHandle; Column = column; RepositoryItem = item;
      Appearance = appearance; CellValue = cellValue; DisplayText = displayText; mDefaultDraw = defaultDraw;
    }

    internal Graphics Graphics { get; }
    internal Rectangle Bounds { get; }
    public int RowHandle { get; }
    public GridColumn Column { get; }
    internal RepositoryItem RepositoryItem { get; }
    internal AppearanceObject Appearance { get; }
    internal object CellValue { get; }
    internal string DisplayText { get; set; }
    internal bool Handled { get; set; }
    /// <summary>True: the default painting draws the cell grayed (gray text, inactive check box and buttons).</summary>
    internal bool Disabled { get; set; }

    /// <summary>Paints the cell the default way now (once) and marks the event handled.</summary>
    internal void DefaultDraw()
    {
      if (Handled) return;
      Handled = true;
      mDefaultDraw?.Invoke(this);
    }
  }

  public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

  public partial class FocusedRowChangedEventArgs : EventArgs
  {
    internal FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
    internal int PrevFocusedRowHandle { get; }
    internal int FocusedRowHandle { get; }
  }

  public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

  public partial class FocusedColumnChangedEventArgs : EventArgs
  {
    internal FocusedColumnChangedEventArgs(GridColumn prevFocusedColumn, GridColumn focusedColumn) { PrevFocusedColumn = prevFocusedColumn; FocusedColumn = focusedColumn; }
    internal GridColumn PrevFocusedColumn { get; }
    internal GridColumn FocusedColumn { get; }
  }

  public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

  public partial class ValidateRowEventArgs : EventArgs
  {
    internal ValidateRowEventArgs(object row) { Row = row; }
    public object Row { get; }
    internal bool Valid { get; set; } = true;
    internal string ErrorText { get; set; }
  }

  public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

  public partial class RowFilterEventArgs : EventArgs
  {
    internal RowFilterEventArgs(int listSourceRow, bool visible) { ListSourceRow = listSourceRow; Visible = visible; }
    public int ListSourceRow { get; }
    public bool Visible { get; set; }
    public bool Handled { get; set; }
  }

  public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
  using DevExpress.Utils.Menu;
  using DevExpress.XtraGrid.Menu;
  using DevExpress.XtraGrid.Views.Grid.ViewInfo;

  public enum NewItemRowPosition { None, Top, Bottom }
  internal enum GridMenuType { User, Column }

  public partial class RowCellStyleEventArgs : EventArgs
  {
    internal RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; Appearance = appearance; }
    public int RowHandle { get; }
    public GridColumn Column { get; }
    public AppearanceObject Appearance { get; }
  }

  public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

  public partial class CustomRowCellEditEventArgs : EventArgs
  {
    internal CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
    public int RowHandle { get; }
    public GridColumn Column { get; }
    public RepositoryItem RepositoryItem { get; set; }
  }

  public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

  public partial class PopupMenuShowingEventArgs : EventArgs
  {
    internal PopupMenuShowingEventArgs(GridMenuType menuType, GridViewMenu menu) { MenuType = menuType; Menu = menu; }
    internal GridMenuType MenuType { get; }
    internal GridViewMenu Menu { get; set; }
    internal bool Allow { get; set; } = true;
  }

  public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

  public partial class GridMenuItemClickEventArgs : EventArgs
  {
    internal GridMenuItemClickEventArgs(DXMenuItem item) { DXMenuItem = item; }
    public DXMenuItem DXMenuItem { get; }
    /// <summary>True: the grid does not run the item's own action.</summary>
    internal bool Handled { get; set; }
  }

  public delegate void GridMenuItemClickEventHandler(object sender, GridMenuItemClickEventArgs e);

  public partial class GridViewAppearances
  {
    internal GridViewAppearances()
    {
      Row = new AppearanceObject();
      HeaderPanel = new AppearanceObject(Row);
      FocusedRow = new AppearanceObject(Row);
      SelectedRow = new AppearanceObject(Row);
      HideSelectionRow = new AppearanceObject(Row);
    }
    public AppearanceObject Row { get; }
    internal AppearanceObject HeaderPanel { get; }
    internal AppearanceObject FocusedRow { get; }
    internal AppearanceObject SelectedRow { get; }
    public AppearanceObject HideSelectionRow { get; }
  }

  public partial class GridOptionsBehavior
  {
    public EditorShowMode EditorShowMode { get; set; }
    public bool ImmediateUpdateRowPosition { get; set; } = true;
    internal bool Editable { get; set; } = true;
  }

  public partial class GridOptionsCustomization
  {
    public bool AllowFilter { get; set; } = true;
    public bool AllowGroup { get; set; } = true;
    public bool AllowQuickHideColumns { get; set; } = true;
    public bool AllowSort { get; set; } = true;
    internal bool AllowColumnResizing { get; set; } = true;
  }

  public partial class GridOptionsDetail { public bool EnableDetailToolTip { get; set; } }
  public partial class GridOptionsFilter { public bool AllowFilterEditor { get; set; } = true; }

  public partial class OptionsColumnLayout
  {
    public bool StoreAllOptions { get; set; }
    public bool StoreAppearance { get; set; }
  }

  public partial class OptionsLayoutGrid
  {
    public OptionsColumnLayout Columns { get; } = new OptionsColumnLayout();
    public bool StoreAllOptions { get; set; }
    public bool StoreAppearance { get; set; }
  }

  public partial class GridOptionsMenu
  {
    /// <summary>False: right clicks on column headers open no menu.</summary>
    internal bool EnableColumnMenu { get; set; } = true;
    public bool EnableFooterMenu { get; set; } = true;
    public bool EnableGroupPanelMenu { get; set; } = true;
    public DefaultBoolean ShowAddNewSummaryItem { get; set; } = DefaultBoolean.Default;
    public bool ShowAutoFilterRowItem { get; set; } = true;
    public bool ShowDateTimeGroupIntervalItems { get; set; } = true;
    public bool ShowGroupSortSummaryItems { get; set; } = true;
    public bool ShowSplitItem { get; set; } = true;
  }

  public partial class GridOptionsSelection { public bool MultiSelect { get; set; } }

  public partial class GridOptionsView
  {
    public bool ColumnAutoWidth { get; set; } = true;
    public NewItemRowPosition NewItemRowPosition { get; set; }
    public DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    public bool ShowGroupPanel { get; set; } = true;
    public bool ShowIndicator { get; set; } = true;
    internal bool ShowColumnHeaders { get; set; } = true;
  }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
  using DevExpress.XtraEditors.ViewInfo;

  public enum GridHitTest { None, Column, ColumnEdge, ColumnPanel, Row, RowCell, EmptyRow }

  /// <summary>What lies under a point of the grid.</summary>
  public partial class GridHitInfo
  {
    internal Point HitPoint { get; set; }
    public GridHitTest HitTest { get; internal set; }
    public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
    public GridColumn Column { get; internal set; }
    public bool InRow { get { return HitTest == GridHitTest.Row || HitTest == GridHitTest.RowCell; } }
    internal bool InRowCell { get { return HitTest == GridHitTest.RowCell; } }
    internal bool InColumn { get { return HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnEdge; } }
  }

  /// <summary>A painted cell: its bounds in the grid and the layout of its editor.</summary>
  public partial class GridCellInfo
  {
    internal GridCellInfo(int rowHandle, GridColumn column, Rectangle bounds, BaseEditViewInfo viewInfo)
    { RowHandle = rowHandle; Column = column; Bounds = bounds; ViewInfo = viewInfo; }
    internal int RowHandle { get; }
    internal GridColumn Column { get; }
    public Rectangle Bounds { get; }
    public BaseEditViewInfo ViewInfo { get; }
    public override bool Equals(object obj) { var o = obj as GridCellInfo; return o != null && o.RowHandle == RowHandle && o.Column == Column; }
    public override int GetHashCode() { return RowHandle ^ (Column?.GetHashCode() ?? 0); }
  }

  /// <summary>The view's current layout: cells and their editors' layout.</summary>
  public partial class GridViewInfo
  {
    internal GridViewInfo(GridView view) { View = view; }
    internal GridView View { get; }
    public GridCellInfo GetGridCellInfo(GridHitInfo hitInfo) { return hitInfo == null ? null : View.GetCellInfo(hitInfo.RowHandle, hitInfo.Column); }
  }
}
