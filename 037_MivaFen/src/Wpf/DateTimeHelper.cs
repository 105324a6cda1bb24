using System;

namespace MivaFen.Wpf
{
    internal class DateTimeHelper
    {
        public DateTimeHelper()
        {
        }

        /// <summary>
        /// Finds the TimeSpan that represents UTC offset for given date.
        /// </summary>
        /// <param name="date">Date for which the offset is computed.</param>
        /// <returns>UTC offset of the local time zone at the given date.</returns>
        internal static TimeSpan GetUtcOffset(DateTime date)
        {
            return TimeZone.CurrentTimeZone.GetUtcOffset(date);
        }
    }
}
