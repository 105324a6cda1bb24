/*
 * Static holder of compile-time integer constants: two equal fifteen, three run zero to two, three
 * are negative, and the last two are 16384 and 1024. Callers get these values copied in when they
 * are compiled.
 */
namespace MivaFen.Xamarin.iOS
{
    internal static class DriveHelper
    {
        internal const int previousMessage = 15;
        internal const int firstColor = 15;
        internal const int generatorList = 0;
        internal const int queryInstance = 1;
        internal const int nextCategory = 2;
        internal const int managerCollection = -2;
        internal const int cancelHandle = -3;
        internal const int addressID = -5;
        internal const int reasonList = 16384;
        internal const int urlAvailable = 1024;
    }
}
