/*
 * Drives the configuration dialog through a hosted window and checks what reaches the host side.
 * Each test registers a callback for the next dialog to open and then clicks the toolbar's
 * configuration button. Inside the callback it reads or changes the dialog's spin box and closes
 * the dialog with one of its buttons. Values captured there are asserted only afterwards, against
 * the host side's limit, its Dirty flag and the help topics the application recorded.
 */
using System.Windows.Forms;
using Vector.CANalyzer.DiagnosticParameterWindow.Configuration;
using Xunit;

namespace DiagnosticParameterWindow.Tests
{
  public class ConfigurationDialogTests
  {
    /// <summary>
    /// The action is registered before the click, so it is already waiting when the click opens the
    /// dialog.
    /// </summary>
    private static void OpenDialog(HostedWindow host, System.Action<DiagParamWindowConfigDialog> action)
    {
      HostedWindow.WhenOpen(action);
      host.Get<ToolStripButton>("mToolStripButtonConfiguration").PerformClick();
    }

    private static Button DialogButton(Form dialog, string text)
    {
      return HostedWindow.Find<Button>(dialog, b => b.Text == text);
    }

    [Fact]
    public void ChangedLimitConfirmedWithOkReachesTheHost()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        // Starts at 0 rather than the expected 10, so the assertion fails if the callback never
        // ran.
        decimal shown = 0;
        OpenDialog(host, dialog =>
        {
          var limit = HostedWindow.Find<NumericUpDown>(dialog);
          shown = limit.Value;
          limit.Value = 3;
          DialogButton(dialog, "OK").PerformClick();
        });

        // The spin box opens at the host's limit of 10; the 3 confirmed with OK is stored on the
        // host side, and the configuration is marked dirty.
        Assert.Equal(10, shown);
        Assert.Equal(3u, host.Side.RequestErrorLimit);
        Assert.True(host.Side.Dirty);
      }
    }

    [Fact]
    public void CancelLeavesTheHostsLimitAndHelpAsksForTheDialogsTopic()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        OpenDialog(host, dialog =>
        {
          HostedWindow.Find<NumericUpDown>(dialog).Value = 3;
          DialogButton(dialog, "Help").PerformClick();
          DialogButton(dialog, "Cancel").PerformClick();
        });

        // The 3 typed before Cancel is discarded: the limit stays 10, nothing is marked dirty, and
        // Help recorded exactly one topic, 351.
        Assert.Equal(10u, host.Side.RequestErrorLimit);
        Assert.False(host.Side.Dirty);
        Assert.Equal(new uint[] { 351 }, host.Application.HelpTopics);

        // A configuration still at its default limit of 0 opens with the spin box at its lowest value.
        host.Control.ConfigurationData.RequestErrorLimit = 0;
        // The initial -1 is a value the spin box cannot show, so a callback that never ran cannot
        // pass.
        decimal shown = -1;
        OpenDialog(host, dialog =>
        {
          shown = HostedWindow.Find<NumericUpDown>(dialog).Value;
          DialogButton(dialog, "Cancel").PerformClick();
        });
        // A limit of 0 lies below the spin box's range, so it opens at its minimum of 1.
        Assert.Equal(1, shown);
      }
    }

    [Fact]
    public void DuringAMeasurementTheInputsAreDisabledAndTheLabelsAreNot()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        host.Application.Measurement.Start();
        // Both flags start opposite to the expected outcome, so the assertions fail if the
        // callback never ran.
        bool limitEnabled = true, labelsEnabled = false;
        OpenDialog(host, dialog =>
        {
          limitEnabled = HostedWindow.Find<NumericUpDown>(dialog).Enabled;
          labelsEnabled = HostedWindow.Find<Label>(dialog, l => l.Text.StartsWith("Deactivate")).Enabled
            && HostedWindow.Find<Label>(dialog, l => l.Text.StartsWith("failed")).Enabled;
          DialogButton(dialog, "Cancel").PerformClick();
        });
        host.Application.Measurement.Stop();

        Assert.False(limitEnabled);
        Assert.True(labelsEnabled);
      }
    }
  }
}
