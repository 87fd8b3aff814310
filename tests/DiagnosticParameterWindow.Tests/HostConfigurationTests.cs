/*
 * Checks how the window takes over a host configuration. Rows are built from the configuration
 * lines and their values filled from HostedWindow's descriptions. The tests also check that a save
 * and reopen gives the same rows, and that cleanup happens when the window closes. Rows reads the
 * control's parameter list, in grid order, as typed items, and the other test classes use it too.
 */
using System.Collections.Generic;
using System.Linq;
using Vector.CANalyzer.DiagnosticParameterWindow;
using Xunit;

namespace DiagnosticParameterWindow.Tests
{
  public class HostConfigurationTests
  {
    /// <summary>
    /// A "limit" line comes first, then one line per parameter as ECU/service/parameter;cycle
    /// time;auto read; the slashes show as "::" in the display text.
    /// </summary>
    internal const string FourParameters =
      "limit;10\n" +
      "Engine/EngineData_Read/RPM;500;True\n" +
      "Brakes/BrakeStatus_Read/Pressure;1000;False\n" +
      "Doors/DoorStatus_Read/DriverDoor;200;True\n" +
      "AllEcus/Session_Read/ActiveSession;500;True\n";

    internal static List<DiagnosticParameterWindowItem> Rows(HostedWindow host)
    {
      return host.Control.ParameterList.Cast<DiagnosticParameterWindowItem>().ToList();
    }

    [Fact]
    public void ConfiguredParametersAppearAsRowsWithTheDescribedValues()
    {
      using (var host = new HostedWindow(FourParameters))
      {
        var rows = Rows(host);
        Assert.Equal(new[] { "Engine::EngineData_Read::RPM", "Brakes::BrakeStatus_Read::Pressure", "Doors::DoorStatus_Read::DriverDoor", "AllEcus::Session_Read::ActiveSession" },
          rows.Select(r => r.GetParameterDisplayText()));
        // Values come from the descriptions: RPM 800, Pressure 12, and DriverDoor 0 shown as
        // Closed through its value table. Raw values are the hex bytes, 800 giving 03 20. Only
        // three rows are checked because the fourth is a functional request.
        Assert.Equal(new[] { "800", "12", "Closed" }, rows.Take(3).Select(r => r.Value));
        Assert.Equal(new[] { "03 20", "0C", "00" }, rows.Take(3).Select(r => r.RawValue));
        Assert.Equal(new[] { "rpm", "bar", "" }, rows.Take(3).Select(r => r.Unit));
        Assert.Equal(new[] { "500", "1000", "200", "500" }, rows.Select(r => r.CycleTime));
        Assert.Equal(new[] { true, false, true, true }, rows.Select(r => r.AutoRead));
        // Each native item keeps the callbacks object that the window returned for it.
        Assert.Equal(rows.Cast<IDiagnosticParameterWindowItemCallbacksNet>(), host.Side.Items.Select(i => i.Callbacks));

        // The fourth row names the functional AllEcus service, so both value columns get a message
        // instead of a value.
        var functional = rows[3];
        Assert.True(functional.FunctionalGroupRequest);
        Assert.StartsWith("Functional group request is initiated in target window, but not supported", functional.Value);
        Assert.Equal(functional.Value, functional.RawValue);
      }
    }

    [Fact]
    public void SavedConfigurationOpensWithTheSameRowsInTheSameOrder()
    {
      using (var host = new HostedWindow(FourParameters))
      {
        host.SaveAndReopen();

        var rows = Rows(host);
        Assert.Equal(new[] { "Engine::EngineData_Read::RPM", "Brakes::BrakeStatus_Read::Pressure", "Doors::DoorStatus_Read::DriverDoor", "AllEcus::Session_Read::ActiveSession" },
          rows.Select(r => r.GetParameterDisplayText()));
        Assert.Equal(new[] { "500", "1000", "200", "500" }, rows.Select(r => r.CycleTime));
        Assert.Equal(new[] { true, false, true, true }, rows.Select(r => r.AutoRead));
        // Identities follow the configuration order, starting at 1.
        Assert.Equal(new uint[] { 1, 2, 3, 4 }, rows.Select(r => r.Identity));
      }
    }

    [Fact]
    public void ClosingTheWindowDisposesItsNativeItemsAndRemovesItsHandlers()
    {
      using (var host = new HostedWindow(FourParameters))
      {
        // The item list is copied before closing, so the same item objects can be checked
        // afterwards.
        var items = host.Side.Items.ToList();
        host.CloseWindow();

        Assert.All(items, i => Assert.True(i.IsDisposed));
        Assert.True(host.Side.IsDisposed);
        // Zero listeners on both host events means the window unsubscribed from them.
        Assert.Equal(0, host.Application.Configuration.CommitPendingActionsListeners);
        Assert.Equal(0, host.Application.Measurement.OverloadChangedListeners);
      }
    }
  }
}
