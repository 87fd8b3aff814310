// The example host program: builds the host stand-in from a description file, opens a host configuration (or a new
// window) and shows the window in a host form with a menu and a symbol explorer to drag symbols from.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using StubHost;
using Vector.CANalyzer.DataExchange;

namespace HostExample
{
  static class Program
  {
    [STAThread]
    static int Main( string[] args )
    {
      // Only one or two arguments are accepted: the description file and an optional configuration
      // path. Any other count prints the usage and exits with code 2.
      if ( args.Length < 1 || args.Length > 2 )
      {
        Console.Error.WriteLine( "usage: HostExample <description file> [<configuration file>]" );
        return 2;
      }
      Application.EnableVisualStyles();
      HostApplication application;
      NativeSide side;
      // Without a second argument the configuration is null, so the first Save asks for a file
      // name.
      string configuration = args.Length > 1 ? args[1] : null;
      try
      {
        application = new HostApplication( args[0] );
        // A configuration path that does not exist yet gives a new window. The path is still
        // handed to the form, so Save writes to it without asking.
        side = configuration != null && File.Exists( configuration )
          ? NativeSide.Open( application, configuration )
          : NativeSide.CreateWindow( application );
      }
      catch ( Exception e ) when ( e is IOException || e is FormatException || e is UnauthorizedAccessException )
      {
        // Only read, format and access errors from loading the descriptions or the configuration
        // end the program here, printing the message and returning 1. Other exceptions propagate.
        Console.Error.WriteLine( e.Message );
        return 1;
      }
      // The form is disposed once Application.Run returns after the form closes.
      using ( var form = new HostForm( application, side, configuration ) )
        Application.Run( form );
      return 0;
    }
  }

