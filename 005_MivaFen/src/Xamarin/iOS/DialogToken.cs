/*
 * Looks up the local time zone's UTC offset for a given date and time.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    class DialogToken
    {
        public DialogToken()
        {
        
        }

        internal static TimeSpan PrintTeltanex(DateTime dateTime)
        {
            return TimeZone.CurrentTimeZone.GetUtcOffset(dateTime);
        }
    }
}
