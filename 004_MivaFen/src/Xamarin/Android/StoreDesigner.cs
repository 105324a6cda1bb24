/*
 * Struct holding only compile-time constants, some typed short and some int, with no instance
 * fields; several names share the same value.
 */
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Defines StoreDesigner entity.
    /// </summary>
    internal struct StoreDesigner
    {
        /// <summary>
        /// -0xad is -173; the negative hex values here fit in short, so the constant conversion
        /// compiles.
        /// </summary>
        internal const short handlerID = -0xad;

        internal const short wrapperHandle = -0xae;

        internal const short previousReason = -0x9c;

        internal const short fontHeader = -157;

        internal const short pathCount = -39;

        internal const short idPosition = -110;

        internal const short activeOptions = 2;

        /// <summary>
        /// Equals 2, like activeOptions, but typed int.
        /// </summary>
        internal const int sessionDisposed= 0x00000002;

        internal const int keywordsSet = 0x00000001;

        internal const int dataList = 38;

        /// <summary>
        /// ushort.MaxValue is 65535, which does not fit in short, so this and the other 65535
        /// constants are int.
        /// </summary>
        internal const int filterToken = ushort.MaxValue;

        internal const int childReason = ushort.MaxValue;

        internal const short versionSet = -169;

        internal const short handlerAvailable = -168;

        internal const short activeReason = -0xa1;

        internal const short messageID = -0xa0;

        internal const short dataCount = -0x9f;

        internal const int previousSession = 65535;

        /// <summary>
        /// -0xa3 is -163 and addressEnabled below is -164.
        /// </summary>
        internal const short sessionList = -0xa3;

        internal const short addressEnabled = -0xa4;

        internal const short categoryEnabled = 1;

        internal const short keywordsAvailable = -162;

        /// <summary>
        /// Zero, as are firstFont and previousKeywords below.
        /// </summary>
        internal const int childUserData = 0;

        internal const int lineMap = 1;

        internal const int uriHeader = 2;

        internal const int propStorePosition = 8;

        /// <summary>
        /// One of five constants equal to 1, with keywordsSet, categoryEnabled, lineMap and
        /// generatorToken.
        /// </summary>
        internal const int reasonEnabled = 1;

        internal const int nextWrapper = 4;

        internal const int wrapperInitialized = 2;

        internal const int categoryInitialized = 16;

        internal const short nextLock = -175;

        internal const short firstFilter = -177;

        internal const short activeData = -109;

        internal const short logMap = -111;

        internal const short cancelPosition = 6;

        /// <summary>
        /// -0x70 is -112.
        /// </summary>
        internal const short uriDisposed = -0x70;

        internal const int currentVariable = 31;

        internal const int captionSet = 3;

        internal const int firstLock = 7;

        internal const int activeSyncObject = 5;

        internal const int firstFont = 0;

        internal const int generatorToken = 1;

        internal const int firstNode = 2;

        internal const int previousKeywords = 0;

        internal const int nameSet = 7;

        /// <summary>
        /// -171, typed short like the other negative constants.
        /// </summary>
        internal const short lastPath = -171;
    }
}
