namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    /// <summary>
    /// Supports a checkable item
    /// </summary>
    internal abstract class SearchPopupCheckItem : SearchPopupItem
    {
        #region Property

        /// <summary>
        /// Gets or sets the check flag
        /// </summary>
        public bool Checked { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Computes the size of a check box glyph.
        /// </summary>
        /// <param name="graphics">Graphics object</param>
        private Size GetGlyphSize(Graphics graphics)
        {
            return CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedNormal);
        }
        #endregion

        #region ctor

        /// <summary>
        /// Standard ctor
        /// </summary>
        /// <param name="text">text or command</param>
        /// <param name="isChecked">is checked flag</param>
        public SearchPopupCheckItem(string text, bool isChecked)
            : base(text)
        {
            this.Checked = isChecked;
            // Check items take Control as background, not the Window colour used for text items.
            this.BackColor = SearchPopupItem.DefaultCheckBoxItemBackColor;
        }

        #endregion

        #region SearchPopupItem members

        /// <summary>
        /// Calculates a required height for a check item: maximum text height or check box height plus offset
        /// </summary>
        /// <param name="graphics">Graphics object</param>
        /// <param name="font">Font</param>
        /// <returns>Height in size</returns>
        public override int RequiredItemHeight(Graphics graphics, Font font)
        {
            int textHeight = base.RequiredItemHeight(graphics, font);

            // The glyph is measured in its unchecked state; 3 pixels are added as a margin. The
            // larger of glyph height and text height is used.
            int checkBoxHeight = this.GetGlyphSize(graphics).Height + 3;

            return checkBoxHeight > textHeight ? checkBoxHeight : textHeight;
        }

        /// <summary>
        /// Calculates required item width for a check item: text width +  check box + check box/text offset
        /// </summary>
        /// <param name="graphics">Graphics object</param>
        /// <param name="font">Font</param>
        /// <returns>Width in size</returns>
        public override int RequiredItemWidth(Graphics graphics, Font font)
        {
            int textWidth = base.RequiredItemWidth(graphics, font);

            textWidth += this.GetGlyphSize(graphics).Width;

            // The total width is the base text width (text plus 4), the glyph width, and 4 more
            // pixels of spacing.
            return textWidth + 4;
        }

        #endregion
    }
}
