// Stand-in for the DevExpress XtraEditors settings, enums and event arguments of the text, button and popup editors.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors.Controls
{
  /// <summary>How a popup closes: Normal and Immediate keep the value, Cancel restores the value it had when it opened.</summary>
  public enum PopupCloseMode { Normal, Immediate, Cancel }

  /// <summary>Standard: the text box can be typed in.</summary>
  public enum TextEditStyles { Standard }

  /// <summary>Editor border: Default follows the look and feel style, Flat draws a single line.</summary>
  public enum BorderStyles { Default, Flat }

  /// <summary>Raised before the typed text becomes the editor's value; Cancel keeps the old value, NewValue may be replaced.</summary>
  public partial class ChangingEventArgs : CancelEventArgs
  {
    internal ChangingEventArgs(object newValue) { NewValue = newValue; }
    public object NewValue { get; set; }
  }

  public partial class EditorButtonCollection
  {
    /// <summary>Raised when buttons are added, removed or replaced, so the editor lays them out again.</summary>
    internal event EventHandler CollectionChanged;

    protected override void InsertItem(int index, EditorButton item) { base.InsertItem(index, item); Changed(); }
    protected override void SetItem(int index, EditorButton item) { base.SetItem(index, item); Changed(); }
    protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
    protected override void ClearItems() { base.ClearItems(); Changed(); }
    private void Changed() { CollectionChanged?.Invoke(this, EventArgs.Empty); }
  }
}

namespace DevExpress.XtraEditors.Drawing
{
  using DevExpress.XtraEditors.Controls;

  /// <summary>The button of a button editor that was clicked.</summary>
  public partial class EditorButtonObjectInfoArgs : EventArgs
  {
    internal EditorButtonObjectInfoArgs(EditorButton button) { Button = button; }
    public EditorButton Button { get; }
  }
}

namespace DevExpress.XtraEditors.Repository
{
  using DevExpress.XtraEditors.Controls;

  public partial class RepositoryItem
  {
    private UserLookAndFeel mLookAndFeel;
    private BorderStyles mBorderStyle;

    /// <summary>The paint style of the editor (borders and buttons).</summary>
    public UserLookAndFeel LookAndFeel
    {
      get
      {
        if (mLookAndFeel == null) { mLookAndFeel = new UserLookAndFeel(); mLookAndFeel.Changed += (s, e) => OnPropertiesChanged(); }
        return mLookAndFeel;
      }
    }

    public BorderStyles BorderStyle { get { return mBorderStyle; } set { mBorderStyle = value; OnPropertiesChanged(); } }
  }

  public partial class RepositoryItemTextEdit
  {
    private string mNullValuePrompt = string.Empty;
    private bool mPromptForEmpty;

    /// <summary>Grey text shown in the empty box while it has no focus.</summary>
    public string NullValuePrompt { get { return mNullValuePrompt; } set { mNullValuePrompt = value ?? string.Empty; OnPropertiesChanged(); } }

    /// <summary>True: the prompt is shown for an empty string value too, not only for a null value.</summary>
    public bool NullValuePromptShowForEmptyValue { get { return mPromptForEmpty; } set { mPromptForEmpty = value; OnPropertiesChanged(); } }
  }

  public partial class RepositoryItemButtonEdit
  {
    private TextEditStyles mTextEditStyle;

    /// <summary>Standard lets the user type into the text box.</summary>
    public TextEditStyles TextEditStyle { get { return mTextEditStyle; } set { mTextEditStyle = value; OnPropertiesChanged(); } }
  }

  public partial class RepositoryItemPopupBase
  {
    private bool mPopupSizeable = true, mShowPopupCloseButton = true;
    private int mActionButtonIndex;

    /// <summary>True: the popup has a sizing frame the user can drag.</summary>
    public bool PopupSizeable { get { return mPopupSizeable; } set { mPopupSizeable = value; OnPropertiesChanged(); } }

    /// <summary>True: the popup shows a close button in a bar at its bottom.</summary>
    public bool ShowPopupCloseButton { get { return mShowPopupCloseButton; } set { mShowPopupCloseButton = value; OnPropertiesChanged(); } }

    /// <summary>Index in Buttons of the button that opens and closes the popup.</summary>
    public int ActionButtonIndex { get { return mActionButtonIndex; } set { mActionButtonIndex = value; OnPropertiesChanged(); } }
  }

  public partial class RepositoryItemPopupContainerEdit
  {
    private PopupContainerControl mPopupControl;

    /// <summary>The control shown in the popup.</summary>
    public PopupContainerControl PopupControl
    {
      get { return mPopupControl; }
      set { mPopupControl = value; if (value != null && value.Parent == null) value.Visible = false; OnPropertiesChanged(); }
    }
  }
}
