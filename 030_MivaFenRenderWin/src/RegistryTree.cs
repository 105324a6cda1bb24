/*
 * Hands out StubTree nodes from a singly linked chain that starts at a root node and is kept
 * between passes. AllocateConnection takes the node after current, creating and linking one only
 * when the chain ends there, and NavigateDomain rewinds to the root so the next pass reuses nodes
 * in order; DisconnectMethod drops the whole chain.
 */
namespace MivaFen.Render.Win
{
    internal class RegistryTree
    {
        private StubTree root;

        private StubTree current;

        internal RegistryTree()
        {
            DisconnectMethod();
        }

        internal StubTree
            AllocateConnection(int xMin,
                                  int yMin,
                                  int xMax,
                                  int yMax)
        {
            StubTree node =
                current.versionEnabled;
            if (node == null)
            {
                node =
                    new StubTree(
                        xMin,
                        yMin, xMax,
                        yMax);
                current.
                    versionEnabled = node;
            }
            else
            {
                // A reused node gets the new bounds and has activeFont and nodeMap cleared, but
                // its link to later nodes is kept.
                node.previousWindow =
                    xMin;
                node.childManager =
                    yMin;
                node.firstId = xMax;
                node.categoryToken =
                    yMax;
                node.activeFont = null;
                node.nodeMap = null;
            }
            current =
                current.versionEnabled;
            return node;
        }

        internal void NavigateDomain()
        {
            current = root;
        }

        internal void DisconnectMethod()
        {
            // The root is built with 32767 for xMin and yMin and 0 for xMax and yMax, and
            // AllocateConnection never returns it.
            root =
                current =
                new StubTree(
                    32767, 32767,
                    0, 0);
        }
    }
}
