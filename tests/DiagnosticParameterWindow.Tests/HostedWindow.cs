using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using StubHost;
using Vector.CANalyzer.DiagnosticParameterWindow;
using ParameterWindow = Vector.CANalyzer.DiagnosticParameterWindow.DiagnosticParameterWindow;

namespace DiagnosticParameterWindow.Tests
{
  /// <summary>
  /// Does the host's part for a test as the example does it: descriptions from a file, the window (new or from a host
  /// configuration), its control shown in a form.
  /// </summary>
  internal sealed class HostedWindow : IDisposable
  {
    public const string Descriptions =
      "param;Engine;EngineData_Read;RPM;rpm;800;10;ok;\n" +
      "param;Engine;EngineData_Read;Temperature;degC;85;0;ok;\n" +
      "param;Engine;Identification_Read;SoftwareVersion;;258;0;ok;\n" +
      "param;Brakes;BrakeStatus_Read;Pressure;bar;12;1;negative;\n" +
      "param;Doors;DoorStatus_Read;DriverDoor;;0;1;ok;0=Closed,1=Open\n" +
      "dtc;Doors;FaultMemory_Read;DTC;;4660;0;timeout;\n" +
      "functional;AllEcus;Session_Read;ActiveSession;;1;0;ok;\n";

    private readonly string mFolder = Path.Combine(Path.GetTempPath(), "dpw-tests-" + Guid.NewGuid().ToString("N"));

    /// <param name="configurationLines">host configuration lines (symbol;cycle time;auto read, ...), or null for a new window</param>
    public HostedWindow(string configurationLines = null, string descriptions = Descriptions)
    {
      Directory.CreateDirectory(mFolder);
      DescriptionFile = Path.Combine(mFolder, "test.desc");
      File.WriteAllText(DescriptionFile, descriptions);
      Application = new HostApplication(DescriptionFile);
      if (configurationLines == null)
      {
        Side = NativeSide.CreateWindow(Application);
      }
      else
      {
        File.WriteAllText(ConfigurationFile, configurationLines);
        Side = NativeSide.Open(Application, ConfigurationFile);
      }
      Show();
    }

    public string DescriptionFile { get; }
    public string ConfigurationFile { get { return Path.Combine(mFolder, "test.cfg"); } }
    public HostApplication Application { get; }
    public NativeSide Side { get; private set; }
    public Form Form { get; private set; }
    public ParameterWindow Window { get { return Side.Window; } }
    public DiagnosticParameterWindowControl Control { get { return (DiagnosticParameterWindowControl)Window.Control; } }

    private void Show()
    {
      Form = new Form { Width = 900, Height = 500 };
      Window.Control.Dock = DockStyle.Fill;
      Form.Controls.Add(Window.Control);
      Form.Show();
      Pump();
    }

    /// <summary>Saves the host configuration, closes the form and opens the configuration again, as a user would.</summary>
    public void SaveAndReopen()
    {
      Side.Save(ConfigurationFile);
      CloseWindow();
      Side = NativeSide.Open(Application, ConfigurationFile);
      Show();
    }

    public void CloseWindow()
    {
      // As the host does when its form closes: the window disposes its control, items and callbacks.
      Form.Controls.Clear();
      Form.Dispose();
      Window.Dispose();
      Pump();
    }

    public static void Pump()
    {
      for (int i = 0; i < 5; i++)
        System.Windows.Forms.Application.DoEvents();
    }

    /// <summary>Lets the message loop run until the condition holds (or the time is up); returns the condition.</summary>
    public static bool PumpUntil(Func<bool> condition, int milliseconds = 5000)
    {
      var watch = System.Diagnostics.Stopwatch.StartNew();
      while (!condition() && watch.ElapsedMilliseconds < milliseconds)
      {
        System.Windows.Forms.Application.DoEvents();
        System.Threading.Thread.Sleep(10);
      }
      return condition();
    }

    /// <summary>A private field of the window's control (its grid, columns, buttons).</summary>
    public T Get<T>(string field)
    {
      return Field<T>(Control, field);
    }

    /// <summary>A private field of an object of the window.</summary>
    public static T Field<T>(object owner, string field)
    {
      for (var type = owner.GetType(); type != null; type = type.BaseType)
      {
        var info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        if (info != null)
          return (T)info.GetValue(owner);
      }
      throw new MissingFieldException(owner.GetType().Name, field);
    }

    /// <summary>The first control of type T below root (depth first) that matches.</summary>
    public static T Find<T>(Control root, Func<T, bool> match = null) where T : Control
    {
      foreach (Control child in root.Controls)
      {
        if (child is T found && (match == null || match(found)))
          return found;
        var inner = Find(child, match);
        if (inner != null)
          return inner;
      }
      return null;
    }

    /// <summary>Calls a non-public instance method (an event raiser of a control, a layout helper of the grid).</summary>
    public static object Call(object target, string method, params object[] args)
    {
      for (var type = target.GetType(); type != null; type = type.BaseType)
      {
        var info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
        if (info != null)
          return info.Invoke(target, args);
      }
      throw new MissingMethodException(target.GetType().Name, method);
    }

    /// <summary>A non-public property value.</summary>
    public static T Property<T>(object target, string property)
    {
      return (T)target.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>The mouse resting at a point of a control: the tool tip that then shows (or null).</summary>
    public DevExpress.Utils.ToolTipControlInfo ToolTipInfoAt(Control control, System.Drawing.Point point)
    {
      var controller = Get<DevExpress.Utils.ToolTipController>("mToolTipController");
      Call(control, "OnMouseLeave", EventArgs.Empty);
      Call(control, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
      PumpUntil(() => Property<DevExpress.Utils.ToolTipControlInfo>(controller, "ShownInfo") != null, 1500);
      return Property<DevExpress.Utils.ToolTipControlInfo>(controller, "ShownInfo");
    }

    public string ToolTipAt(Control control, System.Drawing.Point point)
    {
      return ToolTipInfoAt(control, point)?.Text;
    }

    /// <summary>A left click (press and release) at a point of a control.</summary>
    public static void ClickAt(Control control, System.Drawing.Point point)
    {
      Call(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
      Call(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
      Pump();
    }

    /// <summary>A mouse click's effect on a control (a check box toggles, a button clicks).</summary>
    public static void Click(Control control)
    {
      typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
      Pump();
    }

    /// <summary>Runs the action on the modal dialog of type T once it is open, while the caller's ShowDialog waits.</summary>
    public static void WhenOpen<T>(Action<T> action) where T : Form
    {
      var timer = new Timer { Interval = 50 };
      timer.Tick += (s, e) =>
      {
        var dialog = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        if (dialog == null)
          return;
        timer.Stop();
        timer.Dispose();
        action(dialog);
      };
      timer.Start();
    }

    public void Dispose()
    {
      if (!Form.IsDisposed)
        CloseWindow();
      Directory.Delete(mFolder, true);
    }
  }
}
