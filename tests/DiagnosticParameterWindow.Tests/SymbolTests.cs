/*
 * Tests the name column editor of the parameter grid: picking a symbol by typing and arrow keys on
 * the new item row, rejecting text that names no symbol, and replacing a row's parameter through
 * the symbol selection dialog. Each test opens a host with four parameters and checks the grid
 * rows and the items in host.Side. The helpers drive the editor by calling its members
 * "ProcessCmdKey" and "OnClickButton" by name through HostedWindow.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Vector.PopupList.Data;
using Vector.PopupList.Editors;
using Vector.SymbolSelection.Controls;
using SymbolTypes = Vector.SymbolSelection.Controls.SymbolTypes;
using Xunit;

namespace DiagnosticParameterWindow.Tests
{
  public class SymbolTests
  {
    private static PopupListEdit EditName(HostedWindow host, int rowHandle)
    {
      return (PopupListEdit)GridTests.Edit(host, rowHandle, "mColName");
    }

    /// <summary>
    /// Sends the key through the editor's command key handling with an empty message, as a key
    /// press in the editor would.
    /// </summary>
    private static void Key(PopupListEdit edit, Keys key)
    {
      HostedWindow.Call(edit, "ProcessCmdKey", new Message(), key);
    }

    /// <summary>The editor's custom button (the symbol selection) clicked; the dialog's answer is given by the action.</summary>
    private static void SelectWithDialog(PopupListEdit edit, System.Action<SymbolSelectionDialog> answer)
    {
      // The answer is registered before the click because the click opens the dialog.
      HostedWindow.WhenOpen(answer);
      // Takes the first visible glyph button; the editor's other buttons have other kinds.
      var custom = edit.Properties.Buttons.First(b => b.Kind == ButtonPredefines.Glyph && b.Visible);
      HostedWindow.Call(edit, "OnClickButton", new EditorButtonObjectInfoArgs(custom));
    }

    private static void Choose(SymbolSelectionDialog dialog, string symbol)
    {
      var list = HostedWindow.Find<ListBox>(dialog);
      // Selects the first entry whose text starts with the symbol; if none does, First throws and
      // the test fails.
      list.SelectedIndex = Enumerable.Range(0, list.Items.Count).First(i => list.Items[i].ToString().StartsWith(symbol));
      HostedWindow.Find<Button>(dialog, b => b.Text == "OK").PerformClick();
    }

    [Fact]
    public void ASymbolChosenFromTheListOnTheNewItemRowBecomesARowWithANativeItemAtTheEnd()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        var edit = EditName(host, GridControl.NewItemRowHandle);
        edit.MaskBox.Text = "Software";
        // Down moves to the first suggestion for "Software" and Enter commits it, which here is
        // Engine/Identification_Read/SoftwareVersion.
        Key(edit, Keys.Down);
        Key(edit, Keys.Enter);
        // Committing the new row must succeed before the added item can be checked.
        Assert.True(host.Get<GridView>("mGridView").UpdateCurrentRow());

        var row = HostConfigurationTests.Rows(host).Last();
        var native = host.Side.Items.Last();
        // The four configured parameters plus the one added from the new item row.
        Assert.Equal(5, host.Side.Items.Count);
        Assert.Same(native, row.ParameterItemNet);
        Assert.Equal("Engine/Identification_Read/SoftwareVersion", native.Parameter.SymbolName);
        Assert.True(native.AutoRead);
        Assert.Equal("500", native.CycleTime);
        Assert.Equal("258", row.Value);
        Assert.True(host.Side.Dirty);
        // The chosen symbol must also appear in the shared provider's most recently used list.
        Assert.Contains(SymbolPopupListDataProviderMru(), i => i.Text == row.ParameterEditValue.Item.Text);
      }
    }

    private static System.Collections.Generic.List<PopupListItem> SymbolPopupListDataProviderMru()
    {
      return Vector.CANalyzer.DiagnosticParameterWindow.Controls.SymbolPopupListDataProvider.Instance.MRUItems;
    }

    [Fact]
    public void FreeTextThatNamesNoSymbolIsNotAccepted()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        var edit = EditName(host, GridControl.NewItemRowHandle);
        edit.MaskBox.Text = "NoSuchParameter";
        // Validation fails, so no item is added and the count stays at four.
        Assert.False(host.Get<GridView>("mGridView").ValidateEditor());
        Assert.Equal(4, host.Side.Items.Count);
      }
    }

    [Fact]
    public void TheSelectionDialogOffersSingleSignalsAndVariablesAndItsSymbolReplacesTheRowsParameter()
    {
      using (var host = new HostedWindow(HostConfigurationTests.FourParameters))
      {
        var native = host.Side.Items[0];
        // Recorded so the later check can see that the native item's change counter went up.
        int changes = native.DataChanges;
        var edit = EditName(host, 0);

        SymbolSelectionDialog shown = null;
        // Both start true, so the later assertion passes only if the handler found both buttons
        // hidden.
        bool applyVisible = true, helpVisible = true;
        SelectWithDialog(edit, dialog =>
        {
          shown = dialog;
          applyVisible = HostedWindow.Find<Button>(dialog, b => b.Text == "Apply").Visible;
          helpVisible = HostedWindow.Find<Button>(dialog, b => b.Text == "Help").Visible;
          dialog.CancelButton.PerformClick();
        });
        Assert.Equal(SymbolTypes.SignalValue | SymbolTypes.Variable, shown.SelectableSymbolTypes);
        Assert.False(shown.Options.MultiSelect);
        Assert.False(applyVisible || helpVisible);
        // Cancelling the dialog leaves the row's symbol unchanged.
        Assert.Equal("Engine/EngineData_Read/RPM", ((SymbolListItem)((PopupListEditValue)edit.EditValue).Item).SymbolSelectionItem.FullName);

        SelectWithDialog(edit, dialog => Choose(dialog, "Engine/EngineData_Read/Temperature"));
        Assert.True(host.Get<GridView>("mGridView").UpdateCurrentRow());

        var row = HostConfigurationTests.Rows(host)[0];
        Assert.Equal("Engine/EngineData_Read/Temperature", native.Parameter.SymbolName);
        Assert.True(native.DataChanges > changes);
        // The grid shows the symbol path with "::" where the symbol name has "/".
        Assert.Equal("Engine::EngineData_Read::Temperature", row.GetParameterDisplayText());
        Assert.Equal("85", row.Value);
      }
    }
  }
}
