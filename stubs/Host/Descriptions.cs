// Stands in for the host's diagnostic descriptions: simulated ECUs read from a description file
// (one parameter a line: kind;ECU;service;parameter;unit;raw value;step;answer;text table, '#' starts a comment).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Vector.CANalyzer.DataExchange;

namespace StubHost
{
  public enum ParameterKind { Param, Dtc, Functional }

  public enum EcuAnswer { Ok, Negative, Timeout, TxError }

  /// <summary>One described parameter: a selectable symbol and the simulated ECU's answer to a request for it.</summary>
  public partial class DescribedParameter
  {
    public ParameterKind Kind;
    public string Ecu, Service, Parameter, Unit;
    public long RawValue, Step;
    public EcuAnswer Answer;
    public Dictionary<long, string> TextTable = new Dictionary<long, string>();

    /// <summary>The symbol name, ECU/service/parameter.</summary>
    public string Name { get { return Ecu + "/" + Service + "/" + Parameter; } }

    /// <summary>A new selectable symbol item for this parameter.</summary>
    public Vector.SymbolSelection.SymbolSelectionItem CreateSymbol()
    {
      return new Vector.SymbolSelection.SymbolSelectionItem( Name, SymbolItemType.SignalValue, 1 );
    }
  }

  /// <summary>The parameters of a description file.</summary>
  public partial class Descriptions
  {
    public Descriptions( string path, IEnumerable<DescribedParameter> parameters )
    {
      Path = path;
      Parameters = parameters.ToList();
    }

    public string Path { get; private set; }
    public List<DescribedParameter> Parameters { get; private set; }

    /// <summary>The parameter with the symbol name ECU/service/parameter, or null.</summary>
    public DescribedParameter Find( string name )
    {
      return name == null ? null : Parameters.FirstOrDefault( p => p.Name == name );
    }

    public static Descriptions Load( string path )
    {
      return new Descriptions( path, Parse( File.ReadAllLines( path ), path ) );
    }

    public static IEnumerable<DescribedParameter> Parse( IEnumerable<string> lines, string source )
    {
      int number = 0;
      foreach ( var raw in lines )
      {
        number++;
        var line = raw.Trim();
        if ( line.Length == 0 || line.StartsWith( "#" ) )
          continue;
        var f = line.Split( ';' ).Select( s => s.Trim() ).ToArray();
        if ( f.Length < 8 )
          throw new FormatException( source + ":" + number + ": expected kind;ECU;service;parameter;unit;raw value;step;answer;text table" );
        var p = new DescribedParameter
        {
          Kind = ParseEnum<ParameterKind>( f[0], source, number ),
          Ecu = f[1], Service = f[2], Parameter = f[3], Unit = f[4],
          RawValue = ParseLong( f[5], source, number ),
          Step = f[6].Length == 0 ? 0 : ParseLong( f[6], source, number ),
          Answer = ParseEnum<EcuAnswer>( f[7], source, number )
        };
        if ( p.Ecu.Length == 0 || p.Service.Length == 0 || p.Parameter.Length == 0 )
          throw new FormatException( source + ":" + number + ": ECU, service and parameter must not be empty" );
        if ( f.Length > 8 && f[8].Length > 0 )
        {
          foreach ( var entry in f[8].Split( ',' ) )
          {
            int eq = entry.IndexOf( '=' );
            if ( eq <= 0 )
              throw new FormatException( source + ":" + number + ": text table entries are value=text" );
            p.TextTable[ParseLong( entry.Substring( 0, eq ).Trim(), source, number )] = entry.Substring( eq + 1 ).Trim();
          }
        }
        yield return p;
      }
    }

    static long ParseLong( string s, string source, int number )
    {
      long v;
      if ( s.StartsWith( "0x", StringComparison.OrdinalIgnoreCase )
        ? long.TryParse( s.Substring( 2 ), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v )
        : long.TryParse( s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v ) )
        return v;
      throw new FormatException( source + ":" + number + ": '" + s + "' is not a number" );
    }

    static T ParseEnum<T>( string s, string source, int number ) where T : struct
    {
      T v;
      if ( Enum.TryParse( s, true, out v ) && Enum.IsDefined( typeof( T ), v ) )
        return v;
      throw new FormatException( source + ":" + number + ": '" + s + "' is not one of " + string.Join( ", ", Enum.GetNames( typeof( T ) ) ).ToLowerInvariant() );
    }
  }
}
