/*
 * Holds named integer constants with no state or methods. Callers refer to them by name, and the
 * C# compiler copies each literal value into the calling code, so a changed value takes effect
 * only where that code is rebuilt.
 */
namespace MivaFen.Uwp
{
    /// <summary>
    /// Every value here is distinct and lies between 0 and 255, so each fits in a byte and no two
    /// names share a number.
    /// </summary>
    internal class EditorHelper
    {

        public const int keywordsToken = 0;

        public const int idInitialized = 1;

        /// <summary>
        /// From here through reason, the values rise by exactly one each, from 7 to 36. Values 2 to
        /// 6 are not used.
        /// </summary>
        public const int pathAvailable = 7;

        public const int handler = 8;

        public const int nodeMap = 9;

        public const int wrapperAvailable = 10;

        public const int childGenerator = 11;

        public const int filterCollection = 12;

        public const int optionsList = 13;

        public const int rootCategory = 14;

        public const int messageEnabled = 15;

        public const int dataLength = 16;

        public const int firstLine = 17;

        public const int previousManager = 18;

        public const int previousUri = 19;

        public const int colorList = 20;

        public const int childUri = 21;

        public const int currentUrl = 22;

        public const int userDataCache = 23;

        public const int valuesHandle = 24;

        public const int captionCount = 25;

        public const int pathHeader = 26;

        public const int childPropStore = 27;

        public const int containerMap = 28;

        public const int colorSet = 29;

        public const int addressCache = 30;

        public const int keywordsID = 31;

        public const int firstName = 32;

        public const int pathInstance = 33;

        public const int lastWrapper = 34;

        public const int lineInstance = 35;

        public const int reason = 36;

        /// <summary>
        /// After 36, the values become sparse: 84 through 132, with irregular gaps between them.
        /// </summary>
        public const int previousValues = 84;

        public const int currentCaption = 91;

        public const int colorHeader = 103;

        public const int rootUri = 107;

        public const int addressPosition = 118;

        public const int lastLine = 122;

        public const int valuesCount = 129;

        public const int dataHeader = 130;

        public const int uriToken = 132;

        public const int childOptions = 200;

        public const int variableHandle = 202;

        /// <summary>
        /// From 214 through 232, each value is two above the previous one.
        /// </summary>
        public const int outputCollection = 214;

        public const int lineMap = 216;

        public const int pathCollection = 218;

        public const int lastCaption = 220;

        public const int sessionCount = 222;

        public const int variableAvailable = 224;

        public const int urlCollection = 226;

        public const int activeValues = 228;

        public const int versionID = 230;

        public const int parentAddress = 232;

        /// <summary>
        /// 233 sits between the even values 232 and 234.
        /// </summary>
        public const int propStoreDisposed = 233;

        public const int generatorID = 234;

        public const int lineDisposed = 240;

        /// <summary>
        /// 255 is the largest value here and the top of the unsigned byte range.
        /// </summary>
        public const int generatorToken = 255;
    }
}
