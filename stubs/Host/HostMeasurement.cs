// Stands in for the host's measurement (IMeasurement): start/stop, cyclic requests of the auto-read items,
// request load and the overload event.
using System;
using System.Diagnostics;
using System.Linq;
using Vector.CANalyzer;

namespace StubHost
{
  public partial class HostMeasurement : IMeasurement
  {
    /// <summary>Requests per second the host's queue takes before it counts as overloaded.</summary>
    public const double LoadLimit = 200;

    readonly HostApplication mApplication;
    readonly System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer { Interval = 10 };
    readonly Stopwatch mClock = new Stopwatch();

    public HostMeasurement( HostApplication application )
    {
      mApplication = application;
      mTimer.Tick += ( s, e ) => SendDueRequests();
    }

    public bool IsRunning { get; private set; }

    /// <summary>True while the request load is above LoadLimit during a measurement.</summary>
    public bool Overloaded { get; private set; }

    public event EventHandler<IMeasurement.OverloadEventArgs> OverloadChanged;

    /// <summary>Number of OverloadChanged handlers (windows listening).</summary>
    public int OverloadChangedListeners { get { return OverloadChanged == null ? 0 : OverloadChanged.GetInvocationList().Length; } }

    /// <summary>Requests per second: the sum of 1000 / cycle time over the cyclic (auto-read) items.</summary>
    public double RequestLoad
    {
      get { return mApplication.Windows.SelectMany( w => w.Items ).Sum( i => i.IsCyclic ? 1000.0 / i.CycleTimeMs : 0 ); }
    }

    /// <summary>Milliseconds since the start.</summary>
    public double Time { get { return mClock.Elapsed.TotalMilliseconds; } }

    public void Start()
    {
      if ( IsRunning )
        return;
      IsRunning = true;
      foreach ( var side in mApplication.Windows.ToList() )
      {
        foreach ( var item in side.Items )
          item.NextRequestTime = 0;
        side.Window?.InitMeasurement();
        side.Window?.StartMeasurement();
      }
      mClock.Restart();
      UpdateLoad();
      mTimer.Start();
    }

    public void Stop()
    {
      if ( !IsRunning )
        return;
      mTimer.Stop();
      mClock.Stop();
      IsRunning = false;
      UpdateLoad();
      foreach ( var side in mApplication.Windows.ToList() )
      {
        side.TesterPresent.Clear();
        side.Window?.StopMeasurement();
        side.Window?.EndMeasurement();
      }
    }

    /// <summary>Raises OverloadChanged when the load crosses LoadLimit (or the measurement stopped while overloaded).</summary>
    public void UpdateLoad()
    {
      bool overloaded = IsRunning && RequestLoad > LoadLimit;
      if ( overloaded == Overloaded )
        return;
      Overloaded = overloaded;
      OverloadChanged?.Invoke( this, new IMeasurement.OverloadEventArgs( !overloaded ) );
    }

    /// <summary>Checks the load (UpdateLoad), then each cyclic item whose time has come sends one request and waits a
    /// cycle time for the next.</summary>
    public void SendDueRequests()
    {
      if ( !IsRunning )
        return;
      UpdateLoad();
      double now = Time;
      foreach ( var item in mApplication.Windows.SelectMany( w => w.Items ).ToList() )
      {
        if ( !item.IsCyclic || now < item.NextRequestTime )
          continue;
        item.NextRequestTime += item.CycleTimeMs;
        if ( item.NextRequestTime <= now )
          item.NextRequestTime = now + item.CycleTimeMs;
        item.Request();
      }
    }
  }
}
