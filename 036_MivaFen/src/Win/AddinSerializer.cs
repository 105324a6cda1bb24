/*
 * Returns the local time zone's UTC offset in effect at a given date.
 */
using System;

namespace MivaFen.Win
{
    internal class AddinSerializer
    {
        public AddinSerializer() { }

        internal static TimeSpan InsertMethod(DateTime lastFont) => TimeZone.CurrentTimeZone.GetUtcOffset(lastFont);
    }
}
