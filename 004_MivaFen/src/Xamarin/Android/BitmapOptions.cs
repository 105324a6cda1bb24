/*
 * Eight consecutive values from -1 to 6; default(BitmapOptions) is zero, which is rootContainer,
 * not versionCache.
 */
namespace MivaFen.Xamarin.Android
{
    internal enum BitmapOptions
    {
        versionCache = -1,
        rootContainer = 0,
        containerCache = 1,
        cancelEnabled = 2,
        outputList = 3,
        activeCancel = 4,
        optionsMap = 5,
        reasonHeader = 6,
    }
}
