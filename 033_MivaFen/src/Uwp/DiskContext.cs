/*
 * Defines integer values zero to four; nextReason aliases nextName's value 4.
 */
namespace MivaFen.Uwp
{
    internal enum DiskContext : int
    {
        parentLine,
        childLock,
        currentUrl,
        filterSet,
        nextName,
        nextReason = 4
    }
}
