/*
 * Values run from 2 to 5, so the default value 0 names no member.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum DatabaseSet
    {
        previousFilter = 2,
        firstValues = 3,
        lockHandle = 4,
        nextPath = 5
    }
}
