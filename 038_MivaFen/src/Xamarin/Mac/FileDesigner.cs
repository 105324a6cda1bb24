/*
 * Holds a set of static integer settings on FileDesigner that are fixed once in the static
 * constructor and cannot change afterward. Only one of them, activeOptions, is derived: it is
 * computed from three of the others.
 */
namespace MivaFen.Xamarin.Mac
{
    internal struct FileDesigner
    {
        internal static readonly int activeOptions;
        internal static readonly int parentFilter;
        internal static readonly int messageCount;
        internal static readonly int cancelID;
        internal static readonly int versionPosition;
        internal static readonly int pathSet;
        internal static readonly int namesInstance;
        internal static readonly int pathInitialized;
        internal static readonly int lastFilter;
        internal static readonly int activePropStore;
        internal static readonly int userDataHeader;
        internal static readonly int urlEnabled;
        internal static readonly int queryToken;
        internal static readonly int idHandle;

        static FileDesigner()
        {
            parentFilter = 4096;
            messageCount = 1024;
            cancelID = 4;
            versionPosition = 2;
            pathSet = 4;
            namesInstance = 3;
            pathInitialized = 1;
            lastFilter = 16;
            activePropStore = 2;
            userDataHeader = 32;
            urlEnabled = 4;
            queryToken = 8;
            idHandle = 4;

            // This must stay after the other assignments because it reads namesInstance, pathSet
            // and versionPosition, giving 3 * 4 - 2 = 10. If it ran earlier, those fields would
            // still be 0 and the result would be 0.
            activeOptions = namesInstance * pathSet - versionPosition;
        }
    }
}
