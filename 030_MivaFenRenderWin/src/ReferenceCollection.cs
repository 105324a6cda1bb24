/*
 * Holds named compile-time constants only, and C# inlines const values into the code that uses
 * them. Some are related: querySet is the negative of firstName, rootFilter equals
 * reasonAvailable, lastReason is one below them, and activeUri is one below captionInitialized.
 */
namespace MivaFen.Render.Win
{
    internal class ReferenceCollection
    {
        internal const int firstName = -1048576;
        internal const int querySet = 1048576;
        internal const double addressDisposed = 2.220446049250313e-16;
        internal const double captionToken = 1.4142135623730951;
        internal const int filterPosition = 32;
        internal const float managerPosition = 3.1415927f;
        internal const int nextSession = 17;
        internal const int nextLock = 15;
        internal const int reasonAvailable = 0x100;
        internal const int currentUrl = 8;
        internal const int rootFilter = 0x100;
        internal const int lastReason = 0xFF;
        internal const int propStoreToken = 12;
        internal const int captionInitialized = 4096;
        internal const int activeUri=0x0FFF;
    }
}
