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
  }

  public partial class CheckButtonImageOptions
  {
    private readonly CheckButton mOwner;
    internal CheckButtonImageOptions(CheckButton owner) { mOwner = owner; }
    /// <summary>The image shown on the button.</summary>
    public Image Image { get { return mOwner.Image; } set { mOwner.Image = value; } }
  }
}
