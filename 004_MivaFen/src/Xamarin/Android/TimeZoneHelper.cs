/*
 * Gives the current system time zone's UTC offset at a given time.
 */
using System;

namespace MivaFen.Xamarin.Android
{
	internal class TimeZoneHelper
	{
		#region methods

		internal static TimeSpan GetUtcOffset(DateTime time)
		{
			return TimeZone.CurrentTimeZone.GetUtcOffset(time);
		}

		#endregion methods
	}
}
