namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Collection of SearchPopupItem derived objects for the ListPopup control
    /// </summary>
    internal class SearchPopupItemCollection : IList<SearchPopupItem>
    {
        #region Events

        /// <summary>
        /// Occurs when a new item has been added
        /// </summary>
        public event EventHandler<PopupItemEventArgs> ItemAdded;

        /// <summary>
        /// Occurs when an item has been removed
        /// </summary>
        public event EventHandler<PopupItemEventArgs> ItemRemoved;

        #endregion

        #region Private methods

        /// <summary>
        /// Fires the ItemAdded event
        /// </summary>
        /// <param name="item">Added item</param>
        private void FireEventItemAdded(SearchPopupItem item)
        {
            if (this.ItemAdded != null)
            {
                // Not thread-safe, in the same way as FireEventSelectionChanged.
                this.ItemAdded(this, new PopupItemEventArgs(item));
            }
        }

        /// <summary>
        /// Fires the ItemRemoved event
        /// </summary>
        /// <param name="item">Removed item</param>
        private void FireEventItemRemoved(SearchPopupItem item)
        {
            if (this.ItemRemoved != null)
            {
                this.ItemRemoved(this, new PopupItemEventArgs(item));
            }
        }

        #endregion

        #region Default ctor

        /// <summary>
        /// Standard ctor
        /// </summary>
        public SearchPopupItemCollection()
            : base()
        {
        }
        #endregion

        #region IList Members

        /// <summary>
        /// Searches for equal distance within all items
        /// </summary>
        /// <param name="item">Searched SearchPopupItem</param>
        /// <returns>Index of the found item</returns>
        public int IndexOf(SearchPopupItem item)
        {
            return this.mItems.IndexOf(item);
        }

        /// <summary>
        /// Insert after index
        /// </summary>
        /// <param name="index">Insert position</param>
        /// <param name="item">Item to insert</param>
        public void Insert(int index, SearchPopupItem item)
        {
            // List.Insert places the item at the given index and throws when index is greater than
            // Count.
            this.mItems.Insert(index, item);

            this.FireEventItemAdded(item);
        }

        /// <summary>
        /// Remove at index
        /// </summary>
        /// <param name="index">Remove postion</param>
        public void RemoveAt(int index)
        {
            // This throws before anything is removed, so no event fires for a bad index.
            if (index < 0 || index > this.mItems.Count - 1)
            {
                throw new ArgumentOutOfRangeException();
            }

            SearchPopupItem removedItem = this.mItems[index];

            this.mItems.RemoveAt(index);

            this.FireEventItemRemoved(removedItem);
        }

        /// <summary>
        /// Indexer
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>Indexed SearchPopupItem</returns>
        public SearchPopupItem this[int index]
        {
            get { return this.mItems[index]; }

            // The setter replaces an item and raises ItemRemoved for the old one and ItemAdded for
            // the new one, so listeners see the swap.
            set
            {
                SearchPopupItem removedItem = this.mItems[index];

                this.mItems[index] = value;

                this.FireEventItemRemoved(removedItem);
                this.FireEventItemAdded(value);
            }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Add a new item
        /// </summary>
        /// <param name="item">SearchPopupItem to add</param>
        public void Add(SearchPopupItem item)
        {
            this.mItems.Add(item);

            this.FireEventItemAdded(item);
        }

        /// <summary>
        /// Remove all items
        /// </summary>
        public void Clear()
        {
            List<SearchPopupItem> removedItems = new List<SearchPopupItem>();

            // The list is copied first, so handlers run after the collection is already empty and
            // cannot disturb the loop. One ItemRemoved event fires per item, in the original
            // order.
            removedItems.AddRange(this.mItems);

            this.mItems.Clear();

            foreach (SearchPopupItem item in removedItems)
            {
                this.FireEventItemRemoved(item);
            }
        }

        /// <summary>
        /// Searches for equal distance within all items
        /// </summary>
        /// <param name="item">SearchPopupItem to seach for</param>
        /// <returns>Result is positive if SearchPopupItem is found</returns>
        public bool Contains(SearchPopupItem item)
        {
            return this.mItems.Contains(item);
        }

        /// <summary>
        /// Copies the items into an array
        /// </summary>
        /// <param name="array">target array</param>
        /// <param name="arrayIndex">start index in the target array</param>
        public void CopyTo(SearchPopupItem[] array, int arrayIndex)
        {
            this.mItems.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Item count
        /// </summary>
        public int Count
        {
            get { return this.mItems.Count; }
        }

        /// <summary>
        /// Always false
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Remove by value
        /// </summary>
        /// <param name="item">SearchPopupItem</param>
        /// <returns>true if item was removed</returns>
        public bool Remove(SearchPopupItem item)
        {
            // Only the first equal occurrence is removed, and the event fires only when something
            // was actually removed.
            bool result = this.mItems.Remove(item);

            if (result)
            {
                this.FireEventItemRemoved(item);
            }

            return result;
        }
        #endregion

        #region IEnumerable Members

        /// <summary>
        /// GetEnumerator
        /// </summary>
        /// <returns>IEnumerator</returns>
        public IEnumerator<SearchPopupItem> GetEnumerator()
        {
            // Changing the collection while enumerating throws in the List enumerator.
            return this.mItems.GetEnumerator();
        }

        /// <summary>
        /// Del GetEnumerator
        /// </summary>
        /// <returns>IEnumerator</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.mItems.GetEnumerator();
        }
        #endregion

        #region Members

        /// <summary>
        /// The list of items
        /// </summary>
        private List<SearchPopupItem> mItems = new List<SearchPopupItem>();

        #endregion
    }
}
