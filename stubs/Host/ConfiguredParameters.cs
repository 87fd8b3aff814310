// Stands in for the host's configured value objects (IConfiguredDiagParameter, IConfiguredDiagDTCParameter)
// bound to a symbol of the loaded descriptions.
using System;
using System.Drawing;
using Vector.CANalyzer;
using Vector.CANalyzer.DataExchange;

namespace StubHost
{
  public abstract partial class ConfiguredParameter : IConfiguredValueObject, IDisposable
  {
    readonly HostApplication mApplication;
    readonly string[] mParts;

    protected ConfiguredParameter( HostApplication application, string symbolName )
    {
      mApplication = application;
      SymbolName = symbolName;
      mParts = ( symbolName + "//" ).Split( '/' );
    }

    /// <summary>The symbol name, ECU/service/parameter.</summary>
    public string SymbolName { get; private set; }

    /// <summary>The described parameter, or null once it is no longer in the loaded descriptions.</summary>
    public DescribedParameter Described { get { return mApplication.Descriptions.Find( SymbolName ); } }

    public bool IsDisposed { get; private set; }

    public string Unit { get { return Described?.Unit ?? string.Empty; } }
    public string EcuQualifier { get { return Described?.Ecu ?? mParts[0]; } }
    public string ServiceQualifier { get { return Described?.Service ?? mParts[1]; } }

    public string GetNameForDisplay( IConfiguredValueObject.NameDisplay nameDisplay )
    {
      return SymbolName.Replace( "/", "::" );
    }

    public string GetShortenedNameForDisplay( IConfiguredValueObject.NameDisplay nameDisplay, Graphics g, Font font, int maxWidth )
    {
      const string ellipsis = "...";
      string full = GetNameForDisplay( nameDisplay );
      if ( g == null || font == null || Width( g, full, font ) <= maxWidth )
        return full;
      // the longest start of the name that fits together with the ellipsis
      int lo = 0, hi = full.Length - 1;
      while ( lo < hi )
      {
        int mid = ( lo + hi + 1 ) / 2;
        if ( Width( g, full.Substring( 0, mid ) + ellipsis, font ) <= maxWidth ) lo = mid; else hi = mid - 1;
      }
      return full.Substring( 0, lo ) + ellipsis;
    }

    static int Width( Graphics g, string text, Font font )
    {
      return System.Windows.Forms.TextRenderer.MeasureText( g, text, font, Size.Empty, System.Windows.Forms.TextFormatFlags.NoPadding | System.Windows.Forms.TextFormatFlags.NoPrefix ).Width;
    }

    public Vector.SymbolSelection.SymbolSelectionItem GetSymbolicData()
    {
      return new Vector.SymbolSelection.SymbolSelectionItem( SymbolName, SymbolItemType.SignalValue, 1 );
    }

    public IConfiguredValueObject.DBChangeResult CheckDBConnection()
    {
      return Described == null ? IConfiguredValueObject.DBChangeResult.Invalidated : IConfiguredValueObject.DBChangeResult.Unchanged;
    }

    public void Dispose() { IsDisposed = true; }

    public override string ToString() { return SymbolName; }
  }

  /// <summary>A configured parameter of a param or functional line.</summary>
  public partial class ConfiguredDiagParameter : ConfiguredParameter, IConfiguredDiagParameter
  {
    public ConfiguredDiagParameter( HostApplication application, string symbolName ) : base( application, symbolName ) { }
  }

  /// <summary>A configured DTC parameter.</summary>
  public partial class ConfiguredDTCParameter : ConfiguredParameter, IConfiguredDiagDTCParameter
  {
    public ConfiguredDTCParameter( HostApplication application, string symbolName ) : base( application, symbolName ) { }
  }
}
