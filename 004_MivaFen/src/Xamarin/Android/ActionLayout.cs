/*
 * Internal enum with three consecutive values, 0 through 2.
 */
namespace MivaFen.Xamarin.Android
{
    internal enum ActionLayout
    {
        versionCache = 0,
        rootContainer = 1,
        containerCache = 2,
    }
}
