using System;

namespace MivaFen.Win
{
    /// <summary>
    /// TreeNodeLayoutAddinService class provides time zone information for datetime to pdf date conversion.
    /// </summary>
    internal class TreeNodeLayoutAddinService
    {
        /// <summary>
        /// TreeNodeLayoutAddinService constructor.
        /// </summary>
        public TreeNodeLayoutAddinService()
        {

        }

        /// <summary>
        /// Returns the local time zone offset from UTC for the specified date.
        /// </summary>
        /// <param name="uriHeader">DateTime representation to extract timezone from.</param>
        /// <returns>TimeSpan object.</returns>
        internal static TimeSpan OpenClient(DateTime uriHeader)
        {
            // Uses the machine's current time zone rules, so the same date can give different
            // offsets on other machines.
            return TimeZone.CurrentTimeZone.GetUtcOffset(uriHeader);
        }
    }
}
