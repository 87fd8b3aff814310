// Stands in for the host's native side of the window (IDiagnosticParameterWindowCallbacks): native item list,
// dirty flag, configuration data, tester present, display options, and saving/opening the host configuration.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Vector.CANalyzer.DiagnosticParameterWindow;
using Vector.CANalyzer.Serialization;
using ParameterWindow = Vector.CANalyzer.DiagnosticParameterWindow.DiagnosticParameterWindow;

namespace StubHost
{
  public partial class NativeSide : IDiagnosticParameterWindowCallbacks
  {
    uint mNextIdentity = 1;

    NativeSide( HostApplication application, ParameterWindow window )
    {
      Application = application;
      Window = window;
      application.Windows.Add( this );
      window.DiagnosticParameterWindowCallbacks = this;
    }

    public HostApplication Application { get; private set; }
    public ParameterWindow Window { get; private set; }
    /// <summary>The native items in the window's order.</summary>
    public List<NativeItem> Items { get; private set; } = new List<NativeItem>();
    /// <summary>True when the host configuration has unsaved changes.</summary>
    public bool Dirty { get; set; }
    public uint RequestErrorLimit { get; set; } = 10;
    /// <summary>Tester present state per ECU (cleared at measurement stop).</summary>
    public Dictionary<string, bool> TesterPresent { get; } = new Dictionary<string, bool>();
    /// <summary>Every SetOverloadChanged value, in order.</summary>
    public List<bool> OverloadReports { get; } = new List<bool>();
    public bool IsDisposed { get; private set; }

    /// <summary>A new, empty window.</summary>
    public static NativeSide CreateWindow( HostApplication application )
    {
      var side = new NativeSide( application, new ParameterWindow( application ) );
      side.Window.DisplayFormatDecimal = true;
      side.Window.DisplayFormatSymbols = true;
      return side;
    }

    public void SetGlobalDirtyFlag() { Dirty = true; }

    public IDiagnosticParameterWindowItemNet AddDiagnosticParameterWindowItemNative( int targetIndex, IDiagnosticParameterWindowItemCallbacksNet callbacks )
    {
      var item = new NativeItem( this, mNextIdentity++, callbacks );
      Items.Insert( targetIndex < 0 || targetIndex > Items.Count ? Items.Count : targetIndex, item );
      return item;
    }

    public void RemoveDiagnosticParameterWindowItems( List<uint> identities )
    {
      Items.RemoveAll( i => identities.Contains( i.Identity ) );
    }

    /// <summary>The items in the given order of identities; items not named keep their order at the end.</summary>
    public void UpdateDiagnosticParameterWindowItemOrder( List<uint> orderList )
    {
      var ordered = orderList.Select( id => Items.FirstOrDefault( i => i.Identity == id ) ).Where( i => i != null ).Distinct().ToList();
      Items = ordered.Concat( Items.Except( ordered ) ).ToList();
    }

    /// <summary>Tester present can be switched on during a measurement; the window gets the resulting state.</summary>
    public void SetSendingTesterPresentForEcu( string ecuQualifier, bool active )
    {
      bool state = active && Application.IsMeasurementRunning;
      TesterPresent[ecuQualifier] = state;
      Window?.OnSendingTesterPresentForEcuChangedNative( ecuQualifier, state );
    }

    public bool IsSendingTesterPresentActive( string ecuQualifier )
    {
      bool state;
      return TesterPresent.TryGetValue( ecuQualifier, out state ) && state;
    }

    public void SetOverloadChanged( bool overload ) { OverloadReports.Add( overload ); }

    public void ResetMeasurementData()
    {
      foreach ( var item in Items.ToList() )
      {
        item.ResetCounters();
        item.Callbacks?.RequestStatusChanged();
      }
    }

    public void GetConfigurationData( IDiagnosticParameterWindowConfigDataNet configData ) { configData.RequestErrorLimit = RequestErrorLimit; }
    public void SetConfigurationData( IDiagnosticParameterWindowConfigDataNet configData ) { RequestErrorLimit = configData.RequestErrorLimit; }

