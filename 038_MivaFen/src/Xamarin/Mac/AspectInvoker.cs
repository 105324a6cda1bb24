/*
 * Groups named integer constants under one type that has no other behaviour. Nothing is computed
 * here, and callers read the values through the type name because const members need no instance.
 * The values are not contiguous: first 0 and 1, then an unbroken run from 7 to 36, then scattered
 * values from 84 up to 255.
 */
namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Canonical combining class values.
    /// </summary>
    internal class AspectInvoker
    {
        public const int nodePosition = 0;

        public const int childLog = 1;

        /// <summary>
        /// Values run without gaps from here through 36 (parentOptions), and no constant in this
        /// type has a value from 2 through 6.
        /// </summary>
        public const int childMessage = 7;

        public const int versionDisposed = 8;

        public const int urlCount = 9;

        public const int currentSyncObject = 10;

        public const int handlerDisposed = 11;

        public const int timerCache = 12;

        public const int sessionAvailable = 13;

        public const int timerMap = 14;

        public const int rootQuery = 15;

        public const int activeTimer = 16;

        public const int managerList = 17;

        public const int dataCache = 18;

        public const int captionCount = 19;

        public const int containerHandle = 20;

        public const int cancelSet = 21;

        public const int nodeHeader = 22;

        public const int nodeID = 23;

        public const int nameInstance = 24;

        public const int activeValues = 25;

        public const int reasonCache = 26;

        public const int rootKeywords = 27;

        public const int cancelToken = 28;

        public const int lastWrapper = 29;

        public const int uriCache = 30;

        public const int syncObjectInstance = 31;

        public const int cancelID = 32;

        public const int parentWrapper = 33;

        public const int userDataMap = 34;

        public const int captionDisposed = 35;

        public const int parentOptions = 36;

        /// <summary>
        /// From here on the values jump (84, 91, 103 and so on), so code must not assume that
        /// neighbouring names differ by one.
        /// </summary>
        public const int nextUri = 84;

        public const int nextContainer = 91;

        public const int cancelEnabled = 103;

        public const int sessionCount = 107;

        public const int valuesToken = 118;

        public const int variableList = 122;

        public const int activePropStore = 129;

        public const int activeCaption = 130;

        public const int syncObjectLength = 132;

        public const int firstKeywords = 200;

        public const int urlInstance = 202;

        public const int childFont = 214;

        public const int cancelMap = 216;

        public const int activeOptions = 218;

        public const int wrapperInitialized = 220;

        public const int firstMessage = 222;

        public const int categoryCache = 224;

        public const int childKeywords = 226;

        public const int url = 228;

        public const int nextGenerator = 230;

        public const int lastPropStore = 232;

        public const int reasonToken = 233;

        public const int lastLine = 234;

        public const int keywords = 240;

        /// <summary>
        /// The largest value is 255 and the smallest is 0, so every constant here fits in an
        /// unsigned byte.
        /// </summary>
        public const int nextKeywords = 255;

        /// <summary>
        /// The body is empty, so creating an instance adds nothing, since every member is a
        /// compile-time constant.
        /// </summary>
        public AspectInvoker()
        {
        }
    }
}
