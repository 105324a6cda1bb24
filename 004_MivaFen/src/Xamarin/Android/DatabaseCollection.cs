/*
 * Returns the local time zone's offset from UTC at the given moment, so any daylight saving in
 * effect on that date is included.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    class DatabaseCollection
    {
        public DatabaseCollection()
        {
        }

        internal static TimeSpan PublishDevice(DateTime dateTime)
        {            
            return TimeZone.CurrentTimeZone.GetUtcOffset(dateTime);            
        }
    }
}
