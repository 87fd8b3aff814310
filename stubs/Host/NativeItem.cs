// Stands in for the host's native parameter item (IDiagnosticParameterWindowItemNet): parameter, auto read, cycle time,
// counters and the simulated ECU's answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using Vector.CANalyzer;
using Vector.CANalyzer.DiagnosticParameterWindow;

namespace StubHost
{
  public partial class NativeItem : IDiagnosticParameterWindowItemNet
  {
    readonly NativeSide mSide;

    public NativeItem( NativeSide side, uint identity, IDiagnosticParameterWindowItemCallbacksNet callbacks )
    {
      mSide = side;
      Identity = identity;
      Callbacks = callbacks;
      AutoRead = true;
      CycleTime = "500";
    }

    public uint Identity { get; private set; }
    /// <summary>The window's item, told of new values and status changes.</summary>
    public IDiagnosticParameterWindowItemCallbacksNet Callbacks { get; set; }
    public ConfiguredParameter Parameter { get; set; }
    public bool AutoRead { get; set; }
    public string CycleTime { get; set; }
    public bool AutoReadDeactivated { get; set; }
    public int DiscardedCounter { get; set; }
    public int TransmitErrorCounter { get; set; }
    public int ReceiveErrorCounter { get; set; }
    public int NegativeResponseCounter { get; set; }
    /// <summary>Failed requests in a row (negative response, receive or transmit error).</summary>
    public int FailedInRow { get; set; }
    /// <summary>Positive answers so far; the value is the raw value plus this many steps.</summary>
    public long Answers { get; set; }
    public int Requests { get; private set; }
    public int DataChanges { get; private set; }
    public bool IsDisposed { get; private set; }
    /// <summary>Measurement time (ms) of the next cyclic request.</summary>
    public double NextRequestTime { get; set; }

    public int CycleTimeMs
    {
      get { int ms; return int.TryParse( CycleTime, NumberStyles.Integer, CultureInfo.InvariantCulture, out ms ) && ms > 0 ? ms : 0; }
    }

    /// <summary>Whether the measurement requests this item every cycle time.</summary>
    public bool IsCyclic
    {
      get { return !IsDisposed && AutoRead && !AutoReadDeactivated && CycleTimeMs > 0 && Parameter != null && !IsFunctionalGroupRequest(); }
    }

    public uint GetIdentity() { return Identity; }
    public IConfiguredValueObject GetParameter() { return Parameter; }
    public bool GetAutoRead() { return AutoRead; }
    public string GetCycleTime() { return CycleTime; }
    public bool GetAutoReadDeactivated() { return AutoReadDeactivated; }
    public int GetDiscardedCounter() { return DiscardedCounter; }
    public int GetTransmitErrorCounter() { return TransmitErrorCounter; }
    public int GetReceiveErrorCounter() { return ReceiveErrorCounter; }
    public int GetNegativeResponseCounter() { return NegativeResponseCounter; }

    public void SetParameter( IConfiguredValueObject parameter )
    {
      var p = parameter as ConfiguredParameter;
      bool changed = p == null || Parameter == null || p.SymbolName != Parameter.SymbolName;
      if ( changed )
        Answers = 0;
      Parameter = p;
      // a new parameter has a new value: the window reads it back through its callbacks
      if ( changed )
        Callbacks?.UpdateValue();
    }

    public void SetAutoRead( bool autoRead )
    {
      AutoRead = autoRead;
      if ( autoRead && AutoReadDeactivated )
      {
        AutoReadDeactivated = false;
        FailedInRow = 0;
        Callbacks?.RequestStatusChanged();
      }
    }

    public void SetCycleTime( string cycleTime ) { CycleTime = cycleTime; }

    public bool IsFunctionalGroupRequest()
    {
      var d = Parameter?.Described;
      return d != null && d.Kind == ParameterKind.Functional;
    }

    /// <summary>The window changed auto read, cycle time or parameter (the measurement's next tick sees the new load).</summary>
    public void OnDataChanged() { DataChanges++; }

    /// <summary>The current value: decimal or 0x-hexadecimal per the window's display format, or the text table entry.</summary>
    public string GetValue()
    {
      var d = Parameter?.Described;
      if ( d == null )
        return "--";
      long value = CurrentValue( d );
      var window = mSide.Window;
      string text;
      if ( window != null && window.DisplayFormatSymbols && d.TextTable.TryGetValue( value, out text ) )
        return text;
      if ( window == null || window.DisplayFormatDecimal )
        return value.ToString( CultureInfo.InvariantCulture );
      return "0x" + value.ToString( "X" );
    }

    /// <summary>The current value's bytes in hexadecimal, most significant first ("03 20").</summary>
    public string GetRawValue()
    {
      var d = Parameter?.Described;
      if ( d == null )
        return "--";
      ulong u = (ulong)CurrentValue( d );
      var bytes = new List<string>();
      do { bytes.Insert( 0, ( u & 0xFF ).ToString( "X2" ) ); u >>= 8; } while ( u != 0 );
      return string.Join( " ", bytes );
    }

    long CurrentValue( DescribedParameter d ) { return d.RawValue + d.Step * Answers; }

    public void SendSingleRequest()
    {
      if ( mSide.Application.IsMeasurementRunning && Parameter != null && !IsFunctionalGroupRequest() )
        Request();
    }

    /// <summary>One request to the simulated ECU. An overloaded queue discards it; else the described answer counts.</summary>
    public void Request()
    {
      if ( IsDisposed )
        return;
      Requests++;
      if ( mSide.Application.Measurement.Overloaded )
      {
        DiscardedCounter++;
        Callbacks?.RequestStatusChanged();
        return;
      }
      var d = Parameter?.Described;
      switch ( d == null ? EcuAnswer.TxError : d.Answer )
      {
        case EcuAnswer.Ok:
          Answers++;
          FailedInRow = 0;
          Callbacks?.UpdateValue();
          return;
        case EcuAnswer.Negative: NegativeResponseCounter++; break;
        case EcuAnswer.Timeout: ReceiveErrorCounter++; break;
        default: TransmitErrorCounter++; break;
      }
      FailedInRow++;
      if ( AutoRead && mSide.RequestErrorLimit > 0 && FailedInRow >= mSide.RequestErrorLimit )
      {
        AutoRead = false;
        AutoReadDeactivated = true;
      }
      Callbacks?.RequestStatusChanged();
    }

    /// <summary>Counters to zero, deactivation cleared.</summary>
    public void ResetCounters()
    {
      DiscardedCounter = TransmitErrorCounter = ReceiveErrorCounter = NegativeResponseCounter = FailedInRow = 0;
      AutoReadDeactivated = false;
    }

    public void Dispose()
    {
      if ( IsDisposed )
        return;
      IsDisposed = true;
      Callbacks = null;
    }
  }
}
