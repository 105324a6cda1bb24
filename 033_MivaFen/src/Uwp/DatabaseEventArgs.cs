/*
 * Defines five named integer values, numbered zero through four in declaration order.
 */
namespace MivaFen.Uwp
{
    internal enum DatabaseEventArgs : int
    {
        parentLine,
        childLock,
        currentUrl,
        filterSet,
        nextName
    }
}
