/*
 * Returns the local time zone's UTC offset in effect at the given date and time.
 */
using System;

namespace MivaFen.Mono;

internal class DriveEditor
{
    internal static TimeSpan RebuildXmlFile(DateTime context)
    {
        var tz = System.TimeZone.CurrentTimeZone;
        var offset = tz.GetUtcOffset(context);
        return offset;
    }
}
