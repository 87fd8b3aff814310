/*
 * Tests for the ECU filter pane, whose groups are keyed by the first part of each parameter path
 * (the ECU) and hold one check box per second part (the service). Helpers read the pane's private
 * dictionaries and check boxes through HostedWindow.Field and click them like a user would. Row
 * visibility is read back from the grid view: a row counts as shown when its handle has a visible
 * index of zero or more. Clicks and measurement changes are followed by Pump where the pane
 * updates through queued messages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Vector.CANalyzer.DiagnosticParameterWindow.Filter;
using Xunit;

namespace DiagnosticParameterWindow.Tests
{
  public class FilterPaneTests
  {
    /// <summary>
    /// Two ECUs: Engine with three rows in two services and Brakes with one, so hiding a service, a
    /// group, or nothing gives distinguishable patterns.
    /// </summary>
    private const string TwoEcus =
      "Engine/EngineData_Read/RPM;500;True\n" +
      "Engine/EngineData_Read/Temperature;500;True\n" +
      "Engine/Identification_Read/SoftwareVersion;500;True\n" +
      "Brakes/BrakeStatus_Read/Pressure;500;True\n";

    private static PredefFilterGroup Group(HostedWindow host, string ecu)
    {
      var view = host.Get<PredefinedFilterView>("mFilterView");
      return HostedWindow.Field<IDictionary<string, PredefFilterGroup>>(view, "mPredefFilterGroups")[ecu];
    }

    private static CheckBox ServiceBox(PredefFilterGroup group, string service)
    {
      var control = HostedWindow.Field<IDictionary<string, PredefFilterControl>>(group, "mFilters")[service];
      return HostedWindow.Field<CheckBox>(control, "mFilterVisibleCheckBox");
    }

    private static bool[] VisibleRows(HostedWindow host)
    {
      var view = host.Get<GridView>("mGridView");
      // Handles run from 0 to ParameterList.Count - 1, taken as the parameter list's order;
      // GetVisibleIndex returns a negative index for a filtered-out row.
      return Enumerable.Range(0, host.Control.ParameterList.Count).Select(handle => view.GetVisibleIndex(handle) >= 0).ToArray();
    }

    [Fact]
    public void UncheckingAServiceHidesExactlyItsRowsAndTheGroupShowsTheMixedState()
    {
      using (var host = new HostedWindow(TwoEcus))
      {
        var engine = Group(host, "Engine");
        HostedWindow.Click(ServiceBox(engine, "EngineData_Read"));

        // Only the two EngineData_Read rows hide; with Identification_Read still checked the
        // Engine group shows Indeterminate, and a second click restores all rows and Checked.
        Assert.Equal(new[] { false, false, true, true }, VisibleRows(host));
        Assert.Equal(CheckState.Indeterminate, engine.CheckState);

        HostedWindow.Click(ServiceBox(engine, "EngineData_Read"));
        Assert.Equal(new[] { true, true, true, true }, VisibleRows(host));
        Assert.Equal(CheckState.Checked, engine.CheckState);
      }
    }

    [Fact]
    public void TheGroupBoxHidesAllRowsOfItsEcu()
    {
      using (var host = new HostedWindow(TwoEcus))
      {
        var engine = Group(host, "Engine");
        HostedWindow.Click(HostedWindow.Field<CheckBox>(engine, "mChkbActive"));

        // Unchecking the group hides all three Engine rows and shows each service unchecked and in
        // italics; Brakes stays visible, and checking the group again restores the services.
        Assert.Equal(new[] { false, false, false, true }, VisibleRows(host));
        Assert.False(ServiceBox(engine, "Identification_Read").Checked);
        Assert.True(ServiceBox(engine, "Identification_Read").Font.Italic);

        HostedWindow.Click(HostedWindow.Field<CheckBox>(engine, "mChkbActive"));
        Assert.True(ServiceBox(engine, "Identification_Read").Checked);
        Assert.False(ServiceBox(engine, "Identification_Read").Font.Italic);
      }
    }

    [Fact]
    public void TesterPresentIsOnlyEnabledDuringAMeasurementAndFollowsTheHost()
    {
      using (var host = new HostedWindow(TwoEcus))
      {
        var button = HostedWindow.Field<CheckButton>(Group(host, "Engine"), "mcbTesterPresent");
        // Disabled while no measurement runs; it becomes enabled after the measurement starts and
        // the queued messages are pumped.
        Assert.False(button.Enabled);

        host.Application.Measurement.Start();
        HostedWindow.Pump();
        Assert.True(button.Enabled);
        HostedWindow.Click(button);
        // A click reports tester present for Engine to the host side; stopping the measurement
        // disables the button and unchecks it.
        Assert.True(host.Side.TesterPresent["Engine"]);
        Assert.True(button.Checked);

        host.Application.Measurement.Stop();
        HostedWindow.Pump();
        Assert.False(button.Enabled);
        Assert.False(button.Checked);
      }
    }

    [Fact]
    public void TheFilterButtonShowsAndHidesThePane()
    {
      using (var host = new HostedWindow(TwoEcus))
      {
        var button = host.Get<ToolStripButton>("mToolStripButtonECUFilter");
        var pane = host.Get<Control>("myPanelECUFilter");
        // The pane starts hidden; each click of the button toggles both the pane's visibility and
        // the button's check state.
        Assert.False(pane.Visible);

        button.PerformClick();
        HostedWindow.Pump();
        Assert.True(pane.Visible);
        Assert.True(button.Checked);

        button.PerformClick();
        HostedWindow.Pump();
        Assert.False(pane.Visible);
        Assert.False(button.Checked);
      }
    }
  }
}
