/*
 * Shows the recent-search list in a popup beneath the search field as a vertical stack of label,
 * text and check items, each painted by SearchPopupItemRenderer. The parent SearchPopupCtrl
 * forwards keys to HandleProcessCmdKey, while mouse moves and clicks are handled here. Selection
 * lives in each item's Selected flag, with at most one set at a time. Clicking or pressing Return
 * on a text item raises TextItemSelected, and toggling a verdict check item raises
 * VerdictCheckItemChanged. Layout runs in RecalcItems, which BeginUpdate/EndUpdate can hold off
 * while a batch of items is added.
 */
using Vector.CANalyzer.DiagnosticParameterWindow.Definitions;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;


namespace Vector.CANalyzer.DiagnosticParameterWindow.Controls
{
    /// <summary>
    /// Popup container for the SearchPopupCtrl
    /// </summary>
    internal partial class SearchPopupCtrl
    {
        private class SearchPopupContainer : PopupContainerControl
        {
            #region Event propagation

            /// <summary>
            /// Raised when a text item is clicked, or when Return is pressed while a text item is
            /// selected and the popup is open.
            /// </summary>
            public event EventHandler<PopupItemEventArgs> TextItemSelected;

            /// <summary>
            /// Raised only for SearchVerdictPopupCheckItem toggles; other check items change
            /// silently.
            /// </summary>
            public event EventHandler<PopupItemEventArgs> VerdictCheckItemChanged;

            /// <summary>
            /// Raised on every handled Return key, after any TextItemSelected for the same
            /// keypress.
            /// </summary>
            public event EventHandler ReturnKeyPressed;

            #endregion // Event propagation

            #region Properties

            /// <summary>
            /// Reads and writes go through the items' Selected flags, so setting null clears the
            /// selection and repaints.
            /// </summary>
            public SearchPopupItem SelectedItem
            {
                get { return GetSelectedItem(); }
                set { SelectItem(value); }
            }

            private SearchPopupCtrl ParentCtrl { get; set; }

            /// <summary>
            /// The parent's font is used so that measuring and drawing match the edit field.
            /// </summary>
            private Font UsedFont
            {
                get { return ParentCtrl.Font; }
            }

            #endregion // Properties

            #region Variables

            /// <summary>
            /// Nesting depth of BeginUpdate calls; layout is skipped while it is above zero.
            /// </summary>
            private int mUpdatingCounter;
            /// <summary>
            /// Last mouse position seen, used so that hover selection changes only when the pointer
            /// actually moves.
            /// </summary>
            private Point mLastMousePos;
            private SearchPopupItemCollection mItems;

            #endregion // Variables

            #region Lifecycle

            /// <summary>
            /// The height starts at 0, and the list is laid out once items arrive through the
            /// collection events.
            /// </summary>
            public SearchPopupContainer(SearchPopupCtrl parentCtrl)
                : base()
            {
                ParentCtrl = parentCtrl;

                mUpdatingCounter = 0;
                mLastMousePos = Point.Empty;

                mItems = new SearchPopupItemCollection();
                // Any ItemAdded or ItemRemoved the collection raises triggers a relayout.
                mItems.ItemAdded += new EventHandler<PopupItemEventArgs>(Items_ItemAdded);
                mItems.ItemRemoved += new EventHandler<PopupItemEventArgs>(Items_ItemRemoved);
                LookAndFeel.UseDefaultLookAndFeel = false;
                Height = 0;

                Disposed += new EventHandler(SearchPopupContainer_Disposed);
            }

            /// <summary>
            /// Detaches the collection handlers when the popup is disposed.
            /// </summary>
            private void SearchPopupContainer_Disposed(object sender, EventArgs e)
            {
                Disposed -= new EventHandler(SearchPopupContainer_Disposed);
                mItems.ItemAdded -= new EventHandler<PopupItemEventArgs>(Items_ItemAdded);
                mItems.ItemRemoved -= new EventHandler<PopupItemEventArgs>(Items_ItemRemoved);
            }

            private void Items_ItemRemoved(object sender, PopupItemEventArgs e)
            {
                RecalcItems();
            }

            private void Items_ItemAdded(object sender, PopupItemEventArgs e)
            {
                RecalcItems();
            }

            #endregion // Lifecycle

            #region Event implementation 

            /// <summary>
            /// Each item's width follows the client width, so backgrounds span the whole popup.
            /// </summary>
            protected override void OnResize(EventArgs e)
            {
                base.OnResize(e);

                foreach (var item in mItems)
                {
                    item.Width = ClientRectangle.Width;
                }
            }

