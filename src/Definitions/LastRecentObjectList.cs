namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Supports the last recent list handling. The items are ordered like this:
    /// the last one added is on top and kicks out the last item if the max number is exceeded.
    /// It is possible to select an item as 'last recent'.
    /// </summary>
    /// <typeparam name="TValue">the item type</typeparam>
    [SuppressMessage("Microsoft.Naming", "CA1903:UseOnlyApiFromTargetedFramework")]
    internal class LastRecentObjectList<TValue>
    {
        /// <summary>
        /// Gets the item array
        /// </summary>
        public List<TValue> Items
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the max number of items
        /// </summary>
        public uint MaxItems
        {
            get;
            protected set;
        }

        /// <summary>
        /// The ctor
        /// </summary>
        /// <param name="maxItems">maximum items</param>
        public LastRecentObjectList(uint maxItems)
        {
            this.Items = new List<TValue>();
            this.MaxItems = maxItems;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="maxItems">max items</param>
        /// <param name="items">list items</param>
        public LastRecentObjectList(uint maxItems, List<TValue> items)
        {
            // The list passed in is used directly, not copied, so trimming it below also changes
            // the caller's list.
            this.Items = items;
            this.MaxItems = maxItems;

            if (this.Items == null)
            {
                this.Items = new List<TValue>();
            }

            // cut down lists with a greater than maxItems count
            while (this.Items.Count > this.MaxItems)
            {
                // Trimming drops the oldest entries, which sit at the end. Example: with max 3,
                // the list [a,b,c,d] becomes [a,b,c].
                this.Items.RemoveAt(this.Items.Count - 1);
            }
        }

        /// <summary>
        /// Add an item as first item
        /// </summary>
        /// <param name="item">item value</param>
        public virtual void AddItemFirst(TValue item)
        {
            // Contains and Remove use the item type's default equality, which for strings means
            // ordinal value equality.
            if (this.Items.Contains(item))
            {
                // the item has already been added, it gets the total first one now
                this.Items.Remove(item);
            }
            else if (this.Items.Count == this.MaxItems)
            {
                // Eviction only happens for new items; a duplicate just moves to the front, so the
                // count stays the same. With MaxItems 0 the list never matches this check and
                // grows without bound.
                this.Items.RemoveAt(this.Items.Count - 1);
            }

            // The newest item is always at index 0.
            this.Items.Insert(0, item);
        }

        /// <summary>
        /// Run when the user selects an item from the list
        /// </summary>
        /// <param name="item">item</param>
        public virtual void UserSelectedItem(TValue item)
        {
            // Unlike AddItemFirst, an unknown item is ignored, not added.
            if (this.Items.Contains(item))
            {
                // element exists: move it to the front
                this.Items.Remove(item);
                this.Items.Insert(0, item);
            }
        }
    }
}
