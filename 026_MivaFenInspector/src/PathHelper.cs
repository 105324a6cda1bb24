/*
 * Declares a partial class whose static char-array, jagged char-array and string-array fields have
 * no initializers, so each starts null, plus an empty public constructor.
 */
namespace MivaFen.Inspector
{
    internal partial class PathHelper
    {
        /// <summary>
        /// Each element of a jagged array is its own char array, so the outer array and every inner
        /// one must be assigned before indexing.
        /// </summary>
        internal static char[][] firstContainer;
        internal static char[] activeAddress;
        internal static char[] userDataDisposed;
        internal static string[] currentNode;
        internal static char[] addressSet;
        internal static string[] queryHeader;
        internal static char[] addressMap;
        internal static char[] timer;
        internal static char[][] managerInstance;
        internal static char[][] previousContainer;
        internal static char[][] generatorCache;
        internal static char[][] userDataID;
        internal static char[][] handler;
        internal static char[][] lockAvailable;
        internal static char[][] lastColor;
        internal static char[][] managerLength;
        internal static char[][] valuesPosition;
        internal static char[][] nameSet;

        /// <summary>
        /// Creating an instance sets nothing, because every field is static.
        /// </summary>
        public PathHelper()
        {
        }
    }
}
