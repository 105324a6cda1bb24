/*
 * Groups named numeric constants in a struct with no instance fields, so it serves only as a place
 * to read values such as TreeNodeInvoker.lastUrl. Most short constants are negative, from -177 to
 * -39. The int constants are all non-negative, ranging from 0 up to 65535. Because these are const
 * fields, their values are substituted into calling code at compile time.
 */
namespace MivaFen.Xamarin.iOS
{
    internal struct TreeNodeInvoker
    {
        internal const short activeValues = -173;

        internal const short urlDisposed = -174;

        internal const short keywordsMap = -156;

        internal const short versionSet = -157;

        internal const short valuesLength = -39;

        internal const short nextData = -110;

        /// <summary>
        /// variable is a short 2 and handlerInstance is an int 2, so the two are equal in value but
        /// differ in type.
        /// </summary>
        internal const short variable = 2;

        internal const int handlerInstance = 2;

        internal const int namesSet = 1;

        internal const int lastUrl = 38;

        /// <summary>
        /// 65535 is 0xFFFF, the largest unsigned 16-bit value, and variableAvailable, addressCount
        /// and userDataCache all hold it.
        /// </summary>
        internal const int variableAvailable = 65535;

        internal const int addressCount = 65535;

        internal const short filterHandle = -169;

        /// <summary>
        /// The compiler does not reject repeated values among constants, so adding a new one needs
        /// a manual check against existing numbers such as -168 and -169.
        /// </summary>
        internal const short idCollection = -168;

        internal const short childReason = -161;

        internal const short queryInstance = -160;

        internal const short timerID = -159;

        internal const int userDataCache = 65535;

        internal const short keywordsID = -163;

        internal const short previousReason = -164;

        internal const short outputCollection = 1;

        internal const short parentKeywords = -162;

        internal const int session = 0;

        internal const int rootSession = 1;

        internal const int currentCancel = 2;

        internal const int messageID = 8;

        internal const int syncObjectCount = 1;

        internal const int wrapperToken = 4;

        internal const int reasonHeader = 2;

        internal const int nameEnabled = 16;

        internal const short parentName = -175;

        internal const short sessionDisposed = -177;

        internal const short captionInitialized = -109;

        internal const short colorMap = -111;

        /// <summary>
        /// optionsDisposed is one of only three non-negative short constants, alongside variable at
        /// 2 and outputCollection at 1.
        /// </summary>
        internal const short optionsDisposed = 6;

        internal const short lineList = -112;

        internal const int currentContainer = 31;

        internal const int fontSet = 3;

        internal const int keywordsCache = 7;

        internal const int timerHandle = 5;

        internal const int rootVariable = 0;

        internal const int categoryPosition = 1;

        internal const int nextCancel = 2;

        internal const int logCache = 0;

        internal const int variableToken = 7;

        /// <summary>
        /// variableCache at -171 sits between -169 and -173, which are already used above, so
        /// nearby negative values are easy to collide with.
        /// </summary>
        internal const short variableCache = -171;
    }
}
