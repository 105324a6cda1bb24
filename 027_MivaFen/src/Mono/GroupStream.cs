/*
 * Plain mutable record holding a byte array, several int fields, a flag and an int array, with no
 * behavior of its own.
 */
namespace MivaFen.Mono
{
    internal class GroupStream
    {
        internal byte[] previousName;

        internal int idInstance;

        internal int variableCache;

        internal int dataHeader;
        internal int pathToken;
        internal int reasonCount;

        internal int parentAddress;

        internal int wrapperDisposed;

        internal int childQuery;

        internal bool captionMap;

        internal int[] handlerCollection;
        internal int parentReason;
        internal int timerLength;
        internal int fontLength;

        internal GroupStream() : base()
        {
            
        }

        /// <summary>
        /// Parameters land in differently named fields: the first goes to idInstance, the second to
        /// variableCache, the third to dataHeader and the byte array to previousName. All other
        /// fields keep their defaults.
        /// </summary>
        internal GroupStream(int previousName, int idInstance, int variableCache, byte[] dataHeader)
        {
            this.idInstance = previousName;
            this.variableCache = idInstance;
            this.dataHeader = variableCache;
            this.previousName = dataHeader;
        }
    }
}
