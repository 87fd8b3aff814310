namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    /// <summary>
    /// Check box item group 1
    /// </summary>
    internal class SearchVerdictPopupCheckItem : SearchPopupCheckItem
    {
        #region ctor

        /// <summary>
        /// Standard ctor
        /// </summary>
        /// <param name="text">text or command</param>
        /// <param name="isChecked">is checked flag</param>
        public SearchVerdictPopupCheckItem(string text, bool isChecked)
            : base(text, isChecked)
        {
        }
        #endregion
    }
}