    /// <summary>The host's display options dialog: decimal and symbolic display of the values.</summary>
    public void OpenGlobalDisplayOptions()
    {
      using ( var form = new Form { Text = "Display Options", FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size( 280, 110 ) } )
      {
        var dec = new CheckBox { Text = "Decimal values (else hexadecimal)", Checked = Window.DisplayFormatDecimal, Location = new Point( 12, 12 ), AutoSize = true };
        var sym = new CheckBox { Text = "Symbolic values (text tables)", Checked = Window.DisplayFormatSymbols, Location = new Point( 12, 38 ), AutoSize = true };
        var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point( 112, 75 ) };
        var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point( 193, 75 ) };
        form.Controls.AddRange( new Control[] { dec, sym, ok, cancel } );
        form.AcceptButton = ok;
        form.CancelButton = cancel;
        if ( form.ShowDialog( Window.Control?.FindForm() ) != DialogResult.OK )
          return;
        if ( Window.DisplayFormatDecimal != dec.Checked || Window.DisplayFormatSymbols != sym.Checked )
          Dirty = true;
        Window.DisplayFormatDecimal = dec.Checked;
        Window.DisplayFormatSymbols = sym.Checked;
      }
    }

    public void Dispose()
    {
      IsDisposed = true;
      Application.Windows.Remove( this );
    }

    #region host configuration file
    // Plain text, one entry a line ('#' starts a comment):
    //   limit;<request error limit>
    //   display;<decimal true|false>;<symbols true|false>
    //   <symbol ECU/service/parameter>;<cycle time ms>;<auto read true|false>     (one line per native item, in order)
    //   window;<the window serialized with BinaryFormatter, base64>
    // A file without the window line opens a new window.

    /// <summary>Commits pending edits, then writes limit, display format, native items and the window.</summary>
    public void Save( string path )
    {
      Application.Configuration.RaiseCommitPendingActions();
      var lines = new List<string>
      {
        "# host configuration: limit;N / display;decimal;symbols / symbol;cycle time;auto read / window;base64",
        "limit;" + RequestErrorLimit.ToString( CultureInfo.InvariantCulture ),
        "display;" + Window.DisplayFormatDecimal + ";" + Window.DisplayFormatSymbols
      };
      foreach ( var item in Items.Where( i => !i.IsDisposed ) )
        lines.Add( ( item.Parameter?.SymbolName ?? "" ) + ";" + item.CycleTime + ";" + item.AutoRead );
      lines.Add( "window;" + Convert.ToBase64String( SerializeWindow( Window ) ) );
      File.WriteAllLines( path, lines );
      Dirty = false;
    }

    /// <summary>Opens a host configuration: the window (or a new one), then its native items handed to it.</summary>
    public static NativeSide Open( HostApplication application, string path )
    {
      uint limit = 10;
      bool? dec = null, sym = null;
      string window = null;
      var items = new List<string[]>();
      int number = 0, windowNumber = 0;
      bool decimalFormat, symbolFormat;
      foreach ( var raw in File.ReadAllLines( path ) )
      {
        number++;
        var line = raw.Trim();
        if ( line.Length == 0 || line.StartsWith( "#" ) )
          continue;
        var f = line.Split( ';' ).Select( s => s.Trim() ).ToArray();
        // the window's configuration dialog takes a limit of 1 to 2147483647
        if ( f[0] == "limit" && f.Length == 2 && uint.TryParse( f[1], out limit ) && limit >= 1 && limit <= int.MaxValue )
          continue;
        if ( f[0] == "display" && f.Length == 3 && bool.TryParse( f[1], out decimalFormat ) && bool.TryParse( f[2], out symbolFormat ) )
        {
          dec = decimalFormat;
          sym = symbolFormat;
        }
        else if ( f[0] == "window" && f.Length == 2 )
        {
          window = f[1];
          windowNumber = number;
        }
        else if ( f.Length == 3 && f[0] != "display" && bool.TryParse( f[2], out _ ) )
          items.Add( f );
        else
          throw new FormatException( path + ":" + number + ": expected limit;N (1 to 2147483647), display;decimal;symbols, symbol;cycle time;auto read (True or False) or window;base64" );
      }

      ParameterWindow opened = null;
      try
      {
        if ( window != null )
          opened = DeserializeWindow( Convert.FromBase64String( window ) );
      }
      catch ( Exception e )
      {
        throw new FormatException( path + ":" + windowNumber + ": the window line holds no serialized window (" + e.Message + ")", e );
      }
      var side = opened == null ? CreateWindow( application ) : new NativeSide( application, opened );
      side.RequestErrorLimit = limit;
      side.Window.DisplayFormatDecimal = dec ?? true;
      side.Window.DisplayFormatSymbols = sym ?? true;
      foreach ( var f in items )
      {
        var item = new NativeItem( side, side.mNextIdentity++, null )
        {
          Parameter = f[0].Length == 0 ? null : application.CreateParameter( f[0] ),
          CycleTime = f[1],
          AutoRead = bool.Parse( f[2] )
        };
        side.Items.Add( item );
      }
      var callbacks = side.Window.AddDiagnosticParameterWindowItemManaged( side.Items.Cast<IDiagnosticParameterWindowItemNet>().ToList() );
      for ( int i = 0; i < side.Items.Count; i++ )
        side.Items[i].Callbacks = callbacks[i];
      side.Dirty = false;
      return side;
    }

    /// <summary>The host's serializer: the window's own data plus SerializationVersion (from [Versionable], or the given one).</summary>
    public static byte[] SerializeWindow( ParameterWindow window, SerializationVersion version = null )
    {
      var context = new StreamingContext( StreamingContextStates.File );
      var selector = new SurrogateSelector();
      selector.AddSurrogate( typeof( ParameterWindow ), context, new VersionAddingSurrogate( version ) );
      using ( var stream = new MemoryStream() )
      {
        new BinaryFormatter( selector, context ).Serialize( stream, window );
        return stream.ToArray();
      }
    }

    /// <summary>A window through its serialization constructor; its application comes back as the running one.</summary>
    public static ParameterWindow DeserializeWindow( byte[] data )
    {
      using ( var stream = new MemoryStream( data ) )
        return (ParameterWindow)new BinaryFormatter( null, new StreamingContext( StreamingContextStates.File ) ).Deserialize( stream );
    }

    sealed class VersionAddingSurrogate : ISerializationSurrogate
    {
      readonly SerializationVersion mVersion;
      public VersionAddingSurrogate( SerializationVersion version ) { mVersion = version; }

      public void GetObjectData( object obj, SerializationInfo info, StreamingContext context )
      {
        ( (ISerializable)obj ).GetObjectData( info, context );
        info.AddValue( "SerializationVersion", mVersion ?? SerializationVersion.Of( obj.GetType() ) );
      }

      public object SetObjectData( object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector )
      {
        throw new NotSupportedException( "windows are read through their serialization constructor" );
      }
    }
    #endregion
  }
}
