// Stand-in for the DevExpress XtraEditors core (base editor and repository item types).
// Only what src/ calls; classes are partial so that each area adds its own members in its own file.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
  /// <summary>Settings of an editor that a grid column or an editor control shares; creates the editor.</summary>
  public partial class RepositoryItem : Component, ISupportInitialize
  {
    public string Name { get; set; }
    public bool ReadOnly { get; set; }
    public virtual void BeginInit() { }
    public virtual void EndInit() { }
    /// <summary>Creates the editor control that edits a value with these settings.</summary>
    internal virtual BaseEdit CreateEditor() { return new TextEdit(); }

    /// <summary>The editor control these settings belong to (null for settings shared by a grid column).</summary>
    internal BaseEdit OwnerEdit { get; set; }

    /// <summary>Lets the owning editor show a changed setting.</summary>
    internal void OnPropertiesChanged() { OwnerEdit?.OnPropertiesChanged(); }
  }

  public partial class RepositoryItemTextEdit : RepositoryItem
  {
  }

  public partial class RepositoryItemButtonEdit : RepositoryItemTextEdit
  {
    internal override BaseEdit CreateEditor() { return new ButtonEdit(); }
  }

  public partial class RepositoryItemPopupBase : RepositoryItemButtonEdit
  {
  }

  public partial class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
  {
    internal override BaseEdit CreateEditor() { return new PopupContainerEdit(); }
  }

  public partial class RepositoryItemCheckEdit : RepositoryItem
  {
    internal override BaseEdit CreateEditor() { return new CheckEdit(); }
  }
}

namespace DevExpress.XtraEditors
{
  using DevExpress.XtraEditors.Repository;

  /// <summary>Base of every editor control: holds a value and the repository item with its settings.</summary>
  public partial class BaseEdit : Control
  {
    private RepositoryItem mProperties;

    internal BaseEdit() { }

    /// <summary>The settings; an editor made without a repository item creates its own.</summary>
    internal RepositoryItem Properties
    {
      get
      {
        if (mProperties == null) { mProperties = CreateRepositoryItem(); mProperties.OwnerEdit = this; }
        return mProperties;
      }
    }

    internal virtual RepositoryItem CreateRepositoryItem() { return new RepositoryItemTextEdit(); }

    private object mEditValue;
    private int mLockUpdate;
    private bool mDisplayPending;

    /// <summary>Raised after EditValue changed (by code or by the user).</summary>
    internal event EventHandler EditValueChanged;

    /// <summary>The edited value (any object); setting it shows its display text and raises EditValueChanged on a change.</summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual object EditValue
    {
      get { return mEditValue; }
      set { SetEditValue(value, true); }
    }

    /// <summary>The display text of EditValue; setting it makes the string the EditValue.</summary>
    public override string Text
    {
      get { return mEditValue == null ? string.Empty : (mEditValue.ToString() ?? string.Empty); }
      set { EditValue = value; }
    }

    /// <summary>Sets the value; updateDisplay false when the value comes from the editor's own display (typing).</summary>
    internal void SetEditValue(object value, bool updateDisplay)
    {
      if (Equals(mEditValue, value)) return;
      mEditValue = value;
      if (updateDisplay) RefreshDisplay();
      OnEditValueChanged();
    }

    /// <summary>Shows the current value; deferred while BeginUpdate is active.</summary>
    private void RefreshDisplay()
    {
      if (mLockUpdate > 0) { mDisplayPending = true; return; }
      mDisplayPending = false;
      UpdateDisplay();
      Invalidate();
    }

    /// <summary>Puts the display text of the value on screen (the text editor overrides it).</summary>
    internal virtual void UpdateDisplay() { }

    protected virtual void OnEditValueChanged()
    {
      EditValueChanged?.Invoke(this, EventArgs.Empty);
      base.OnTextChanged(EventArgs.Empty);
    }

    /// <summary>Defers display updates and layout until the matching EndUpdate.</summary>
    public virtual void BeginUpdate() { ++mLockUpdate; SuspendLayout(); }

    public virtual void EndUpdate()
    {
      if (mLockUpdate == 0) return;
      ResumeLayout(--mLockUpdate == 0);
      if (mLockUpdate == 0) { if (mDisplayPending) RefreshDisplay(); Invalidate(true); }
    }

    internal bool IsUpdateLocked { get { return mLockUpdate > 0; } }

