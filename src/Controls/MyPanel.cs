using System;
using System.Windows.Forms;

namespace Vector.CANalyzer.DiagnosticParameterWindow.Controls
{
    /// <summary>
    /// panel that performs onsizechanged asynchronously (DNBUILD-2198). Use this when onsizechanged is used to trigger a relayout.
    /// </summary>
    public class MyPanel : Panel
    {
        protected override void OnSizeChanged(EventArgs e)
        {
            // Reading Handle forces the window handle to exist, because BeginInvoke throws
            // InvalidOperationException when no handle has been created yet.
            var _ = Handle;
            // The base handler, and the SizeChanged event with it, runs later on the UI thread
            // after the current layout pass finishes, so handlers see the final size instead of
            // relaying out mid-resize.
            BeginInvoke(new MethodInvoker(() => { base.OnSizeChanged(e); }));
        }
    }
}
