/*
 * Provides a search field with a drop-down of recent searches plus check items that either change
 * search options or replace typed text with verdict choices. The edit part and the nested
 * SearchPopupContainer talk through events: a chosen text item becomes the EditValue, a verdict
 * toggle disables typing and shows the checked verdicts, and Return or Enter raises
 * NotifyProcessSearch. Typing is allowed only while no verdict item is checked, and most handlers
 * branch on that. The owning window reads the request through GetSelection, which also records it
 * in the recent-search list.
 */
using Vector.CANalyzer.DiagnosticParameterWindow.Definitions;
using Vector.CANalyzer.DiagnosticParameterWindow.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;


namespace Vector.CANalyzer.DiagnosticParameterWindow.Controls
{

    internal partial class SearchPopupCtrl : PopupContainerEdit
    {
        #region Event propagation

        /// <summary>
        /// Raised with a false argument when Return or Enter starts a search; subscribers then
        /// fetch the terms through GetSelection.
        /// </summary>
        public event EventHandler<NotifyProcessSearchEventArgs> NotifyProcessSearch;

        /// <summary>
        /// Raised on Tab (Left when Shift is held, Right otherwise) so the owner can move focus.
        /// </summary>
        public event EventHandler<NotifySelectNextItemEventArgs> NotifySelectNextItem;

        #endregion // Event propagation

        #region Properties

        public static string SearchOptionsString
        {
            get { return Resources.StrSearchOptions; }
        }

        public static string SearchMatchCaseString
        {
            get { return Resources.StrSearchCase; }
        }

        public static string SearchWholeWordsString
        {
            get { return Resources.StrSearchWholeWord; }
        }

        public DiagnosticParameterWindowControl DiagnosticParameterWindowCtrl
        {
            get;
            private set;
        }

        /// <summary>
        /// Typed view of the popup control, which is set in the constructor.
        /// </summary>
        private SearchPopupContainer SearchPopupContainerCtrl
        {
            get { return Properties.PopupControl as SearchPopupContainer; }
        }

        /// <summary>
        /// True while no verdict check item is checked; checking any verdict switches the field to
        /// verdict mode.
        /// </summary>
        private bool IsEditingAllowed
        {
            get
            {
                return SearchPopupContainerCtrl.GetCheckedCheckItems().FirstOrDefault(e => e is SearchVerdictPopupCheckItem) == null;
            }
        }

        #endregion // Properties

        #region Variables

        /// <summary>
        /// Set while the edit box's enabled state and focus are being changed, so that DoClosePopup
        /// ignores close requests caused by those changes.
        /// </summary>
        private bool IsDisablingInProcess { get; set; }

        #endregion // Variables

        #region Lifecycle

        /// <summary>
        /// The popup control has to be assigned before the handlers are attached, because
        /// SearchPopupContainerCtrl reads it back from Properties.
        /// </summary>
        public SearchPopupCtrl()
        {
            IsDisablingInProcess = false;

            Properties.PopupControl = new SearchPopupContainer(this);
            Properties.PopupControl.Disposed += new System.EventHandler(PopupControl_Disposed);

            SearchPopupContainerCtrl.VerdictCheckItemChanged += new EventHandler<PopupItemEventArgs>(SearchPopupContainerCtrl_VerdictCheckStateChanged);
            SearchPopupContainerCtrl.TextItemSelected += new EventHandler<PopupItemEventArgs>(SearchPopupContainerCtrl_TextItemSelected);
            SearchPopupContainerCtrl.ReturnKeyPressed += new EventHandler(SearchPopupContainerCtrl_ReturnKeyPressed);
        }

        /// <summary>
        /// Init has to run before the popup is shown, because filling the list reads the recent
        /// items through DiagnosticParameterWindowCtrl.
        /// </summary>
        public void Init(DiagnosticParameterWindowControl diagnosticParameterWindowCtrl)
        {
            DiagnosticParameterWindowCtrl = diagnosticParameterWindowCtrl;

            UpdatePopupListItems();            
        }

