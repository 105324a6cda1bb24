/*
 * Defines a fixed table of named integer codes as compile-time constants, with no state or
 * methods. The values run from 0 to 255 and no two are equal, so each name picks out one distinct
 * code.
 */
namespace MivaFen.Wpf
{
    /// <summary>
    /// Because every member is const, each value is copied into the code that uses it when that
    /// code is compiled, so renumbering one means rebuilding everything that refers to it.
    /// </summary>
    internal class ToolboxConverter
    {
        public const int generator = 0;
        public const int currentManager = 1;

        /// <summary>
        /// This group counts up by one from 7 through 36 with no gaps; 2 through 6 are not assigned
        /// anywhere in the class.
        /// </summary>
        public const int parentAddress = 7;
        public const int syncObjectLength = 8;
        public const int childName = 9;
        public const int keywordsHandle = 10;
        public const int rootGenerator = 11;
        public const int nodeInstance = 12;
        public const int syncObjectList = 13;
        public const int wrapperCount = 14;
        public const int reasonAvailable = 15;
        public const int namesHeader = 16;
        public const int versionPosition = 17;
        public const int valuesLength = 18;
        public const int caption = 19;
        public const int urlList = 20;
        public const int parentWrapper = 21;
        public const int colorList = 22;
        public const int fontHandle = 23;
        public const int versionInitialized = 24;
        public const int firstMessage = 25;
        public const int addressList = 26;
        public const int optionsHeader = 27;
        public const int firstLine = 28;
        public const int parentCancel = 29;
        public const int childFilter = 30;
        public const int valuesDisposed = 31;
        public const int nameInstance = 32;
        public const int valuesID = 33;
        public const int queryLength = 34;
        public const int managerHeader = 35;
        public const int previousReason = 36;

    /// <summary>
    /// These six values are spaced irregularly, so none of them can be worked out from its
    /// neighbours.
    /// </summary>
    public const int urlPosition = 84;
    public const int variableHandle = 91;
    public const int lineToken = 103;
    public const int windowID = 107;
    public const int handlerHandle = 118;
    public const int propStoreID = 122;

        public const int valuesSet = 129;
        public const int idInitialized = 130;

        public const int addressAvailable = 132;

        /// <summary>
        /// From 214 through 232 the values go up in steps of two; 200 and 202 come before that run,
        /// with a gap of twelve between 202 and 214.
        /// </summary>
        public const int nextContainer = 200;
        public const int queryHeader = 202;
        public const int sessionInitialized = 214;
        public const int lastCancel = 216;
        public const int containerLength = 218;
        public const int optionsSet = 220;
        public const int nextAddress = 222;
        public const int lastLog = 224;
        public const int idID = 226;
        public const int versionSet = 228;
        public const int dataDisposed = 230;
        public const int rootVersion = 232;
        /// <summary>
        /// 233 and 234 break the even spacing, each one more than the value before it.
        /// </summary>
        public const int childValues = 233;
        public const int previousWindow = 234;
        public const int handlerCount = 240;
        /// <summary>
        /// 255 is the largest value, so every constant here fits in a single unsigned byte.
        /// </summary>
        public const int lastQuery = 255;
    }
}
