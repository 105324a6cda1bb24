/*
 * Groups named compile-time constants in a struct that has no instance members, so each one is
 * read as StoreLayout.name and its value is folded into the calling code. The short constants are
 * mostly negative, from -177 to -39, with the positive values 1, 2 and 6. The int constants are
 * small non-negative numbers plus 65535.
 */
namespace MivaFen.Uwp
{
    internal struct StoreLayout
    {
        /// <summary>
        /// The names from lockInstance to nextFont repeat the members of AssistantQueue, but the
        /// values differ: AssistantQueue.lockInstance is 0, while this lockInstance is -173.
        /// </summary>
        internal const short lockInstance = -173;
        internal const short firstCancel = -174;
        internal const short childSession = -156;
        internal const short versionList = -157;
        internal const short parentColor = -39;
        internal const short childFilter = -110;
        internal const short windowInstance = 2;
        internal const int activeName = 2;
        internal const int currentQuery = 1;
        internal const int childName = 38;
        /// <summary>
        /// urlMap, currentFilter and currentSyncObject all hold 65535, so a comparison against
        /// these three cannot tell them apart.
        /// </summary>
        internal const int urlMap = 65535;
        internal const int currentFilter = 65535;
        internal const short parentName = -169;
        internal const short categoryCollection = -168;
        internal const short activeNames = -161;
        internal const short currentOptions = -160;
        internal const short sessionSet = -159;
        internal const int currentSyncObject = 65535;
        internal const short namesAvailable = -163;
        internal const short wrapperLength = -164;
        internal const short lockInitialized = 1;
        internal const short fontCollection = -162;
        
        /// <summary>
        /// Several int constants share the values 0, 1 and 2, so these names are not unique keys.
        /// </summary>
        internal const int nextPath = 0;
        internal const int nextFont = 1;
        internal const int nextManager = 2;
        internal const int currentUrl = 8;
        internal const int addressHeader = 1;
        internal const int parentReason = 4;
        internal const int userDataCollection = 2;
        
        internal const int addressHandle = 16;
        internal const short namesInstance = -175;
        internal const short node = -177;
        internal const short lastMessage = -109;
        internal const short reasonMap = -111;
        internal const short pathPosition = 6;
        internal const short lockCollection = -112;
        internal const int dataID = 31;
        internal const int timerHeader = 3;
        internal const int nextOptions = 7;
        internal const int namesCache = 5;
        internal const int userDataDisposed = 0;
        internal const int previousData = 1;
        internal const int childContainer = 2;
        internal const int lineCache = 0;
        
        internal const int lastVariable = 7;
        
     
        
        internal const short sessionCollection = -171;
    }
}
