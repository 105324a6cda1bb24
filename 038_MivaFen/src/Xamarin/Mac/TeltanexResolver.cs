/*
 * Internal enumeration of two members, valued 0 and 1.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum TeltanexResolver
    {
        activeContainer = 0,
        versionToken = 1
    }
}
