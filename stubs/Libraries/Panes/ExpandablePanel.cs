// Stand-in for DevComponents.DotNetBar.ExpandablePanel: a panel with a title bar that collapses it to the title.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
  public partial class ExpandablePanel : Panel
  {
    private bool mExpanded = true;
    private int mTitleHeight = 26;
    private int mExpandedHeight = -1;
    private string mTitleText = "";
    private Color mCanvasColor = SystemColors.Control;

    public ExpandablePanel()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
      Style = new ItemStyle(Invalidate);
      TitleStyle = new ItemStyle(Invalidate);
    }

    /// <summary>Style of the body below the title bar.</summary>
    public ItemStyle Style { get; }
    /// <summary>Style of the title bar; its margins keep the title text clear of the title's child controls.</summary>
    public ItemStyle TitleStyle { get; }
    /// <summary>Animation length in ms as set by the designer; collapsing and expanding here always change the size at once.</summary>
    public int AnimationTime { get; set; }
    public eDotNetBarStyle ColorSchemeStyle { get; set; } = eDotNetBarStyle.Office2007;
    /// <summary>Colour behind the panel, used where the styles give no colour.</summary>
    public Color CanvasColor { get { return mCanvasColor; } set { mCanvasColor = value; Invalidate(); } }

    public string TitleText { get { return mTitleText; } set { mTitleText = value ?? ""; Invalidate(); } }

    public int TitleHeight
    {
      get { return mTitleHeight; }
      set { mTitleHeight = Math.Max(1, value); if (!mExpanded) Height = mTitleHeight; PerformLayout(); Invalidate(); }
    }

    public event ExpandChangeEventHandler ExpandedChanged;

    /// <summary>Expanded shows the children below the title; collapsed leaves the title bar only.</summary>
    public bool Expanded
    {
      get { return mExpanded; }
      set
      {
        if (mExpanded == value) return;
        mExpanded = value;
        if (!value)
        {
          mExpandedHeight = Height;
          SetBodyVisible(false);
          Height = mTitleHeight;
        }
        else
        {
          SetBodyVisible(true);
          if (mExpandedHeight > mTitleHeight) Height = mExpandedHeight;
        }
        PerformLayout();
        Invalidate();
        OnExpandedChanged(new ExpandedChangeEventArgs());
      }
    }

    private void OnExpandedChanged(ExpandedChangeEventArgs e) { ExpandedChanged?.Invoke(this, e); }

    // Docked children form the body below the title; the others sit on the title bar and stay.
    private void SetBodyVisible(bool visible)
    {
      foreach (Control c in Controls)
        if (c.Dock != DockStyle.None) c.Visible = visible;
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
      base.OnControlAdded(e);
      if (!mExpanded && e.Control.Dock != DockStyle.None) e.Control.Visible = false;
    }

    /// <summary>Docked children fill the area below the title bar.</summary>
    public override Rectangle DisplayRectangle
    {
      get { return new Rectangle(0, mTitleHeight, Math.Max(0, Width), Math.Max(0, Height - mTitleHeight)); }
    }

    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
      base.ScaleControl(factor, specified);
      if ((specified & BoundsSpecified.Height) != 0) TitleHeight = (int)Math.Round(mTitleHeight * factor.Height);
    }

    private Rectangle TitleRect { get { return new Rectangle(0, 0, Width, mTitleHeight); } }
    private Rectangle ButtonRect { get { return new Rectangle(Width - mTitleHeight, 0, mTitleHeight, mTitleHeight); } }

    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);
      if (e.Button == MouseButtons.Left && TitleRect.Contains(e.Location)) Expanded = !Expanded;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      g.Clear(mCanvasColor);
      if (Height > mTitleHeight)
        Style.PaintBackground(g, new Rectangle(0, mTitleHeight, Width, Height - mTitleHeight), mCanvasColor, true);
      TitleStyle.PaintBackground(g, TitleRect, mCanvasColor, false);

      Color fore = TitleStyle.ForeColor.Get(ForeColor);
      var text = new Rectangle(TitleStyle.MarginLeft, 0, Width - mTitleHeight - TitleStyle.MarginLeft - TitleStyle.MarginRight, mTitleHeight);
      TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine
        | (TitleStyle.Alignment == StringAlignment.Center ? TextFormatFlags.HorizontalCenter
          : TitleStyle.Alignment == StringAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left);
      if (text.Width > 0) TextRenderer.DrawText(g, mTitleText, Font, text, fore, flags);

      // Chevron on the right: points up when a click collapses, down when it expands.
      Rectangle b = ButtonRect;
      int cx = b.X + b.Width / 2, cy = b.Y + b.Height / 2, d = mExpanded ? -1 : 1;
      using (var p = new Pen(fore, 2))
        for (int i = -2; i <= 2; i += 4)
          g.DrawLines(p, new[] { new Point(cx - 4, cy + i - 2 * d), new Point(cx, cy + i + 2 * d), new Point(cx + 4, cy + i - 2 * d) });
    }
  }
}
