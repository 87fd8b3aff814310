// Stand-in for DevExpress.LookAndFeel: the paint style settings of an editor, grid or popup container.
using System;

namespace DevExpress.LookAndFeel
{
  /// <summary>Paint styles: UltraFlat draws single-line borders, Style3D sunken 3D borders and raised buttons.</summary>
  public enum LookAndFeelStyle { UltraFlat, Style3D }

  /// <summary>The paint settings of one control; Changed tells the owner to repaint.</summary>
  public partial class UserLookAndFeel
  {
    private LookAndFeelStyle mStyle = LookAndFeelStyle.UltraFlat;
    private bool mUseDefault = true, mUseXPTheme;
    private string mSkinName = string.Empty;

    internal event EventHandler Changed;

    public LookAndFeelStyle Style { get { return mStyle; } set { Set(ref mStyle, value); } }
    /// <summary>True: the control follows the application's default settings instead of its own.</summary>
    public bool UseDefaultLookAndFeel { get { return mUseDefault; } set { Set(ref mUseDefault, value); } }
    /// <summary>True: draw with the system's visual styles where the control can.</summary>
    public bool UseWindowsXPTheme { get { return mUseXPTheme; } set { Set(ref mUseXPTheme, value); } }
    public string SkinName { get { return mSkinName; } set { Set(ref mSkinName, value ?? string.Empty); } }

    /// <summary>The style in effect: the own Style, or UltraFlat (the default) while UseDefaultLookAndFeel is set.</summary>
    internal LookAndFeelStyle ActiveStyle { get { return mUseDefault ? LookAndFeelStyle.UltraFlat : mStyle; } }

    private void Set<T>(ref T field, T value)
    {
      if (Equals(field, value)) return;
      field = value;
      Changed?.Invoke(this, EventArgs.Empty);
    }
  }
}
