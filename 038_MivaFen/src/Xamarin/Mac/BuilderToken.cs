/*
 * Enumeration with four consecutive values, 0 through 3.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum BuilderToken
    {
        firstGenerator = 0,
        childData = 1,
        addressDisposed = 2,
        sessionList = 3
    }
}
