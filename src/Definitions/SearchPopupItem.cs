namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    using System;
    using System.Drawing;
    using System.Runtime.Serialization;

    /// <summary>
    /// An item should be handled always as abstract base class reference when it is working with
    /// a list popup control
    /// </summary>
    internal abstract class SearchPopupItem
    {
        #region Events

        /// <summary>
        /// Occurs when the selection changed
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion

        #region Class properties

        /// <summary>
        /// Gets the default background color: text items
        /// </summary>
        public static Color DefaultTextItemBackColor
        {
            // Reads the current system colour on each access, so theme changes show up.
            get { return SystemColors.Window; }
        }

        /// <summary>
        /// Gets the default background color: check box items
        /// </summary>
        public static Color DefaultCheckBoxItemBackColor
        {
            get { return SystemColors.Control; }
        }

        /// <summary>
        /// Gets the default background color: label items
        /// </summary>
        public static Color DefaultLabelItemBackColor
        {
            get { return SystemColors.Control; }
        }

        /// <summary>
        /// Gets the default text color: label items
        /// </summary>
        public static Color DefaultLabelItemForeColor
        {
            get { return SystemColors.GrayText; }
        }

        /// <summary>
        /// Gets the default text color. This color is used for Text, LabelText and CheckText
        /// </summary>
        public static Color DefaultItemForeColor
        {
            get { return SystemColors.ControlText; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the item text
        /// </summary>
        /// <remarks>This interpretation is overridden in subclasses, e.g. by separators or check items.</remarks>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the background color
        /// </summary>
        public Color BackColor { get; set; }

        /// <summary>
        /// Gets or sets the text color
        /// </summary>
        public Color ForeColor { get; set; }

        /// <summary>
        /// Gets the bounds
        /// </summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>
        /// Gets or sets the item width
        /// </summary>
        public int Width
        {
            get { return this.Bounds.Width; }
            // Rebuilding Bounds keeps its location and height and changes only the width.
            set { this.Bounds = new Rectangle(this.Bounds.Location, new Size(value, this.Bounds.Height)); }
        }

        /// <summary>
        /// Gets or sets the item top position
        /// </summary>
        public int Top
        {
            get { return this.Bounds.Top; }
            // Rebuilding Bounds keeps X and size and changes only the top.
            set { this.Bounds = new Rectangle(new Point(this.Bounds.X, value), this.Bounds.Size); }
        }

        /// <summary>
        /// Gets or sets the selection status
        /// </summary>
        public bool Selected
        {
            get { return this.mSelected; }

            set
            {
                this.mSelected = value;

                // The event fires on every assignment, even when the value does not change.
                this.FireEventSelectionChanged();
            }
        }

        /// <summary>
        /// Flags that this item is selected
        /// </summary>
        private bool mSelected;

        #endregion

        #region Constructor

        /// <summary>
        /// Designated ctor
        /// </summary>
        /// <param name="text">item text</param>
        protected SearchPopupItem(string text)
        {
            this.Text = text;
            this.BackColor = DefaultTextItemBackColor;
            this.ForeColor = DefaultItemForeColor;

            // 13 matches the height that RequiredItemHeight returns for empty text.
            this.Bounds = new Rectangle(0, 0, 100, 13);
            this.mSelected = false;
        }

        #endregion

        #region Serialization support

        /// <summary>
        /// Gets the item data serialized into a prefixed SerializationInfo object.
        /// </summary>
        /// <param name="info">Existing SerializationInfo object</param>
        /// <param name="prefix">Prefix for the added serialization members</param>
        public void WriteSerializationInfo(SerializationInfo info, string prefix)
        {
            // The full type name is stored so that FromSerializationInfo can pick the subclass.
            // Bounds and the selection state are not written.
            info.AddValue(prefix + "Type", this.GetType().FullName);

            info.AddValue(prefix + "Text", this.Text);
            info.AddValue(prefix + "BackColor", this.BackColor);
            info.AddValue(prefix + "ForeColor", this.ForeColor);
        }

        /// <summary>
        /// Produces a list from serialized data.
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="prefix">Prefix</param>
        public static SearchPopupItem FromSerializationInfo(SerializationInfo info, string prefix)
        {
            SearchPopupItem item = null;

            try
            {
                string type = (string)info.GetValue(prefix + "Type", typeof(string));

                if (!string.IsNullOrEmpty(type))
                {
                    string text = (string)info.GetValue(prefix + "Text", typeof(string));

                    // Each test is an EndsWith match on the full name. The checks are not
                    // exclusive, so the last match wins, and an unknown type leaves the item null.
                    if (type.EndsWith(typeof(SearchPopupTextItem).FullName))
                    {
                        item = new SearchPopupTextItem(text);
                    }

                    if (type.EndsWith(typeof(SearchPopupLabelItem).FullName))
                    {
                        item = new SearchPopupLabelItem(text);
                    }

                    if (type.EndsWith(typeof(SearchVerdictPopupCheckItem).FullName))
                    {
                        // The checked state is not serialized, so restored check items always
                        // start unchecked.
                        item = new SearchVerdictPopupCheckItem(text, false);
                    }

                    if (type.EndsWith(typeof(SearchOptionsPopupCheckItem).FullName))
                    {
                        item = new SearchOptionsPopupCheckItem(text, false);
                    }

                    // Colours are only read when a known type was found. Restoring them replaces
                    // the defaults set by the subclass constructors.
                    if (item != null)
                    {
                        item.BackColor = (Color)info.GetValue(prefix + "BackColor", typeof(Color));
                        item.ForeColor = (Color)info.GetValue(prefix + "ForeColor", typeof(Color));
                    }
                }
            }
            catch
            {
                // Any missing member or bad cast produces a null result, not an exception.
                item = null;
            }

            return item;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Calculates the bounds of the item with help of the passe parameters
        /// </summary>
        /// <param name="graphics">Graphics object</param>
        /// <param name="font">Font</param>
        /// <param name="width">Width</param>
        public void RecalcBounds(Graphics graphics, Font font, int width)
        {
            // RecalcBounds resets the location to 0,0; any Top set earlier is lost.
            this.Bounds = new Rectangle(0, 0, width, this.RequiredItemHeight(graphics, font));
        }

        /// <summary>
        /// Virtual height calculation for each item required for hover testing
        /// </summary>
        /// <param name="graphics">Graphics object</param>
        /// <param name="font">Font</param>
        /// <returns>Height in size</returns>
        public virtual int RequiredItemHeight(Graphics graphics, Font font)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                return 13;
            }

            // Adds 2 pixels of padding. Example: a text measured 15.7 high truncates to 15 and
            // yields 17.
            return (int)graphics.MeasureString(this.Text, font).Height + 2;
        }

        /// <summary>
        /// Virtual width calculation for each item required for hover testing
        /// </summary>
        /// <param name="graphics">Graphics object</param>
        /// <param name="font">Font</param>
        /// <returns>Width in size</returns>
        public virtual int RequiredItemWidth(Graphics graphics, Font font)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                return 0;
            }

            // Adds 4 pixels of padding. Example: a width of 80.9 yields 84.
            return (int)graphics.MeasureString(this.Text, font).Width + 4;
        }

        #endregion

        #region Events handling

        /// <summary>
        /// Fires the SelectionChanged event
        /// </summary>
        private void FireEventSelectionChanged()
        {
            // Reading the event is not thread-safe; a handler removed on another thread between
            // the test and the call would still run.
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// To string
        /// </summary>
        public override string ToString()
        {
            // This never returns null, so list controls that call ToString get an empty string
            // when there is no text.
            if (this.Text != null)
                return this.Text;
            return string.Empty;
        }
    }
}
