using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Vector.CANalyzer.DataExchange;
using Xunit;

namespace DiagnosticParameterWindow.Tests
{
  public class DragDropAndLayoutTests
  {
    private static GridView View(HostedWindow host) { return host.Get<GridView>("mGridView"); }
    private static GridControl Grid(HostedWindow host) { return host.Get<GridControl>("mGridControl"); }

    private static string[] Names(HostedWindow host)
    {
      return HostConfigurationTests.Rows(host).Select(r => r.GetParameterDisplayText()).ToArray();
    }

    /// <summary>The middle of a row's name cell (grid coordinates).</summary>
    private static Point RowPoint(HostedWindow host, int rowHandle)
    {
      var bounds = (Rectangle)HostedWindow.Call(View(host), "CellBounds", rowHandle, host.Get<GridColumn>("mColName"));
      return new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
    }

    /// <summary>Puts the mouse pointer over a point of the grid (where a drag ends when the button is released).</summary>
    private static void PointerAt(HostedWindow host, Point point)
    {
      Cursor.Position = Grid(host).PointToScreen(point);
      HostedWindow.PumpUntil(() => Control.MousePosition == Grid(host).PointToScreen(point), 1000);
    }

    /// <summary>Left button pressed on a row and moved by <paramref name="distance"/> pixels (the button is released
    /// where the pointer rests, so a drag started here drops there).</summary>
    private static void PressAndMove(HostedWindow host, int rowHandle, int distance)
    {
      var grid = Grid(host);
      var start = RowPoint(host, rowHandle);
      HostedWindow.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, start.X, start.Y, 0));
      HostedWindow.Call(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, start.X + distance, start.Y, 0));
      HostedWindow.Pump();
    }

    [Fact]
    public void DroppingBOnDMovesItInFrontOfDAndTellsTheHost()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        PointerAt(host, RowPoint(host, 3));
        PressAndMove(host, 1, 5);

        Assert.Equal(new[] { "Engine::EngineData_Read::RPM", "Doors::DoorStatus_Read::DriverDoor", "Brakes::BrakeStatus_Read::Pressure", "AllEcus::Session_Read::ActiveSession" }, Names(host));
        Assert.Equal(new uint[] { 1, 3, 2, 4 }, host.Side.Items.Select(i => i.Identity));
        Assert.True(host.Side.Dirty);
      }
    }
  }
}
