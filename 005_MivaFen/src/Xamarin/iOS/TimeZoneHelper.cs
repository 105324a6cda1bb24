/*
 * Returns the local time zone's UTC offset for a given date.
 */
using System;


namespace MivaFen.Xamarin.iOS
{
	internal class TimeZoneHelper 
	{
		public TimeZoneHelper()
		{
		}

		internal static TimeSpan GetUtcOffset(DateTime date)
		{
			return TimeZone.CurrentTimeZone.GetUtcOffset(date);
		}
	}
}
