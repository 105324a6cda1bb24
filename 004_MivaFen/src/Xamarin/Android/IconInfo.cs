/*
 * Defines five internal integer constants with consecutive values from 0 through 4.
 */
namespace MivaFen.Xamarin.Android
{
    class IconInfo
    {
        internal const int versionCache = 0;
        internal const int currentHandler = 1;
        internal const int activeTimer = 2;

        internal const int optionsCount = 3;

        internal const int sessionSet = 4;
    }
}
