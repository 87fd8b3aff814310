// Stands in for the host application object (Vector.CANoe.IApplication): descriptions, configuration and measurement
// events, symbol access, configured value objects, help and edition flags.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Vector.CANalyzer;
using Vector.CANalyzer.DataExchange;

namespace StubHost
{
  [Serializable]
  public partial class HostApplication : Vector.CANoe.IApplication, IConfiguredEventFactory, ISymbolAccess, ISymbolTooltipProvider, ISerializable
  {
    /// <summary>The running application; a deserialized application reference comes back as this.</summary>
    public static HostApplication Current { get; private set; }

    public HostApplication( string descriptionFile )
    {
      Descriptions = Descriptions.Load( descriptionFile );
      Configuration = new HostConfiguration();
      Measurement = new HostMeasurement( this );
      Current = this;
    }

    public Descriptions Descriptions { get; private set; }

    /// <summary>Native sides of the open windows.</summary>
    public List<NativeSide> Windows { get; } = new List<NativeSide>();

    public bool IsCANoePex { get; set; }
    public bool IsCANoeRun { get; set; }
    public bool IsCANalyzerFun { get; set; }
    public bool IsCANalyzerExpert { get; set; }
    public bool IsMeasurementRunning { get { return Measurement.IsRunning; } }

    public HostConfiguration Configuration { get; private set; }
    public HostMeasurement Measurement { get; private set; }
    IConfiguration IApplication.Configuration { get { return Configuration; } }
    IMeasurement IApplication.Measurement { get { return Measurement; } }
    public IConfiguredEventFactory ConfiguredEventFactory { get { return this; } }
    public ISymbolAccess SymbolAccess { get { return this; } }
    public ISymbolTooltipProvider GetSymbolTooltipProvider() { return this; }

    Vector.SymbolSelection.Controls.SymbolSelectionDialog mSymbolSelectionDialog;

    /// <summary>The host's one symbol selection dialog over the loaded descriptions (made again once disposed).</summary>
    public object GetSymbolSelectionDialog()
    {
      if ( mSymbolSelectionDialog == null || mSymbolSelectionDialog.IsDisposed )
        mSymbolSelectionDialog = new Vector.SymbolSelection.Controls.SymbolSelectionDialog( this );
      return mSymbolSelectionDialog;
    }

    /// <summary>Help topics asked for, in order.</summary>
    public List<uint> HelpTopics { get; } = new List<uint>();

    public void ShowHelp( uint helpTopicId )
    {
      HelpTopics.Add( helpTopicId );
      Console.WriteLine( "Help topic " + helpTopicId );
    }

    public event EventHandler SymbolsChanged;

    /// <summary>Reads the description file again and tells the windows.</summary>
    public void ReloadDescriptions()
    {
      Descriptions = Descriptions.Load( Descriptions.Path );
      SymbolsChanged?.Invoke( this, EventArgs.Empty );
      foreach ( var side in Windows.ToList() )
        side.Window?.OnDiagDescriptionsChangedNative();
    }

    public IList<Vector.SymbolSelection.SymbolSelectionItem> GetSymbols()
    {
      return Descriptions.Parameters.Select( p => p.CreateSymbol() ).ToList();
    }

    /// <summary>The configured parameter for a described symbol (looked up by its full name), else null.</summary>
    public object Create( SymbolSelectionItem symbol )
    {
      var p = symbol == null ? null : Descriptions.Find( symbol.FullName );
      return p == null ? null : CreateParameter( p.Name );
    }

    /// <summary>A configured parameter for a symbol name, also when the name is not (or no longer) described.</summary>
    public ConfiguredParameter CreateParameter( string symbolName )
    {
      var p = Descriptions.Find( symbolName );
      if ( p != null && p.Kind == ParameterKind.Dtc )
        return new ConfiguredDTCParameter( this, symbolName );
      return new ConfiguredDiagParameter( this, symbolName );
    }

    public string GetTooltip( SymbolSelectionItem symbol )
    {
      var p = symbol == null ? null : Descriptions.Find( symbol.FullName );
      if ( p == null )
        return string.Empty;
      return p.Ecu + "::" + p.Service + "::" + p.Parameter + Environment.NewLine
        + ( p.Kind == ParameterKind.Dtc ? "DTC parameter" : p.Kind == ParameterKind.Functional ? "Functional group parameter" : "Parameter" )
        + ( p.Unit.Length > 0 ? " [" + p.Unit + "]" : "" );
    }

    void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
    {
      info.SetType( typeof( RunningApplicationReference ) );
    }

    /// <summary>What a saved application reference deserializes to: the running application.</summary>
    [Serializable]
    sealed class RunningApplicationReference : IObjectReference
    {
      public object GetRealObject( StreamingContext context ) { return Current; }
    }
  }

  /// <summary>The host configuration's event source.</summary>
  public partial class HostConfiguration : IConfiguration
  {
    public event EventHandler CommitPendingActions;

    /// <summary>Asks every window to commit open edits (before saving).</summary>
    public void RaiseCommitPendingActions()
    {
      CommitPendingActions?.Invoke( this, EventArgs.Empty );
    }

    /// <summary>Number of CommitPendingActions handlers (windows listening).</summary>
    public int CommitPendingActionsListeners { get { return CommitPendingActions == null ? 0 : CommitPendingActions.GetInvocationList().Length; } }
  }
}