            /// <summary>
            /// Backgrounds are drawn here and foregrounds in OnPaint; an item of any other type is
            /// not drawn.
            /// </summary>
            protected override void OnPaintBackground(PaintEventArgs e)
            {
                base.OnPaintBackground(e);

                foreach (var item in mItems)
                {
                    if (item is SearchPopupLabelItem)
                    {
                        SearchPopupItemRenderer.DrawLabelItemBackground(item as SearchPopupLabelItem, e.Graphics);
                    }
                    else if (item is SearchPopupTextItem)
                    {
                        SearchPopupItemRenderer.DrawTextItemBackground(item as SearchPopupTextItem, e.Graphics);
                    }
                    else if (item is SearchPopupCheckItem)
                    {
                        SearchPopupItemRenderer.DrawCheckBoxItemBackground(item as SearchPopupCheckItem, e.Graphics);
                    }
                }
            }

            /// <summary>
            /// The base OnPaint is not called; all content comes from the renderer.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                foreach (var item in mItems)
                {
                    if (item is SearchPopupLabelItem)
                    {
                        SearchPopupItemRenderer.DrawLabelItem(item as SearchPopupLabelItem, e.Graphics, UsedFont);
                    }
                    else if (item is SearchPopupTextItem)
                    {
                        SearchPopupItemRenderer.DrawTextItem(item as SearchPopupTextItem, e.Graphics, UsedFont);
                    }
                    else if (item is SearchPopupCheckItem)
                    {
                        SearchPopupItemRenderer.DrawCheckBoxItem(item as SearchPopupCheckItem, e.Graphics, UsedFont);
                    }
                }
            }

            /// <summary>
            /// The position check stops repeated move events at the same point from reselecting and
            /// invalidating; a pointer over no item clears the selection.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);

                if (e.Location != mLastMousePos)
                {
                    SelectItem(GetItemUnderCursor());
                    mLastMousePos = e.Location;
                }
            }

            /// <summary>
            /// A check item is toggled, a text item is reported, and labels or empty space do
            /// nothing.
            /// </summary>
            protected override void OnClick(System.EventArgs e)
            {
                base.OnClick(e);

                var selectedItem = GetItemUnderCursor();
                if (selectedItem is SearchPopupCheckItem)
                {
                    ToggleCheckItem((selectedItem as SearchPopupCheckItem));
                }
                else if (selectedItem is SearchPopupTextItem)
                {
                    FireEventTextItemSelected(selectedItem as SearchPopupTextItem);
                }
            }

            private void FireEventTextItemSelected(SearchPopupTextItem textItem)
            {
                if (TextItemSelected != null)
                {
                    TextItemSelected(this, new PopupItemEventArgs(textItem));
                }
            }

            private void FireEventCheckItemChanged(SearchVerdictPopupCheckItem itemCheck)
            {
                if (VerdictCheckItemChanged != null)
                {
                    VerdictCheckItemChanged(this, new PopupItemEventArgs(itemCheck));
                }
            }

            private void FireEventReturnKeyPressed()
            {
                if(ReturnKeyPressed != null)
                {
                    ReturnKeyPressed(this, EventArgs.Empty);
                }
            }

            /// <summary>
            /// Item bounds are in client coordinates and Control.MousePosition is in screen
            /// coordinates, so each rectangle is converted before testing; the first hit in list
            /// order wins.
            /// </summary>
            private SearchPopupItem GetItemUnderCursor()
            {
                foreach (var item in mItems)
                {
                    var screenRect = RectangleToScreen(item.Bounds);
                    if (screenRect.Contains(Control.MousePosition))
                    {
                        return item;
                    }
                }
                return null;
            }

