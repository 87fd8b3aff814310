/*
 * Wraps one row of the diagnostic parameter window around a native parameter item and a configured
 * value object that defines the requested parameter. Both constructors copy state from the native
 * item: counters, auto-read flags, value, raw value and cycle time. The CycleTime, AutoRead and
 * ParameterEditValue setters push each change back to the native item, call OnDataChanged and set
 * the window's dirty flag. UpdateValue and RequestStatusChanged pull fresh data from the native
 * item and report this row to the owning window. The item owns both wrapped objects: replacing
 * either one through its setter disposes the old one, and Dispose releases both.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Vector.PopupList.Data;
using Vector.PopupList.Editors;
using Vector.SymbolSelection;

namespace Vector.CANalyzer.DiagnosticParameterWindow
{
  /// <summary>
  /// Keeps local copies of native state so the window can read them without calling into the native
  /// item each time.
  /// </summary>
  internal class DiagnosticParameterWindowItem : IDiagnosticParameterWindowItemCallbacksNet, IDisposable
  {
    private DiagnosticParameterWindow mDiagnosticParameterWindow;

    private IDiagnosticParameterWindowItemNet mParameterItemNet = null;
    private IConfiguredValueObject mParameterCVO = null;
    private PopupListEditValue mPopupListEditValue = null;

    /// <summary>
    /// Cycle time and auto-read defaults only survive in the parameterless constructor; the native
    /// constructor overwrites both.
    /// </summary>
    private string mCycleTime = "500";
    private bool mAutoRead = true;
    private string mValue;
    private string mRawValue;

    /// <summary>
    /// Builds an empty row with no native item, so Value and RawValue show the "--" placeholder and
    /// Identity stays 0.
    /// </summary>
    public DiagnosticParameterWindowItem(DiagnosticParameterWindow parameterWindow)
    {
      this.mDiagnosticParameterWindow = parameterWindow;

      ForceActivateFilter = true;

      Value = "--";
      RawValue = "--";

      AutoReadDeactivated = false;

      DiscardedCounter = 0;
      TransmitErrorCounter = 0;
      ReceiveErrorCounter = 0;
      NegativeResponseCounter = 0;
      FunctionalGroupRequest = false;
    }

    /// <summary>
    /// Order matters here: FunctionalGroupRequest is read before Value and RawValue, so their
    /// setters can replace the native text with the not-supported message.
    /// </summary>
    public DiagnosticParameterWindowItem(DiagnosticParameterWindow parameterWindow, IDiagnosticParameterWindowItemNet paramItemNet)
    {
      this.mDiagnosticParameterWindow = parameterWindow;

      ParameterItemNet = paramItemNet;

      ForceActivateFilter = true;

      // Assigning through the property also fills the typed DiagParameterCVO or DTCParameterCVO
      // view used by Unit, EcuQualifier and ServiceQualifier.
      ParameterCVO = paramItemNet.GetParameter();

      if (ParameterCVO != null)
      {
        SymbolSelectionItem symbolSelectionItem = ParameterCVO.GetSymbolicData();
        // Keeps only the last path segment as the symbol name, so "A/B/C" becomes "C"; a name
        // without '/' is left unchanged.
        string[] nameSplit = symbolSelectionItem.Name.Split('/');

        if (nameSplit.Count() > 1)
        {
          symbolSelectionItem.Name = nameSplit[nameSplit.Count() - 1];
        }

        // The popup edit value is created only when the native item returns a parameter; otherwise
        // ParameterEditValue stays null.
        mPopupListEditValue = new PopupListEditValue(SymbolListItem.Create(symbolSelectionItem));
      }

      AutoReadDeactivated = ParameterItemNet.GetAutoReadDeactivated();

      DiscardedCounter = ParameterItemNet.GetDiscardedCounter();
      TransmitErrorCounter = ParameterItemNet.GetTransmitErrorCounter();
      ReceiveErrorCounter = ParameterItemNet.GetReceiveErrorCounter();
      NegativeResponseCounter = ParameterItemNet.GetNegativeResponseCounter();
      FunctionalGroupRequest = ParameterItemNet.IsFunctionalGroupRequest();

      Value = paramItemNet.GetValue();
      RawValue = paramItemNet.GetRawValue();

      // Written to the fields directly rather than through the CycleTime and AutoRead setters, so
      // loading does not push the values back or set the dirty flag.
      mCycleTime = paramItemNet.GetCycleTime();
      mAutoRead = paramItemNet.GetAutoRead();
    }

    /// <summary>
    /// Gets or sets the native parameter item.
    /// </summary>
    public IDiagnosticParameterWindowItemNet ParameterItemNet
    {
      get
      {
        return this.mParameterItemNet;
      }

      set
      {
        // The item owns the native object, so the previous one is disposed before it is replaced.
        if (this.mParameterItemNet != null)
        {
          this.mParameterItemNet.Dispose();
        }

        this.mParameterItemNet = value;

        if (this.mParameterItemNet != null)
        {
          // Identity follows the native item and is reset to 0 when the item is cleared.
          Identity = this.mParameterItemNet.GetIdentity();
        }
        else
        {
          Identity = 0;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether activates the filter mode for parameter filtering.
    /// </summary>
    public bool ForceActivateFilter
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the any configured value object that defines the request parameter
    /// </summary>
    public IConfiguredValueObject ParameterCVO
    {
      get
      {
        return this.mParameterCVO;
      }

      set
      {
        // Disposes the previous configured value object and clears both typed views, so neither
        // view can point at a disposed object.
        if (this.mParameterCVO != null)
        {
          ((IDisposable)this.mParameterCVO).Dispose();
        }

        mParameterCVO = null;
        DiagParameterCVO = null;
        DTCParameterCVO = null;

        if (value != null)
        {
          this.mParameterCVO = value;

          // Cast configured diagnostics parameter
          if (this.mParameterCVO is IConfiguredDiagParameter)
          {
            // The diag parameter check runs first, so an object implementing both interfaces is
            // treated only as a diag parameter.
            DiagParameterCVO = this.mParameterCVO as IConfiguredDiagParameter;
          }
          else if (this.mParameterCVO is IConfiguredDiagDTCParameter)
          {
            DTCParameterCVO = this.mParameterCVO as IConfiguredDiagDTCParameter;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the any configured value object that defines the request parameter as a IConfiguredDiagParameter
    /// </summary>
    private IConfiguredDiagParameter DiagParameterCVO
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the any configured value object that defines the request parameter as a IConfiguredDiagDTCParameter
    /// </summary>
    private IConfiguredDiagDTCParameter DTCParameterCVO
    {
      get;
      set;
    }

    /// <summary>
    /// Gets the identity.
    /// </summary>
    public UInt32 Identity
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets or sets the cycle time string.
    /// </summary>
    public string CycleTime
    {
      get
      {
        return this.mCycleTime;
      }

      set
      {
        this.mCycleTime = value;

        // Without a native item, the new value is only stored locally; UpdateNativeData can push
        // it later.
        if (ParameterItemNet != null)
        {
          ParameterItemNet.SetCycleTime(this.mCycleTime);
          ParameterItemNet.OnDataChanged();
          // Cycle time and auto-read edits pass false to SetDirtyFlag, while a parameter change
          // passes true.
          this.mDiagnosticParameterWindow.DiagnosticParameterWindowControl.SetDirtyFlag(false);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the auto read is activated or deactivated.
    /// </summary>
    public bool AutoRead
    {
      get
      {
        return this.mAutoRead;
      }

      set
      {
        this.mAutoRead = value;

        if (ParameterItemNet != null)
        {
          ParameterItemNet.SetAutoRead(this.mAutoRead);
          ParameterItemNet.OnDataChanged();
          this.mDiagnosticParameterWindow.DiagnosticParameterWindowControl.SetDirtyFlag(false);
        }
      }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public string Value
    {
      get
      {
        return this.mValue;
      }

      private set
      {
        // While the row is a functional group request, any assigned value is replaced by the
        // not-supported resource text, so FunctionalGroupRequest must be current before this
        // setter runs.
        if (FunctionalGroupRequest)
        {
          this.mValue = Properties.Resources.StrFunctionalGroupRequestNotSupported;
        }
        else
        {
          this.mValue = value;
        }
      }
    }

    /// <summary>
    /// Gets the raw value.
    /// </summary>
    public string RawValue
    {
      get
      {
        return this.mRawValue;
      }

      private set
      {
        if (FunctionalGroupRequest)
        {
          this.mRawValue = Properties.Resources.StrFunctionalGroupRequestNotSupported;
        }
        else
        {
          this.mRawValue = value;
        }
      }
    }

    /// <summary>
    /// Gets the unit.
    /// </summary>
    public string Unit
    {
      get
      {
        // Diag parameter data is preferred, then DTC data; with no parameter the result is an
        // empty string.
        if (DiagParameterCVO != null)
        {
          return DiagParameterCVO.Unit;
        }
        else if (DTCParameterCVO != null)
        {
          return DTCParameterCVO.Unit;
        }

        return string.Empty;
      }
    }

    /// <summary>
    /// Gets the ecu qualifier.
    /// </summary>
    public string EcuQualifier
    {
      get
      {
        if (DiagParameterCVO != null)
        {
          return DiagParameterCVO.EcuQualifier;
        }
        else if (DTCParameterCVO != null)
        {
          return DTCParameterCVO.EcuQualifier;
        }

        return string.Empty;
      }
    }

    /// <summary>
    /// Gets the service qualifier.
    /// </summary>
    public string ServiceQualifier
    {
      get
      {
        if (DiagParameterCVO != null)
        {
          return DiagParameterCVO.ServiceQualifier;
        }
        else if (DTCParameterCVO != null)
        {
          // A DTC parameter has no service qualifier of its own, so a fixed resource label is
          // shown instead.
          return Properties.Resources.StrDTCParameter;
        }

        return string.Empty;
      }
    }

    /// <summary>
    /// Gets or sets the symbol selection.
    /// </summary>
    public PopupListEditValue ParameterEditValue
    {
      get
      {
        return mPopupListEditValue;
      }

      set
      {
        mPopupListEditValue = value;

        if (mPopupListEditValue != null && mPopupListEditValue.Item != null)
        {
          // Builds a new configured value object from the chosen symbol through the application's
          // event factory; the ParameterCVO setter disposes the old one.
          ParameterCVO = this.mDiagnosticParameterWindow.Application.ConfiguredEventFactory.Create((mPopupListEditValue.Item as SymbolListItem).SymbolSelectionItem) as IConfiguredValueObject;
        }
        else
        {
          // A null edit value or one without an item clears both the parameter and the edit value.
          ParameterCVO = null;
          mPopupListEditValue = null;
        }

        if (ParameterItemNet != null)
        {
          ParameterItemNet.SetParameter(ParameterCVO);
          // Refreshed after SetParameter because a new parameter can change whether the request is
          // a functional group request.
          FunctionalGroupRequest = ParameterItemNet.IsFunctionalGroupRequest();
          ParameterItemNet.OnDataChanged();
          this.mDiagnosticParameterWindow.DiagnosticParameterWindowControl.SetDirtyFlag(true);
        }
      }
    }

    public bool AutoReadDeactivated
    {
      get;
      set;
    }

    public int DiscardedCounter
    {
      get;
      set;
    }

    public int TransmitErrorCounter
    {
      get;
      set;
    }

    public int ReceiveErrorCounter
    {
      get;
      set;
    }

    public int NegativeResponseCounter
    {
      get;
      set;
    }

    public bool FunctionalGroupRequest
    {
      get;
      set;
    }

    /// <summary>
    /// Updates the native data.
    /// </summary>
    public void UpdateNativeData()
    {
      if (ParameterItemNet == null)
      {
        return;
      }

      // Pushes all locally held settings to the native item, then reads the request type before
      // the values so the not-supported replacement applies.
      ParameterItemNet.SetParameter(ParameterCVO);
      ParameterItemNet.SetAutoRead(AutoRead);
      ParameterItemNet.SetCycleTime(CycleTime);
      FunctionalGroupRequest = ParameterItemNet.IsFunctionalGroupRequest();
      Value = ParameterItemNet.GetValue();
      RawValue = ParameterItemNet.GetRawValue();

      ParameterItemNet.OnDataChanged();
    }

    /// <summary>
    /// Gets the text for display
    /// </summary>
    public string GetParameterDisplayText()
    {
      // Uses the full text name; an empty string is returned when no parameter is set.
      if (ParameterCVO != null)
      {
        return ParameterCVO.GetNameForDisplay(IConfiguredValueObject.NameDisplay.FullTextName);
      }
      else
      {
        return "";
      }
    }

    /// <summary>
    /// Gets the text for request parameter display in a given width. The width
    /// is used to truncate the parameter display text to the max width.
    /// </summary>
    public string GetShortenedNameForDisplay(Graphics g, Font font, int maxWidth)
    {
      if (ParameterCVO != null)
      {
        return ParameterCVO.GetShortenedNameForDisplay(IConfiguredValueObject.NameDisplay.FullTextName, g, font, maxWidth);
      }
      else
      {
        return "";
      }
    }

    /// <summary>
    /// Updates the value from the native parameter item.
    /// </summary>
    public void UpdateValue()
    {
      // Only reports to the window when a native item exists; without one the row is reset to the
      // "--" placeholder and nothing is reported.
      if (ParameterItemNet != null)
      {
        Value = ParameterItemNet.GetValue();
        RawValue = ParameterItemNet.GetRawValue();
        this.mDiagnosticParameterWindow.RowDataChanged(this);
      }
      else
      {
        Value = "--";
        RawValue = "--";
      }
    }

    /// <summary>
    /// Update the request status.
    /// </summary>
    public void RequestStatusChanged()
    {
      if (ParameterItemNet != null)
      {
        AutoReadDeactivated = ParameterItemNet.GetAutoReadDeactivated();
        DiscardedCounter = ParameterItemNet.GetDiscardedCounter();
        TransmitErrorCounter = ParameterItemNet.GetTransmitErrorCounter();
        ReceiveErrorCounter = ParameterItemNet.GetReceiveErrorCounter();
        NegativeResponseCounter = ParameterItemNet.GetNegativeResponseCounter();

        // The backing field is cleared directly so the native-side deactivation is mirrored
        // without SetAutoRead, OnDataChanged or a dirty flag being sent back.
        if (AutoReadDeactivated && this.mAutoRead)
        {
          this.mAutoRead = false;
        }

        this.mDiagnosticParameterWindow.RequestStatusChanged(this);
      }
    }

    public void Dispose()
    {
      // Setting both properties to null runs their setters, which dispose the owned objects and
      // reset Identity to 0.
      ParameterItemNet = null;
      ParameterCVO = null;
    }
  }
}
