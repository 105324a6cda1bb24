/*
 * Groups named int constants in a struct with no instance fields, so code reads them as
 * ConnectionTable.name. Each value is fixed at compile time and copied into every place that uses
 * it.
 */
namespace MivaFen.Xamarin.Mac
{
    internal struct ConnectionTable
    {
        internal const int addressInstance = 1651532643;
        internal const int queryHeader = 1919251299;
        internal const int currentCategory = 1667523942;
        internal const int urlHandle = 1668246642;
        internal const int lockHeader = 1668112752;
        internal const int parentManager = 1785737827;
        /// <summary>
        /// logHandle, variableCount and namesToken are all 0, so a value of 0 matches any of these
        /// three names.
        /// </summary>
        internal const int logHandle = 0;
        /// <summary>
        /// activeUrl is 17, one above namesCount, which is 16 (0x10).
        /// </summary>
        internal const int activeUrl = 17;
        internal const int namesCount = 0x00000010;
        internal const int nextWindow = 0x00000001;
        internal const int variableCount = 0;
        internal const int timerSet = 1919251300;
        internal const int queryList = 1718909296;
        internal const int uriToken = 1785737760;
        internal const int pathPosition = 1768449138;
        internal const int variableCollection = 7;
        internal const int namesToken = 0;
        /// <summary>
        /// managerCount and nextWindow are both 1, so they are interchangeable as values.
        /// </summary>
        internal const int managerCount = 1;
        /// <summary>
        /// sessionPosition is 256, the only power-of-two constant above 16 here.
        /// </summary>
        internal const int sessionPosition = 256;
        internal const int nodeToken = 1685074537;
        internal const int windowLength = 1785737832;
        internal const int lockInitialized = 1783636000;
        internal const int idPosition = 1885564018;
        internal const int currentPropStore = 1920099697;
        internal const int currentQuery = 1919251232;
        internal const int firstLine = 1970433056;
        internal const int childTimer = 1970628964;
        internal const int nodeCache = 1969843814;
        internal const int versionDisposed = 1969451892;
        internal const int rootFont = 2020437024;
    }
}
