// Stand-in for DevComponents.DotNetBar ItemPanel, BaseItem and ButtonItem: a vertical list of clickable, checkable items.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
  /// <summary>An item shown by an item container.</summary>
  public abstract partial class BaseItem : Component
  {
    private string mText = "";
    private Image mImage;
    private bool mVisible = true;
    internal ItemPanel Owner;

    public string Name { get; set; }
    public string Text { get { return mText; } set { mText = value ?? ""; Owner?.Relayout(); } }
    internal Image Image { get { return mImage; } set { mImage = value; Owner?.Relayout(); } }
    internal bool Visible { get { return mVisible; } set { mVisible = value; Owner?.Relayout(); } }
    /// <summary>Text of the tool tip shown while the mouse rests on the item.</summary>
    internal string Tooltip { get; set; } = "";
    internal event EventHandler Click;
    internal Rectangle Bounds;

    /// <summary>Raises Click as a mouse click on the item does.</summary>
    internal void RaiseClick() { Click?.Invoke(this, EventArgs.Empty); }
  }

  public partial class ButtonItem : BaseItem
  {
    private bool mChecked;
    internal bool Checked { get { return mChecked; } set { mChecked = value; Owner?.Invalidate(); } }
    public Color ForeColor { get; set; } = Color.Empty;
    /// <summary>Space above and below the image.</summary>
    public int ImagePaddingVertical { get; set; } = 3;
    public eButtonColor ColorTable { get; set; }
    /// <summary>The tool tip window while the item's tool tip is shown, else null until it was first shown.</summary>
    public ItemToolTip ToolTipControl { get; internal set; }
    public event EventHandler ToolTipVisibleChanged;
    internal void OnToolTipVisibleChanged() { ToolTipVisibleChanged?.Invoke(this, EventArgs.Empty); }
  }

  /// <summary>The tool tip of an item.</summary>
  public partial class ItemToolTip
  {
    public bool Visible { get; internal set; }
    public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.Office2007;
  }

  public partial class ItemCollection : Collection<BaseItem>
  {
    private readonly ItemPanel mOwner;
    internal ItemCollection(ItemPanel owner) { mOwner = owner; }
    public void AddRange(BaseItem[] items) { foreach (var i in items) Add(i); }
    protected override void InsertItem(int index, BaseItem item) { base.InsertItem(index, item); item.Owner = mOwner; mOwner.Relayout(); }
    protected override void RemoveItem(int index) { this[index].Owner = null; base.RemoveItem(index); mOwner.Relayout(); }
    protected override void ClearItems() { foreach (var i in this) i.Owner = null; base.ClearItems(); mOwner.Relayout(); }
  }

  /// <summary>Shows its items one below the other, image above text; a click raises the item's Click.</summary>
  public partial class ItemPanel : Control
  {
    private readonly ToolTip mToolTip = new ToolTip();
    private BaseItem mHot, mPressed, mTipItem;

    internal ItemPanel()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
      Items = new ItemCollection(this);
      BackgroundStyle = new ElementStyle(Invalidate);
      ColorScheme = new ColorScheme();
    }

    public ItemCollection Items { get; }
    public ElementStyle BackgroundStyle { get; }
    public ColorScheme ColorScheme { get; }
    /// <summary>Height that all visible items need.</summary>
    internal int ItemsHeight { get; private set; }

    internal void Relayout()
    {
      int y = 2;
      foreach (BaseItem item in Items)
      {
        if (!item.Visible) { item.Bounds = Rectangle.Empty; continue; }
        int pad = (item as ButtonItem)?.ImagePaddingVertical ?? 3;
        int h = pad * 2 + (item.Image?.Height ?? 0) + (item.Text.Length > 0 ? Font.Height + 4 : 0);
        item.Bounds = new Rectangle(2, y, Math.Max(0, ClientSize.Width - 4), h);
        y += h + 2;
      }
      ItemsHeight = y;
      Invalidate();
    }

    protected override void OnLayout(LayoutEventArgs e) { base.OnLayout(e); Relayout(); }

    private BaseItem ItemAt(Point p)
    {
      foreach (BaseItem item in Items) if (item.Visible && item.Bounds.Contains(p)) return item;
      return null;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      BaseItem hot = ItemAt(e.Location);
      if (hot == mHot) return;
      mHot = hot;
      Invalidate();
      ShowTip(hot);
    }

    protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); mHot = null; mPressed = null; ShowTip(null); Invalidate(); }
    protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); if (e.Button == MouseButtons.Left) { mPressed = ItemAt(e.Location); Invalidate(); } }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      BaseItem item = mPressed;
      mPressed = null;
      Invalidate();
      if (item != null && item == ItemAt(e.Location)) item.RaiseClick();
    }

    private void ShowTip(BaseItem item)
    {
      if (mTipItem is ButtonItem old && old.ToolTipControl != null && old.ToolTipControl.Visible)
      {
        mToolTip.Hide(this);
        old.ToolTipControl.Visible = false;
        old.OnToolTipVisibleChanged();
      }
      mTipItem = item;
      if (item is ButtonItem b && !string.IsNullOrEmpty(b.Tooltip))
      {
        mToolTip.Show(b.Tooltip, this, b.Bounds.Left, b.Bounds.Bottom + 2, 5000);
        if (b.ToolTipControl == null) b.ToolTipControl = new ItemToolTip();
        b.ToolTipControl.Visible = true;
        b.OnToolTipVisibleChanged();
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      Color back = BackgroundStyle.BackColor.IsEmpty ? BackColor : BackgroundStyle.BackColor;
      g.Clear(back);
      if (!BackgroundStyle.BorderColor.IsEmpty)
        using (var p = new Pen(BackgroundStyle.BorderColor)) Frame(g, p, new Rectangle(0, 0, Width - 1, Height - 1));
      ColorScheme cs = ColorScheme;
      foreach (BaseItem item in Items)
      {
        if (!item.Visible) continue;
        Rectangle r = item.Bounds;
        bool isChecked = (item as ButtonItem)?.Checked == true;
        Color fill1 = Color.Empty, fill2 = Color.Empty, border = Color.Empty;
        if (item == mPressed) { fill1 = cs.ItemPressedBackground; fill2 = cs.ItemPressedBackground2; border = cs.ItemPressedBorder; }
        else if (isChecked) { fill1 = cs.ItemCheckedBackground; fill2 = cs.ItemCheckedBackground2; border = cs.ItemCheckedBorder; }
        else if (item == mHot) { fill1 = cs.ItemHotBackground; fill2 = cs.ItemHotBackground2; border = cs.ItemHotBorder; }
        if (!fill1.IsEmpty) ColorScheme.FillGradient(g, r, fill1, fill2, 90);
        if (!border.IsEmpty) using (var p = new Pen(border)) Frame(g, p, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
        int pad = (item as ButtonItem)?.ImagePaddingVertical ?? 3, y = r.Y + pad;
        if (item.Image != null) { g.DrawImage(item.Image, r.X + (r.Width - item.Image.Width) / 2, y, item.Image.Width, item.Image.Height); y += item.Image.Height; }
        Color fore = isChecked ? cs.ItemCheckedText : (item as ButtonItem)?.ForeColor ?? Color.Empty;
        if (fore.IsEmpty) fore = ForeColor;
        TextRenderer.DrawText(g, item.Text, Font, new Rectangle(r.X, y, r.Width, Font.Height + 4), fore,
          TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
      }
    }

    private void Frame(Graphics g, Pen p, Rectangle r)
    {
      if (BackgroundStyle.CornerType != eCornerType.Rounded || r.Width < 8 || r.Height < 8) { g.DrawRectangle(p, r); return; }
      using (var path = new GraphicsPath())
      {
        path.AddArc(r.X, r.Y, 6, 6, 180, 90); path.AddArc(r.Right - 6, r.Y, 6, 6, 270, 90);
        path.AddArc(r.Right - 6, r.Bottom - 6, 6, 6, 0, 90); path.AddArc(r.X, r.Bottom - 6, 6, 6, 90, 90);
        path.CloseFigure();
        g.DrawPath(p, path);
      }
    }

    protected override void Dispose(bool disposing) { if (disposing) mToolTip.Dispose(); base.Dispose(disposing); }
  }
}
