/*
 * Six consecutive values 0 to 5; the first three reuse ActionLayout's member names.
 */
namespace MivaFen.Xamarin.Android
{
    internal enum AddinHelper
    {
        versionCache = 0,
        rootContainer = 1,
        containerCache = 2,
        cancelEnabled = 3,
        outputList = 4,
        activeCancel = 5,
    }
}
