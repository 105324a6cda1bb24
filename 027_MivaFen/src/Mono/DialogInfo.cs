/*
 * Gives fifteen names to the consecutive integers 0 through 14 as compile-time constants, with no
 * state or methods.
 */
namespace MivaFen.Mono
{
    internal class DialogInfo
    {
        /// <summary>
        /// Each name maps to a distinct value, running from 0 to 14 with no gaps or repeats.
        /// </summary>
        internal const int wrapper = 0;
        internal const int pathEnabled = 1;
        internal const int sessionSet = 2;
        internal const int managerHeader = 3;
        internal const int previousSession = 4;
        internal const int previousVersion = 5;
        internal const int urlList = 6;
        internal const int nodeToken = 7;
        internal const int lineInitialized = 8;
        internal const int firstQuery = 9;
        internal const int versionAvailable = 10;
        internal const int userDataID = 11;
        internal const int lineCollection = 12;
        internal const int sessionHandle = 13;
        internal const int propStoreInitialized = 14;
    }
}
