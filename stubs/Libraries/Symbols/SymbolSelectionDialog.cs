// Stands in for the symbol selection library's dialog (Vector.SymbolSelection.Controls): a form that lists the
// host's symbols of the selectable kinds, filtered by a typed text, for single or multiple selection.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vector.CANalyzer;
using Vector.CANalyzer.DataExchange;

namespace Vector.SymbolSelection.Controls
{
  [Flags]
  public enum SymbolTypes { None = 0, SignalValue = 1, Variable = 2, Signal = 4, Message = 8, Event = 16 }

  [Flags]
  public enum DiagnosticsPrimitiveTypes { None = 0, String = 1 }

  public partial class SymbolSelectionDialogOptions
  {
    /// <summary>Diagnostics primitive types shown; events (diagnostics primitives) are listed only when any is set.</summary>
    public DiagnosticsPrimitiveTypes VisibleDiagnosticsPrimitiveTypes { get; set; } = DiagnosticsPrimitiveTypes.None;
    /// <summary>Whether several symbols can be selected at once.</summary>
    public bool MultiSelect { get; set; } = true;
  }

  /// <summary>Lists the symbols of the advised symbol access; OK fills SelectedItems with the selected ones.</summary>
  public partial class SymbolSelectionDialog : Form
  {
    private sealed class Entry
    {
      public SymbolSelectionItem Item;
      public override string ToString() { return Item.FullName + "   (" + Item.ItemType + ")"; }
    }

    private readonly TextBox mFilter = new TextBox { Dock = DockStyle.Top };
    private readonly ListBox mList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
    private readonly Button mOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
    private readonly Button mCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
    private readonly Button mApply = new Button { Text = "Apply" };
    private readonly Button mHelp = new Button { Text = "Help" };

    public SymbolSelectionDialog(ISymbolAccess symbolAccess)
    {
      SymbolAccess = symbolAccess;
      Text = "Symbol Selection";
      StartPosition = FormStartPosition.CenterParent;
      ShowInTaskbar = false;
      MinimizeBox = MaximizeBox = false;
      Size = new Size(460, 420);
      var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
      buttons.Controls.AddRange(new Control[] { mHelp, mApply, mCancel, mOK });
      var filterLabel = new System.Windows.Forms.Label { Text = "Filter:", Dock = DockStyle.Top, Height = 18 };
      Controls.Add(mList);
      Controls.Add(mFilter);
      Controls.Add(filterLabel);
      Controls.Add(buttons);
      AcceptButton = mOK;
      CancelButton = mCancel;
      mFilter.TextChanged += (s, e) => FillList();
      mFilter.KeyDown += OnFilterKeyDown;
      mList.DrawMode = DrawMode.OwnerDrawFixed;
      mList.ItemHeight = Font.Height + 3;
      mList.DrawItem += (s, e) =>
      {
        if (e.Index < 0) return;
        e.DrawBackground();
        TextRenderer.DrawText(e.Graphics, mList.Items[e.Index].ToString(), e.Font, e.Bounds, (e.State & DrawItemState.Selected) != 0
          ? SystemColors.HighlightText : SystemColors.WindowText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
      };
      mList.DoubleClick += (s, e) => { if (mList.SelectedItems.Count > 0) { DialogResult = DialogResult.OK; } };
      mApply.Click += (s, e) => TakeSelection();
      mHelp.Click += (s, e) => OnHelpRequested(new HelpEventArgs(MousePosition));
    }

    /// <summary>The host's symbols that the dialog lists.</summary>
    internal ISymbolAccess SymbolAccess { get; set; }
    public SymbolTypes SelectableSymbolTypes { get; set; } = SymbolTypes.SignalValue | SymbolTypes.Variable | SymbolTypes.Signal | SymbolTypes.Message;
    public SymbolSelectionDialogOptions Options { get; } = new SymbolSelectionDialogOptions();
    public bool ShowApplyButton { get; set; } = true;
    public bool ShowHelpButton { get; set; } = true;
    /// <summary>The symbols selected when OK (or Apply) was pressed.</summary>
    public List<SymbolSelectionItem> SelectedItems { get; } = new List<SymbolSelectionItem>();

    /// <summary>Whether the dialog lists a symbol under its current settings.</summary>
    internal bool IsSelectable(SymbolSelectionItem item)
    {
      switch (item.ItemType)
      {
        case SymbolItemType.SignalValue: return (SelectableSymbolTypes & SymbolTypes.SignalValue) != 0;
        case SymbolItemType.Variable: return (SelectableSymbolTypes & SymbolTypes.Variable) != 0;
        case SymbolItemType.Signal: return (SelectableSymbolTypes & SymbolTypes.Signal) != 0;
        case SymbolItemType.Message: return (SelectableSymbolTypes & SymbolTypes.Message) != 0;
        case SymbolItemType.Event:
          return (SelectableSymbolTypes & SymbolTypes.Event) != 0 && Options.VisibleDiagnosticsPrimitiveTypes != DiagnosticsPrimitiveTypes.None;
        default: return false;
      }
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      if (Visible)
      {
        // settings may have changed since the last show: apply them and list the symbols as they are now
        mApply.Visible = ShowApplyButton;
        mHelp.Visible = ShowHelpButton;
        SelectedItems.Clear();
        FillList();
        mFilter.Focus();
      }
      base.OnVisibleChanged(e);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      if (DialogResult == DialogResult.OK) TakeSelection();
      base.OnFormClosing(e);
    }

    /// <summary>Fills the list from the symbol access with the current settings and filter text.</summary>
    internal void FillList()
    {
      mList.SelectionMode = Options.MultiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
      var symbols = SymbolAccess == null ? new List<SymbolSelectionItem>() : SymbolAccess.GetSymbols().Cast<SymbolSelectionItem>();
      string filter = mFilter.Text;
      mList.BeginUpdate();
      mList.Items.Clear();
      foreach (var item in symbols.Where(IsSelectable))
        if (filter.Length == 0 || item.FullName.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
          mList.Items.Add(new Entry { Item = item });
      mList.EndUpdate();
    }

    private void TakeSelection()
    {
      SelectedItems.Clear();
      SelectedItems.AddRange(mList.SelectedItems.Cast<Entry>().Select(x => x.Item));
    }

    private void OnFilterKeyDown(object sender, KeyEventArgs e)
    {
      // Up/Down in the filter box move the selection in the list
      if ((e.KeyCode == Keys.Down || e.KeyCode == Keys.Up) && mList.Items.Count > 0)
      {
        int i = mList.SelectedIndex + (e.KeyCode == Keys.Down ? 1 : -1);
        i = Math.Max(0, Math.Min(mList.Items.Count - 1, i));
        mList.ClearSelected();
        mList.SelectedIndex = i;
        e.Handled = true;
      }
    }
  }
}