        protected override void InitLayout()
        {
            base.InitLayout();
            
            Properties.LookAndFeel.Style = LookAndFeelStyle.UltraFlat;
            Properties.BorderStyle = BorderStyles.Default;
            Properties.LookAndFeel.UseDefaultLookAndFeel = false;

            Properties.TextEditStyle = TextEditStyles.Standard;
            
            Properties.PopupSizeable = false;
            Properties.NullValuePrompt = Resources.StrSearchForNull;
            Properties.NullValuePromptShowForEmptyValue = true;
            Properties.ShowPopupCloseButton = false;

            Properties.Buttons.Clear();

            Properties.Buttons.Add(new EditorButton(ButtonPredefines.Delete));

            // The Delete button sits at index 0, and the combo button's index becomes the action
            // button that opens the popup.
            Properties.ActionButtonIndex = Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));

        }

        /// <summary>
        /// Detaches the handlers once the popup control is disposed.
        /// </summary>
        private void PopupControl_Disposed(object sender, System.EventArgs e)
        {
            Properties.PopupControl.Disposed -= new System.EventHandler(PopupControl_Disposed);
            SearchPopupContainerCtrl.VerdictCheckItemChanged -= new EventHandler<PopupItemEventArgs>(SearchPopupContainerCtrl_VerdictCheckStateChanged);
            SearchPopupContainerCtrl.TextItemSelected -= new EventHandler<PopupItemEventArgs>(SearchPopupContainerCtrl_TextItemSelected);
            SearchPopupContainerCtrl.ReturnKeyPressed -= new EventHandler(SearchPopupContainerCtrl_ReturnKeyPressed);
        }
        #endregion // Lifecycle

        #region Event implementation
        /// <summary>
        /// Enables or disables typing, then rewrites the display text, which in verdict mode shows
        /// the checked verdict names.
        /// </summary>
        private void SearchPopupContainerCtrl_VerdictCheckStateChanged(object sender, PopupItemEventArgs e)
        {
            SetMaskBoxEnabledState();
            MaskBox.OverrideDisplayText(String.Empty);
            OverwriteMaskBoxText();
        }

        /// <summary>
        /// Picking a text item leaves verdict mode: the verdicts are cleared, which would otherwise
        /// change the selection, and then the chosen item is reselected.
        /// </summary>
        private void SearchPopupContainerCtrl_TextItemSelected(object sender, PopupItemEventArgs e)
        {
            if (!IsEditingAllowed)
            {
                SearchPopupContainerCtrl.UncheckAllVerdictCheckBoxes();
                SearchPopupContainerCtrl.SelectedItem = e.Item;
            }

            EditValue = e.Item;

            // The pick is reported to the recent-search list before the popup closes.
            DiagnosticParameterWindowCtrl.DiagnosticParameterWindow.RecentSearchItems.UserSelectedItem(e.Item);

            ClosePopup(PopupCloseMode.Immediate);
        }

        private void SearchPopupContainerCtrl_ReturnKeyPressed(object sender, System.EventArgs e)
        {
            StartForwardSearch();
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);

            // Repaints the editor and its child controls inside one BeginUpdate/EndUpdate pair.
            BeginUpdate();
            Invalidate(true);
            EndUpdate();
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
        }

        /// <summary>
        /// The popup is as wide as the editor or the list's required width, whichever is larger,
        /// with the inner container 2 pixels narrower, presumably for the border; for example, with
        /// an editor of 200 and a required width of 250, the popup is 250 and the container 248.
        /// </summary>
        protected override Rectangle CalcPopupFormBounds(Size size)
        {
            var result = base.CalcPopupFormBounds(size);

            var requiredWidth = SearchPopupContainerCtrl.GetRequiredWidth();
            result.Width = (Width > requiredWidth) ? Width : requiredWidth;
            SearchPopupContainerCtrl.Width = result.Width - 2;           

            return result;
        }

        /// <summary>
        /// Refreshes the list from the recent items before each opening; focus goes to the text box
        /// only when typing is allowed.
        /// </summary>
        public override void ShowPopup()
        {
                        UpdatePopupListItems();
            base.ShowPopup();
            
            if (IsEditingAllowed)
            {
                this.MaskBox.Focus();
            }
        }

        /// <summary>
        /// While IsDisablingInProcess is set, close requests are ignored, and a Cancel close is
        /// carried out as Normal.
        /// </summary>
        protected override void DoClosePopup(PopupCloseMode closeMode)
        {
            if (!IsDisablingInProcess)
            {
                base.DoClosePopup(closeMode == PopupCloseMode.Cancel ? PopupCloseMode.Normal : closeMode);
            }
        }

        /// <summary>
        /// In typing mode, a check item left as EditValue is cleared and the text is fully
        /// selected, so the next keystroke replaces it.
        /// </summary>
        protected override void OnPopupClosed(PopupCloseMode closeMode)
        {
            base.OnPopupClosed(closeMode);

            if (IsEditingAllowed)
            {
                if (EditValue is SearchPopupCheckItem)
                {
                    EditValue = null;
                }
                MaskBox.MaskBoxSelectAll();
            }
        }

        /// <summary>
        /// Tab is handled here even with no popup open; other keys go through the container's
        /// HandleProcessCmdKey before the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.WParam.ToInt32() == WindowConstants.VK_TAB && NotifySelectNextItem != null)
            {
                var direction = ((keyData & Keys.Modifiers) == Keys.Shift) ? ArrowDirection.Left : ArrowDirection.Right;
                NotifySelectNextItem(this, new NotifySelectNextItemEventArgs(direction));

                return true;
            }
            else
            {
                if (keyData == Keys.Right || keyData == Keys.Left)
                {
                    // When the whole text is selected, Right or Left collapses the selection to
                    // the end or the start instead of moving the caret inside the selection.
                    if (IsEditingAllowed && !String.IsNullOrEmpty(Text) && Text == SelectedText)
                    {
                        MaskBox.MaskBoxDeselectAll();
                        if (keyData == Keys.Right)
                        {
                            MaskBox.MaskBoxSelectionStart = Text.Length;
                        }
                        else
                        {
                            MaskBox.MaskBoxSelectionStart = 0;
                        }
                        return true;
                    }
                }
                SearchPopupItem newSelectedItem;
                // An item reached by arrow keys becomes the EditValue with its text selected, so
                // typing overwrites it.
                if (SearchPopupContainerCtrl.HandleProcessCmdKey(keyData, out newSelectedItem))
                {
                    if (newSelectedItem != null)
                    {
                        EditValue = newSelectedItem;
                        MaskBox.MaskBoxSelectAll();
                    }
                    return true;
                }
            }            

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnClickButton(EditorButtonObjectInfoArgs buttonInfo)
        {
            base.OnClickButton(buttonInfo);

            // Delete resets everything: verdicts unchecked, value and selection cleared, focus
            // back in the text box.
            if (buttonInfo.Button.Kind == ButtonPredefines.Delete)
            {
                SearchPopupContainerCtrl.UncheckAllVerdictCheckBoxes();
                EditValue = null;
                SearchPopupContainerCtrl.SelectedItem = null;
                this.MaskBox.Focus();
            }
        }

        protected override void OnMaskBox_ValueChanging(object sender, ChangingEventArgs e)
        {
            // While typing, the list selection follows the first recent text item that starts with
            // the typed text, or clears if none matches. This is skipped in verdict mode and while
            // a check item is selected.
            if ((e.NewValue is string) && IsEditingAllowed && !(SearchPopupContainerCtrl.SelectedItem is SearchPopupCheckItem))
            {
                SearchPopupContainerCtrl.SelectedItem = SearchPopupContainerCtrl.FirstStartsWith(e.NewValue as string);
            }

            base.OnMaskBox_ValueChanging(sender, e);
        }

        protected override void OnMaskBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter is marked handled so the base editor does not process it as well.
            if (e.KeyChar == '\r')
            {
                StartForwardSearch();
                e.Handled = true;
            }

            base.OnMaskBox_KeyPress(sender, e);
        }

        protected override void OnMaskBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicking into the text closes any open popup immediately.
            ClosePopup(PopupCloseMode.Immediate);

            base.OnMaskBox_MouseDown(sender, e);
        }

        /// <summary>
        /// The base display text is used only for a text item in typing mode; every other case goes
        /// to OverwriteMaskBoxText.
        /// </summary>
        protected override void UpdateMaskBoxDisplayText()
        {
            if (IsEditingAllowed && (EditValue is SearchPopupTextItem))
            {
                base.UpdateMaskBoxDisplayText();
            }
            else
            {
                OverwriteMaskBoxText();
            }
        }

        /// <summary>
        /// The popup is closed before subscribers are notified, so that the search runs with the
        /// list hidden.
        /// </summary>
        private void StartForwardSearch()
        {
            if (IsPopupOpen)
            {
                DoClosePopup(PopupCloseMode.Immediate);
            }
            
            if(NotifyProcessSearch != null)
            {
                NotifyProcessSearch(this, new NotifyProcessSearchEventArgs(false));
            }            
        }

        #endregion // Event implementation

        #region Internal implementation

        /// <summary>
        /// Refills the list from the recent-search items in one batch, so layout runs once at
        /// EndUpdate, and keeps the current EditValue selected when it is an item.
        /// </summary>
        private void UpdatePopupListItems()
        {
            SearchPopupContainerCtrl.BeginUpdate();

            ClearItems();

            foreach (var item in DiagnosticParameterWindowCtrl.DiagnosticParameterWindow.RecentSearchItems.Items)
            {
                AddItem(item);
            }

            SearchPopupContainerCtrl.SelectedItem = EditValue is SearchPopupItem ? EditValue as SearchPopupItem : null;
            
            SearchPopupContainerCtrl.EndUpdate();
        }

        /// <summary>
        /// In verdict mode, shows the checked verdict texts joined by " &amp; ", for example "X
        /// &amp; Y"; a check item as value in typing mode shows empty text, and otherwise the base
        /// text is shown.
        /// </summary>
        private void OverwriteMaskBoxText()
        {
            if (!IsEditingAllowed)
            {
                var searchVerdictCheckItemList = SearchPopupContainerCtrl.GetCheckedCheckItems();
                var buildCheckItemString = string.Empty;

                foreach (var item in searchVerdictCheckItemList)
                {
                    if (item is SearchVerdictPopupCheckItem)
                    {
                        if (buildCheckItemString.Length > 0)
                        {
                            buildCheckItemString += " & ";
                        }
                        buildCheckItemString += item.Text;
                    }
                }

                MaskBox.OverrideDisplayText(buildCheckItemString);
            }
            else if (IsEditingAllowed && (EditValue is SearchPopupCheckItem))
            {
                MaskBox.OverrideDisplayText(string.Empty);
            }
            else
            {
                // The base method is called directly, which avoids recursing through the override
                // that calls this method.
                base.UpdateMaskBoxDisplayText();
            }
        }

        /// <summary>
        /// The flag covers the focus changes, which could otherwise close the popup through
        /// DoClosePopup.
        /// </summary>
        private void SetMaskBoxEnabledState()
        {
            IsDisablingInProcess = true;
            if (IsEditingAllowed)
            {
                MaskBox.Enabled = true;
                MaskBox.Focus();
            }
            else
            {
                MaskBox.Enabled = false;
                this.Focus();
            }
            IsDisablingInProcess = false;
        }

        #endregion // Internal implementation

        #region Provided methods

        /// <summary>
        /// Retrieves the given input data (List of SearchPopupItem and List of SearchOptionsPopupCheckItem)
        /// </summary>
        public void GetSelection(out List<SearchPopupItem> selection, out List<SearchOptionsPopupCheckItem> options)
        {
            selection = new List<SearchPopupItem>();
            options = new List<SearchOptionsPopupCheckItem>();

            if (IsEditingAllowed)
            {
                if (EditValue is string && (EditValue as string).Length > 0)
                {
                    selection.Add(new SearchPopupTextItem(EditValue as string));
                    DiagnosticParameterWindowCtrl.DiagnosticParameterWindow.RecentSearchItems.AddItemFirst(selection[0]);
                    DiagnosticParameterWindowCtrl.DiagnosticParameterWindow.DiagnosticParameterWindowCallbacks.SetGlobalDirtyFlag();
                }
                else if (EditValue is SearchPopupTextItem)
                {
                    selection.Add(EditValue as SearchPopupTextItem);
                    DiagnosticParameterWindowCtrl.DiagnosticParameterWindow.RecentSearchItems.UserSelectedItem(selection[0]);
                }
            }
            else
            {
                foreach (var item in SearchPopupContainerCtrl.GetCheckedCheckItems())
                {
                    if (item is SearchVerdictPopupCheckItem)
                    {
                        selection.Add(item);
                    }
                }
            }
            foreach (var item in SearchPopupContainerCtrl.GetCheckedCheckItems())
            {
                if (item is SearchOptionsPopupCheckItem)
                {
                    options.Add(item as SearchOptionsPopupCheckItem);
                }
            }
        }

        /// <summary>
        /// Forwarded to the container, whose collection events trigger the relayout.
        /// </summary>
        public void ClearItems()
        {
            SearchPopupContainerCtrl.ClearItems();
        }

        public void AddItem(SearchPopupItem item)
        {
            SearchPopupContainerCtrl.AddItem(item);
        }

        #endregion // Provided methods

    }
}
