/*
 * Holds ten pairs of integer constants, and in each pair the second value is larger than the
 * first. The class has no state, and its constructor does nothing.
 */
namespace MivaFen.Inspector
{
    internal class ConnectionQueue
    {

        /// <summary>
        /// The first six names repeat those in ActionSet with different values, so each reference
        /// must name the class it means.
        /// </summary>
        internal const int lineAvailable = 19968; // 0x4E00
        internal const int managerInitialized = 40959; // 0x9FFF
        internal const int activeMessage = 13312;  // 0x3400
        internal const int lastPropStore = 19903; // 0x4DBF

        /// <summary>
        /// From this pair onward each pair starts above the end of the pair before it, whereas the
        /// second pair lies below the first.
        /// </summary>
        internal const int childVariable = 131072; // 0x20000
        internal const int messageCollection = 173791; // 0x2A6DF

        internal const int activeManager = 173824; // 0x2A700
        internal const int addressAvailable = 177977; // 0x2B739

        internal const int lockMap = 177984; // 0x2B740
        internal const int rootUri = 178205; // 0x2B81D

        internal const int currentName = 178208; // 0x2B820
        internal const int categoryEnabled = 183969; // 0x2CEA1

        internal const int childAddress = 183984; // 0x2CEB0
        internal const int logHeader = 191456; // 0x2EBE0

        internal const int sessionEnabled = 191472; // 0x2EBF0
        internal const int dataHeader = 192093; // 0x2EE5D

        internal const int categorySet = 196608; // 0x30000
        internal const int nextWrapper = 201546; // 0x3134A

        internal const int managerEnabled = 201552; // 0x31350
        internal const int idAvailable = 205743; // 0x323AF

        public ConnectionQueue()
        {
        }
    }
}
