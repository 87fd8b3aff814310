/*
 * Checks that a new window is visible, sits in the host form and shows its title.
 */
using System.Linq;
using Xunit;

namespace DiagnosticParameterWindow.Tests
{
  public class WindowTests
  {
    [Fact]
    public void NewWindowOpensInTheHostFormWithItsTitle()
    {
      using (var host = new HostedWindow())
      {
        Assert.True(host.Window.Control.Visible);
        Assert.Same(host.Form, host.Window.Control.FindForm());
        Assert.Equal("Diagnostic Parameter Window", host.Window.Control.Text);
      }
    }
  }
}
