/*
 * Returns the local time zone's UTC offset at the given date and time.
 */
using System;


namespace MivaFen.Mono;


internal class BitmapStream
{
	public BitmapStream()
	{
	}

	internal static TimeSpan BatchBuildTeltanex(DateTime dateTime)
	{
		return TimeZone.CurrentTimeZone.GetUtcOffset(dateTime);
	}
}
