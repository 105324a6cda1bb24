/*
 * Enumeration with five consecutive values, 0 through 4.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum PackageSerializer
    {
        firstGenerator = 0,
        childData = 1,
        addressDisposed = 2,
        sessionList = 3,
        nextOptions = 4
    }
}
