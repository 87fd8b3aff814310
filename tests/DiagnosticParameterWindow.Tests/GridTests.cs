/*
 * Exercises the parameter grid of a hosted window as a user would. Each test opens a HostedWindow
 * on the four-parameter configuration and reaches the control's private view, columns and tool
 * strip buttons by field name. It then edits, selects or clicks, and checks the rows, the native
 * items and the host's dirty flag. Edit opens a cell's editor, and CellCenter turns a row and
 * column into a client point for tool tip and mouse checks.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace DiagnosticParameterWindow.Tests
{
  public class GridTests
  {
    private static GridView View(HostedWindow host) { return host.Get<GridView>("mGridView"); }

    /// <summary>Opens the editor of a cell as a click on the focused cell does.</summary>
    internal static BaseEdit Edit(HostedWindow host, int rowHandle, string column)
    {
      var view = View(host);
      // The row is focused before the column, and ShowEditor opens only the focused cell's editor;
      // where the cell may not be edited, ActiveEditor stays null.
      view.FocusedRowHandle = rowHandle;
      view.FocusedColumn = host.Get<GridColumn>(column);
      view.ShowEditor();
      return view.ActiveEditor;
    }

    internal static Point CellCenter(HostedWindow host, int rowHandle, string column)
    {
      // CellBounds is non-public, so it is called by reflection; with X 100 and Width 81 the
      // center X is 100 + 40 = 140, because the halving rounds down.
      var bounds = (Rectangle)HostedWindow.Call(View(host), "CellBounds", rowHandle, host.Get<GridColumn>(column));
      return new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
    }

    [Fact]
    public void CycleTimeAndAutoReadEditsReachTheNativeItemAndMarkTheHostUnsaved()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        var native = host.Side.Items[0];
        Edit(host, 0, "mColCycleTime").EditValue = "250";
        // Setting EditValue only changes the editor; UpdateCurrentRow posts it to the row, and
        // only after that does the value reach the native item.
        Assert.True(View(host).UpdateCurrentRow());
        Assert.Equal("250", native.CycleTime);
        Assert.True(host.Side.Dirty);

        // A click on the check box counts at once, without leaving the cell.
        ((CheckEdit)Edit(host, 0, "mColAutoRead")).Toggle();
        // Row 0 is configured with auto read True, so a single toggle must read false on both the
        // native item and the row.
        Assert.False(native.AutoRead);
        Assert.False(HostConfigurationTests.Rows(host)[0].AutoRead);
      }
    }

    [Fact]
    public void AnEmptyOrTooLargeCycleTimeShowsItsValidationMarkUntilItIsFixed()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        Edit(host, 1, "mColCycleTime").EditValue = "";
        View(host).UpdateCurrentRow();
        var grid = host.Get<GridControl>("mGridControl");
        Assert.StartsWith("Cycle time is invalid.", host.ToolTipAt(grid, CellCenter(host, 1, "mColCycleTime")));

        // 86400001 is one above the largest value accepted below, so the mark stays; 86400000 then
        // clears it, and the tool tip becomes null.
        Edit(host, 1, "mColCycleTime").EditValue = "86400001";
        View(host).UpdateCurrentRow();
        Assert.StartsWith("Cycle time is invalid.", host.ToolTipAt(grid, CellCenter(host, 1, "mColCycleTime")));

        Edit(host, 1, "mColCycleTime").EditValue = "86400000";
        View(host).UpdateCurrentRow();
        Assert.Null(host.ToolTipAt(grid, CellCenter(host, 1, "mColCycleTime")));
      }
    }

    [Fact]
    public void AnEmptyNameOnTheNewItemRowIsRefusedAndOtherCellsThereDontOpen()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        var view = View(host);
        // On the new-item row only the name cell opens, so Edit returns no editor for the cycle
        // time.
        Assert.Null(Edit(host, GridControl.NewItemRowHandle, "mColCycleTime"));

        string error = null;
        // The handler writes null for a valid result, so error holds only the text of the last
        // failed validation.
        view.ValidatingEditor += (s, e) => error = e.Valid ? null : e.ErrorText;
        Edit(host, GridControl.NewItemRowHandle, "mColName").EditValue = null;
        Assert.False(view.ValidateEditor());
        Assert.StartsWith("No request parameter specified.<br/>Please specify a request parameter.", error);
        // The refused editor stays open and no row is added: the list still holds the four
        // configured parameters.
        Assert.NotNull(view.ActiveEditor);
        Assert.Equal(4, host.Control.ParameterList.Count);
      }
    }

    [Fact]
    public void DeletingTwoSelectedRowsRemovesThemAndTheirNativeItems()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        var view = View(host);
        var delete = host.Get<ToolStripButton>("mToolStripDelete");
        view.ClearSelection();
        Assert.False(delete.Enabled);

        view.SelectRow(0);
        view.SelectRow(2);
        Assert.True(delete.Enabled);
        delete.PerformClick();

        // Rows 0 and 2 are deleted, so the Brakes and AllEcus rows remain, and their native items
        // keep identities 2 and 4 from the configuration order.
        Assert.Equal(new[] { "Brakes::BrakeStatus_Read::Pressure", "AllEcus::Session_Read::ActiveSession" },
          HostConfigurationTests.Rows(host).Select(r => r.GetParameterDisplayText()));
        Assert.Equal(new uint[] { 2, 4 }, host.Side.Items.Select(i => i.Identity));
        Assert.True(host.Side.Dirty);
        Assert.False(delete.Enabled);
      }
    }

    [Fact]
    public void BestFitWidensTheParameterColumnToTheFullName()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        var name = host.Get<GridColumn>("mColName");
        // At 80 pixels the name no longer fits, so the grid cuts it off with an ellipsis.
        name.Width = 80;
        Assert.EndsWith("...", View(host).GetRowCellDisplayText(0, name));

        host.Get<ToolStripButton>("mToolStripButtonBestFit").PerformClick();

        // The best-fit width must cover the full name as measured in the column's cell font; the
        // failure message shows both widths.
        int full = TextRenderer.MeasureText("Brakes::BrakeStatus_Read::Pressure", name.AppearanceCell.Font).Width;
        Assert.True(name.Width >= full, name.Width + " < " + full);
        Assert.Equal("Brakes::BrakeStatus_Read::Pressure", View(host).GetRowCellDisplayText(1, name));
      }
    }

    [Fact]
    public void TheHeaderMenuShowsAndHidesAColumn()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        var view = View(host);
        var raw = host.Get<GridColumn>("mColRawValue");
        Assert.False(raw.Visible);

        DevExpress.XtraGrid.Menu.GridViewMenu menu = null;
        view.PopupMenuShowing += (s, e) => menu = e.Menu;
        var grid = host.Get<GridControl>("mGridControl");
        // X lies in the name column and Y at half the header height, so the point hits the name
        // column's header.
        var header = new Point(CellCenter(host, 0, "mColName").X, HostedWindow.Property<int>(view, "HeaderHeight") / 2);
        // Pressing and releasing the right button through the grid's non-public raisers opens the
        // header menu, which PopupMenuShowing hands to the captured variable.
        HostedWindow.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, header.X, header.Y, 0));
        HostedWindow.Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, header.X, header.Y, 0));

        var item = menu.Items.First(i => i.Caption == "Raw value");
        item.PerformClick();
        Assert.True(raw.Visible);
        item.PerformClick();
        Assert.False(raw.Visible);
      }
    }
  }
}
