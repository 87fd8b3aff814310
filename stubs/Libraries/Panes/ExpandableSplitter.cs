// Stand-in for DevComponents.DotNetBar.ExpandableSplitter and Vector.Common.Forms.ExpandableSplitter:
// a splitter that resizes its expandable control by dragging and collapses or expands it by a click.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
  public partial class ExpandableSplitter : Splitter
  {
    private Control mExpandableControl;
    private bool mExpanded = true, mHot, mDragging, mDown;
    private Point mDownPoint;
    private int mDownSize;

    /// <summary>
    /// This constructor is internal here, so only code in this assembly, such as the derived
    /// Vector.Common.Forms class, can create the splitter. The DotNetBar control has a public
    /// parameterless constructor that the designer calls.
    /// </summary>
    internal ExpandableSplitter()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
    }

    public event ExpandChangeEventHandler ExpandedChanged;

    /// <summary>The control that the splitter resizes, collapses and expands.</summary>
    public Control ExpandableControl
    {
      get { return mExpandableControl; }
      set { mExpandableControl = value; if (value != null) value.Visible = mExpanded; Invalidate(); }
    }

    /// <summary>False hides the expandable control so that the splitter lies at the edge; true shows it again.</summary>
    public bool Expanded
    {
      get { return mExpanded; }
      set
      {
        if (mExpanded == value) return;
        mExpanded = value;
        if (mExpandableControl != null) mExpandableControl.Visible = value;
        UpdateCursor();
        Invalidate();
        OnExpandedChanged(new ExpandedChangeEventArgs());
      }
    }

    // A collapsed splitter can only be clicked, an expanded one also dragged.
    private void UpdateCursor() { Cursor = !mExpanded ? Cursors.Hand : Vertical ? Cursors.VSplit : Cursors.HSplit; }
    protected override void OnDockChanged(EventArgs e) { base.OnDockChanged(e); UpdateCursor(); }

    private void OnExpandedChanged(ExpandedChangeEventArgs e) { ExpandedChanged?.Invoke(this, e); }

    private bool Vertical { get { return Dock == DockStyle.Left || Dock == DockStyle.Right || Dock == DockStyle.None; } }
    // True when the expandable control lies before the splitter (left of or above it).
    private bool ControlBefore
    {
      get { return mExpandableControl == null || (Vertical ? mExpandableControl.Left <= Left : mExpandableControl.Top <= Top); }
    }

    /// <summary>Width (or height, for a horizontal splitter) of the expandable control; kept while it is collapsed.
    /// Setting it resizes the control and raises SplitterMoved.</summary>
    public new int SplitPosition
    {
      get { return mExpandableControl == null ? -1 : Vertical ? mExpandableControl.Width : mExpandableControl.Height; }
      set
      {
        if (mExpandableControl == null) return;
        int size = Math.Max(value, MinSize);
        if (Vertical) mExpandableControl.Width = size; else mExpandableControl.Height = size;
        OnSplitterMoved(new SplitterEventArgs(Left, Top, Left, Top));
      }
    }

    /// <summary>Animation length in ms as set by the designer; collapsing and expanding here are immediate.</summary>
    public int AnimationTime { get; set; }
    public eSplitterStyle Style { get; set; } = eSplitterStyle.Default;

    public Color BackColor2 { get; set; }
    public eColorSchemePart BackColorSchemePart { get; set; }
    public eColorSchemePart BackColor2SchemePart { get; set; }
    public Color ExpandFillColor { get; set; }
    public eColorSchemePart ExpandFillColorSchemePart { get; set; }
    public Color ExpandLineColor { get; set; }
    public eColorSchemePart ExpandLineColorSchemePart { get; set; }
    public Color GripDarkColor { get; set; }
    public eColorSchemePart GripDarkColorSchemePart { get; set; }
    public Color GripLightColor { get; set; }
    public eColorSchemePart GripLightColorSchemePart { get; set; }
    public Color HotBackColor { get; set; }
    public eColorSchemePart HotBackColorSchemePart { get; set; }
    public Color HotBackColor2 { get; set; }
    public eColorSchemePart HotBackColor2SchemePart { get; set; }
    public Color HotExpandFillColor { get; set; }
    public eColorSchemePart HotExpandFillColorSchemePart { get; set; }
    public Color HotExpandLineColor { get; set; }
    public eColorSchemePart HotExpandLineColorSchemePart { get; set; }
    public Color HotGripDarkColor { get; set; }
    public eColorSchemePart HotGripDarkColorSchemePart { get; set; }
    public Color HotGripLightColor { get; set; }
    public eColorSchemePart HotGripLightColorSchemePart { get; set; }

    private static Color C(eColorSchemePart part, Color color, Color fallback)
    {
      Color c = ColorScheme.Resolve(part, color);
      return c.IsEmpty ? fallback : c;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left) return;
      mDown = true; mDragging = false;
      mDownPoint = PointToScreen(e.Location);
      mDownSize = SplitPosition;
      Capture = true;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (!mDown)
      {
        if (!mHot) { mHot = true; Invalidate(); }
        return;
      }
      Point p = PointToScreen(e.Location);
      int delta = Vertical ? p.X - mDownPoint.X : p.Y - mDownPoint.Y;
      if (!mDragging && Math.Abs(delta) <= 2) return;
      if (!mExpanded || mExpandableControl == null || Parent == null) return;
      mDragging = true;
      int max = (Vertical ? Parent.ClientSize.Width - Width : Parent.ClientSize.Height - Height) - MinExtra;
      int size = Math.Max(MinSize, Math.Min(max, mDownSize + (ControlBefore ? delta : -delta)));
      if (Vertical) mExpandableControl.Width = size; else mExpandableControl.Height = size;
      Parent.Update();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      if (!mDown) return;
      mDown = false;
      Capture = false;
      if (mDragging) OnSplitterMoved(new SplitterEventArgs(e.X, e.Y, Left, Top));
      else if (ClientRectangle.Contains(e.Location)) Expanded = !Expanded;
      mDragging = false;
    }

    protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); mHot = false; Invalidate(); }

    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      Rectangle r = ClientRectangle;
      Color back = mHot ? C(HotBackColorSchemePart, HotBackColor, BackColor) : C(BackColorSchemePart, BackColor, SystemColors.Control);
      Color back2 = mHot ? C(HotBackColor2SchemePart, HotBackColor2, back) : C(BackColor2SchemePart, BackColor2, back);
      if (Style == eSplitterStyle.Office2007) ColorScheme.FillGradient(g, r, back, back2, Vertical ? 0 : 90);
      else using (var b = new SolidBrush(back)) g.FillRectangle(b, r);

      Color fill = mHot ? C(HotExpandFillColorSchemePart, HotExpandFillColor, ForeColor) : C(ExpandFillColorSchemePart, ExpandFillColor, ForeColor);
      Color line = mHot ? C(HotExpandLineColorSchemePart, HotExpandLineColor, ForeColor) : C(ExpandLineColorSchemePart, ExpandLineColor, ForeColor);
      Color dark = mHot ? C(HotGripDarkColorSchemePart, HotGripDarkColor, SystemColors.ControlDark) : C(GripDarkColorSchemePart, GripDarkColor, SystemColors.ControlDark);
      Color light = mHot ? C(HotGripLightColorSchemePart, HotGripLightColor, SystemColors.ControlLightLight) : C(GripLightColorSchemePart, GripLightColor, SystemColors.ControlLightLight);

      // Arrow in the middle pointing where a click moves the splitter; grip dots on both sides of it.
      int len = Vertical ? r.Height : r.Width, thick = Vertical ? r.Width : r.Height;
      int mid = len / 2, c = thick / 2, a = Math.Max(2, Math.Min(4, thick / 2));
      bool towardControl = mExpanded == ControlBefore; // arrow points left/up
      int s = towardControl ? -1 : 1;
      Point[] arrow = { P(c - s * a / 2, mid - a), P(c + s * a / 2, mid), P(c - s * a / 2, mid + a) };
      using (var b = new SolidBrush(fill)) g.FillPolygon(b, arrow);
      using (var p = new Pen(line)) g.DrawPolygon(p, arrow);
      using (var bd = new SolidBrush(dark))
      using (var bl = new SolidBrush(light))
        for (int i = 0; i < 5; i++)
          foreach (int sign in new[] { -1, 1 })
          {
            int pos = mid + sign * (a + 6 + i * 4);
            Point d = P(c - 1, pos);
            g.FillRectangle(bl, d.X + 1, d.Y + 1, 2, 2);
            g.FillRectangle(bd, d.X, d.Y, 2, 2);
          }
    }

    private Point P(int across, int along) { return Vertical ? new Point(across, along) : new Point(along, across); }
  }
}

namespace Vector.Common.Forms
{
  /// <summary>The expandable splitter of the common forms library, with the behaviour of its base.</summary>
  public partial class ExpandableSplitter : DevComponents.DotNetBar.ExpandableSplitter
  {
  }
}
