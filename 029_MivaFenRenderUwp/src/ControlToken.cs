/*
 * Keeps a reusable chain of SymbolSettings nodes, linked through generatorCount and starting at a
 * sentinel head. ProcessImage appends after current and reuses an existing next node by
 * overwriting its fields. AttachStub rewinds to head so the chain can be filled again, and
 * CloseActivity replaces the whole chain.
 */
namespace MivaFen.Render.Uwp
{
    internal class ControlToken
    {
        private SymbolSettings head;
        private SymbolSettings current;

        internal ControlToken()
        {
            CloseActivity();
        }

        internal SymbolSettings ProcessImage(int left, int top, int right, int bottom)
        {
            var node = current.generatorCount;
            if (node == null)
            {
                node = new SymbolSettings(left, top, right, bottom);
                current.generatorCount = node;
            }
            else
            {
                node.valuesDisposed = left;
                node.activeTimer = top;
                node.currentContainer = right;
                node.previousReason = bottom;
                // Clearing both references stops data from the node's earlier use from carrying
                // into its new use.
                node.timerCollection = null;
                node.rootData = null;
            }
            current = current.generatorCount;

            return node;
        }

        internal void AttachStub()
        {
            current = head;
        }

        internal void CloseActivity()
        {
            head = current = new SymbolSettings(32767, 32767, 0, 0);
        }
    }
}
