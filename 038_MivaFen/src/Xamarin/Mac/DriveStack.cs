/*
 * Enumeration with seven consecutive values, 0 through 6, one per name.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum DriveStack
    {
        firstGenerator = 0,
        childData = 1,
        addressDisposed = 2,
        sessionList = 3,
        nextOptions = 4,
        currentNames = 5,
        childManager = 6
    }
}
