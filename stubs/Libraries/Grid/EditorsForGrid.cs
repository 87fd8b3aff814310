// Stand-in for the grid-side members of the DevExpress editors: repository item events and settings used in grid
// cells (check edit CheckedChanged/NullStyle, button edit ButtonClick, text edit mask and context image) and the check editor.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  /// <summary>An image drawn at the left of a text editor's text.</summary>
  public partial class ContextImageOptions
  {
    public Image Image { get; set; }
  }

  public partial class BaseEdit
  {
    /// <summary>Makes the editor use shared settings (a grid column's repository item) instead of its own.</summary>
    internal void AttachRepositoryItem(RepositoryItem item) { if (item != null) mProperties = item; }
  }

  /// <summary>A check box editor; EditValue is a bool (null shows the NullStyle).</summary>
  internal partial class CheckEdit
  {
    public CheckEdit()
    {
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
        ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.StandardClick, true);
      TabStop = true;
      BackColor = SystemColors.Window;
      Size = new Size(20, 20);
    }

    public bool Checked { get { return EditValue is bool b && b; } set { EditValue = value; } }

    /// <summary>Switches the state as a user click does: raises CheckedChanged on the repository item.</summary>
    public void Toggle()
    {
      if (Properties.ReadOnly || !Enabled) return;
      Checked = !Checked;
      Properties.RaiseCheckedChanged(this);
    }

    protected override void OnClick(EventArgs e) { base.OnClick(e); Focus(); Toggle(); }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.KeyCode == Keys.Space && !e.Handled) { Toggle(); e.Handled = true; }
    }

    protected override void OnEditValueChanged() { base.OnEditValueChanged(); Invalidate(); }
    protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
    protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

    protected override void OnPaint(PaintEventArgs e)
    {
      e.Graphics.Clear(BackColor);
      var r = CheckBoxBounds(ClientRectangle);
      ControlPaint.DrawCheckBox(e.Graphics, r, CheckState(EditValue, Properties, !Enabled));
      if (Focused) ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(r, 2, 2));
      base.OnPaint(e);
    }

    /// <summary>The 13 pixel box centred in the bounds.</summary>
    internal static Rectangle CheckBoxBounds(Rectangle bounds)
    {
      const int size = 13;
      return new Rectangle(bounds.X + (bounds.Width - size) / 2, bounds.Y + (bounds.Height - size) / 2, size, size);
    }

    /// <summary>How a value is drawn: true checked, false unchecked, null after NullStyle; disabled grays it.</summary>
    internal static ButtonState CheckState(object value, RepositoryItemCheckEdit item, bool disabled)
    {
      ButtonState state;
      if (value is bool b) state = b ? ButtonState.Checked : ButtonState.Normal;
      else if (item.NullStyle == StyleIndeterminate.Grayed) state = ButtonState.Checked | ButtonState.Inactive;
      else if (item.NullStyle == StyleIndeterminate.Inactive) state = ButtonState.Inactive;
      else state = ButtonState.Normal;
      return disabled ? state | ButtonState.Inactive : state;
    }
  }
}

namespace DevExpress.XtraEditors.Repository
{
  public partial class RepositoryItemTextEdit
  {
    /// <summary>The input mask (the cycle time column uses a numeric one).</summary>
    public MaskProperties Mask { get; } = new MaskProperties();

    /// <summary>The image drawn at the left of the text (the warning and error marks of the value cells).</summary>
    public ContextImageOptions ContextImageOptions { get; } = new ContextImageOptions();
  }

  public partial class RepositoryItemButtonEdit
  {
    /// <summary>Raised when one of the buttons is pressed (in an editor or in a grid cell).</summary>
    public event ButtonPressedEventHandler ButtonClick;

    internal void RaiseButtonClick(object sender) { ButtonClick?.Invoke(sender, new ButtonPressedEventArgs()); }
  }

  public partial class RepositoryItemCheckEdit
  {
    private StyleIndeterminate mNullStyle;

    /// <summary>Raised when the user switches the check box.</summary>
    public event EventHandler CheckedChanged;

    /// <summary>How a null value is drawn.</summary>
    public StyleIndeterminate NullStyle { get { return mNullStyle; } set { mNullStyle = value; OnPropertiesChanged(); } }

    internal void RaiseCheckedChanged(object sender) { CheckedChanged?.Invoke(sender, EventArgs.Empty); }
  }
}

namespace DevExpress.XtraEditors.Controls
{
  public partial class EditorButton
  {
    /// <summary>Raised when a button's state that is drawn changes, so grids showing it repaint.</summary>
    internal static event EventHandler StateChanged;

    partial void OnChanged() { StateChanged?.Invoke(this, EventArgs.Empty); }
  }
}
