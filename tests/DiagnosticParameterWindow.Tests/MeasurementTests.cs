using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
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
        Assert.True(HostedWindow.PumpUntil(() => int.Parse(rows[0].Value) >= 830));
        host.Application.Measurement.Stop();

        // Answers go on in steps of 10 from the described 800; the row without auto read is not asked.
        Assert.Equal(0, int.Parse(rows[0].Value) % 10);
        Assert.Equal("85", rows[1].Value);
        Assert.Equal(0, host.Side.Items[1].Requests);
      }
    }

    [Fact]
    public void AnOverloadMakesTheWindowReadOnlyUntilTheLoadFallsBack()
    {
      using (var host = new HostedWindow("Engine/EngineData_Read/RPM;2;True\nEngine/EngineData_Read/Temperature;2;True\n"))
      {
        var name = host.Get<GridColumn>("mColName");
        host.Application.Measurement.Start();
        Assert.True(HostedWindow.PumpUntil(() => host.Window.Control.Text.EndsWith(" - Deactivated")));
        Assert.Equal("Diagnostic Parameter Window - Deactivated", host.Window.Control.Text);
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
        Assert.True(HostedWindow.PumpUntil(() => row.NegativeResponseCounter >= 2));
        host.Application.Measurement.Stop();

        host.Get<ToolStripButton>("mToolStripButtonResetMeasurementData").PerformClick();
        HostedWindow.Pump();
        Assert.Equal(0, row.NegativeResponseCounter);
        Assert.False(row.AutoReadDeactivated);
      }
    }

    [Fact]
    public void ADisplayFormatChangeRedrawsTheValues()
    {
      using (var host = new HostedWindow("Engine/EngineData_Read/RPM;500;True\nDoors/DoorStatus_Read/DriverDoor;500;True\n"))
      {
        var rows = HostConfigurationTests.Rows(host);
        host.Window.DisplayFormatDecimal = false;
        Assert.Equal("0x320", rows[0].Value);

        host.Window.DisplayFormatSymbols = false;
        Assert.Equal("0x0", rows[1].Value);
      }
    }
  }
}
