using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Vector.CANalyzer.DiagnosticParameterWindow.Filter
{
  /// <summary>
  /// Extends the ExpandablePanel class so that the title margins are scaled with the control.
  /// </summary>
  internal class ScalableExpandablePanel : ExpandablePanel
  {
    /// <summary>
    /// Scales the control.
    /// </summary>
    protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
    {
      base.ScaleControl(factor, specified);

      // The base class does not scale the title margins, so they are scaled here; rounding up
      // keeps a small margin from falling to zero, e.g. 3 at factor 1.25 becomes 4.
      this.TitleStyle.MarginLeft = (int)Math.Ceiling(this.TitleStyle.MarginLeft * factor.Width);
      this.TitleStyle.MarginRight = (int)Math.Ceiling(this.TitleStyle.MarginRight * factor.Width);
    }
  }
}
