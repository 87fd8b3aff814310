// Stand-in for the DevComponents.DotNetBar style types: colour scheme parts, colours and styles that the designer code sets.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevComponents.DotNetBar
{
  /// <summary>
  /// Holds the enums and style objects that the panes' designer code sets. SchemeColor, ItemStyle
  /// and ElementStyle store values and run the owner's change callback on each set, so a control
  /// that passes Invalidate repaints. When painting, a scheme part resolves to a fixed system
  /// colour, while None keeps the colour given directly. An empty result falls back to the caller's
  /// colour. ItemStyle fills a gradient from BackColor1 to BackColor2, which defaults to
  /// BackColor1.
  /// </summary>
  public enum eColorSchemePart { None, ItemText, BarDockedBorder, PanelBorder, PanelBackground }
  public enum eDotNetBarStyle { OfficeXP, Office2007, StyleManagerControlled }
  public enum eSplitterStyle { Default, Office2007 }
  public enum eBorderType { None, SingleLine }
  public enum eCornerType { Square, Rounded }
  public enum eButtonColor { Office2007WithBackground, BlueOrb }

  public delegate void ExpandChangeEventHandler(object sender, ExpandedChangeEventArgs e);

  public partial class ExpandedChangeEventArgs : EventArgs
  {
    internal ExpandedChangeEventArgs() { }
  }

  /// <summary>Colours of items and scheme parts; a control's drawing takes its colours from here.</summary>
  public partial class ColorScheme
  {
    public Color ItemCheckedBackground { get; set; } = SystemColors.Highlight;
    public Color ItemCheckedBackground2 { get; set; } = SystemColors.Highlight;
    public Color ItemCheckedBorder { get; set; } = SystemColors.Highlight;
    public Color ItemCheckedText { get; set; } = SystemColors.HighlightText;
    public Color ItemHotBackground { get; set; } = SystemColors.ControlLight;
    public Color ItemHotBackground2 { get; set; } = SystemColors.ControlLight;
    public Color ItemHotBorder { get; set; } = SystemColors.Highlight;
    public Color ItemPressedBackground { get; set; } = SystemColors.ControlDark;
    public Color ItemPressedBackground2 { get; set; } = SystemColors.ControlDark;
    public Color ItemPressedBorder { get; set; } = SystemColors.Highlight;

    /// <summary>The colour of a scheme part, or the given colour for <see cref="eColorSchemePart.None"/>.</summary>
    internal static Color Resolve(eColorSchemePart part, Color color)
    {
      switch (part)
      {
        case eColorSchemePart.ItemText: return SystemColors.ControlText;
        case eColorSchemePart.BarDockedBorder:
        case eColorSchemePart.PanelBorder: return SystemColors.ControlDark;
        case eColorSchemePart.PanelBackground: return SystemColors.Control;
        default: return color;
      }
    }

    internal static void FillGradient(Graphics g, Rectangle r, Color c1, Color c2, int angle)
    {
      if (r.Width <= 0 || r.Height <= 0) return;
      using (var b = new LinearGradientBrush(r, c1, c2, angle)) g.FillRectangle(b, r);
    }
  }

  /// <summary>A colour given directly or by a part of the colour scheme.</summary>
  public partial class SchemeColor
  {
    private readonly Action mChanged;
    private Color mColor = Color.Empty;
    private eColorSchemePart mPart;
    internal SchemeColor(Action changed) { mChanged = changed; }
    public Color Color { get { return mColor; } set { mColor = value; mChanged?.Invoke(); } }
    public eColorSchemePart ColorSchemePart { get { return mPart; } set { mPart = value; mChanged?.Invoke(); } }
    internal Color Get(Color fallback)
    {
      Color c = ColorScheme.Resolve(mPart, mColor);
      return c.IsEmpty ? fallback : c;
    }
  }

  /// <summary>Style of a panel's body or title bar.</summary>
  public partial class ItemStyle
  {
    private readonly Action mChanged;
    private StringAlignment mAlignment;
    private int mGradientAngle, mMarginLeft, mMarginRight;
    private eBorderType mBorder;
    internal ItemStyle(Action changed)
    {
      mChanged = changed;
      BackColor1 = new SchemeColor(changed);
      BackColor2 = new SchemeColor(changed);
      BorderColor = new SchemeColor(changed);
      ForeColor = new SchemeColor(changed);
    }
    public SchemeColor BackColor1 { get; }
    public SchemeColor BackColor2 { get; }
    public SchemeColor BorderColor { get; }
    public SchemeColor ForeColor { get; }
    public StringAlignment Alignment { get { return mAlignment; } set { mAlignment = value; mChanged?.Invoke(); } }
    public int GradientAngle { get { return mGradientAngle; } set { mGradientAngle = value; mChanged?.Invoke(); } }
    public eBorderType Border { get { return mBorder; } set { mBorder = value; mChanged?.Invoke(); } }
    public int MarginLeft { get { return mMarginLeft; } set { mMarginLeft = value; mChanged?.Invoke(); } }
    public int MarginRight { get { return mMarginRight; } set { mMarginRight = value; mChanged?.Invoke(); } }

    /// <summary>Fills the rectangle with the back colours and draws the border when there is one.</summary>
    internal void PaintBackground(Graphics g, Rectangle r, Color back, bool forceBorder)
    {
      ColorScheme.FillGradient(g, r, BackColor1.Get(back), BackColor2.Get(BackColor1.Get(back)), GradientAngle);
      Color border = BorderColor.Get(Color.Empty);
      if ((Border != eBorderType.None || forceBorder) && !border.IsEmpty)
        using (var p = new Pen(border)) g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
    }
  }

  /// <summary>Background style of an item container.</summary>
  public partial class ElementStyle
  {
    private readonly Action mChanged;
    private Color mBackColor = Color.Empty, mBorderColor = Color.Empty;
    private eCornerType mCornerType;
    internal ElementStyle(Action changed) { mChanged = changed; }
    public Color BackColor { get { return mBackColor; } set { mBackColor = value; mChanged?.Invoke(); } }
    public Color BorderColor { get { return mBorderColor; } set { mBorderColor = value; mChanged?.Invoke(); } }
    public eCornerType CornerType { get { return mCornerType; } set { mCornerType = value; mChanged?.Invoke(); } }
    /// <summary>Name of the style class the element is drawn with.</summary>
    public string Class { get; set; } = "";
  }
}
