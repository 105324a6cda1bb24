/*
 * Groups shared mutable state as assembly-visible fields with no behavior of their own. Each
 * instance gets its own 8-byte and 4-byte buffers at construction, while the object and dictionary
 * references start null, the numbers start at zero and the flags start false.
 */
namespace MivaFen.Win
{
    internal class TreeNodeEventArgs
    {
        #region Internal Fields

        internal byte[] activeManager = new byte[8];
        internal ActionHelper captionSet;
        internal VectorDictionary dataList;
        internal int firstKeywords;
        internal VectorDictionary nodeAvailable;
        internal VectorDictionary outputDisposed;
        internal VectorDictionary parentMessage;
        internal uint parentWrapper;
        internal bool previousNode;
        internal bool urlDisposed;
        internal byte[] urlHandle = new byte[4];
        internal bool userDataCollection;
        internal int valuesAvailable;
        internal uint variableHeader;

        #endregion Internal Fields

        #region Constructors

        public TreeNodeEventArgs()
        {
        }

        #endregion Constructors
    }
}
