/*
 * Gives the local time zone's UTC offset in effect at date, daylight saving included.
 */
using System;
namespace MivaFen.Win
{
internal class DomainCollection
{
internal static TimeSpan AllocateTextFile(DateTime date)
{
return TimeZone.CurrentTimeZone.GetUtcOffset(date);
}
}
}
