/*
 * Stores the window's layout (a splitter position and state plus seven column settings) and
 * converts it to and from one flat string. The outer class writes its fields in a fixed order
 * joined by semicolons. Each column writes its index, width and visibility joined by commas inside
 * its own slot. Reading splits on semicolons first, then splits each column slot on commas. Every
 * parse starts from the defaults set in Init, so any field that is missing or unreadable keeps its
 * default.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
  class DiagnosticParameterWindowCtrlPersistence
  {
    public const string mSeparator = ";";
    /// <summary>
    /// Separates the three values within one column. CtrlPersistenceColumn uses it for both writing
    /// and reading, so changing it affects both sides.
    /// </summary>
    public const string mMultipleValuesSeparator = ",";


    public int SplitterPos { get; set; }
    public bool SplitterExpanded { get; set; }
    public CtrlPersistenceColumn ColumnName { get; set; }
    public CtrlPersistenceColumn ColumnAutoRead { get; set; }
    public CtrlPersistenceColumn ColumnCycleTime { get; set; }
    public CtrlPersistenceColumn ColumnValue { get; set; }
    public CtrlPersistenceColumn ColumnSingleRequest { get; set; }
    public CtrlPersistenceColumn ColumnUnit { get; set; }
    public CtrlPersistenceColumn ColumnRawValue { get; set; }

    public DiagnosticParameterWindowCtrlPersistence()
    {
      Init();
    }


    /// <summary>
    /// Starts from the defaults, then overlays whatever can be read from the string. A null, empty
    /// or short string therefore gives the default layout.
    /// </summary>
    public DiagnosticParameterWindowCtrlPersistence( string values)
    {
      Init();
      SetValuesFromString( values );
    }


    /// <summary>
    /// These defaults serve a fresh window and act as the fallback for any value the stored string
    /// fails to supply. Every column is visible except the raw value column. Column indices run 0
    /// to 6 in the same order the fields are written.
    /// </summary>
    private void Init()
    {
      SplitterPos = 130;
      SplitterExpanded = false;
      ColumnName = new CtrlPersistenceColumn(0,200,true);
      ColumnAutoRead = new CtrlPersistenceColumn( 1, 60, true );
      ColumnCycleTime = new CtrlPersistenceColumn( 2, 60, true );
      ColumnValue = new CtrlPersistenceColumn( 3, 100, true );
      ColumnSingleRequest = new CtrlPersistenceColumn( 4, 21, true );
      ColumnUnit = new CtrlPersistenceColumn( 5, 50, true );
      ColumnRawValue = new CtrlPersistenceColumn( 6, 100, false );
    }


    /// <summary>
    /// Writes exactly nine fields, each followed by a semicolon, including the last. The defaults
    /// become 130;False;0,200,True;1,60,True;...;6,100,False; and splitting that gives ten parts,
    /// the last one empty. The field order here must match the indices read in SetValuesFromString.
    /// </summary>
    public override string ToString()
    {
      var output = new StringBuilder();

      output.Append( SplitterPos ).Append( mSeparator );
      output.Append( SplitterExpanded ? Boolean.TrueString : Boolean.FalseString ).Append(mSeparator);
      output.Append( ColumnName.ToString() ).Append( mSeparator );
      output.Append( ColumnAutoRead.ToString() ).Append( mSeparator );
      output.Append( ColumnCycleTime.ToString() ).Append( mSeparator );
      output.Append( ColumnValue.ToString() ).Append( mSeparator );
      output.Append( ColumnSingleRequest.ToString() ).Append( mSeparator );
      output.Append( ColumnUnit.ToString() ).Append( mSeparator );
      output.Append( ColumnRawValue.ToString() ).Append( mSeparator );
      
      return output.ToString();

    }


    public void SetValuesFromString( string values )
    {
      if ( !String.IsNullOrEmpty( values ) )
      {
        String[] valueArray = values.Split( new String[] { mSeparator }, StringSplitOptions.None );
        // A full string yields at least nine parts. With fewer, nothing is read and the whole
        // current state is kept. Extra trailing parts, such as the empty one after the final
        // separator, are ignored.
        if ( valueArray.Count() >= 9 )
        {
          Int32 number;
          if ( Int32.TryParse( valueArray[0], out number ) )
          {
            SplitterPos = number;
          }
          // Only an exact match with Boolean.TrueString ("True") counts as true. Text such as
          // "true" or "1" reads as false.
          SplitterExpanded = valueArray[1] == Boolean.TrueString;
          ColumnName.SetData( valueArray[2] );
          ColumnAutoRead.SetData( valueArray[3] );
          ColumnCycleTime.SetData( valueArray[4] );
          ColumnValue.SetData( valueArray[5] );
          ColumnSingleRequest.SetData( valueArray[6] );
          ColumnUnit.SetData( valueArray[7] );
          ColumnRawValue.SetData( valueArray[8] );
        }
      }
    }


    private void AppendValue( ref String values, int value )
    {
      if ( String.IsNullOrEmpty( values ) )
      {
        values = value.ToString();
      }
      else
      {
        values = values + mMultipleValuesSeparator + value.ToString();
      }
    }
  }


  class CtrlPersistenceColumn
  {
    public int ColumnWidth { get; set; }
    public int ColumnIndex { get; set; }
    public bool ColumnVisible { get; set; }

    public CtrlPersistenceColumn(int index, int width, bool visible)
    {
      ColumnIndex = index;
      ColumnWidth = width;
      ColumnVisible = visible;
    }


    /// <summary>
    /// Produces index,width,visible, for example 6,100,False for the default raw value column.
    /// There is no trailing comma, so splitting gives exactly three parts.
    /// </summary>
    public override string ToString()
    {
      var output = new StringBuilder();

      output.Append( ColumnIndex ).Append( DiagnosticParameterWindowCtrlPersistence.mMultipleValuesSeparator );
      output.Append( ColumnWidth ).Append( DiagnosticParameterWindowCtrlPersistence.mMultipleValuesSeparator );
      output.Append( ColumnVisible ? Boolean.TrueString : Boolean.FalseString );

      return output.ToString();

    }


    /// <summary>
    /// With an empty string or fewer than three parts, nothing changes. Each number that fails to
    /// parse keeps its old value, so 3,abc,True updates only the index and the visibility.
    /// </summary>
    public void SetData( string values )
    {
      if ( !String.IsNullOrEmpty( values ) )
      {
        String[] valueArray = values.Split( new String[] { DiagnosticParameterWindowCtrlPersistence.mMultipleValuesSeparator }, StringSplitOptions.None );
        if ( valueArray.Count() >= 3 )
        {
          Int32 number;
          if ( Int32.TryParse( valueArray[0], out number ) )
          {
            ColumnIndex = number;
          }
          if ( Int32.TryParse( valueArray[1], out number ) )
          {
            ColumnWidth = number;
          }
          ColumnVisible = valueArray[2] == Boolean.TrueString;
        }
      }
    }
  }

  class WindowConstants
  {
    public WindowConstants()
    {
    }

    static public int WM_CONTEXTMENU = 0x007B;
    static public int WM_PASTE = 0x0302;
    static public int WM_CUT = 0x0300;
    static public int WM_CLEAR = 0x0303;
    static public int WM_CHAR = 0x0102;
    static public int WM_KEYUP = 0x101;
    static public int WM_PAINT = 0x000F;       // (PAINT)
    static public int WM_SHOWWINDOW = 0x0018;       // (SHOWWINDOW)
    static public int WM_WINDOWPOSCHANGED = 0x0047;       // (WINDOWPOSCHANGED)
    static public int WM_WM_WINDOWPOSCHANGING = 0x0046;       // (WINDOWPOSCHANGING) 
    static public int WM_NCPAINT = 0x0085;       // (NCPAINT)
    static public int WM_GETTEXT = 0x000D;       // (GETTEXT)
    static public int WM_GETTEXTLENGTH = 0x000E;       // (GETTEXTLENGTH)
    static public int WM_ERASEBKGND = 0x0014;       // (ERASEBKGND)
    static public int WM_SETFOCUS = 0x0007;       // (SETFOCUS)
    static public int WM_KILLFOCUS = 0x0008;       // (KILLFOCUS)

    static public long WS_EX_COMPOSITED = 0x02000000;

    static public int VK_TAB = 0x09;
    static public int VK_ESCAPE = 0x1b;
    static public int VK_RETURN = 0x0D;
  }
}
