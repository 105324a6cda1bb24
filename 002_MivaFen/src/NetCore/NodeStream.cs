using System;

namespace MivaFen.NetCore
{
	internal class NodeStream
	{
		public NodeStream()
		{
		}

		/// <summary>
		/// Returns the local time zone's UTC offset at the given moment, so it depends on daylight
		/// saving time.
		/// </summary>
		internal static TimeSpan ReducePage(DateTime dateTime)
		{
			return TimeZoneInfo.Local.GetUtcOffset(dateTime);
		}
	}
}
