namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    /// <summary>
    /// Check box item group 2
    /// </summary>
    internal class SearchOptionsPopupCheckItem : SearchPopupCheckItem
    {
        #region ctor

        /// <summary>
        /// Standard ctor
        /// </summary>
        /// <param name="text">text or command</param>
        /// <param name="isChecked">is checked flag</param>
        public SearchOptionsPopupCheckItem(string text, bool isChecked)
            : base(text, isChecked)
        {
        }
        #endregion
    }
}
