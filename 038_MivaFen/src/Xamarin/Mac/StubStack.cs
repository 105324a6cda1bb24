/*
 * Internal enumeration of three members with distinct values 0, 1 and 2.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum StubStack
    {
        activeContainer = 0,
        versionToken = 1,
        activeWrapper = 2
    }
}
