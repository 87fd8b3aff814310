namespace Vector.CANalyzer.DiagnosticParameterWindow.Definitions
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Special implementation for strings
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1903:UseOnlyApiFromTargetedFramework")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "String")]
    internal class LastRecentStringList : LastRecentObjectList<string>
    {
        /// <summary>
        /// the ctor
        /// </summary>
        /// <param name="maxItems">max items</param>
        public LastRecentStringList(uint maxItems)
            : base(maxItems)
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="maxItems">max items</param>
        /// <param name="items">list items</param>
        public LastRecentStringList(uint maxItems, List<string> items)
            : base(maxItems, items)
        {
        }
    }
}
