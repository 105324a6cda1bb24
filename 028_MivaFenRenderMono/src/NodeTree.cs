/*
 * Bundles internal, mutable double arrays, doubles, ints and one uint, with no methods or initial
 * values beyond the language defaults, so the code that fills and reads them alone decides what
 * they mean.
 */
namespace MivaFen.Render.Mono
{
    internal class NodeTree
    {
        internal double[] nameDisposed;

        internal double[] filterAvailable;

        internal double[] reasonDisposed;

        internal double[] rootFont;

        internal double lockDisposed;

        internal int parentOutput;

        internal int sessionHandle;

        internal int nodeID;

        internal int nextData;

        internal double[] captionHandle;

        internal double[] childManager;

        internal double currentNode;

        internal double propStoreHandle;

        internal int captionList;

        internal int nextOutput;

        internal double currentOutput;

        internal int propStoreList;

        internal uint uriToken;

        internal int outputCollection;

        internal int rootQuery;
    }
}
