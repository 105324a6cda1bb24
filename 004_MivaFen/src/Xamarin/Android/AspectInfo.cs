/*
 * Groups integer constants in a static class with no instances or methods; being const, their
 * values are compiled into every caller.
 */
namespace MivaFen.Xamarin.Android
{
    internal static class AspectInfo
    {
        /// <summary>
        /// versionCache and rootContainer are both 15, so code comparing against either constant
        /// cannot tell them apart.
        /// </summary>
        internal const int versionCache = 15;
        internal const int rootContainer = 15;
        internal const int containerCache = 0;
        internal const int cancelEnabled = 1;
        internal const int outputList = 2;
        internal const int activeCancel = -2;
        internal const int optionsMap = -3;
        internal const int reasonHeader = -5;
        internal const int pathEnabled = 16384;
        internal const int lastName = 1024;
    }
}