    /// <summary>Called by the repository item when one of its settings changed.</summary>
    internal virtual void OnPropertiesChanged() { if (mLockUpdate == 0) { PerformLayout(); Invalidate(true); } }
  }

  public partial class TextEdit : BaseEdit
  {
    internal new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }
  }

  public partial class ButtonEdit : TextEdit
  {
    internal override RepositoryItem CreateRepositoryItem() { return new RepositoryItemButtonEdit(); }
    internal new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
  }

  public partial class PopupBaseEdit : ButtonEdit
  {
    internal override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPopupBase(); }
    internal new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }
  }

  public partial class PopupContainerEdit : PopupBaseEdit
  {
    internal override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPopupContainerEdit(); }
    public new RepositoryItemPopupContainerEdit Properties { get { return (RepositoryItemPopupContainerEdit)base.Properties; } }
  }

  internal partial class CheckEdit : BaseEdit
  {
    internal override RepositoryItem CreateRepositoryItem() { return new RepositoryItemCheckEdit(); }
    public new RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)base.Properties; } }
  }
}

namespace DevExpress.XtraEditors.Controls
{
  using System.Collections.ObjectModel;
  using System.Drawing;

  public enum ButtonPredefines { Glyph, Ellipsis, Combo, Delete, DropDown, OK, Close, Plus, Minus, Clear }

  /// <summary>A button shown in a button editor.</summary>
  public partial class EditorButton
  {
    public EditorButton(ButtonPredefines kind)
    {
      Kind = kind;
      Enabled = true;
      Visible = true;
      Width = -1;
    }

    /// <summary>The designer's full form: kind, caption, width, enabled, visible, left, image options, shortcut,
    /// four appearances, tool tip, tag, super tool tip and its anchor.</summary>
    public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
      EditorButtonImageOptions imageOptions, DevExpress.Utils.KeyShortcut shortcut,
      DevExpress.Utils.SerializableAppearanceObject appearance, DevExpress.Utils.SerializableAppearanceObject appearanceHovered,
      DevExpress.Utils.SerializableAppearanceObject appearancePressed, DevExpress.Utils.SerializableAppearanceObject appearanceDisabled,
      string toolTip, object tag, DevExpress.Utils.SuperToolTip superTip, DevExpress.Utils.ToolTipAnchor toolTipAnchor)
    {
      Kind = kind;
      Caption = caption;
      Width = width;
      Enabled = enabled;
      Visible = visible;
      IsLeft = isLeft;
      ImageOptions = imageOptions ?? new EditorButtonImageOptions();
      Tag = tag;
    }

    public ButtonPredefines Kind { get; set; }
    internal string Caption { get; set; }
    internal int Width { get; set; }
    private bool mEnabled;
    /// <summary>Disabled buttons are drawn grayed and can't be pressed; a change calls OnChanged.</summary>
    public bool Enabled { get { return mEnabled; } set { if (mEnabled == value) return; mEnabled = value; OnChanged(); } }
    partial void OnChanged();
    internal bool Visible { get; set; }
    internal bool IsLeft { get; set; }
    internal EditorButtonImageOptions ImageOptions { get; set; } = new EditorButtonImageOptions();
    internal object Tag { get; set; }
  }

  public partial class EditorButtonImageOptions
  {
    public Image Image { get; set; }
  }

  /// <summary>The buttons of a button editor, in their order.</summary>
  public partial class EditorButtonCollection : Collection<EditorButton>
  {
    /// <summary>Adds the button and returns its index.</summary>
    public new int Add(EditorButton button)
    {
      base.Add(button);
      return Count - 1;
    }

    public void AddRange(EditorButton[] buttons)
    {
      foreach (var button in buttons)
        Add(button);
    }
  }
}

namespace DevExpress.XtraEditors.Repository
{
  using DevExpress.XtraEditors.Controls;

  public partial class RepositoryItemButtonEdit
  {
    public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
  }
}

namespace DevExpress.Utils
{
  public partial class KeyShortcut
  {
    public KeyShortcut(System.Windows.Forms.Keys key) { Key = key; }
    internal System.Windows.Forms.Keys Key { get; }
  }

  public partial class AppearanceObject
  {
  }

  public partial class SerializableAppearanceObject : AppearanceObject
  {
  }

  /// <summary>A rich tool tip; the window only passes it through from its resources.</summary>
  public partial class SuperToolTip
  {
  }

  public enum ToolTipAnchor { Default }
}
