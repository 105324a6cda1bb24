/*
 * Holds only compile-time constants, so the struct carries no instance data: negative short codes
 * from -177 to -39, small short and int values, three 0xffff ints, and sizes written as arithmetic
 * such as 2 * 4.
 */
namespace MivaFen.Xamarin.Mac
{
    // ReSharper disable once InconsistentNaming
    internal struct WindowResolver
    {
        internal const short firstGenerator = -173;

        internal const short childData = -174;

        internal const short addressDisposed = -156;

        internal const short sessionList = -157;

        internal const short nextOptions = -39;

        internal const short currentNames = -110;

        internal const short childManager = 2;

        internal const int rootMessage = 2;

        internal const int nextVariable = 1;

        internal const int captionID = 38;

        /// <summary>
        /// 0xffff is 65535, above short.MaxValue 32767, which is why this and the other 0xffff
        /// constants are int rather than short.
        /// </summary>
        internal const int lineToken = 0xffff;

        internal const int parentOutput = 0xffff;

        internal const short address = -169;

        internal const short rootSession = -168;

        internal const short categoryAvailable = -161;

        internal const short lineCount = -160;

        internal const short windowSet = -159;

        internal const int reasonSet = 0xffff;

        internal const short rootOptions = -163;

        internal const short namesInitialized = -164;

        internal const short firstVersion = 1;

        internal const short filterToken = -162;

        internal const int rootHandler = 0;

        internal const int nextReason = 1;

        internal const int namesList = 2;

        /// <summary>
        /// 2 * 4 evaluates to 8 at compile time; outputToken is 4 and keywordsMap 16.
        /// </summary>
        internal const int previousPropStore = 2 * 4;

        internal const int previousVariable = 1;

        internal const int outputToken = 1 * 4;

        internal const int childWindow = 2;

        internal const int keywordsMap = 4 * 4;

        internal const short idCount = -175;

        internal const short currentData = -177;

        internal const short managerInstance = -109;

        internal const short previousFont = -111;

        /// <summary>
        /// 3 * 2 is 6, small enough to stay a short.
        /// </summary>
        internal const short handlerHeader = 3 * 2;

        internal const short reasonHandle = -112;

        internal const int syncObjectHeader = 8 * 4 - 1;

        internal const int rootLock = 3;

        /// <summary>
        /// 1 * 4 + 3 is 7, the same value as childAddress; namesDisposed is 5.
        /// </summary>
        internal const int keywordsToken = 1 * 4 + 3;

        internal const int namesDisposed = 1 * 4 + 1;

        internal const int queryDisposed = 0;

        /// <summary>
        /// 0 + 1 and 0 + 2 give 1 and 2, and variableAvailable's 0 * 4 is 0.
        /// </summary>
        internal const int activeLine = 0 + 1;

        internal const int containerDisposed = 0 + 2;

        internal const int variableAvailable = 0 * 4;

        internal const int childAddress = 1 * 4 + 3;

        internal const short wrapperEnabled = -171;
    }
}
