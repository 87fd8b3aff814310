namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    /// <summary>
    /// Bar item: draws an horizontal separator line from right to left
    /// </summary>
    internal class SearchPopupLabelItem : SearchPopupItem
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="text">text</param>
        public SearchPopupLabelItem(string text)
            : base(text)
        {
            // These override the text-item colours that the base constructor sets.
            this.BackColor = SearchPopupItem.DefaultLabelItemBackColor;
            this.ForeColor = SearchPopupItem.DefaultLabelItemForeColor;
        }
    }
}
