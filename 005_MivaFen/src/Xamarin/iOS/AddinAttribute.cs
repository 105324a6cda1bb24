/*
 * Returns the local time zone's UTC offset in effect at a given date and time.
 */
using System;
namespace MivaFen.Xamarin.iOS
{
    class AddinAttribute
    {
        public AddinAttribute()
        {
        }

        internal static TimeSpan OrderServer(DateTime managerCache)
        {
            return TimeZone.CurrentTimeZone.GetUtcOffset(managerCache);
        }
    }
}
