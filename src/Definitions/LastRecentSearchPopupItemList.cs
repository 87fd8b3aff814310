/*
 * Keeps the recent search entries of a search popup in a bounded list from the base class,
 * together with one option label and two option check items. Serialization writes only text
 * entries. The label and check items are never stored; AddDefaultItemsSafe re-adds them after
 * every construction. Adding an entry whose text already exists as a text entry reuses that entry.
 * When the list is full, the last text entry is dropped so the option items stay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Vector.CANalyzer.DiagnosticParameterWindow.Controls;


namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
  [Serializable]
  class LastRecentSearchPopupItemList : LastRecentObjectList<SearchPopupItem>, ISerializable
  {
    private static uint sLastRecentSearchItemsCount = 14;
    /// <summary>
    /// Written as "Version". The reading constructor reads stored items only when this value is at
    /// least 1.
    /// </summary>
    private static int sVersion = 1;


    public void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      info.AddValue( "Version", sVersion );

      var count = 0;
      for ( int i = 0; i < Items.Count; i++ )
      {
        var item = Items[i];
        if ( item is SearchPopupTextItem )
        {
          item.WriteSerializationInfo( info, i.ToString() );
          count++;
        }
      }
      info.AddValue( "Count", count );
    }


    public LastRecentSearchPopupItemList()
      : base( sLastRecentSearchItemsCount )
    {
      AddDefaultItemsSafe();
    }


    public LastRecentSearchPopupItemList( SerializationInfo info, StreamingContext context )
      : base( sLastRecentSearchItemsCount )
    {
      var version = (int)info.GetValue( "Version", typeof( int ) );
      if(version >= 1)
      {
        var count = (int)info.GetValue( "Count", typeof(int) );
        for ( int i = 0; i < count; i++)
        {
          var item = SearchPopupItem.FromSerializationInfo( info, i.ToString() );
          // Any non-text item read back is discarded, because the option items are rebuilt by
          // AddDefaultItemsSafe below.
          if(item is SearchPopupTextItem)
          {
            this.Items.Add( item );
          }
        }
      }
      AddDefaultItemsSafe();
    }


    /// <summary>
    /// Adds each default item only if no item of the same kind and text exists yet. Calling it
    /// after loading or on a fresh list therefore creates no duplicates. Missing items are appended
    /// at the end of Items.
    /// </summary>
    private void AddDefaultItemsSafe()
    {
      var labelItem = this.Items.FirstOrDefault( item => ( item is SearchPopupLabelItem ) && item.Text == SearchPopupCtrl.SearchOptionsString );
      if ( labelItem == null )
      {
        this.Items.Add((SearchPopupItem)new SearchPopupLabelItem( SearchPopupCtrl.SearchOptionsString ) );
      }
      var matchCaseItem = this.Items.FirstOrDefault( item => ( item is SearchOptionsPopupCheckItem ) && item.Text == SearchPopupCtrl.SearchMatchCaseString );
      if ( matchCaseItem == null )
      {
        this.Items.Add( (SearchPopupItem)new SearchOptionsPopupCheckItem( SearchPopupCtrl.SearchMatchCaseString, false ) );
      }
      var wholeWordsItem = this.Items.FirstOrDefault( item => ( item is SearchOptionsPopupCheckItem ) && item.Text == SearchPopupCtrl.SearchWholeWordsString );
      if ( wholeWordsItem == null )
      {
        this.Items.Add( (SearchPopupItem)new SearchOptionsPopupCheckItem( SearchPopupCtrl.SearchWholeWordsString, false ) );
      }
    }


    /// <summary>
    /// adds the given item as the first item in List.
    /// </summary>
    public override void AddItemFirst( SearchPopupItem item )
    {
      // A text that is already in the list as a text item is not added again; it moves to the top.
      var existing = Items.FirstOrDefault( (i) => i.Text == item.Text && i is SearchPopupTextItem );
      if ( existing != null )
      {
        UserSelectedItem( existing );
      }
      else
      {
        // When the list is full, the last text item is removed rather than the last item overall,
        // so the option items are not evicted. If no text item exists, nothing is removed.
        if ( Items.Count == MaxItems )
        {
          int index = Items.FindLastIndex( itemText => itemText is SearchPopupTextItem );
          if ( index != -1 )
          {
            Items.RemoveAt( index );
          }
        }

        base.AddItemFirst( item );
      }
    }
  }
}
