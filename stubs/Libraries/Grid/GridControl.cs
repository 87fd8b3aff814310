// Stand-in for DevExpress.XtraGrid.GridControl (the control that shows its MainView over a data source, with scroll
// bars, keyboard, mouse, drag and drop and the hosted cell editor), the cell painter and DevExpress.Utils.ToolTipController.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Repository
{
  public partial class RepositoryItemCollection : Collection<RepositoryItem>
  {
    public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
  }
}

namespace DevExpress.XtraGrid
{
  public partial class ViewRepositoryCollection : Collection<BaseView>
  {
    public void AddRange(BaseView[] views) { foreach (var v in views) if (!Contains(v)) Add(v); }
  }

  /// <summary>Shows its MainView (a GridView) over DataSource (a list, e.g. a BindingSource).</summary>
  public partial class GridControl : Control, ISupportInitialize
  {
    internal const int InvalidRowHandle = int.MinValue;
    internal const int NewItemRowHandle = int.MinValue + 1;

    private object mDataSource;
    private IList mList;
    private BaseView mMainView;
    private ToolTipController mToolTipController;
    private readonly VScrollBar mVScroll = new VScrollBar { Visible = false, Dock = DockStyle.Right };
    private readonly HScrollBar mHScroll = new HScrollBar { Visible = false, Dock = DockStyle.Bottom };
    private readonly ToolTip mErrorTip = new ToolTip { ToolTipIcon = ToolTipIcon.Error, ToolTipTitle = "Error" };
    private bool mSettingScroll;

    public GridControl()
    {
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
        ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
      TabStop = true;
      BackColor = SystemColors.Window;
      Controls.Add(mVScroll);
      Controls.Add(mHScroll);
      mVScroll.ValueChanged += (s, e) => { if (!mSettingScroll && View != null) View.TopRowIndex = mVScroll.Value; };
      mHScroll.ValueChanged += (s, e) => { if (!mSettingScroll && View != null) View.LeftCoord = mHScroll.Value; };
      EditorButton.StateChanged += EditorButton_StateChanged;
    }

    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
    public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();

    /// <summary>Raised for a key pressed in the grid (no editor open) before the grid handles it.</summary>
    public event KeyEventHandler ProcessGridKey;
    /// <summary>Raised for a key pressed in the open cell editor before the grid handles it.</summary>
    public event KeyEventHandler EditorKeyDown;

    private GridView View { get { return mMainView as GridView; } }

    public BaseView MainView
    {
      get { return mMainView; }
      set
      {
        if (mMainView == value) return;
        mMainView = value;
        if (value == null) return;
        if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
        value.GridControl = this;
        value.OnDataSourceChanged();
      }
    }

    /// <summary>The rows: an IList (a BindingSource), or an IListSource's list. List changes repaint the view.</summary>
    public object DataSource
    {
      get { return mDataSource; }
      set
      {
        if (mList is IBindingList old) old.ListChanged -= List_ListChanged;
        mDataSource = value;
        mList = value as IList ?? (value as IListSource)?.GetList();
        if (mList is IBindingList bl) bl.ListChanged += List_ListChanged;
        mMainView?.OnDataSourceChanged();
      }
    }

    internal IList DataList { get { return mList; } }

    private void List_ListChanged(object sender, ListChangedEventArgs e) { mMainView?.OnListChanged(e); }

    /// <summary>Shows tool tips for the grid's cells (GetActiveObjectInfo decides the text).</summary>
    public ToolTipController ToolTipController
    {
      get { return mToolTipController; }
      set
      {
        mToolTipController?.RemoveClientControl(this);
        mToolTipController = value;
        mToolTipController?.AddClientControl(this);
      }
    }

    public void BeginInit() { }
    public void EndInit() { mMainView?.OnDataSourceChanged(); }

    private void EditorButton_StateChanged(object sender, EventArgs e)
    {
      foreach (var item in RepositoryItems)
        if (item is RepositoryItemButtonEdit be && be.Buttons.Contains((EditorButton)sender)) { Invalidate(); return; }
    }

    internal void SetScrollBars(bool vertical, int rows, int capacity, int top, bool horizontal, int width, int viewWidth, int left)
    {
      mSettingScroll = true;
      try
      {
        mVScroll.Visible = vertical;
        if (vertical) { mVScroll.Maximum = Math.Max(0, rows - 1); mVScroll.LargeChange = Math.Max(1, capacity); mVScroll.Value = Math.Min(top, mVScroll.Maximum); }
        mHScroll.Visible = horizontal;
        if (horizontal) { mHScroll.Maximum = Math.Max(0, width - 1); mHScroll.LargeChange = Math.Max(1, viewWidth); mHScroll.SmallChange = 20; mHScroll.Value = Math.Min(left, mHScroll.Maximum); }
      }
      finally { mSettingScroll = false; }
    }

