// Stands in for the host application's plug-in interfaces (Vector.CANalyzer, Vector.CANoe, Vector.CANalyzer.Serialization).
using System;
using System.Drawing;

namespace Vector.CANalyzer
{
  /// <summary>The running host application as a plug-in window sees it.</summary>
  public partial interface IApplication
  {
    bool IsCANalyzerFun { get; }
    bool IsCANalyzerExpert { get; }
    bool IsMeasurementRunning { get; }
    IConfiguration Configuration { get; }
    IMeasurement Measurement { get; }
    IConfiguredEventFactory ConfiguredEventFactory { get; }
    ISymbolAccess SymbolAccess { get; }
    /// <summary>Opens the host help at a topic.</summary>
    void ShowHelp( uint helpTopicId );
    /// <summary>The host's symbol selection dialog (a Vector.SymbolSelection.Controls.SymbolSelectionDialog).</summary>
    object GetSymbolSelectionDialog();
    ISymbolTooltipProvider GetSymbolTooltipProvider();
  }

  /// <summary>The host configuration.</summary>
  public partial interface IConfiguration
  {
    /// <summary>Raised before the host saves: open edits must be committed.</summary>
    event EventHandler CommitPendingActions;
  }

  /// <summary>The host measurement.</summary>
  public partial interface IMeasurement
  {
    /// <summary>Raised when the host's request queue gets overloaded or normal again.</summary>
    event EventHandler<OverloadEventArgs> OverloadChanged;

    public class OverloadEventArgs : EventArgs
    {
      public OverloadEventArgs( bool queueStateNormal ) { QueueStateNormal = queueStateNormal; }
      /// <summary>False while the queue is overloaded.</summary>
      public bool QueueStateNormal { get; private set; }
    }
  }

  /// <summary>A window whose WinForms control the host shows.</summary>
  public partial interface IControlProvider
  {
    System.Windows.Forms.Control Control { get; }
  }

  /// <summary>Measurement phases the host reports to a window.</summary>
  public partial interface IMeasurementClient
  {
    void InitMeasurement();
    void StartMeasurement();
    void StopMeasurement();
    void EndMeasurement();
  }

  /// <summary>A configured host object bound to a symbol of the descriptions.</summary>
  public partial interface IConfiguredValueObject
  {
    string GetNameForDisplay( NameDisplay nameDisplay );
    /// <summary>The display name cut with an ellipsis to fit maxWidth pixels in the font.</summary>
    string GetShortenedNameForDisplay( NameDisplay nameDisplay, Graphics g, Font font, int maxWidth );
    /// <summary>A copy of the symbol the object is bound to.</summary>
    Vector.SymbolSelection.SymbolSelectionItem GetSymbolicData();
    /// <summary>Whether the symbol still exists in the loaded descriptions.</summary>
    DBChangeResult CheckDBConnection();

    public enum NameDisplay { FullTextName }
    public enum DBChangeResult { Unchanged, Invalidated }
  }

  /// <summary>A configured diagnostic parameter.</summary>
  public partial interface IConfiguredDiagParameter : IConfiguredValueObject
  {
    string Unit { get; }
    string EcuQualifier { get; }
    string ServiceQualifier { get; }
  }

  /// <summary>A configured diagnostic trouble code parameter.</summary>
  public partial interface IConfiguredDiagDTCParameter : IConfiguredValueObject
  {
    string Unit { get; }
    string EcuQualifier { get; }
  }

  /// <summary>Creates configured objects from symbols.</summary>
  public partial interface IConfiguredEventFactory
  {
    /// <summary>The configured object for the symbol, or null when it is not described.</summary>
    object Create( Vector.CANalyzer.DataExchange.SymbolSelectionItem symbol );
  }

  /// <summary>Access to the symbols of the loaded descriptions.</summary>
  public partial interface ISymbolAccess
  {
    System.Collections.Generic.IList<Vector.SymbolSelection.SymbolSelectionItem> GetSymbols();
    /// <summary>Raised when the descriptions (and so the symbols) were reloaded.</summary>
    event EventHandler SymbolsChanged;
  }

  /// <summary>Gives the tool tip text of a symbol.</summary>
  public partial interface ISymbolTooltipProvider
  {
    string GetTooltip( Vector.CANalyzer.DataExchange.SymbolSelectionItem symbol );
  }
}

namespace Vector.CANoe
{
  /// <summary>The application interface of the other host type.</summary>
  public partial interface IApplication : Vector.CANalyzer.IApplication
  {
    bool IsCANoePex { get; }
    bool IsCANoeRun { get; }
  }
}

namespace Vector.CANalyzer.Serialization
{
  /// <summary>Format version of a serializable class, read by the host's serializer.</summary>
  [AttributeUsage( AttributeTargets.Class )]
  public partial class VersionableAttribute : Attribute
  {
    public VersionableAttribute( int major, int minor, int build ) { Version = new SerializationVersion( major, minor, build ); }
    internal SerializationVersion Version { get; private set; }
  }

  /// <summary>Lowest host version that can open a class's data.</summary>
  [AttributeUsage( AttributeTargets.Class )]
  public partial class RequiredApplicationVersionAttribute : Attribute
  {
    public RequiredApplicationVersionAttribute( int version ) { Version = version; }
    internal int Version { get; private set; }
  }

  /// <summary>Version stored with serialized data (entry "SerializationVersion").</summary>
  [Serializable]
  public partial class SerializationVersion
  {
    internal SerializationVersion( int major, int minor, int build ) { Major = major; Minor = minor; Build = build; }
    internal int Major { get; private set; }
    internal int Minor { get; private set; }
    internal int Build { get; private set; }

    public bool IsGreaterOrEqualTo( int major, int minor, int build )
    {
      if ( Major != major ) return Major > major;
      if ( Minor != minor ) return Minor > minor;
      return Build >= build;
    }

    /// <summary>The version of a class from its [Versionable] attribute, or null.</summary>
    public static SerializationVersion Of( Type type )
    {
      var a = (VersionableAttribute)Attribute.GetCustomAttribute( type, typeof( VersionableAttribute ) );
      return a == null ? null : a.Version;
    }

    public override string ToString() { return Major + "." + Minor + "." + Build; }
  }
}
