/*
 * Holds part of a partial class: internal static char arrays, jagged char arrays and string arrays
 * shared by all instances; none gets a value here, so each is null until assigned.
 */
namespace MivaFen.Inspector
{
    internal partial class OptionsScope
    {
        /// <summary>
        /// In a jagged array each row is a separate array and may differ in length.
        /// </summary>
        internal static char[][] lineAvailable;
        internal static char[] managerInitialized;
        internal static char[] activeMessage;
        internal static string[] lastPropStore;
        internal static char[] childVariable;
        internal static string[] messageCollection;
        internal static char[] activeManager;
        internal static char[] addressAvailable;
        internal static char[][] lockMap;
        internal static char[][] rootUri;
        internal static char[][] currentName;
        internal static char[][] categoryEnabled;
        internal static char[][] childAddress;
        internal static char[][] logHeader;
        internal static char[][] sessionEnabled;
        internal static char[][] dataHeader;
        internal static char[][] categorySet;
        internal static char[][] nextWrapper;
        /// <summary>
        /// Creating an instance neither resets nor fills the shared static arrays.
        /// </summary>
        public OptionsScope()
        {
        }
    }
}
