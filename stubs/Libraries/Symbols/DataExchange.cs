// Stands in for the host's data exchange library (Vector.CANalyzer.DataExchange): exchange data lists of symbols,
// drag and drop of such lists, and the client interface that receives dropped symbols.
// SymbolSelectionItem and SymbolItemType are the host's (stubs/Libraries/Host/SymbolSelectionItem.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Vector.CANalyzer.DataExchange
{
  /// <summary>Meta data of a signal that travels with a dragged symbol.</summary>
  public partial interface ISignalInfo
  {
  }

  /// <summary>Receives the items of a drop, one by one, between DataProcessingStarting and DataProcessingEnded.</summary>
  public partial interface IDataExchangeClient
  {
    void DataProcessingStarting();
    void DataProcessingEnded();
    void ProcessControlData(object controlData);
    void ProcessSymbolicInfo(SymbolSelectionItem symbolicData, object controlData, ISignalInfo signalInfo, IntPtr dataValues);
  }

  /// <summary>A list of symbols (with optional control data) to be dragged or otherwise exchanged.</summary>
  public partial interface IExchangeDataList : IDisposable
  {
    void AddSymbolicData(SymbolSelectionItem symbolicData, object controlData);
  }

  public static partial class DataExchangeFactory
  {
    public static IExchangeDataList CreateExchangeDataList() { return new ExchangeDataList(); }
  }

  [Serializable]
  internal sealed class SignalInfo : ISignalInfo
  {
  }

  /// <summary>One entry of an exchange list; serializable so that it can travel in a drag's data object.</summary>
  [Serializable]
  internal sealed class ExchangeDataEntry
  {
    public SymbolSelectionItem Symbol;
    public object ControlData;
    public SignalInfo Info;
  }

  internal sealed class ExchangeDataList : IExchangeDataList
  {
    internal List<ExchangeDataEntry> Entries = new List<ExchangeDataEntry>();
    private bool mDisposed;

    public int Count { get { return Entries.Count; } }

    public void AddSymbolicData(SymbolSelectionItem symbolicData, object controlData)
    {
      if (mDisposed) throw new ObjectDisposedException(nameof(ExchangeDataList));
      Entries.Add(new ExchangeDataEntry
      {
        Symbol = symbolicData,
        ControlData = controlData,
        Info = symbolicData == null ? null : new SignalInfo()
      });
    }

    public void Dispose() { mDisposed = true; Entries.Clear(); }
  }

  /// <summary>Drag and drop of exchange data lists between host windows.</summary>
  public static partial class DragAndDrop
  {
    /// <summary>The data format under which a drag carries its exchange data entries.</summary>
    internal static readonly string DataFormat = typeof(IExchangeDataList).FullName;

    /// <summary>Starts a modal drag of the list from the control under the mouse (or the focused one);
    /// returns the effect of the drop (None when refused or cancelled) once the left button is released.</summary>
    public static DragDropEffects DragDataList(IExchangeDataList list)
    {
      return DragDataList(list, FindControlAt(Control.MousePosition, null) ?? Form.ActiveForm);
    }

    /// <summary>Starts a modal drag of the list from the given control.</summary>
    public static DragDropEffects DragDataList(IExchangeDataList list, Control source)
    {
      var data = CreateDataObject(list);
      var form = source == null ? null : source.FindForm();
      if (data == null || form == null) return DragDropEffects.None;
      return new DragLoop(data, DragDropEffects.Copy | DragDropEffects.Move).Run(form);
    }

    /// <summary>The data object that a drag of the list carries (null for an empty list).</summary>
    internal static DataObject CreateDataObject(IExchangeDataList list)
    {
      var dataList = list as ExchangeDataList;
      if (dataList == null || dataList.Count == 0) return null;
      var data = new DataObject();
      data.SetData(DataFormat, dataList.Entries.ToArray());
      return data;
    }

    /// <summary>Hands each item of a drop's data to the client. Data without exchange entries gives
    /// the client an empty processing run.</summary>
    public static void Drop(IDataObject data, IDataExchangeClient client)
    {
      if (client == null) return;
      var entries = (data != null && data.GetDataPresent(DataFormat) ? data.GetData(DataFormat) : null) as ExchangeDataEntry[];
      client.DataProcessingStarting();
      try
      {
        foreach (var entry in entries ?? new ExchangeDataEntry[0])
        {
          if (entry.Symbol != null)
            client.ProcessSymbolicInfo(entry.Symbol, entry.ControlData, entry.Info, IntPtr.Zero);
          else if (entry.ControlData != null)
            client.ProcessControlData(entry.ControlData);
        }
      }
      finally
      {
        client.DataProcessingEnded();
      }
    }

    /// <summary>The innermost visible control at the screen point (skipping one control), or null.</summary>
    internal static Control FindControlAt(System.Drawing.Point screen, Control skip)
    {
      foreach (Form form in Application.OpenForms)
      {
        if (!form.Visible || !form.Bounds.Contains(screen)) continue;
        Control c = form;
        for (Control child; (child = c.GetChildAtPoint(c.PointToClient(screen), GetChildAtPointSkip.Invisible)) != null && child != skip;) c = child;
        return c;
      }
      return null;
    }

    /// <summary>The modal drag: a tiny control of the source's form holds the mouse capture (so the source sees no
    /// button release, as with a system drag), the control under the mouse that allows drops gets DragEnter, DragOver,
    /// DragLeave and, on release, DragDrop with the data object; the cursor shows whether it would accept.</summary>
    private sealed class DragLoop
    {
      private readonly DataObject mData;
      private readonly DragDropEffects mAllowed;
      private Control mTarget, mCapture;
      private DragDropEffects mEffect;
      private bool mDone;

      public DragLoop(DataObject data, DragDropEffects allowed) { mData = data; mAllowed = allowed; }

      public DragDropEffects Run(Form form)
      {
        mCapture = new Control { Bounds = new System.Drawing.Rectangle(0, 0, 1, 1) };
        form.Controls.Add(mCapture);
        mCapture.BringToFront();
        mCapture.MouseMove += (s, e) => Track();
        mCapture.MouseUp += (s, e) => Finish(true);
        mCapture.MouseCaptureChanged += (s, e) => { if (!mCapture.Capture) Finish((Control.MouseButtons & MouseButtons.Left) == 0); };
        try
        {
          mCapture.Capture = true;
          Track();
          while (!mDone)
          {
            Application.DoEvents();
            if (!mDone && (Control.MouseButtons & MouseButtons.Left) == 0) Finish(true);
            if (!mDone) System.Threading.Thread.Sleep(10);
          }
        }
        finally
        {
          mCapture.Capture = false;
          form.Controls.Remove(mCapture);
          mCapture.Dispose();
          Cursor.Current = Cursors.Default;
        }
        return mEffect;
      }

      private DragEventArgs Args()
      {
        var p = Control.MousePosition;
        return new DragEventArgs(mData, 1, p.X, p.Y, mAllowed, mEffect);
      }

      private void Track()
      {
        if (mDone) return;
        var c = FindControlAt(Control.MousePosition, mCapture);
        while (c != null && !c.AllowDrop) c = c.Parent;
        if (c != mTarget)
        {
          if (mTarget != null) ((IDropTarget)mTarget).OnDragLeave(EventArgs.Empty);
          mTarget = c;
          mEffect = DragDropEffects.None;
          if (mTarget != null) { var e = Args(); ((IDropTarget)mTarget).OnDragEnter(e); mEffect = e.Effect & mAllowed; }
        }
        if (mTarget != null) { var e = Args(); ((IDropTarget)mTarget).OnDragOver(e); mEffect = e.Effect & mAllowed; }
        mCapture.Cursor = Cursor.Current = mEffect == DragDropEffects.None ? Cursors.No : Cursors.Hand;
      }

      private void Finish(bool drop)
      {
        if (mDone) return;
        mDone = true;
        if (mTarget == null) { mEffect = DragDropEffects.None; return; }
        if (drop && mEffect != DragDropEffects.None) { var e = Args(); ((IDropTarget)mTarget).OnDragDrop(e); }
        else { ((IDropTarget)mTarget).OnDragLeave(EventArgs.Empty); mEffect = DragDropEffects.None; }
      }
    }
  }
}
