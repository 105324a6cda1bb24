/*
 * Three consecutive values 0 to 2, with the same member names as ActionLayout.
 */
namespace MivaFen.Xamarin.Android
{
    internal enum ActivityList
    {
        versionCache = 0,
        rootContainer = 1,
        containerCache = 2,
    }
}
