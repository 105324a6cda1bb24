/*
 * Groups compile-time constants: mostly negative short values between -177 and -39, alongside
 * small non-negative int and short values. The struct declares no instance fields, so the
 * constants are read through the type name.
 */
namespace MivaFen.Xamarin.Mac
{
    internal struct VectorTable
    {
        internal const short previousFilter = -173;

        internal const short firstValues = -174;

        internal const short lockHandle = -156;

        internal const short nextPath = -157;

        internal const short childManager = -39;

        internal const short variableDisposed = -110;

        /// <summary>
        /// urlPosition is a short and parentPropStore an int, but both are 2, and comparing them
        /// widens the short to int, so urlPosition == parentPropStore is true.
        /// </summary>
        internal const short urlPosition = 2;

        internal const int parentPropStore = 2;

        internal const int valuesAvailable = 1;

        internal const int lineCache = 38;

        /// <summary>
        /// syncObjectPosition, lockInitialized and activeSession all equal 65535; they must stay
        /// int, because a short can hold at most 32767 and would not compile with this value.
        /// </summary>
        internal const int syncObjectPosition = 65535;

        internal const int lockInitialized = 65535;

        internal const short childVersion = -169;

        internal const short currentValues = -168;

        internal const short previousNames = -161;

        internal const short firstPropStore = -160;

        internal const short propStorePosition = -159;

        internal const int activeSession = 65535;

        internal const short nextCaption = -163;

        internal const short containerAvailable = -164;

        internal const short previousOptions = 1;

        internal const short handlerInstance = -162;

        internal const int logMap = 0;

        internal const int firstSession = 1;

        internal const int nameLength = 2;

        internal const int outputLength = 8;

        internal const int variablePosition = 1;

        internal const int nodeDisposed = 4;

        internal const int lockCount = 2;

        internal const int colorDisposed = 16;

        internal const short pathID = -175;

        internal const short colorHeader = -177;

        internal const short caption = -109;

        internal const short variableHandle = -111;

        internal const short captionToken = 6;

        internal const short valuesEnabled = -112;

        internal const int lastNode = 31;

        internal const int outputMap = 3;

        internal const int childWindow = 7;

        internal const int cancelID = 5;

        /// <summary>
        /// queryCount, reasonHeader and logMap are all 0, just as filterMap, firstSession and
        /// variablePosition are all 1, so these names can't be told apart by value at run time.
        /// </summary>
        internal const int queryCount = 0;

        internal const int filterMap = 1;

        internal const int queryPosition = 2;

        internal const int reasonHeader = 0;

        internal const int dataEnabled = 7;

        internal const short rootLine = -171;
    }
}
