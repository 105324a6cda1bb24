using System;

namespace MivaFen.NetCore
{
	internal class TimeZoneHelper
	{
		public TimeZoneHelper()
		{
		}

		/// <summary>
		/// Returns the local time zone's UTC offset at the given moment, so it depends on daylight
		/// saving time.
		/// </summary>
		internal static TimeSpan GetUtcOffset(DateTime dateTime)
		{
			return TimeZoneInfo.Local.GetUtcOffset(dateTime);
		}
	}
}
