/*
 * Declares fifteen internal int constants that run from 0 to 14 in steps of one, on a class whose
 * only other member is an empty public constructor.
 */
namespace MivaFen.Inspector
{
    internal class Emulator
    {
        public Emulator()
        {
        }

        /// <summary>
        /// No two of these constants share a value, so each name picks out exactly one index.
        /// </summary>
        internal const int lineAvailable = 0;
        internal const int managerInitialized = 1;
        internal const int activeMessage = 2;
        internal const int lastPropStore = 3;
        internal const int childVariable = 4;
        internal const int messageCollection = 5;
        internal const int activeManager = 6;
        internal const int addressAvailable = 7;
        internal const int lockMap = 8;
        internal const int rootUri = 9;
        internal const int currentName = 10;
        internal const int categoryEnabled = 11;
        internal const int childAddress = 12;
        internal const int logHeader = 13;
        internal const int sessionEnabled = 14;
    }
}
