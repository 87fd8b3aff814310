// Stands in for the popup list library's data part (Vector.PopupList.Data): a provider of symbol items for the
// popup list editor, read from the host's symbol access, filtered by symbol kind, with recently used items.
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.CANalyzer;
using Vector.CANalyzer.DataExchange;

namespace Vector.PopupList.Data
{
  /// <summary>Kinds of symbols a popup list offers.</summary>
  [Flags]
  public enum SymbolTypes { None = 0, SignalValue = 1, Variable = 2, Signal = 4, Message = 8, EventDiagReadDID = 16 }

  /// <summary>Diagnostics primitive types whose symbols a list shows.</summary>
  [Flags]
  public enum DiagnosticsPrimitiveTypes { None = 0, String = 1 }

  /// <summary>An entry of a popup list.</summary>
  public partial class PopupListItem
  {
    internal PopupListItem(string text) { Text = text; }
    internal virtual string Text { get; private set; }
    /// <summary>The text matched against what the user types.</summary>
    internal virtual string SearchText { get { return Text; } }
    public override string ToString() { return Text; }
  }

  /// <summary>An entry that stands for a symbol of the host.</summary>
  public partial class SymbolListItem : PopupListItem
  {
    private SymbolListItem(SymbolSelectionItem item)
      : base(item.Name) { SymbolSelectionItem = item; }

    public SymbolSelectionItem SymbolSelectionItem { get; private set; }
    internal override string SearchText { get { return SymbolSelectionItem.FullName; } }

    public static SymbolListItem Create(SymbolSelectionItem item) { return Create(null, item); }

    /// <summary>The entry for the symbol (null for no symbol).</summary>
    public static SymbolListItem Create(SymbolListDataProvider dataProvider, SymbolSelectionItem item)
    {
      return item == null ? null : new SymbolListItem(item);
    }

    /// <summary>Whether both entries name the same symbol.</summary>
    internal bool IsSameSymbol(SymbolListItem other)
    {
      return other != null && other.SymbolSelectionItem.FullName == SymbolSelectionItem.FullName
        && other.SymbolSelectionItem.ItemType == SymbolSelectionItem.ItemType && other.SymbolSelectionItem.ID == SymbolSelectionItem.ID;
    }
  }

  /// <summary>The value of a popup list editor: the chosen entry, or only a typed text when no entry was chosen.</summary>
  public partial class PopupListEditValue
  {
    public PopupListEditValue(PopupListItem item) { Item = item; Text = item == null ? string.Empty : item.Text; }
    internal PopupListEditValue(string freeText) { Text = freeText ?? string.Empty; }
    public PopupListItem Item { get; private set; }
    internal string Text { get; private set; }
    public override string ToString() { return Text; }
  }

  public partial class PopupListItemToolTipTextNeededEventArgs : EventArgs
  {
    internal PopupListItemToolTipTextNeededEventArgs(PopupListItem item) { Item = item; }
    public PopupListItem Item { get; private set; }
    public string ToolTipText { get; set; }
  }

  public partial class SymbolListOptions
  {
    public DiagnosticsPrimitiveTypes VisibleDiagnosticsPrimitiveTypes { get; set; } = DiagnosticsPrimitiveTypes.None;
  }

  /// <summary>The symbol sources a provider lists.</summary>
  public partial class SymbolDataSources
  {
    private readonly List<ISymbolAccess> mSources = new List<ISymbolAccess>();

    public void AdviseDataSource(ISymbolAccess symbolAccess)
    {
      if (symbolAccess != null && !mSources.Contains(symbolAccess)) mSources.Add(symbolAccess);
    }

    internal void Clear() { mSources.Clear(); }

    /// <summary>All symbols of all sources, as the sources give them now.</summary>
    internal IEnumerable<SymbolSelectionItem> GetSymbols()
    {
      return mSources.SelectMany(s => s.GetSymbols() ?? new List<Vector.SymbolSelection.SymbolSelectionItem>());
    }
  }

  /// <summary>Gives a popup list editor its entries: the symbols of the advised sources of the selectable kinds,
  /// the recently used ones (MRUItems) first.</summary>
  public partial class SymbolListDataProvider : IDisposable
  {
    /// <summary>How many recently used entries are kept.</summary>
    internal const int MaxMRUItems = 8;

