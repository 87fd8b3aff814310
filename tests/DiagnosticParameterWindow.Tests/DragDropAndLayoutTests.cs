/*
 * Tests for reordering grid rows by mouse drags, dropping symbols from the host's symbol explorer,
 * marking a vanished symbol invalid after a description reload, saving and reopening the layout
 * and recent searches, and the read-only restricted edition. Each test builds a HostedWindow from
 * a parameter list with one "name;cycle time;flag" line per row. A drag works in two steps: the
 * real cursor is first moved over the target row, then synthetic mouse events are fed to the
 * grid's handlers on the source row, so the drag ends wherever the cursor stands. Checks compare
 * the grid's display names with the host side's item order, identities and Dirty flag.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using StubHost;
using Vector.CANalyzer.DataExchange;
using Vector.CANalyzer.DiagnosticParameterWindow.Controls;
using Vector.CANalyzer.DiagnosticParameterWindow.Definitions;
using Vector.CANalyzer.DiagnosticParameterWindow.Filter;
using Vector.CANalyzer.Serialization;
using Xunit;

namespace DiagnosticParameterWindow.Tests
{
  public class DragDropAndLayoutTests
  {
    /// <summary>
    /// Parameter names use "/" separators; the grid shows them with "::".
    /// </summary>
    private const string TwoRows = "Engine/EngineData_Read/RPM;500;True\nBrakes/BrakeStatus_Read/Pressure;500;True\n";
    /// <summary>
    /// The columns whose visible index, width and visibility make up the Layout string.
    /// </summary>
    private static readonly string[] Columns = { "mColName", "mColCycleTime", "mColValue", "mColSingleRequest", "mColUnit", "mColAutoRead", "mColRawValue" };

    private static GridView View(HostedWindow host) { return host.Get<GridView>("mGridView"); }
    private static GridControl Grid(HostedWindow host) { return host.Get<GridControl>("mGridControl"); }
    /// <summary>
    /// Display texts in the grid's row order, e.g. "Engine::EngineData_Read::RPM".
    /// </summary>
    private static string[] Names(HostedWindow host) { return HostConfigurationTests.Rows(host).Select(r => r.GetParameterDisplayText()).ToArray(); }

    /// <summary>The middle of a row's name cell (grid coordinates).</summary>
    private static Point RowPoint(HostedWindow host, int rowHandle)
    {
      // CellBounds gives the name cell's rectangle; for example, bounds at (0, 20), 200 wide and
      // 18 high, yield the point (100, 29).
      var bounds = (Rectangle)HostedWindow.Call(View(host), "CellBounds", rowHandle, host.Get<GridColumn>("mColName"));
      return new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
    }

    /// <summary>Puts the mouse pointer over a point of the grid: a drag started later ends there (no button is held).</summary>
    private static void PointerAt(HostedWindow host, Point point)
    {
      // Cursor.Position is in screen coordinates, so the grid point is converted first; the assert
      // fails unless Control.MousePosition reports the new position within the limit of 1000.
      var screen = Grid(host).PointToScreen(point);
      Cursor.Position = screen;
      Assert.True(HostedWindow.PumpUntil(() => Control.MousePosition == screen, 1000));
    }

    /// <summary>Left button pressed on a row and moved sideways; then released.</summary>
    private static void PressMoveRelease(HostedWindow host, int rowHandle, int distance)
    {
      var grid = Grid(host);
      var p = RowPoint(host, rowHandle);
      // The press is followed by a sideways move of distance pixels; the tests show that 3 pixels
      // start no drag while 5 do. The final Pump processes what the drag left queued.
      HostedWindow.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
      HostedWindow.Call(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, p.X + distance, p.Y, 0));
      HostedWindow.Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, p.X + distance, p.Y, 0));
      HostedWindow.Pump();
    }

    /// <summary>A drag of symbols from the host's symbol explorer, released over the given row.</summary>
    private static DragDropEffects DropSymbols(HostedWindow host, int rowHandle, params SymbolSelectionItem[] symbols)
    {
      // The drop lands where the cursor stands, so the pointer is placed before the drag begins.
      PointerAt(host, RowPoint(host, rowHandle));
      using (var list = DataExchangeFactory.CreateExchangeDataList())
      {
        foreach (var symbol in symbols)
          list.AddSymbolicData(symbol, null);
        // Returns None when the grid refuses the drop and Copy when it accepts it.
        var effect = DragAndDrop.DragDataList(list, host.Form);
        HostedWindow.Pump();
        return effect;
      }
    }

    private static SymbolSelectionItem Symbol(HostedWindow host, string name)
    {
      // Single throws unless exactly one of the host's symbols has this name.
      return host.Application.SymbolAccess.GetSymbols().Single(s => s.FullName == name);
    }

    private static string[] FilterGroups(HostedWindow host)
    {
      // Keys of the filter view's group dictionary, one per ECU listed in the filter pane.
      return HostedWindow.Field<System.Collections.Generic.IDictionary<string, PredefFilterGroup>>(host.Get<PredefinedFilterView>("mFilterView"), "mPredefFilterGroups").Keys.ToArray();
    }

    /// <summary>Column order, widths and visibility, splitter state and position.</summary>
    private static string Layout(HostedWindow host)
    {
      var splitter = host.Get<DevComponents.DotNetBar.ExpandableSplitter>("mVerticalSplitter");
      // One VisibleIndex/Width/Visible triple per column, then the splitter's
      // Expanded/SplitPosition and whether the ECU filter button is checked.
      return string.Join(" ", Columns.Select(c => host.Get<GridColumn>(c)).Select(c => c.VisibleIndex + "/" + c.Width + "/" + c.Visible))
        + " " + splitter.Expanded + "/" + splitter.SplitPosition + "/" + host.Get<ToolStripButton>("mToolStripButtonECUFilter").Checked;
    }

    private static void ChangeLayoutAndSearch(HostedWindow host)
    {
      host.Get<GridColumn>("mColValue").VisibleIndex = 0;
      host.Get<GridColumn>("mColName").Width = 260;
      host.Get<GridColumn>("mColRawValue").Visible = true;
      host.Get<GridColumn>("mColUnit").Visible = false;
      host.Get<ToolStripButton>("mToolStripButtonECUFilter").PerformClick();
      host.Get<DevComponents.DotNetBar.ExpandableSplitter>("mVerticalSplitter").SplitPosition = 180;
      var box = host.Get<ToolStripSearchControlHost>("mToolStripSearch").ComboBoxCtrl;
      // Searches "Pressure" and then "RPM"; after a reopen the recent list reads "RPM",
      // "Pressure", the later search first.
      foreach (var text in new[] { "Pressure", "RPM" })
      {
        box.MaskBox.Text = text;
        host.Get<ToolStripButton>("mToolStripSearchNext").PerformClick();
      }
      // The first search option is checked here; after a reopen every option is expected to be
      // unchecked again.
      host.Window.RecentSearchItems.Items.OfType<SearchOptionsPopupCheckItem>().First().Checked = true;
      HostedWindow.Pump();
    }

    /// <summary>The application's idle time, as the host's message loop has it once the window shows.</summary>
    private static void RaiseIdle()
    {
      HostedWindow.Pump();
      // Application.RaiseIdle is non-public and the tests run no message loop that would raise
      // Idle, so it is invoked by reflection after a reopen and before the restored state is
      // checked.
      typeof(System.Windows.Forms.Application).GetMethod("RaiseIdle", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(null, new object[] { EventArgs.Empty });
      HostedWindow.Pump();
    }

    private static string[] RecentTexts(HostedWindow host)
    {
      return host.Window.RecentSearchItems.Items.OfType<SearchPopupTextItem>().Select(i => i.Text).ToArray();
    }

    [Fact]
    public void DroppingBOnDMovesItInFrontOfDAndTellsTheHost()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        // Pointer over row 3 (D), drag from row 1 (B) by 5 pixels: B lands in front of D, giving
        // A, C, B, D and identities 1, 3, 2, 4.
        PointerAt(host, RowPoint(host, 3));
        PressMoveRelease(host, 1, 5);

        Assert.Equal(new[] { "Engine::EngineData_Read::RPM", "Doors::DoorStatus_Read::DriverDoor", "Brakes::BrakeStatus_Read::Pressure", "AllEcus::Session_Read::ActiveSession" }, Names(host));
        Assert.Equal(new uint[] { 1, 3, 2, 4 }, host.Side.Items.Select(i => i.Identity));
        Assert.True(host.Side.Dirty);
      }
    }

    [Fact]
    public void ADragNeedsMoreThanThreePixelsIsRefusedOnItselfAndMovesRowsBelowToTheEnd()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        var before = Names(host);
        // A 3-pixel move starts no drag, and a real drag released on its own row is refused;
        // neither changes the order or the Dirty flag.
        PointerAt(host, RowPoint(host, 3));
        PressMoveRelease(host, 1, 3);
        PointerAt(host, RowPoint(host, 1));
        PressMoveRelease(host, 1, 5);
        Assert.Equal(before, Names(host));
        Assert.False(host.Side.Dirty);

        // Rows 0 and 2 selected, dragged from row 0 and released below the rows: both go to the end, in their order.
        View(host).ClearSelection();
        View(host).SelectRow(0);
        View(host).SelectRow(2);
        // The new-item row's bounds serve as a reference; three row heights further down lies
        // empty space below all rows.
        var below = RowPoint(host, GridControl.NewItemRowHandle);
        PointerAt(host, new Point(below.X, below.Y + 3 * View(host).RowHeightInPixels));
        PressMoveRelease(host, 0, 5);
        // Rows 0 and 2 (A and C) move to the end in their order: B, D, A, C, with identities 2, 4,
        // 1, 3.
        Assert.Equal(new[] { before[1], before[3], before[0], before[2] }, Names(host));
        Assert.Equal(new uint[] { 2, 4, 1, 3 }, host.Side.Items.Select(i => i.Identity));
      }
    }

    [Fact]
    public void DroppedSignalValuesBecomeRowsAtTheDropPositionOtherKindsAreRefused()
    {
      using (var host = new HostedWindow(TwoRows))
      {
        // Both drops are refused: a message, and a signal value built here rather than taken from
        // the host's symbol access.
        Assert.Equal(DragDropEffects.None, DropSymbols(host, 1, new SymbolSelectionItem("Doors/DoorStatus_Read/DriverDoor", SymbolItemType.Message, 1)));
        Assert.Equal(DragDropEffects.None, DropSymbols(host, 1, new SymbolSelectionItem("Doors/DoorStatus_Read/DriverDoor", SymbolItemType.SignalValue, 2)));
        Assert.Equal(2, Names(host).Length);
        Assert.False(host.Side.Dirty);

        // The two host symbols are inserted at row 1, in the order they were dropped, ahead of
        // Pressure; they get the new identities 3 and 4 after the existing 1 and 2.
        Assert.Equal(DragDropEffects.Copy, DropSymbols(host, 1, Symbol(host, "Doors/DoorStatus_Read/DriverDoor"), Symbol(host, "Engine/EngineData_Read/Temperature")));

        var expected = new[] { "Engine::EngineData_Read::RPM", "Doors::DoorStatus_Read::DriverDoor", "Engine::EngineData_Read::Temperature", "Brakes::BrakeStatus_Read::Pressure" };
        Assert.Equal(expected, Names(host));
        Assert.Equal(expected, host.Side.Items.Select(i => i.Parameter.SymbolName.Replace("/", "::")));
        Assert.Equal(new uint[] { 1, 3, 4, 2 }, host.Side.Items.Select(i => i.Identity));
        // The new row shows the host's value for DriverDoor, the name column gets the focus, and a
        // filter group for the new ECU "Doors" appears.
        Assert.Equal("Closed", HostConfigurationTests.Rows(host)[1].Value);
        Assert.Same(host.Get<GridColumn>("mColName"), View(host).FocusedColumn);
        Assert.Contains("Doors", FilterGroups(host));
        Assert.True(host.Side.Dirty);
      }
    }

    [Fact]
    public void AVanishedSymbolIsMarkedInvalidAfterReloadUntilItIsDescribedAgain()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        var grid = Grid(host);
        // Rewrites the description file without the lines containing "Pressure" and reloads it, so
        // row 1's symbol no longer exists.
        File.WriteAllLines(host.DescriptionFile, HostedWindow.Descriptions.Split('\n').Where(l => !l.Contains("Pressure")));
        host.Application.ReloadDescriptions();

        var tip = host.ToolTipAt(grid, RowPoint(host, 1));
        // {0} is the cell's display text, shortened to the column's width.
        Assert.StartsWith("Request parameter Brakes::BrakeStatus_Read::", tip);
        Assert.Contains(" is invalid.", tip);
        // Row 0 stays valid and has no tooltip, and the Brakes group stays listed although its
        // only parameter is now invalid.
        Assert.Null(host.ToolTipAt(grid, RowPoint(host, 0)));
        Assert.Equal(new[] { "AllEcus", "Brakes", "Doors", "Engine" }, FilterGroups(host));

        // Restoring the full descriptions and reloading clears the invalid mark from row 1.
        File.WriteAllText(host.DescriptionFile, HostedWindow.Descriptions);
        host.Application.ReloadDescriptions();
        Assert.Null(host.ToolTipAt(grid, RowPoint(host, 1)));
      }
    }

    [Fact]
    public void LayoutAndRecentSearchesSurviveSaveAndOpen()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        var defaults = Layout(host);
        ChangeLayoutAndSearch(host);
        var changed = Layout(host);
        Assert.NotEqual(defaults, changed);

        host.SaveAndReopen();
        RaiseIdle();

        Assert.Equal(changed, Layout(host));
        Assert.Equal(new[] { "RPM", "Pressure" }, RecentTexts(host));
        Assert.All(host.Window.RecentSearchItems.Items.OfType<SearchOptionsPopupCheckItem>(), i => Assert.False(i.Checked));
      }
    }

    [Fact]
    public void Version100DataOpensWithTheDefaultLayoutAndNoRecentSearches()
    {
      string defaults, data;
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        defaults = Layout(host);
        ChangeLayoutAndSearch(host);
        // Serializes the changed window in the 1.0.0 format and appends it, Base64-encoded, as a
        // "window;" line to the new host's configuration.
        data = Convert.ToBase64String(NativeSide.SerializeWindow(host.Window, new SerializationVersion(1, 0, 0)));
      }
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters + "window;" + data + "\n"))
      {
        RaiseIdle();
        // The 1.0.0 data restores the default layout and no recent searches, while all four
        // parameter rows still load.
        Assert.Equal(defaults, Layout(host));
        Assert.Empty(RecentTexts(host));
        Assert.Equal(4, Names(host).Length);
      }
    }

    [Fact]
    public void ARestrictedEditionMakesTheGridReadOnly()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        View(host).SelectRow(3);
        // In the full edition the Delete key removes the selected row, leaving 3.
        HostedWindow.Call(Grid(host), "OnKeyUp", new KeyEventArgs(Keys.Delete));
        Assert.Equal(3, Names(host).Length);

        // After the restricted edition is set and the window reopened, no editor opens in the
        // name, cycle time or auto-read column.
        host.Application.IsCANoePex = true;
        host.SaveAndReopen();
        var view = View(host);
        foreach (var column in new[] { "mColName", "mColCycleTime", "mColAutoRead" })
        {
          view.FocusedRowHandle = 0;
          view.FocusedColumn = host.Get<GridColumn>(column);
          view.ShowEditor();
          Assert.Null(view.ActiveEditor);
        }

        view.SelectRow(0);
        // The delete button is disabled, and neither the Delete key nor a drop of a valid signal
        // value changes the 3 rows on either side.
        Assert.False(host.Get<ToolStripButton>("mToolStripDelete").Enabled);
        HostedWindow.Call(Grid(host), "OnKeyUp", new KeyEventArgs(Keys.Delete));
        Assert.Equal(DragDropEffects.None, DropSymbols(host, 1, Symbol(host, "Engine/EngineData_Read/Temperature")));
        Assert.Equal(3, Names(host).Length);
        Assert.Equal(3, host.Side.Items.Count);
      }
    }
  }
}
