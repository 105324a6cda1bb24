/*
 * Plain holder for one decoded vertex: a point pair and three colour channels.
 */
namespace SeldaZo
{
    class ContextEventArgs
    {
        public ContextEventArgs()
        {
        }

        internal double urlList;
        internal double colorHeader;
        internal double propStoreAvailable;
        internal double nodeCount;
        internal double activeVersion;
    }
}
