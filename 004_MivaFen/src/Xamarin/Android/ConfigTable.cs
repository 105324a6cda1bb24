/*
 * Gives fixed names to a set of integer values and has no behaviour of its own. The values are all
 * distinct and lie between 0 and 255.
 */
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// With no access modifier this top-level class is internal. Because each member is const, its
    /// value is copied into every place that reads it at compile time, so changing a number means
    /// rebuilding all code that uses it.
    /// </summary>
    class ConfigTable
    {
        public const int versionCache = 0;

        /// <summary>
        /// From 7 up to 36 the values run one after another without gaps. No constant takes any
        /// value from 2 to 6.
        /// </summary>
        public const int currentHandler = 1;

        public const int activeTimer = 7;

        public const int optionsCount = 8;

        public const int sessionSet = 9;

        public const int nodeCache = 10;

        public const int lastWrapper = 11;

        public const int lineDisposed = 12;

        public const int containerPosition = 13;

        public const int messageHandle = 14;

        public const int rootCancel = 15;

        public const int rootReason = 16;

        public const int currentCategory = 17;

        public const int previousTimer = 18;

        public const int idPosition = 19;

        public const int windowPosition = 20;

        public const int valuesHeader = 21;

        public const int windowList = 22;

        public const int optionsDisposed = 23;

        public const int pathToken = 24;

        public const int userDataDisposed = 25;

        public const int parentFont = 26;

        public const int lockLength = 27;

        public const int childOutput = 28;

        public const int categoryCache = 29;

        public const int uriSet = 30;

        public const int previousValues = 31;

        public const int logLength = 32;

        public const int captionSet = 33;

        public const int managerPosition = 34;

        public const int propStoreCollection = 35;

        public const int lastPropStore = 36;

        /// <summary>
        /// Above 36 the values are sparse, such as 84, 91 and 103. No two constants share a number,
        /// so a switch with one case per constant compiles without duplicate-case errors.
        /// </summary>
        public const int categoryID = 84;

        public const int nodeList = 91;

        public const int rootUrl = 103;

        public const int childMessage = 107;

        public const int keywordsCount = 118;

        public const int versionID = 122;

        public const int addressHeader = 129;

        public const int propStoreLength = 130;

        public const int rootPath = 132;

        /// <summary>
        /// From 200 to 232 the values mostly step by two, then 232, 233 and 234 follow one another.
        /// </summary>
        public const int firstVersion = 200;

        public const int childId = 202;

        public const int activePath = 214;

        public const int logCount = 216;

        public const int generatorInstance = 218;

        public const int containerHeader = 220;

        public const int fontInitialized = 222;

        public const int activePropStore = 224;

        public const int log = 226;

        public const int nextWrapper = 228;

        public const int childCaption = 230;

        public const int filterHandle = 232;

        public const int valuesEnabled = 233;

        public const int handlerAvailable = 234;

        public const int namePosition = 240;

        /// <summary>
        /// 255 is the largest value, so every constant here fits in a byte.
        /// </summary>
        public const int keywordsList = 255;
    }
}
