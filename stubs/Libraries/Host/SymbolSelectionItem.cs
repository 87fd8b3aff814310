// Stands in for the host's symbol item (Vector.CANalyzer.DataExchange.SymbolSelectionItem, SymbolItemType)
// and the symbol selection library's Vector.SymbolSelection.SymbolSelectionItem, which is the same item.
using System;

namespace Vector.CANalyzer.DataExchange
{
  /// <summary>Kind of a selectable symbol.</summary>
  public enum SymbolItemType { Unknown, SignalValue, Variable, Signal, Message, Event }

  /// <summary>A selectable symbol: display Name (callers may shorten it), the FullName it was created
  /// with (ECU/service/parameter, kept when Name is shortened), its kind and ID.</summary>
  [Serializable]
  public partial class SymbolSelectionItem
  {
    internal SymbolSelectionItem( string fullName, SymbolItemType itemType, int id )
    {
      Name = FullName = fullName; ItemType = itemType; ID = id;
    }
    public string Name { get; set; }
    string mFullName;
    public string FullName { get { return mFullName ?? Name; } set { mFullName = value; } }
    public SymbolItemType ItemType { get; set; }
    public int ID { get; set; }
    public override string ToString() { return Name; }
  }
}

namespace Vector.SymbolSelection
{
  /// <summary>The item that the host hands out (GetSymbolicData, symbol access); every host symbol is one of these,
  /// so it is also a Vector.CANalyzer.DataExchange.SymbolSelectionItem wherever that type is asked for.</summary>
  [Serializable]
  public partial class SymbolSelectionItem : Vector.CANalyzer.DataExchange.SymbolSelectionItem
  {
    public SymbolSelectionItem( string fullName, Vector.CANalyzer.DataExchange.SymbolItemType itemType, int id )
      : base( fullName, itemType, id ) { }
  }
}