    public SymbolDataSources DataSources { get; } = new SymbolDataSources();
    public SymbolTypes SelectableSymbolTypes { get; set; } = SymbolTypes.SignalValue | SymbolTypes.Variable;
    public SymbolListOptions Options { get; } = new SymbolListOptions();
    /// <summary>Recently chosen entries, newest first.</summary>
    public List<PopupListItem> MRUItems { get; } = new List<PopupListItem>();
    /// <summary>The dialog that an editor's item selection button opens.</summary>
    internal Vector.SymbolSelection.Controls.SymbolSelectionDialog SymbolSelectionDialog { get; private set; }

    public void AdviseSymbolSelectionDialog(Vector.SymbolSelection.Controls.SymbolSelectionDialog dialog)
    {
      SymbolSelectionDialog = dialog;
    }

    /// <summary>Whether a symbol is of a selectable kind (and, for a diagnostics event, of a visible primitive type).</summary>
    internal bool IsSelectable(SymbolSelectionItem item)
    {
      switch (item.ItemType)
      {
        case SymbolItemType.SignalValue: return (SelectableSymbolTypes & SymbolTypes.SignalValue) != 0;
        case SymbolItemType.Variable: return (SelectableSymbolTypes & SymbolTypes.Variable) != 0;
        case SymbolItemType.Signal: return (SelectableSymbolTypes & SymbolTypes.Signal) != 0;
        case SymbolItemType.Message: return (SelectableSymbolTypes & SymbolTypes.Message) != 0;
        case SymbolItemType.Event:
          return (SelectableSymbolTypes & SymbolTypes.EventDiagReadDID) != 0 && Options.VisibleDiagnosticsPrimitiveTypes != DiagnosticsPrimitiveTypes.None;
        default: return false;
      }
    }

    /// <summary>The entries whose symbol name contains the filter text (case-insensitive; all for an empty filter):
    /// the matching recently used entries first, then the other matching symbols in their order.</summary>
    internal IList<PopupListItem> GetItems(string filter)
    {
      var symbols = DataSources.GetSymbols().Where(IsSelectable).ToList();
      var all = symbols.Select(s => (PopupListItem)SymbolListItem.Create(this, s)).ToList();
      var mru = MRUItems.OfType<SymbolListItem>().Select(m => all.OfType<SymbolListItem>().FirstOrDefault(m.IsSameSymbol))
        .Where(m => m != null).ToList();
      var rest = all.OfType<SymbolListItem>().Where(a => !mru.Any(a.IsSameSymbol));
      return mru.Concat(rest).Where(i => Matches(i, filter)).Cast<PopupListItem>().ToList();
    }

    internal static bool Matches(PopupListItem item, string filter)
    {
      return string.IsNullOrEmpty(filter) || (item.SearchText ?? string.Empty).IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
    }

    /// <summary>The entry whose symbol (full or display) name equals the text, ignoring case; null if none.</summary>
    internal PopupListItem FindItem(string text)
    {
      if (string.IsNullOrEmpty(text)) return null;
      return GetItems(text).FirstOrDefault(i => string.Equals(i.SearchText, text, StringComparison.OrdinalIgnoreCase))
        ?? GetItems(null).FirstOrDefault(i => string.Equals(i.Text, text, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Puts a chosen entry at the top of the recently used ones.</summary>
    internal void AddMRUItem(PopupListItem item)
    {
      var symbolItem = item as SymbolListItem;
      if (symbolItem == null) return;
      MRUItems.RemoveAll(m => symbolItem.IsSameSymbol(m as SymbolListItem));
      MRUItems.Insert(0, item);
      if (MRUItems.Count > MaxMRUItems) MRUItems.RemoveRange(MaxMRUItems, MRUItems.Count - MaxMRUItems);
    }

    /// <summary>The tool tip text of an entry (its full symbol name unless a subclass gives another).</summary>
    internal string GetItemToolTipText(PopupListItem item)
    {
      var e = new PopupListItemToolTipTextNeededEventArgs(item);
      OnItemToolTipTextNeeded(e);
      return e.ToolTipText;
    }

    protected virtual void OnItemToolTipTextNeeded(PopupListItemToolTipTextNeededEventArgs e)
    {
      if (e.ToolTipText == null && e.Item != null) e.ToolTipText = e.Item.SearchText;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        DataSources.Clear();
        SymbolSelectionDialog = null;
      }
    }
  }
}
