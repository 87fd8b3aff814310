// Stand-in for DevExpress.XtraEditors.CheckButton: a push button that stays pressed while Checked.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
  using DevExpress.XtraEditors.Controls;

  public partial class CheckButton : CheckBox
  {
    private BorderStyles mButtonStyle;

    public CheckButton()
    {
      Appearance = Appearance.Button;
      TextAlign = ContentAlignment.MiddleCenter;
      ImageAlign = ContentAlignment.MiddleCenter;
      FlatAppearance.CheckedBackColor = SystemColors.GradientActiveCaption;
      ImageOptions = new CheckButtonImageOptions(this);
    }

    public CheckButtonImageOptions ImageOptions { get; }

    /// <summary>False keeps the button from taking the focus when clicked or tabbed to.</summary>
    public bool AllowFocus
    {
      get { return GetStyle(ControlStyles.Selectable); }
      set { SetStyle(ControlStyles.Selectable, value); TabStop = value; }
    }

    public BorderStyles ButtonStyle
    {
      get { return mButtonStyle; }
      set
      {
        mButtonStyle = value;
        FlatStyle = value == BorderStyles.Flat ? FlatStyle.Flat : FlatStyle.Standard;
      }
    }

    /// <summary>A flat button draws its own states, which Mono does not: checked in the checked colour with a
    /// highlighted border, unchecked plain, disabled hatched grey.</summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      if (FlatStyle != FlatStyle.Flat)
      {
        base.OnPaint(e);
        return;
      }
      var bounds = new Rectangle(0, 0, Width - 1, Height - 1);
      if (!Enabled)
      {
        using (var hatch = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent25, SystemColors.ControlDark, SystemColors.Control))
          e.Graphics.FillRectangle(hatch, ClientRectangle);
      }
      else
      {
        using (var fill = new SolidBrush(Checked ? FlatAppearance.CheckedBackColor : SystemColors.Window))
          e.Graphics.FillRectangle(fill, ClientRectangle);
      }
      if (Image != null)
      {
        var at = new Point((Width - Image.Width) / 2, (Height - Image.Height) / 2);
        if (Enabled) e.Graphics.DrawImage(Image, at);
        else ControlPaint.DrawImageDisabled(e.Graphics, Image, at.X, at.Y, BackColor);
      }
      using (var border = new Pen(!Enabled ? SystemColors.ControlDark : Checked ? SystemColors.Highlight : SystemColors.ControlDarkDark, Checked ? 2 : 1))
        e.Graphics.DrawRectangle(border, Checked ? new Rectangle(1, 1, Width - 2, Height - 2) : bounds);
    }
  }

  public partial class CheckButtonImageOptions
  {
    private readonly CheckButton mOwner;
    internal CheckButtonImageOptions(CheckButton owner) { mOwner = owner; }
    /// <summary>The image shown on the button.</summary>
    public Image Image { get { return mOwner.Image; } set { mOwner.Image = value; } }
  }
}
