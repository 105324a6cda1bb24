/*
 * Enumeration with three consecutive values, 0 through 2.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum TeltanexLayout
    {
        firstGenerator = 0,
        childData = 1,
        addressDisposed = 2
    }
}