            /// <summary>
            /// Keys are passed to the parent, whose ProcessCmdKey calls back into
            /// HandleProcessCmdKey, so one path handles keys whether focus is in the edit field or
            /// here.
            /// </summary>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                return ParentCtrl.ProcessCmdKey(ref msg, keyData);
            }

            /// <summary>
            /// Returns true when the key was consumed, and newSelectedItem is the resulting
            /// selection for the parent to show. With the popup closed, Up and Down step only
            /// through text items, while Space and Return pass through.
            /// </summary>
            public bool HandleProcessCmdKey(Keys keyData, out SearchPopupItem newSelectedItem)
            {
                newSelectedItem = null;
                if (keyData == Keys.Up)
                {
                    // Up with the popup open moves to the previous text or check item, skipping
                    // labels.
                    SelectPreviousItem(!ParentCtrl.IsPopupOpen);
                    newSelectedItem = SelectedItem;
                    return true;
                }

                if (keyData == Keys.Down)
                {
                    SelectNextItem(!ParentCtrl.IsPopupOpen);
                    newSelectedItem = SelectedItem;
                    return true;
                }

                if (keyData == Keys.Space && (SelectedItem is SearchPopupCheckItem) && ParentCtrl.IsPopupOpen)
                {
                    ToggleCheckItem(SelectedItem as SearchPopupCheckItem);
                    newSelectedItem = SelectedItem;
                    return true;
                }

                if (keyData == Keys.Return && ParentCtrl.IsPopupOpen)
                {
                    // A selected text item is reported first, then ReturnKeyPressed; the parent
                    // handles these by closing the popup and starting a search.
                    if (SelectedItem is SearchPopupTextItem)
                    {
                        FireEventTextItemSelected(SelectedItem as SearchPopupTextItem);
                    }
                    FireEventReturnKeyPressed();
                    return true;
                }

                return false;
            }

            /// <summary>
            /// The toggled item is repainted at once through a temporary Graphics instead of by
            /// invalidating the whole popup.
            /// </summary>
            public void ToggleCheckItem(SearchPopupCheckItem itemCheck)
            {
                itemCheck.Checked = !itemCheck.Checked;

                using (var tmpGraphics = CreateGraphics())
                {
                    SearchPopupItemRenderer.DrawCheckBoxItemBackground(itemCheck, tmpGraphics);
                    SearchPopupItemRenderer.DrawCheckBoxItem(itemCheck, tmpGraphics, UsedFont);
                }

                if (itemCheck is SearchVerdictPopupCheckItem)
                {
                    FireEventCheckItemChanged(itemCheck as SearchVerdictPopupCheckItem);
                }
            }

            /// <summary>
            /// Moves to the nearest earlier eligible item. With no selection, or with the first
            /// item selected, nothing changes; if no earlier item qualifies the selection stays as
            /// it is.
            /// </summary>
            public void SelectPreviousItem(bool textItemOnly)
            {
                SearchPopupItem itemToSelect = null;
                var selected = GetSelectedItem();
                if (selected != null && mItems.IndexOf(selected) > 0)
                {
                    for (int n = mItems.IndexOf(selected) - 1; n >= 0; --n)
                    {
                        if (textItemOnly && mItems[n] is SearchPopupTextItem)
                        {
                            itemToSelect = mItems[n];
                            break;
                        }
                        else if (!textItemOnly && ((mItems[n] is SearchPopupTextItem) || (mItems[n] is SearchPopupCheckItem)))
                        {
                            itemToSelect = mItems[n];
                            break;
                        }
                    }
                }

                if (itemToSelect != null)
                {
                    SelectItem(itemToSelect);
                }
            }

            /// <summary>
            /// Moves to the nearest later eligible item. With no selection, the first item is taken
            /// if it qualifies, otherwise the scan starts after it; for example, with items [label,
            /// text, check] and textItemOnly false, the first call selects index 1.
            /// </summary>
            public void SelectNextItem(bool textItemOnly)
            {
                SearchPopupItem itemToSelect = null;
                var selected = GetSelectedItem();
                var itemSelected = false;

                if (selected == null && mItems.Count > 0)
                {
                    selected = mItems[0];
                    if (textItemOnly && selected is SearchPopupTextItem)
                    {
                        itemToSelect = selected;
                        itemSelected = true;
                    }
                    else if (!textItemOnly && ((selected is SearchPopupTextItem) || (selected is SearchPopupCheckItem)))
                    {
                        itemToSelect = selected;
                        itemSelected = true;
                    }
                }
                // This is skipped when the first item was just chosen, and also when the selection
                // is already the last item.
                if (selected != null && !itemSelected && mItems.IndexOf(selected) < (mItems.Count - 1))
                {
                    for (int n = mItems.IndexOf(selected) + 1; n < mItems.Count; ++n)
                    {
                        if (textItemOnly && mItems[n] is SearchPopupTextItem)
                        {
                            itemToSelect = mItems[n];
                            break;
                        }
                        else if (!textItemOnly && ((mItems[n] is SearchPopupTextItem) || (mItems[n] is SearchPopupCheckItem)))
                        {
                            itemToSelect = mItems[n];
                            break;
                        }
                    }
                }

                if (itemToSelect != null)
                {
                    SelectItem(itemToSelect);
                }
            }

            /// <summary>
            /// Clears every flag before setting the new one, which keeps at most one item selected.
            /// </summary>
            private void SelectItem(SearchPopupItem itemToSelect)
            {
                for (int n = 0; n < mItems.Count; ++n)
                {
                    mItems[n].Selected = false;
                }

                if (itemToSelect != null)
                {
                    itemToSelect.Selected = true;
                }

                Invalidate();
            }

            /// <summary>
            /// Returns the first item whose Selected flag is set, or null.
            /// </summary>
            private SearchPopupItem GetSelectedItem()
            {
                for (int n = 0; n < mItems.Count; ++n)
                {
                    if (mItems[n].Selected)
                    {
                        return mItems[n];
                    }
                }

                return null;
            }

            /// <summary>
            /// Iterates a separate list from GetCheckedCheckItems, so toggling items inside the
            /// loop does not disturb the iteration; each toggle raises VerdictCheckItemChanged.
            /// </summary>
            public void UncheckAllVerdictCheckBoxes()
            {
                foreach (var itemCheck in GetCheckedCheckItems())
                {                    
                    if (itemCheck.Checked && (itemCheck is SearchVerdictPopupCheckItem))
                    {
                        ToggleCheckItem(itemCheck);
                    }
                }
            }

            /// <summary>
            /// Returns a new list of checked check items of every kind, verdict and options alike,
            /// in display order.
            /// </summary>
            public List<SearchPopupCheckItem> GetCheckedCheckItems()
            {
                var outputList = new List<SearchPopupCheckItem>();

                foreach (object item in mItems)
                {
                    if(item is SearchPopupCheckItem)
                    {
                        var searchpopupcheckitem = item as SearchPopupCheckItem;
                        if(searchpopupcheckitem.Checked)
                        {
                            outputList.Add(searchpopupcheckitem);
                        }  
                    } 
                }
                return outputList;
            }

            /// <summary>
            /// Calls must be paired with EndUpdate; layout resumes only when the outermost
            /// EndUpdate runs.
            /// </summary>
            public void BeginUpdate()
            {
                ++mUpdatingCounter;
            }

            public void EndUpdate()
            {
                // The counter never goes below zero, so an unmatched EndUpdate still triggers a
                // relayout.
                if (mUpdatingCounter > 0)
                {
                    --mUpdatingCounter;
                }

                if (mUpdatingCounter == 0)
                {
                    RecalcItems();
                }
            }

            public void AddItem(SearchPopupItem item)
            {
                mItems.Add(item);
            }

            public void InsertItem(int index, SearchPopupItem item)
            {
                mItems.Insert(index, item);
            }

            public void ClearItems()
            {
                mItems.Clear();
            }

            /// <summary>
            /// Case-insensitive prefix match against text items only, returning the first hit in
            /// list order or null.
            /// </summary>
            public SearchPopupTextItem FirstStartsWith(string text)
            {
                return mItems.FirstOrDefault
                (
                    (item) => item is SearchPopupTextItem && item.Text.ToLower().StartsWith(text.ToLower())
                ) as SearchPopupTextItem;
            }

            /// <summary>
            /// Takes the widest measured item, adds an 8-pixel margin and caps the result at 250;
            /// for example, a widest item of 100 gives 108, and one of 300 gives 250.
            /// </summary>
            public int GetRequiredWidth()
            {
                var widthResult = 0;

                using (Graphics g = this.CreateGraphics())
                {
                    foreach (var item in mItems)
                    {
                        var itemWidth = item.RequiredItemWidth(g, UsedFont);
                        if (itemWidth > widthResult)
                        {
                            widthResult = itemWidth;
                        }
                    }
                }

                widthResult += 8;

                return widthResult <= 250 ? widthResult : 250;
            }

            /// <summary>
            /// Stacks the items top to bottom, each starting at the previous item's bottom. If
            /// three items each end 20 pixels below their top, they sit at 0, 20 and 40, and the
            /// height becomes 60 + 2 = 62; an empty list gives a height of 2.
            /// </summary>
            private void RecalcItems()
            {
                if (mUpdatingCounter == 0)
                {
                    using (var g = ParentCtrl.CreateGraphics())
                    {
                        for (int n = 0; n < mItems.Count; ++n)
                        {
                            // Each item's bounds are recomputed for the current client width
                            // before its Top is placed.
                            mItems[n].RecalcBounds(g, UsedFont, ClientRectangle.Width);

                            if (n == 0)
                            {
                                mItems[n].Top = 0;
                            }
                            else
                            {
                                mItems[n].Top = mItems[n - 1].Bounds.Bottom;
                            }
                        }
                    }

                    Height = (mItems.Count > 0 ? mItems[mItems.Count - 1].Bounds.Bottom : 0) + 2;
                }
            }

        }
        #endregion // Event implementation
     }
}
