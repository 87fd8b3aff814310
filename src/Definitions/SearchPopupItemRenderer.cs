namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    /// <summary>
    /// Static class for drawing list popup items supports a consistent look and feel
    /// It features a drawing method for each item type
    /// </summary>
    internal class SearchPopupItemRenderer
    {
        #region Class members

        /// <summary>
        /// Store one string format instance for all draw operations
        /// </summary>
        private static StringFormat sDefStringFormat = null;

        #endregion

        #region Public class properties

        /// <summary>
        /// Gets the default string format for our text rendering
        /// </summary>
        public static StringFormat DefaultStringFormat
        {
            get
            {
                // Created lazily and shared by all draw calls; this is not thread-safe and the
                // object is never disposed.
                if (sDefStringFormat == null)
                {
                    sDefStringFormat = new StringFormat();

                    sDefStringFormat.Alignment = StringAlignment.Near;
                    sDefStringFormat.LineAlignment = StringAlignment.Center;
                    // A single line that is cut with an ellipsis, so a tall Bounds does not cause
                    // wrapping.
                    sDefStringFormat.Trimming = StringTrimming.EllipsisCharacter;
                    sDefStringFormat.FormatFlags = StringFormatFlags.NoWrap;
                }
                return sDefStringFormat;
            }
        }
        #endregion

        #region Drawing methods

        /// <summary>
        /// Background drawing of a text item
        /// </summary>
        /// <param name="item">SearchPopupTextItem</param>
        /// <param name="graphics">Graphics object</param>
        public static void DrawTextItemBackground(SearchPopupTextItem item, Graphics graphics)
        {
            if (item.Selected)
            {
                // A selected item ignores its own BackColor and uses the menu highlight brush.
                graphics.FillRectangle(SystemBrushes.MenuHighlight, item.Bounds);
            }
            else
            {
                using (SolidBrush brBackColor = new SolidBrush(item.BackColor))
                {
                    graphics.FillRectangle(brBackColor, item.Bounds);
                }
            }
        }

        /// <summary>
        /// Standard drawing of a text item
        /// </summary>
        /// <param name="item">SearchPopupTextItem</param>
        /// <param name="graphics">Graphics object</param>
        /// <param name="font">Font</param>
        public static void DrawTextItem(SearchPopupTextItem item, Graphics graphics, Font font)
        {
            if (item.Selected)
            {
                graphics.DrawString(item.Text, font, SystemBrushes.HighlightText, item.Bounds, DefaultStringFormat);
            }
            else
            {
                using (SolidBrush brForeColor = new SolidBrush(item.ForeColor))
                {
                    graphics.DrawString(item.Text, font, brForeColor, item.Bounds, DefaultStringFormat);
                }
            }
        }

        /// <summary>
        /// Background drawing of a label item
        /// </summary>
        /// <param name="item">SearchPopupLabelItem</param>
        /// <param name="graphics">Graphics object</param>
        public static void DrawLabelItemBackground(SearchPopupLabelItem item, Graphics graphics)
        {
            using (SolidBrush brBackColor = new SolidBrush(item.BackColor))
            {
                graphics.FillRectangle(brBackColor, item.Bounds);
            }
        }

        /// <summary>
        /// Foreground drawing of a label item: horizontal line through its right half
        /// </summary>
        /// <param name="item">SearchPopupLabelItem</param>
        /// <param name="graphics">Graphics object</param>
        /// <param name="font">Font</param>
        public static void DrawLabelItem(SearchPopupLabelItem item, Graphics graphics, Font font)
        {
            if (string.IsNullOrEmpty(item.Text))
            {
                // draw a line over the whole item width
                using (Pen pen = new Pen(item.ForeColor))
                {
                    // line center
                    int y = (item.Bounds.Bottom - item.Bounds.Top) / 2 + item.Bounds.Y;

                    // The X coordinates are absolute and inset by 20 pixels, which assumes the
                    // item starts at X 0.
                    graphics.DrawLine(pen, 20, y, item.Bounds.Width - 20, y);
                }
            }
            else
            {
                // text
                using (SolidBrush brForeColor = new SolidBrush(item.ForeColor))
                {
                    graphics.DrawString(item.Text, font, brForeColor, item.Bounds, DefaultStringFormat);
                }

                // line
                using (Pen penForeColor = new Pen(item.ForeColor))
                {
                    // The text width is rounded up by half a pixel. The line starts 4 pixels after
                    // the text and ends 2 pixels before the right edge.
                    int textWidth = (int)(graphics.MeasureString(item.Text, font).Width + .5);

                    // The line is skipped when the text leaves less than 6 pixels of room.
                    if (textWidth < item.Bounds.Width - 6)
                    {
                        // line center
                        int y = (item.Bounds.Bottom - item.Bounds.Top) / 2 + item.Bounds.Y;

                        graphics.DrawLine(penForeColor, textWidth + 4, y, item.Bounds.Width - 2, y);
                    }
                }
            }
        }

        /// <summary>
        /// Background drawing of a check box item
        /// </summary>
        /// <param name="item">SearchPopupCheckItem</param>
        /// <param name="graphics">Graphics object</param>
        public static void DrawCheckBoxItemBackground(SearchPopupCheckItem item, Graphics graphics)
        {
            if (item.Selected)
            {
                graphics.FillRectangle(SystemBrushes.MenuHighlight, item.Bounds);
            }
            else
            {
                using (SolidBrush brBackColor = new SolidBrush(item.BackColor))
                {
                    graphics.FillRectangle(brBackColor, item.Bounds);
                }
            }
        }

        /// <summary>
        /// Standard drawing of a check box item
        /// </summary>
        /// <param name="item">SearchPopupCheckItem</param>
        /// <param name="graphics">Graphics object</param>
        /// <param name="font">Font</param>
        public static void DrawCheckBoxItem(SearchPopupCheckItem item, Graphics graphics, Font font)
        {
            CheckBoxState checkBoxState;

            if (item.Selected)
            {
                // The Hot states give a selected item a hover look.
                checkBoxState = item.Checked ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
            }
            else
            {
                checkBoxState = item.Checked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
            }

            // center the system check box vertically
            Size glyphSize = CheckBoxRenderer.GetGlyphSize(graphics, checkBoxState);

            Point checkBoxLocation = new Point();

            // The checkbox X is fixed at 1 and the text is placed at fixed offsets, so the layout
            // assumes the item starts at X 0.
            checkBoxLocation.X = 1;
            // Centres the glyph vertically. Example: height 17 and glyph 13 give Y + 2.
            checkBoxLocation.Y = item.Bounds.Location.Y + (item.Bounds.Height - glyphSize.Height) / 2;

            CheckBoxRenderer.DrawCheckBox(graphics, checkBoxLocation, checkBoxState);

            // draw the aligned item text

            // the area to the right of the system check box
            Rectangle textArea = new Rectangle(glyphSize.Width + 3,
                                               item.Bounds.Y,
                                               item.Bounds.Width - glyphSize.Width - 4,
                                               item.Bounds.Height);

            // The text area starts 3 pixels after the glyph and is 4 pixels narrower than the item
            // minus the glyph, matching the extra space counted in RequiredItemWidth.
            if (item.Selected)
            {
                graphics.DrawString(item.Text, font, SystemBrushes.HighlightText, textArea, DefaultStringFormat);
            }
            else
            {
                using (SolidBrush brForeColor = new SolidBrush(item.ForeColor))
                {
                    graphics.DrawString(item.Text, font, brForeColor, textArea, DefaultStringFormat);
                }
            }
        }
        #endregion
    }
}
