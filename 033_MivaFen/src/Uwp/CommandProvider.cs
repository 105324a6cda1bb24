/*
 * Plain record of internal fields, unsigned integers of 8, 16 and 64 bits plus one byte array,
 * which code in the same assembly can read and set directly; it has no methods.
 */
namespace MivaFen.Uwp
{
    internal class CommandProvider
    {
        internal ushort activeCategory;

        /// <summary>
        /// Shares its name with ActivityDesigner.nextLine but is a 64-bit number here, not a byte
        /// array; manager is the reverse case.
        /// </summary>
        internal ulong nextLine;

        internal byte[] manager;

        internal ushort idToken;

        internal ushort userDataToken;

        internal ushort lastReason;

        internal ushort captionMap;

        internal ushort idAvailable;

        internal ushort managerHandle;

        internal ushort generatorHeader;

        internal byte lockToken;

        internal byte userDataLength;

        internal byte captionLength;

        internal ushort messageCount;

        internal byte childOutput;

        internal ushort pathID;

        internal ushort childCaption;

        internal byte lineCollection;

        internal ushort propStoreInstance;

        internal ushort nextLock;

        internal byte windowMap;

        internal byte rootCaption;

        internal byte reasonList;

        internal byte childMessage;

        internal ushort versionInitialized;

        internal ulong nextName;

        internal ulong nodeList;

        internal ulong logLength;

        internal ulong rootNames;

        internal ushort captionDisposed;

        internal ulong previousLine;

        internal ulong queryInstance;

        internal ulong nameHeader;

        internal ulong propStoreEnabled;

        internal ulong nextOutput;

        internal ulong currentTimer;

        /// <summary>
        /// Leaves every number at zero and manager null.
        /// </summary>
        public CommandProvider()
        {
        }
    }
}
