/*
 * Drives the search box of the window's tool strip over five rows, three of which match "engine".
 * Key sends a key through the box's ProcessCmdKey, and TypeAndEnter sets the text and searches.
 * ToggleOption switches a drop-down option by keyboard, and HideService filters a service out
 * through the predefined filter view. Result condenses the selected and focused rows into one
 * string, so each search, wrap or filter step can be checked against an expected text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using Vector.CANalyzer.DiagnosticParameterWindow.Controls;
using Vector.CANalyzer.DiagnosticParameterWindow.Definitions;
using Vector.CANalyzer.DiagnosticParameterWindow.Filter;
using Xunit;

namespace DiagnosticParameterWindow.Tests
{
  public class SearchTests
  {
    // "engine" matches rows 0, 2 and 4 (ignoring case); 1 and 3 don't.
    private const string FiveRows =
      "Engine/EngineData_Read/RPM;500;True\n" +
      "Brakes/BrakeStatus_Read/Pressure;500;True\n" +
      "Engine/EngineData_Read/Temperature;500;True\n" +
      "Doors/DoorStatus_Read/DriverDoor;500;True\n" +
      "Engine/Identification_Read/SoftwareVersion;500;True\n";

    private static GridView View(HostedWindow host) { return host.Get<GridView>("mGridView"); }
    private static SearchPopupCtrl Box(HostedWindow host) { return host.Get<ToolStripSearchControlHost>("mToolStripSearch").ComboBoxCtrl; }

    /// <summary>A key as the box's window gets it; returns whether the box took it.</summary>
    private static bool Key(SearchPopupCtrl box, Keys key)
    {
      // 0x100 is the Windows key-down message; the box's ProcessCmdKey is non-public and returns
      // whether it handled the key.
      var msg = Message.Create(box.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
      var handled = (bool)HostedWindow.Call(box, "ProcessCmdKey", msg, key);
      HostedWindow.Pump();
      return handled;
    }

    /// <summary>Types the text into the box and presses Enter (a key the box doesn't take reaches its text box).</summary>
    private static void TypeAndEnter(HostedWindow host, string text)
    {
      Box(host).MaskBox.Text = text;
      Enter(Box(host));
    }

    private static void Enter(SearchPopupCtrl box)
    {
      // When the box doesn't take Return, a carriage-return key press on its text box starts the
      // search instead, so the search runs either way.
      if (!Key(box, Keys.Return))
        HostedWindow.Call(box.MaskBox, "OnKeyPress", new KeyPressEventArgs('\r'));
      HostedWindow.Pump();
    }

    private static void ClickButton(HostedWindow host, string button)
    {
      host.Get<ToolStripButton>(button).PerformClick();
      HostedWindow.Pump();
    }

    /// <summary>The combo button of the box opens or closes the drop-down.</summary>
    private static void ClickCombo(SearchPopupCtrl box)
    {
      box.PerformClick(box.Properties.Buttons.First(b => b.Kind == ButtonPredefines.Combo));
      HostedWindow.Pump();
    }

    private static List<SearchPopupItem> PopupItems(SearchPopupCtrl box)
    {
      // The drop-down's container is a non-public property and its items a private field; the list
      // is a copy of them at this moment.
      var container = HostedWindow.Property<object>(box, "SearchPopupContainerCtrl");
      return HostedWindow.Field<SearchPopupItemCollection>(container, "mItems").ToList();
    }

    /// <summary>Opens the drop-down, walks down to the option with the arrow keys, toggles it with Space, closes with Escape.</summary>
    private static void ToggleOption(SearchPopupCtrl box, string option)
    {
      ClickCombo(box);
      Assert.True(box.IsPopupOpen);
      // Down moves the highlight one item at a time; the cap of 20 ends the loop should the option
      // never be reached, and Space must then be taken by the box.
      for (int i = 0; i < 20 && !PopupItems(box).Any(item => item.Selected && item.Text == option); i++)
        Key(box, Keys.Down);
      Assert.True(Key(box, Keys.Space));
      Key(box, Keys.Escape);
      Assert.False(box.IsPopupOpen);
    }

    private static void Focus(HostedWindow host, int row)
    {
      View(host).ClearSelection();
      View(host).FocusedRowHandle = row;
    }

    /// <summary>The selected rows and the focused row, as "selected|focused".</summary>
    private static string Result(HostedWindow host)
    {
      // Rows 0, 2 and 4 selected with 0 focused give "0,2,4|0"; no selection with row 3 focused
      // gives "|3".
      return string.Join(",", View(host).GetSelectedRows()) + "|" + View(host).FocusedRowHandle;
    }

    private static void HideService(HostedWindow host, string ecu, string service)
    {
      // The ECU name leads to its filter group and the service name to its filter control; a click
      // on that control's visible check box hides the service's rows.
      var groups = HostedWindow.Field<IDictionary<string, PredefFilterGroup>>(host.Get<PredefinedFilterView>("mFilterView"), "mPredefFilterGroups");
      var control = HostedWindow.Field<IDictionary<string, PredefFilterControl>>(groups[ecu], "mFilters")[service];
      HostedWindow.Click(HostedWindow.Field<CheckBox>(control, "mFilterVisibleCheckBox"));
    }

    [Fact]
    public void FindNextGoesToTheNextMatchingRowWrapsAndSkipsFilteredRows()
    {
      using (var host = new HostedWindow(FiveRows))
      {
        Focus(host, 2);
        // From row 2 the next match is 4; the same search again wraps past the end to 0, and the
        // next button moves on to 2.
        TypeAndEnter(host, "engine");
        Assert.Equal("4|4", Result(host));
        TypeAndEnter(host, "engine");
        Assert.Equal("0|0", Result(host));
        ClickButton(host, "mToolStripSearchNext");
        Assert.Equal("2|2", Result(host));

        // With Identification_Read hidden, row 4 is filtered out, so the search from 2 wraps
        // straight to 0.
        HideService(host, "Engine", "Identification_Read");
        ClickButton(host, "mToolStripSearchNext");
        Assert.Equal("0|0", Result(host));

        // The text matches literally ("." is no wildcard); no match leaves nothing selected.
        TypeAndEnter(host, "Data.Read");
        Assert.Empty(View(host).GetSelectedRows());
      }
    }

    [Fact]
    public void FindPreviousGoesBackwardsAndWraps()
    {
      using (var host = new HostedWindow(FiveRows))
      {
        Focus(host, 2);
        Box(host).MaskBox.Text = "engine";
        // Going backwards from 2 the match is 0, and the next step wraps past the start to 4.
        ClickButton(host, "mToolStripSearchPrevious");
        Assert.Equal("0|0", Result(host));
        ClickButton(host, "mToolStripSearchPrevious");
        Assert.Equal("4|4", Result(host));
      }
    }

    [Fact]
    public void SelectAllSelectsEveryVisibleMatchAndFocusesTheFirst()
    {
      using (var host = new HostedWindow(FiveRows))
      {
        Focus(host, 3);
        // Upper case still matches all three rows, since case is ignored by default; the first
        // match gets the focus.
        Box(host).MaskBox.Text = "ENGINE";
        ClickButton(host, "mToolStripSelectAll");
        Assert.Equal("0,2,4|0", Result(host));

        // Hiding EngineData_Read filters out rows 0 and 2, leaving 4.
        HideService(host, "Engine", "EngineData_Read");
        ClickButton(host, "mToolStripSelectAll");
        Assert.Equal("4|4", Result(host));
      }
    }

    [Fact]
    public void MatchCaseAndMatchWholeWordChangeTheResult()
    {
      using (var host = new HostedWindow(FiveRows))
      {
        var box = Box(host);
        ToggleOption(box, "Match Case");
        Focus(host, 4);
        // With Match Case on, "data" misses the "Data" in EngineData_Read, while "Data" from row 4
        // wraps to row 0.
        TypeAndEnter(host, "data");
        Assert.Empty(View(host).GetSelectedRows());
        Focus(host, 4);
        TypeAndEnter(host, "Data");
        Assert.Equal("0|0", Result(host));

        // The first toggle turns Match Case off again. With whole words, "door" is only part of
        // Doors, DoorStatus and DriverDoor, so nothing matches, while "doors" matches row 3's
        // Doors.
        ToggleOption(box, "Match Case");
        ToggleOption(box, "Match Whole Word");
        box.MaskBox.Text = "door";
        ClickButton(host, "mToolStripSelectAll");
        Assert.Empty(View(host).GetSelectedRows());
        box.MaskBox.Text = "doors";
        ClickButton(host, "mToolStripSelectAll");
        Assert.Equal("3|3", Result(host));
      }
    }

    [Fact]
    public void RecentSearchesKeepTheNewestFirstEachTextOnceAndAtMost14Entries()
    {
      using (var host = new HostedWindow(FiveRows))
      {
        var box = Box(host);
        for (int i = 1; i <= 12; i++)
          TypeAndEnter(host, "text " + i);
        // A search counts as a change to the host configuration.
        Assert.True(host.Side.Dirty);

        ClickCombo(box);
        var items = PopupItems(box);
        // The 14 items are 11 recent texts, from text 12 down to text 2, then a label and the two
        // options; the oldest, text 1, has dropped out. RecentSearchItems counts the same 14
        // below.
        Assert.Equal(14, items.Count);
        Assert.Equal(Enumerable.Range(2, 11).Reverse().Select(i => "text " + i), items.Take(11).Select(i => i.Text));
        Assert.IsType<SearchPopupLabelItem>(items[11]);
        Assert.Equal(new[] { "Match Case", "Match Whole Word" }, items.Skip(12).Select(i => i.Text));
        Key(box, Keys.Escape);

        // Down with the drop-down closed walks the recent texts; Enter searches the chosen one, which goes to the top.
        box.PerformClick(box.Properties.Buttons.First(b => b.Kind == ButtonPredefines.Delete));
        // After the clear button, the first Down gives text 12 and the second gives text 11.
        Key(box, Keys.Down);
        Key(box, Keys.Down);
        Assert.Equal("text 11", box.Text);
        Enter(box);
        Assert.Equal(new[] { "text 11", "text 12", "text 10" }, host.Window.RecentSearchItems.Items.Take(3).Select(i => i.Text));

        // A text typed and searched again is not added twice; it goes to the top.
        TypeAndEnter(host, "text 5");
        // text 5 was already in the list, so the count stays 14 and the entry only moves to the
        // top.
        Assert.Equal(14, host.Window.RecentSearchItems.Items.Count);
        Assert.Single(host.Window.RecentSearchItems.Items, i => i.Text == "text 5");
        Assert.Equal("text 5", host.Window.RecentSearchItems.Items[0].Text);
      }
    }

    [Fact]
    public void AnEmptyBoxSearchesNothing()
    {
      using (var host = new HostedWindow(FiveRows))
      {
        var box = Box(host);
        TypeAndEnter(host, "engine");
        // The dirty flag is reset so the checks below show that empty searches leave it alone.
        host.Side.Dirty = false;
        Focus(host, 1);
        View(host).SelectRow(1);

        TypeAndEnter(host, "");
        ClickButton(host, "mToolStripSelectAll");
        // An empty search selects nothing and leaves the row 1 selection and focus as they were.
        Assert.Equal("1|1", Result(host));

        // The clear button empties the box.
        box.MaskBox.Text = "engine";
        box.PerformClick(box.Properties.Buttons.First(b => b.Kind == ButtonPredefines.Delete));
        Assert.Null(box.EditValue);
        Assert.Equal("", box.MaskBox.Text);
        ClickButton(host, "mToolStripSearchNext");
        Assert.Equal("1|1", Result(host));
        Assert.False(host.Side.Dirty);
        // The four items are the single "engine" search, the label and the two options, so the
        // empty texts were not recorded.
        Assert.Equal(4, host.Window.RecentSearchItems.Items.Count);

        // Clearing the drop-down's items leaves it empty.
        box.ClearItems();
        // ClearItems removes the options and the label as well as the recent texts.
        Assert.Empty(PopupItems(box));
      }
    }
  }
}
