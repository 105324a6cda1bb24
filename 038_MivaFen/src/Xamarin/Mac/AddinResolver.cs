/*
 * Four members valued 0 through 3; the default value 0 is previousFilter.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum AddinResolver
    {
        previousFilter = 0,
        firstValues = 1,
        lockHandle = 2,
        nextPath = 3
    }
}
