/*
 * Declares an internal subclass of DatabaseSerializer that holds only null-initialized fields and
 * no methods. Most are static, in fourteen repeating triples of a string-to-int dictionary, an int
 * array and a jagged byte array. One jagged string array stands alone, and three per-instance
 * fields sit between the triples, one typed with OpenType encoding record tables.
 */
namespace MivaFen.Render.Win
{
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;

    /// <summary>
    /// Being internal, the class is visible only within its own assembly; it adds state to
    /// DatabaseSerializer without overriding anything.
    /// </summary>
    internal class LineInvoker : DatabaseSerializer
    {
        /// <summary>
        /// Static fields are shared by every LineInvoker instance, and each starts as null, so any
        /// code reading them must expect null until something assigns them.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> pathAvailable = null;
        private static int[] namesEnabled = null;
        private static byte[][] generatorID = null;
        private static System.Collections.Generic.Dictionary<string, int> wrapperLength = null;
        private static int[] userData = null;
        private static byte[][] propStoreCollection = null;
        private static System.Collections.Generic.Dictionary<string, int> valuesDisposed = null;
        private static int[] colorInitialized = null;
        private static byte[][] childSession = null;
        private static System.Collections.Generic.Dictionary<string, int> queryHeader = null;
        private static int[] valuesCount = null;
        private static byte[][] timerInstance = null;
        /// <summary>
        /// The only jagged string array, breaking the dictionary, int array and byte array triple
        /// pattern.
        /// </summary>
        private static string[][] lastGenerator = null;
        /// <summary>
        /// These three fields are per instance, so each LineInvoker object gets its own copy,
        /// unlike the shared static fields around them.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> captionPosition = null;
        private byte[][] pathMap = null;
        /// <summary>
        /// The element type comes from the MivaFen.Graphics.Fonts.Otf import above.
        /// </summary>
        private OtfEncodingRecordTable[] fontHandle = null;
        /// <summary>
        /// The static triple pattern resumes here and continues unchanged through the final field.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, int> containerPosition = null;
        private static int[] firstCategory = null;
        private static byte[][] addressHandle = null;
        private static System.Collections.Generic.Dictionary<string, int> uriList = null;
        private static int[] childSyncObject = null;
        private static byte[][] currentVersion = null;
        private static System.Collections.Generic.Dictionary<string, int> lineDisposed = null;
        private static int[] lastId = null;
        private static byte[][] timerToken = null;
        private static System.Collections.Generic.Dictionary<string, int> lockID = null;
        private static int[] childNames = null;
        private static byte[][] currentLog = null;
        private static System.Collections.Generic.Dictionary<string, int> nextCaption = null;
        private static int[] sessionToken = null;
        private static byte[][] reasonMap = null;
        private static System.Collections.Generic.Dictionary<string, int> timerPosition = null;
        private static int[] outputMap = null;
        private static byte[][] nodeAvailable = null;
        private static System.Collections.Generic.Dictionary<string, int> wrapperInstance = null;
        private static int[] timerID = null;
        private static byte[][] handlerLength = null;
        private static System.Collections.Generic.Dictionary<string, int> timerHeader = null;
        private static int[] parentUserData = null;
        private static byte[][] parentPropStore = null;
        private static System.Collections.Generic.Dictionary<string, int> reasonCollection = null;
        private static int[] messageInitialized = null;
        private static byte[][] rootData = null;
        private static System.Collections.Generic.Dictionary<string, int> windowMap = null;
        private static int[] lockAvailable = null;
        private static byte[][] activeNames = null;
    }
}
