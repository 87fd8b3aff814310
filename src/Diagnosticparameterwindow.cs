/*
 * Connects the host application to the parameter window control. It owns the control, the layout
 * settings and the recent search list, and relays host notifications through internal events. On
 * either construction path, Init sets up the symbol provider, builds the control and subscribes to
 * the host's commit and overload events. Dispose removes those subscriptions and releases the
 * callbacks, the items and the control. New items from the host are wrapped, reported in one batch
 * event and returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Vector.CANalyzer.DataExchange;
using Vector.CANalyzer.DiagnosticParameterWindow.Controls;
using Vector.CANalyzer.DiagnosticParameterWindow.Definitions;
using Vector.CANalyzer.Serialization;
using Vector.CANoe;
using Vector.CANalyzer;
using System.Windows.Forms;


namespace Vector.CANalyzer.DiagnosticParameterWindow
{
  [Serializable]
  [Versionable( 1, 0, 1 )]
  [RequiredApplicationVersion( 110 )]
  public class DiagnosticParameterWindow : ISerializable, IControlProvider, IMeasurementClient, IDiagnosticParameterWindow
  {
    #region public members

    /// <summary>
    /// Filled from stored data or from defaults, and written back as a string in GetObjectData.
    /// </summary>
    internal DiagnosticParameterWindowCtrlPersistence ControlPersistenceValues { get; private set; }

    internal LastRecentSearchPopupItemList RecentSearchItems { get; private set; }

    public bool ConfigurationAllowed { get; set; }

    #endregion



    #region private events

    internal event EventHandler OnDisplayFormatChanged;
    internal event EventHandler OnCommitPendingActions;
    internal event EventHandler<IMeasurement.OverloadEventArgs> OnOverloadChanged;
    internal event EventHandler OnMeasurementInit;
    internal event EventHandler OnMeasurementStart;
    internal event EventHandler OnMeasurementStop;
    internal event EventHandler OnDiagDescriptionsChanged;
    internal event EventHandler<SendingTesterPresentChangedArgs> OnSendingTesterPresentChangedNative;
    internal event EventHandler<DiagnosticParameterWindowItemsArgs> OnDiagnosticParameterWindowItemAdded;
    internal event EventHandler<DiagnosticParameterWindowItemsArgs> OnDiagnosticParameterWindowItemChanged;

    #endregion



    #region private members
    internal IApplication Application { get; private set; }

    #region Internal control references
    internal DiagnosticParameterWindowControl DiagnosticParameterWindowControl
    {
      get { return mParameterWindowControl; }
    }
    #endregion

    #endregion// private members

    #region fields

    /// <summary>
    /// The callbacks interface
    /// </summary>
    private IDiagnosticParameterWindowCallbacks mDiagnosticParameterWindowCallbacks;
    /// <summary>
    /// the member for decimal display format
    /// </summary>
    private bool mDisplayFormatDecimal;
    /// <summary>
    /// the member for symbols display format
    /// </summary>
    private bool mDisplayFormatSymbols;
    /// <summary>
    /// the member for the parameter window control
    /// </summary>
    private DiagnosticParameterWindowControl mParameterWindowControl;


    #endregion

    #region constructors
    /// <summary>
    /// the constructor of the diagnostic parameter window
    /// </summary>
    public DiagnosticParameterWindow( IApplication application )
    {
      this.Application = application;
      ControlPersistenceValues = new DiagnosticParameterWindowCtrlPersistence();
      RecentSearchItems = new LastRecentSearchPopupItemList();
      Init();
    }

    public DiagnosticParameterWindow( SerializationInfo info, StreamingContext context )
    {
      // init the serialized member
      this.ControlPersistenceValues = null;
      this.RecentSearchItems = null;

      // Stored data older than 1.0.1 holds no layout string or search list. The null checks below
      // then supply the defaults, so both properties are always set before Init runs.
      var version = (SerializationVersion)info.GetValue( "SerializationVersion", typeof( SerializationVersion ) );
      if ( version.IsGreaterOrEqualTo( 1, 0, 0 ) )
      {
        this.Application = (IApplication)info.GetValue( "Application", typeof( IApplication ) );
      }

      if ( version.IsGreaterOrEqualTo( 1, 0, 1 ) )
      {
        this.ControlPersistenceValues = new DiagnosticParameterWindowCtrlPersistence( (string)info.GetValue( "ParameterWindowCtrlPersistence", typeof( string ) ) );
        this.RecentSearchItems = (LastRecentSearchPopupItemList)info.GetValue( "RecentSearchItems", typeof( LastRecentSearchPopupItemList ) );
      }

      // make sure that the transient members are initialized 
      if(ControlPersistenceValues == null)
      {
        ControlPersistenceValues = new DiagnosticParameterWindowCtrlPersistence();
      }
      if(RecentSearchItems == null)
      {
        RecentSearchItems = new LastRecentSearchPopupItemList();
      }

      // Runs last because it depends on Application, which is read above.
      Init();
    }
    #endregion


    /// <summary>
    /// Must run after Application is set. It hands Application to the shared symbol provider, reads
    /// the host type flags and subscribes to two host events that Dispose later removes.
    /// </summary>
    private void Init()
    {
      SymbolPopupListDataProvider.Instance.Init( Application );
      var isMainCAN = false;
      // If the application object also implements this second IApplication interface, the flag
      // comes from IsCANoePex or IsCANoeRun. Otherwise it comes from IsCANalyzerFun or
      // IsCANalyzerExpert on the base interface.
      if(Application is Vector.CANoe.IApplication)
      {
        var cnApp = Application as Vector.CANoe.IApplication;
        isMainCAN = cnApp.IsCANoePex || cnApp.IsCANoeRun;
      }
      else
      {
        isMainCAN = (Application.IsCANalyzerFun || Application.IsCANalyzerExpert);
      }
      mParameterWindowControl = new DiagnosticParameterWindowControl( this, isMainCAN );

      Application.Configuration.CommitPendingActions += new System.EventHandler( CommitPendingActions );


      Application.Measurement.OverloadChanged += new EventHandler<IMeasurement.OverloadEventArgs>( OverloadChanged );
    }

    #region functions

    /// <summary>
    /// gets the object data (.cds file entries)
    /// </summary>        
    public void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      // save current info
      info.AddValue( "Application", this.Application );
      // Called before ControlPersistenceValues is turned into a string, so any change it makes to
      // those settings is included in what is saved.
      mParameterWindowControl.UpdatePersistenceInfo();
      info.AddValue( "ParameterWindowCtrlPersistence", ControlPersistenceValues.ToString() );
      // Stored as an object, so LastRecentSearchPopupItemList's own GetObjectData decides which
      // entries are written.
      info.AddValue( "RecentSearchItems", this.RecentSearchItems, typeof( LastRecentSearchPopupItemList ) );
    }

    /// <summary>
    /// dispose the object
    /// </summary>
    public void Dispose()
    {
      // Removing a newly created delegate works, because delegates for the same method on the same
      // instance compare equal.
      Application.Configuration.CommitPendingActions -= new System.EventHandler( CommitPendingActions );
      Application.Measurement.OverloadChanged -= new EventHandler<IMeasurement.OverloadEventArgs>( OverloadChanged );
      if (mDiagnosticParameterWindowCallbacks != null)
      {
        mDiagnosticParameterWindowCallbacks.Dispose();
        mDiagnosticParameterWindowCallbacks = null;
      }

      // Items are disposed before the control that lists them. The field is then cleared, so a
      // later Dispose skips this block.
      if (mParameterWindowControl != null)
      {
        foreach ( object entry in mParameterWindowControl.ParameterList )
        {
          var item = entry as DiagnosticParameterWindowItem;
          item.Dispose();
        }
        mParameterWindowControl.Dispose();
        mParameterWindowControl = null;
      }

      // The symbol provider is a singleton set up in Init; this releases this window's reference,
      // and the last window's release tears it down.
      SymbolPopupListDataProvider.DisposeSingleton();
    }
    #endregion


    private void DisplayFormatChanged()
    {
      //Raise WindowSettingsChanged event:
      if ( OnDisplayFormatChanged != null )
      {
        OnDisplayFormatChanged( this, System.EventArgs.Empty );
      }
    }

    #region IControlProvider Members

    /// <summary>
    /// gets the form
    /// </summary>
    public System.Windows.Forms.Control Control
    {
      get { return mParameterWindowControl; }
    }
    #endregion

    #region IMeasurementClient Members

    /// <summary>
    /// end the measurement
    /// </summary>
    public void EndMeasurement()
    {
      
    }

    public bool HelpRequested()
    {
      return true;
    }

    /// <summary>
    /// initiates the measurement
    /// </summary>
    public void InitMeasurement()
    {
      if ( OnMeasurementInit != null )
      {
        OnMeasurementInit( this, System.EventArgs.Empty );
      }
    }

    /// <summary>
    /// starts the measurement
    /// </summary>
    public void StartMeasurement()
    {
      if ( OnMeasurementStart != null )
      {
        OnMeasurementStart( this, System.EventArgs.Empty );
      }
    }

    /// <summary>
    /// stops the measurement
    /// </summary>
    public void StopMeasurement()
    {
      if ( OnMeasurementStop != null )
      {
        OnMeasurementStop( this, System.EventArgs.Empty );
      }
    }

    /// <summary>
    /// Passes the host's own sender and arguments through, unlike the measurement and format
    /// relays, which send this window as the sender.
    /// </summary>
    private void CommitPendingActions( object sender, EventArgs e )
    {
      if ( OnCommitPendingActions != null )
      {
        OnCommitPendingActions( sender, e );
      }
    }

    private void OverloadChanged( System.Object sender, IMeasurement.OverloadEventArgs e )
    {
      if ( OnOverloadChanged != null )
        OnOverloadChanged( sender, e );
    }
    #endregion

    #region IDiagnosticParameterWindow Members

    /// <summary>
    /// the setter and getter for the callbacks member
    /// </summary>
    public IDiagnosticParameterWindowCallbacks DiagnosticParameterWindowCallbacks
    {
      // The getter is internal, so only code in this assembly reads the callbacks, while the host
      // sets them through the public setter.
      internal get { return mDiagnosticParameterWindowCallbacks; }
      set { this.mDiagnosticParameterWindowCallbacks = value; }
    }   
    #endregion

    #region diagnosticParameterWindow

    /// <summary>
    /// the setter and getter of the display format setting of the diagnotic parameter window
    /// </summary>
    public bool DisplayFormatDecimal
    {
      get { return this.mDisplayFormatDecimal; }
      set
      {
        // The event fires only on a real change, so assigning the current value again raises
        // nothing.
        bool changed = false;
        changed = this.mDisplayFormatDecimal != value;
        this.mDisplayFormatDecimal = value;
        if ( changed )
        {
          DisplayFormatChanged();
        }
      }
    }

    /// <summary>
    /// the setter and getter of the display format settings of the diagnostic parameter window
    /// </summary>
    public bool DisplayFormatSymbols
    {
      get { return this.mDisplayFormatSymbols; }
      set
      {
        bool changed = false;
        // Both format setters raise the same event with empty arguments, so handlers must read
        // both properties to see the current format.
        changed = this.mDisplayFormatSymbols != value;
        this.mDisplayFormatSymbols = value;
        if ( changed )
        {
          DisplayFormatChanged();
        }
      }
    }

    public void OnDiagDescriptionsChangedNative()
    {
      if ( OnDiagDescriptionsChanged != null )
      {
        OnDiagDescriptionsChanged( this, System.EventArgs.Empty );
      }
    }

    public void OnSendingTesterPresentForEcuChangedNative( string ecuQualifier, bool active )
    {
      if ( OnSendingTesterPresentChangedNative != null )
      {
        OnSendingTesterPresentChangedNative( this, new SendingTesterPresentChangedArgs( ecuQualifier, active ) );
      }
    }

    /// <summary>
    /// function for adding a diagnostic window item to the diagnostic window item list
    /// </summary>
    /// <param name="items">the given item</param>
    /// <returns>the added item</returns>
    public List<IDiagnosticParameterWindowItemCallbacksNet> AddDiagnosticParameterWindowItemManaged( List<IDiagnosticParameterWindowItemNet> items )
    {
      // Each host item is wrapped exactly once. The wrappers go into both the event arguments and
      // the returned list, in input order. An empty input still raises the event, with an empty
      // list.
      var resultList = new List<IDiagnosticParameterWindowItemCallbacksNet>();
      var args = new DiagnosticParameterWindowItemsArgs();

      DiagnosticParameterWindowItem item = null;
      foreach ( var elem in items )
      {
        item = new DiagnosticParameterWindowItem( this, elem );
        args.DiagnosticParameterWindowItems.Add( item );
        resultList.Add( item );
      }

      // One event covers the whole batch and is raised only after all wrappers exist.
      if ( OnDiagnosticParameterWindowItemAdded != null )
      {
        OnDiagnosticParameterWindowItemAdded( this, args );
      }
      return resultList;

    }

    /// <summary>
    /// Sends a one-item batch, so handlers treat single changes and added batches in the same way.
    /// </summary>
    internal void RowDataChanged( DiagnosticParameterWindowItem item )
    {
      if ( OnDiagnosticParameterWindowItemChanged != null )
      {
        var foo = new DiagnosticParameterWindowItemsArgs();
        foo.DiagnosticParameterWindowItems.Add( item );
        OnDiagnosticParameterWindowItemChanged( this, foo );
      }
    }

    /// <summary>
    /// Raises the same changed event as RowDataChanged, so status changes and data changes reach
    /// handlers through one path.
    /// </summary>
    internal void RequestStatusChanged( DiagnosticParameterWindowItem item )
    {
      if ( OnDiagnosticParameterWindowItemChanged != null )
      {
        var foo = new DiagnosticParameterWindowItemsArgs();
        foo.DiagnosticParameterWindowItems.Add( item );
        OnDiagnosticParameterWindowItemChanged( this, foo );
      }
    }
    #endregion // diagnosticParameterWindow
  }


  /// <summary>
  /// The list is created in the constructor, so it is not null unless something assigns null
  /// through its setter.
  /// </summary>
  class DiagnosticParameterWindowItemsArgs : EventArgs
  {
    public List<DiagnosticParameterWindowItem> DiagnosticParameterWindowItems { get; set; }

    public DiagnosticParameterWindowItemsArgs()
    {
      this.DiagnosticParameterWindowItems = new List<DiagnosticParameterWindowItem>();
    }
  }


  class SendingTesterPresentChangedArgs : EventArgs
  {
    /// <summary>
    /// Defaults to empty, so the parameterless constructor leaves a non-null qualifier.
    /// </summary>
    public string EcuQualifier = string.Empty;
    public bool Active;

    public SendingTesterPresentChangedArgs()
    {
    }

    public SendingTesterPresentChangedArgs( string ecuQualifier, bool active )
    {
      EcuQualifier = ecuQualifier;
      Active = active;
    }
  }
}
