/*
 * Runs the window against the stub host's measurement. A test configures a few rows and calls
 * Start and Stop on the host's measurement. PumpUntil then runs the message loop until answers,
 * counters or the overload show in the rows, the control's text or the native items.
 * ValueImageToolTip finds the context image in a value cell and reads the tool tip shown over it.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace DiagnosticParameterWindow.Tests
{
  public class MeasurementTests
  {
    [Fact]
    public void DuringAMeasurementAnAutoReadRowFollowsTheEcusAnswers()
    {
      using (var host = new HostedWindow("Engine/EngineData_Read/RPM;50;True\nEngine/EngineData_Read/Temperature;50;False\n"))
      {
        var rows = HostConfigurationTests.Rows(host);
        host.Application.Measurement.Start();
        // Counting up from 800 in steps of 10, reaching 830 takes at least three answers;
        // PumpUntil gives up after its default 5000 ms and then returns false.
        Assert.True(HostedWindow.PumpUntil(() => int.Parse(rows[0].Value) >= 830));
        host.Application.Measurement.Stop();

        // Answers go on in steps of 10 from the described 800; the row without auto read is not asked.
        Assert.Equal(0, int.Parse(rows[0].Value) % 10);
        // 85 is the described Temperature value, left as loaded because this row is never
        // requested.
        Assert.Equal("85", rows[1].Value);
        Assert.Equal(0, host.Side.Items[1].Requests);
      }
    }

    [Fact]
    public void AnOverloadMakesTheWindowReadOnlyUntilTheLoadFallsBack()
    {
      // Both rows at a cycle time of 2 are expected to push the measurement into overload.
      using (var host = new HostedWindow("Engine/EngineData_Read/RPM;2;True\nEngine/EngineData_Read/Temperature;2;True\n"))
      {
        var name = host.Get<GridColumn>("mColName");
        host.Application.Measurement.Start();
        Assert.True(HostedWindow.PumpUntil(() => host.Window.Control.Text.EndsWith(" - Deactivated")));
        Assert.Equal("Diagnostic Parameter Window - Deactivated", host.Window.Control.Text);
        // While deactivated, the name column can't be edited and the host's last overload report
        // is true; Stop reverses all three checks.
        Assert.False(name.OptionsColumn.AllowEdit);
        Assert.Equal(true, host.Side.OverloadReports.Last());

        host.Application.Measurement.Stop();
        HostedWindow.Pump();
        Assert.Equal("Diagnostic Parameter Window", host.Window.Control.Text);
        Assert.True(name.OptionsColumn.AllowEdit);
        Assert.Equal(false, host.Side.OverloadReports.Last());
      }
    }

    [Fact]
    public void ResetMeasurementDataClearsTheCountersOfTheRows()
    {
      using (var host = new HostedWindow("Brakes/BrakeStatus_Read/Pressure;20;True\n"))
      {
        var row = HostConfigurationTests.Rows(host)[0];
        host.Application.Measurement.Start();
        // Pressure is described with a negative response, so each answer counts; two show that
        // counting runs.
        Assert.True(HostedWindow.PumpUntil(() => row.NegativeResponseCounter >= 2));
        host.Application.Measurement.Stop();

        host.Get<ToolStripButton>("mToolStripButtonResetMeasurementData").PerformClick();
        HostedWindow.Pump();
        Assert.Equal(0, row.NegativeResponseCounter);
        // The reset clears the deactivation flag along with the counter.
        Assert.False(row.AutoReadDeactivated);
      }
    }

    [Fact]
    public void ADisplayFormatChangeRedrawsTheValues()
    {
      using (var host = new HostedWindow("Engine/EngineData_Read/RPM;500;True\nDoors/DoorStatus_Read/DriverDoor;500;True\n"))
      {
        var rows = HostConfigurationTests.Rows(host);
        // 800 in hex is 0x320.
        host.Window.DisplayFormatDecimal = false;
        Assert.Equal("0x320", rows[0].Value);

        // With symbols off as well, DriverDoor's 0 shows as 0x0 instead of Closed, still in hex
        // because decimal stays off.
        host.Window.DisplayFormatSymbols = false;
        Assert.Equal("0x0", rows[1].Value);
      }
    }

    /// <summary>The mouse resting on the context image of a row's value cell: the tool tip shown.</summary>
    private static ToolTipControlInfo ValueImageToolTip(HostedWindow host, int rowHandle)
    {
      var view = host.Get<GridView>("mGridView");
      var cell = view.GetViewInfo().GetGridCellInfo(view.CalcHitInfo(GridTests.CellCenter(host, rowHandle, "mColValue")));
      var image = ((TextEditViewInfo)cell.ViewInfo).ContextImageBounds;
      Assert.False(image.IsEmpty);
      // Image bounds are relative to the cell, so the cell origin is added; a cell at (200, 40)
      // with an image at (4, 2, 16, 16) gives (212, 50).
      var point = new Point(cell.Bounds.X + image.X + image.Width / 2, cell.Bounds.Y + image.Y + image.Height / 2);
      return host.ToolTipInfoAt(host.Get<GridControl>("mGridControl"), point);
    }

    [Fact]
    public void FailedRequestsShowTheWarningAndAtTheErrorLimitTheDeactivation()
    {
      // Pressure answers negatively at cycle time 20 until the limit of 4 deactivates its auto
      // read; the DTC row is described with a timeout, which counts as a receive error.
      using (var host = new HostedWindow("limit;4\nBrakes/BrakeStatus_Read/Pressure;20;True\nDoors/FaultMemory_Read/DTC;2000;True\n"))
      {
        var rows = HostConfigurationTests.Rows(host);
        var native = host.Side.Items[0];
        host.Application.Measurement.Start();
        Assert.True(HostedWindow.PumpUntil(() => rows[0].AutoReadDeactivated && rows[1].ReceiveErrorCounter == 1));
        host.Application.Measurement.Stop();
        HostedWindow.Pump();

        var warning = ValueImageToolTip(host, 1);
        Assert.Equal(ToolTipIconType.Warning, warning.IconType);
        Assert.Equal("Receive Errors: 1", warning.Text.Trim());

        var error = ValueImageToolTip(host, 0);
        Assert.Equal(ToolTipIconType.Error, error.IconType);
        Assert.Contains("Autoread deactivated", error.Text);
        // The deactivation text carries the configured limit of 4.
        Assert.Contains("4", error.Text);
        // The window clears its auto read box without telling the host again.
        Assert.False(rows[0].AutoRead);
        Assert.Equal(0, native.DataChanges);
      }
    }

    [Fact]
    public void TheSingleRequestButtonAsksOnceAndOnlyDuringAMeasurement()
    {
      using (var host = new HostedWindow("Engine/EngineData_Read/RPM;500;False\n"))
      {
        var grid = host.Get<GridControl>("mGridControl");
        var row = HostConfigurationTests.Rows(host)[0];
        // Before Start, a click on the button sends no request.
        HostedWindow.ClickAt(grid, GridTests.CellCenter(host, 0, "mColSingleRequest"));
        Assert.Equal(0, host.Side.Items[0].Requests);

        host.Application.Measurement.Start();
        HostedWindow.Pump();
        HostedWindow.ClickAt(grid, GridTests.CellCenter(host, 0, "mColSingleRequest"));
        Assert.Equal(1, host.Side.Items[0].Requests);
        // One answer moves RPM from 800 to 810, the first step of 10.
        Assert.Equal("810", row.Value);
        host.Application.Measurement.Stop();
      }
    }

    [Fact]
    public void F1InTheWindowAsksTheHostForTheWindowsHelpTopic()
    {
      using (var host = new HostedWindow())
      {
        // F1 is simulated by raising HelpRequested directly; the host records each topic it is
        // asked for.
        HostedWindow.Call(host.Control, "OnHelpRequested", new HelpEventArgs(Point.Empty));
        Assert.Equal(new uint[] { 350 }, host.Application.HelpTopics);
      }
    }
  }
}
