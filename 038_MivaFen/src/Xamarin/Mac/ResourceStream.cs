/*
 * Holds int constants only; the struct declares no instance fields, so a value of it carries no
 * data and the constants are read through the type name.
 */
namespace MivaFen.Xamarin.Mac
{
    internal struct ResourceStream
    {
        internal const int previousFilter = 1651532643;

        internal const int firstValues = 1919251299;

        internal const int lockHandle = 1667523942;

        internal const int nextPath = 1668246642;

        internal const int childManager = 1668112752;

        internal const int variableDisposed = 1785737827;

        /// <summary>
        /// urlPosition, syncObjectPosition and propStorePosition all equal 0, and lineCache and
        /// activeSession both equal 1, so none of these can be told apart by value and a switch
        /// over them can list only one name per value.
        /// </summary>
        internal const int urlPosition = 0;

        internal const int parentPropStore = 17;

        internal const int valuesAvailable = 16;

        internal const int lineCache = 1;

        internal const int syncObjectPosition = 0;

        internal const int lockInitialized = 1919251300;

        internal const int childVersion = 1718909296;

        internal const int currentValues = 1785737760;

        internal const int previousNames = 1768449138;

        internal const int firstPropStore = 7;

        internal const int propStorePosition = 0;

        internal const int activeSession = 1;

        /// <summary>
        /// nextCaption is 256, which is larger than any 8-bit value, so it must be kept in an
        /// int-sized variable or wider.
        /// </summary>
        internal const int nextCaption = 256;

        internal const int containerAvailable = 1685074537;

        internal const int previousOptions = 1785737832;

        internal const int handlerInstance = 1783636000;

        internal const int logMap = 1885564018;

        internal const int firstSession = 1920099697;

        internal const int nameLength = 1919251232;

        internal const int outputLength = 1970433056;

        internal const int variablePosition = 1970628964;

        internal const int nodeDisposed = 1969843814;

        internal const int lockCount = 1969451892;

        internal const int colorDisposed = 2020437024;
    }
}
