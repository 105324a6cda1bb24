/*
 * Explicit non-contiguous values 5–12; its default value, 0, names no member.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum DatabaseTree
    {
        firstGenerator = 5,
        childData = 7,
        addressDisposed = 9,
        sessionList = 10,
        nextOptions = 12
    }
}