  /// <summary>The host's main form: the window's control filling it, a menu, and the symbol explorer on the left.</summary>
  class HostForm : Form
  {
    readonly HostApplication mApplication;
    readonly NativeSide mSide;
    /// <summary>
    /// MultiExtended lets several symbols be selected and dragged together in one data list.
    /// </summary>
    readonly ListBox mSymbols = new ListBox { Dock = DockStyle.Left, Width = 260, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
    readonly ToolStripMenuItem mStart, mStop;
    string mConfiguration;
    /// <summary>
    /// Rectangle.Empty means no drag is pending. MouseDown sets the box and MouseUp or the start of
    /// a drag clears it.
    /// </summary>
    Rectangle mDragBox = Rectangle.Empty;

    public HostForm( HostApplication application, NativeSide side, string configuration )
    {
      mApplication = application;
      mSide = side;
      mConfiguration = configuration;
      ClientSize = new Size( 1000, 560 );

      var control = side.Window.Control;
      control.Dock = DockStyle.Fill;
      Text = control.Text;
      // The form's title follows the window control's text whenever that changes.
      control.TextChanged += ( s, e ) => Text = control.Text;

      var menu = new MenuStrip { Dock = DockStyle.Top };
      var measurement = new ToolStripMenuItem( "&Measurement" );
      // Each menu action calls UpdateMenu afterwards, so Start and Stop stay mutually exclusive.
      mStart = new ToolStripMenuItem( "&Start", null, ( s, e ) => { mApplication.Measurement.Start(); UpdateMenu(); } );
      mStop = new ToolStripMenuItem( "S&top", null, ( s, e ) => { mApplication.Measurement.Stop(); UpdateMenu(); } );
      measurement.DropDownItems.AddRange( new ToolStripItem[] { mStart, mStop } );
      var config = new ToolStripMenuItem( "&Configuration" );
      config.DropDownItems.Add( new ToolStripMenuItem( "&Save", null, ( s, e ) => Save() ) );
      config.DropDownItems.Add( new ToolStripMenuItem( "&Reload descriptions", null, ( s, e ) => Reload() ) );
      menu.Items.AddRange( new ToolStripItem[] { measurement, config } );
      MainMenuStrip = menu;

      FillSymbols();
      // drawn by hand with some room, so that underscores in the names are not cut off
      mSymbols.DrawMode = DrawMode.OwnerDrawFixed;
      mSymbols.ItemHeight = mSymbols.Font.Height + 4;
      mSymbols.DrawItem += ( s, e ) =>
      {
        e.DrawBackground();
        // Index is -1 when the list is empty, and then only the background and focus are drawn.
        // NoPrefix shows '&' as itself instead of an underlined mnemonic.
        if ( e.Index >= 0 )
          TextRenderer.DrawText( e.Graphics, mSymbols.Items[e.Index].ToString(), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix );
        e.DrawFocusRectangle();
      };
      mSymbols.MouseDown += ( s, e ) =>
      {
        var size = SystemInformation.DragSize;
        // The box is centred on the press point and sized by the system drag size. For example, a
        // 4x4 drag size and a press at (100,50) give a box from (98,48) to (102,54). A press with
        // another button, or below the last item, leaves no box.
        mDragBox = e.Button == MouseButtons.Left && mSymbols.IndexFromPoint( e.Location ) >= 0
          ? new Rectangle( e.X - size.Width / 2, e.Y - size.Height / 2, size.Width, size.Height ) : Rectangle.Empty;
      };
      mSymbols.MouseUp += ( s, e ) => mDragBox = Rectangle.Empty;
      mSymbols.MouseMove += SymbolsMouseMove;

      // docking goes from the last added control to the first: menu, symbol list, splitter, then the window fills the rest
      Controls.Add( control );
      Controls.Add( new Splitter { Dock = DockStyle.Left } );
      Controls.Add( mSymbols );
      Controls.Add( menu );
      // This sets the menu state for whether a measurement is already running.
      UpdateMenu();
    }

    void UpdateMenu()
    {
      mStart.Enabled = !mApplication.IsMeasurementRunning;
      mStop.Enabled = mApplication.IsMeasurementRunning;
    }

    void FillSymbols()
    {
      // BeginUpdate/EndUpdate suppress redrawing while the list is cleared and refilled. Any
      // previous selection is lost.
      mSymbols.BeginUpdate();
      mSymbols.Items.Clear();
      foreach ( var symbol in mApplication.SymbolAccess.GetSymbols() )
        mSymbols.Items.Add( symbol );
      mSymbols.EndUpdate();
    }

    /// <summary>Drags the selected symbols once the mouse left the drag box with the left button down.</summary>
    void SymbolsMouseMove( object sender, MouseEventArgs e )
    {
      // A drag starts only with the left button held, a pending box, and the pointer outside that
      // box.
      if ( e.Button != MouseButtons.Left || mDragBox == Rectangle.Empty || mDragBox.Contains( e.Location ) )
        return;
      // Clearing the box first means one press starts at most one drag, even as further moves
      // arrive.
      mDragBox = Rectangle.Empty;
      var list = DataExchangeFactory.CreateExchangeDataList();
      // Only the selected items go into the list, not the item under the pointer. Each selected
      // item is added without extra data.
      foreach ( SymbolSelectionItem symbol in mSymbols.SelectedItems )
        list.AddSymbolicData( symbol, null );
      DragAndDrop.DragDataList( list, mSymbols );
      // The list is disposed once DragDataList returns.
      list.Dispose();
    }

    void Save()
    {
      // With no known path, a file dialog asks for one. Cancelling saves nothing and keeps the
      // path null, while a chosen path is remembered for later saves.
      if ( mConfiguration == null )
      {
        using ( var dialog = new SaveFileDialog { Filter = "Host configuration (*.cfg)|*.cfg|All files|*.*", FileName = "window.cfg" } )
        {
          if ( dialog.ShowDialog( this ) != DialogResult.OK )
            return;
          mConfiguration = dialog.FileName;
        }
      }
      mSide.Save( mConfiguration );
      Console.WriteLine( "Saved " + mConfiguration );
    }

    void Reload()
    {
      try
      {
        // If reading fails, a message box is shown and the old symbol list stays. Only a
        // successful reload refills it.
        mApplication.ReloadDescriptions();
      }
      catch ( Exception e ) when ( e is IOException || e is FormatException || e is UnauthorizedAccessException )
      {
        MessageBox.Show( this, e.Message, "Reload descriptions", MessageBoxButtons.OK, MessageBoxIcon.Error );
        return;
      }
      FillSymbols();
    }

    protected override void OnFormClosing( FormClosingEventArgs e )
    {
      // Stopping here, while the window still exists, lets the measurement tell the window to stop
      // and end. Stop does nothing when no measurement runs.
      mApplication.Measurement.Stop();
      base.OnFormClosing( e );
    }

    protected override void OnFormClosed( FormClosedEventArgs e )
    {
      base.OnFormClosed( e );
      // The window is disposed only after the form has closed, so it is no longer shown when it
      // goes away.
      mSide.Window.Dispose();
    }
  }
}