    /// <summary>Shows why a value or row was refused, under the given area.</summary>
    internal void ShowError(string text, Rectangle area)
    {
      if (string.IsNullOrEmpty(text) || !IsHandleCreated) return;
      mErrorTip.Show(text.Replace("<br/>", Environment.NewLine).TrimEnd(), this, area.Left, area.Bottom + 2, 4000);
    }

    internal void HideError() { if (IsHandleCreated) mErrorTip.Hide(this); }

    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      View?.InitFocus();
      mMainView?.LayoutChanged();
    }

    protected override void OnResize(EventArgs e) { base.OnResize(e); mMainView?.LayoutChanged(); }
    protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); mMainView?.LayoutChanged(); }

    protected override void OnPaint(PaintEventArgs e)
    {
      if (View != null) View.Draw(e.Graphics, e.ClipRectangle);
      else e.Graphics.Clear(BackColor);
      base.OnPaint(e);
    }

    protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); View?.InitFocus(); Invalidate(); }
    protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
    protected override void OnEnter(EventArgs e) { base.OnEnter(e); Invalidate(); }
    protected override void OnLeave(EventArgs e) { base.OnLeave(e); Invalidate(); }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (View == null || View.ActiveEditor == null) Focus();
      View?.OnMouseDown(e);
      base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e) { View?.OnMouseMove(e); base.OnMouseMove(e); }
    protected override void OnMouseUp(MouseEventArgs e) { View?.OnMouseUp(e); base.OnMouseUp(e); }
    protected override void OnClick(EventArgs e) { base.OnClick(e); mMainView?.RaiseClick(); }
    protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); mMainView?.RaiseDoubleClick(); }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);
      if (View != null) View.TopRowIndex -= e.Delta / 120 * SystemInformation.MouseWheelScrollLines;
    }

    protected override bool IsInputKey(Keys keyData)
    {
      switch (keyData & Keys.KeyCode)
      {
        case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Tab: case Keys.Enter: case Keys.Escape:
        case Keys.Home: case Keys.End: case Keys.PageUp: case Keys.PageDown: return true;
      }
      return base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      ProcessGridKey?.Invoke(this, e);
      if (!e.Handled) View?.ProcessKey(e);
      base.OnKeyDown(e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);
      mMainView?.RaiseKeyUp(e);
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      base.OnKeyPress(e);
      if (!e.Handled) View?.ProcessChar(e);
    }

    /// <summary>Keys typed in the open cell editor: EditorKeyDown first; then Enter posts and closes the editor,
    /// Escape closes it without posting, Up/Down close it and move the focus. An open popup keeps its keys.</summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      var editor = View?.ActiveEditor;
      if (editor != null && editor.ContainsFocus && !(editor is PopupBaseEdit p && p.IsPopupOpen))
      {
        var e = new KeyEventArgs(keyData);
        EditorKeyDown?.Invoke(this, e);
        if (e.Handled) return true;
        switch (keyData)
        {
          case Keys.Enter: if (View.PostEditorCore(true)) View.HideEditor(); return true;
          case Keys.Escape: View.HideEditor(); return true;
          case Keys.Up: case Keys.Down:
            if (editor is ButtonEdit) break;
            if (View.CloseEditor()) View.ProcessKey(new KeyEventArgs(keyData));
            return true;
        }
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        EditorButton.StateChanged -= EditorButton_StateChanged;
        ToolTipController = null;
        if (mList is IBindingList bl) bl.ListChanged -= List_ListChanged;
        mErrorTip.Dispose();
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>Paints a repository item's value in a grid cell: check box, text with context image, buttons.</summary>
  internal static class CellPainter
  {
    private const TextFormatFlags TextFlags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis |
      TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;

    /// <summary>Where a text editor's context image goes, relative to the cell; empty without an image.</summary>
    internal static Rectangle ContextImageBounds(RepositoryItemTextEdit item, Rectangle cell)
    {
      var image = item.ContextImageOptions.Image;
      if (image == null) return Rectangle.Empty;
      int h = Math.Min(image.Height, cell.Height), w = image.Width * h / Math.Max(1, image.Height);
      return new Rectangle(cell.X + 3, cell.Y + (cell.Height - h) / 2, w, h);
    }

    internal static Rectangle ButtonBounds(RepositoryItemButtonEdit item, EditorButton button, Rectangle cell)
    {
      int right = cell.Right - 1, left = cell.Left + 1;
      foreach (var b in item.Buttons)
      {
        if (!b.Visible) continue;
        int w = Math.Min(b.Width > 0 ? b.Width : Math.Max(16, cell.Height - 2), cell.Width - 2);
        var r = b.IsLeft ? new Rectangle(left, cell.Top + 1, w, cell.Height - 3) : new Rectangle(right - w, cell.Top + 1, w, cell.Height - 3);
        if (b.IsLeft) left += w; else right -= w;
        if (b == button) return r;
      }
      return button == null ? Rectangle.FromLTRB(left, cell.Top, Math.Max(left, right), cell.Bottom) : Rectangle.Empty;
    }

    internal static void Draw(Graphics g, Rectangle cell, RepositoryItem item, object value, string text, AppearanceObject appearance, bool showButtons, bool disabled)
    {
      using (var back = new SolidBrush(appearance.BackColor.IsEmpty ? SystemColors.Window : appearance.BackColor))
        g.FillRectangle(back, cell);
      var fore = disabled ? SystemColors.GrayText : appearance.ForeColor.IsEmpty ? SystemColors.WindowText : appearance.ForeColor;
      if (item is RepositoryItemCheckEdit check)
      {
        ControlPaint.DrawCheckBox(g, CheckEdit.CheckBoxBounds(cell), CheckEdit.CheckState(value, check, disabled) | ButtonState.Flat);
        return;
      }
      var textArea = Rectangle.Inflate(cell, -2, 0);
      if (item is RepositoryItemButtonEdit buttonEdit && showButtons)
      {
        textArea = Rectangle.FromLTRB(textArea.Left, textArea.Top, ButtonBounds(buttonEdit, null, cell).Right, textArea.Bottom);
        foreach (var b in buttonEdit.Buttons)
          if (b.Visible) DrawButton(g, b, ButtonBounds(buttonEdit, b, cell), b.Enabled && !disabled);
      }
      if (item is RepositoryItemTextEdit textEdit)
      {
        var ib = ContextImageBounds(textEdit, cell);
        if (!ib.IsEmpty)
        {
          g.DrawImage(textEdit.ContextImageOptions.Image, ib);
          textArea = Rectangle.FromLTRB(ib.Right + 2, textArea.Top, Math.Max(ib.Right + 2, textArea.Right), textArea.Bottom);
        }
        if (string.IsNullOrEmpty(text) && value == null && !string.IsNullOrEmpty(textEdit.NullValuePrompt))
        {
          TextRenderer.DrawText(g, textEdit.NullValuePrompt, appearance.Font, textArea, SystemColors.GrayText, TextFlags);
          return;
        }
      }
      TextRenderer.DrawText(g, text ?? "", appearance.Font, textArea, fore, TextFlags);
    }

    private static void DrawButton(Graphics g, EditorButton b, Rectangle r, bool enabled)
    {
      if (r.Width <= 0 || r.Height <= 0) return;
      if (enabled) ControlPaint.DrawButton(g, r, ButtonState.Normal);
      else { g.FillRectangle(SystemBrushes.Control, r); ControlPaint.DrawBorder(g, r, SystemColors.ControlDark, ButtonBorderStyle.Solid); }
      var image = b.ImageOptions?.Image;
      if (image != null)
      {
        var ir = new Rectangle(r.X + (r.Width - image.Width) / 2, r.Y + (r.Height - image.Height) / 2, image.Width, image.Height);
        if (enabled) g.DrawImage(image, ir); else ControlPaint.DrawImageDisabled(g, image, ir.X, ir.Y, SystemColors.Control);
      }
      else
        TextRenderer.DrawText(g, string.IsNullOrEmpty(b.Caption) ? "..." : b.Caption, Control.DefaultFont, r,
          enabled ? SystemColors.ControlText : SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
    }

    /// <summary>The width a cell needs to show its value completely.</summary>
    internal static int MeasureWidth(RepositoryItem item, string text, Font font, bool showButtons, int rowHeight)
    {
      if (item is RepositoryItemCheckEdit) return 24;
      int w = TextRenderer.MeasureText(text ?? "", font, Size.Empty, TextFlags).Width + 8;
      if (item is RepositoryItemTextEdit t)
      {
        var ib = ContextImageBounds(t, new Rectangle(0, 0, 1000, rowHeight));
        if (!ib.IsEmpty) w += ib.Width + 5;
      }
      if (item is RepositoryItemButtonEdit be && showButtons)
        w += 1000 - ButtonBounds(be, null, new Rectangle(0, 0, 1000, rowHeight)).Width;
      return w;
    }
  }
}

namespace DevExpress.Utils
{
  /// <summary>Shows tool tips over its client controls: when the mouse rests (InitialDelay ms) GetActiveObjectInfo
  /// is raised and e.Info's text is shown with its icon, until the mouse leaves that object.</summary>
  public partial class ToolTipController : Component
  {
    private readonly System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer();
    private readonly System.Windows.Forms.ToolTip mTip = new System.Windows.Forms.ToolTip();
    private readonly List<Control> mClients = new List<Control>();
    private Control mControl;
    private Point mPosition;
    private ToolTipControlInfo mShown;

    internal ToolTipController() { mTimer.Tick += Timer_Tick; }
    public ToolTipController(IContainer container) : this() { container?.Add(this); }

    public int InitialDelay { get; set; } = 500;
    internal int AutoPopDelay { get; set; } = 5000;

    public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

    internal void AddClientControl(Control control)
    {
      if (control == null || mClients.Contains(control)) return;
      mClients.Add(control);
      control.MouseMove += Client_MouseMove;
      control.MouseLeave += Client_Leave;
      control.MouseDown += Client_Leave;
    }

    internal void RemoveClientControl(Control control)
    {
      if (control == null || !mClients.Remove(control)) return;
      control.MouseMove -= Client_MouseMove;
      control.MouseLeave -= Client_Leave;
      control.MouseDown -= Client_Leave;
      if (mControl == control) HideHint();
    }

    private void Client_MouseMove(object sender, MouseEventArgs e)
    {
      if (mControl == sender && mPosition == e.Location) return;
      mControl = (Control)sender;
      mPosition = e.Location;
      if (mShown != null)
      {
        var info = Query();
        if (info != null && Equals(info.Object, mShown.Object) && info.Text == mShown.Text) return;
        HideHint();
      }
      mTimer.Stop();
      mTimer.Interval = Math.Max(1, InitialDelay);
      mTimer.Start();
    }

    private void Client_Leave(object sender, EventArgs e) { mTimer.Stop(); HideHint(); mControl = null; }

    private ToolTipControlInfo Query()
    {
      if (mControl == null || mControl.IsDisposed) return null;
      var e = new ToolTipControllerGetActiveObjectInfoEventArgs(mControl, mPosition);
      GetActiveObjectInfo?.Invoke(this, e);
      return e.Info;
    }

    private void Timer_Tick(object sender, EventArgs e)
    {
      mTimer.Stop();
      var info = Query();
      if (info == null || string.IsNullOrEmpty(info.Text?.Trim())) return;
      ShowHint(info);
    }

    /// <summary>Shows the info's text (line breaks from "&lt;br/&gt;" too) with its icon next to the mouse.</summary>
    internal void ShowHint(ToolTipControlInfo info)
    {
      mShown = info;
      switch (info.IconType)
      {
        case ToolTipIconType.Error: case ToolTipIconType.Hand: mTip.ToolTipIcon = ToolTipIcon.Error; break;
        case ToolTipIconType.Warning: case ToolTipIconType.Exclamation: mTip.ToolTipIcon = ToolTipIcon.Warning; break;
        case ToolTipIconType.None: mTip.ToolTipIcon = ToolTipIcon.None; break;
        default: mTip.ToolTipIcon = ToolTipIcon.Info; break;
      }
      mTip.ToolTipTitle = info.IconType == ToolTipIconType.None ? string.Empty : info.IconType.ToString();
      mTip.Show(info.Text.Replace("<br/>", Environment.NewLine).TrimEnd(), mControl, mPosition.X + 12, mPosition.Y + 20, AutoPopDelay);
    }

    internal void HideHint()
    {
      if (mShown != null && mControl != null && !mControl.IsDisposed) mTip.Hide(mControl);
      mShown = null;
    }

    /// <summary>The text and icon shown now, or null.</summary>
    internal ToolTipControlInfo ShownInfo { get { return mShown; } }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        foreach (var c in mClients.ToArray()) RemoveClientControl(c);
        mTimer.Dispose();
        mTip.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
