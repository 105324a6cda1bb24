/*
 * Keeps a reusable chain of ServerOptions rectangle records so that repeated passes fill existing
 * nodes rather than allocating new ones. EnableToolbar starts a fresh chain with a head node.
 * UncheckTemplate hands out the node after the cursor and allocates only when the chain runs out.
 * AttachServer rewinds the cursor to the head so the same nodes are filled again in the same
 * order.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class PackageHelper
    {
        private ServerOptions _call;

        private ServerOptions _item;

        internal PackageHelper()
        {
            // The head must exist before any call, because UncheckTemplate dereferences _item at
            // once.
            EnableToolbar();
        }

        internal ServerOptions UncheckTemplate(int rectX1, int rectY1, int rectWidth, int rectHeight)
        {
            // A reused node gets new bounds and has its auxRectX1 and auxRectY1 links cleared, so
            // nothing from its last use remains. Its own previous link is kept, so the nodes after
            // it stay reachable for later calls.
            var next = _item.previous;
            if (next == null)
            {
                next = new ServerOptions(rectX1, rectY1, rectWidth, rectHeight);
                _item.previous = next;
            }
            else
            {
                next.rectX1 = rectX1;
                next.rectY1 = rectY1;
                next.rectWidth = rectWidth;
                next.rectHeight = rectHeight;
                next.auxRectX1 = null;
                next.auxRectY1 = null;
            }
            _item = _item.previous;

            return next;
        }

        internal void AttachServer()
        {
            // Rewinding clears no nodes; each one is overwritten only when UncheckTemplate reaches
            // it again.
            _item = _call;
        }

        internal void EnableToolbar()
        {
            // The head sits at short.MaxValue with zero width and height, and UncheckTemplate
            // never returns it because it always moves past it first. Replacing both references
            // drops any earlier chain.
            var lastItem = new ServerOptions(short.MaxValue, short.MaxValue, 0, 0);
            _call = _item = lastItem;
        }
    }

    internal class ServerOptions
    {
        internal int rectX1;
        internal int rectY1;
        internal int rectWidth;
        internal int rectHeight;

        internal ServerOptions auxRectX1;
        internal ServerOptions auxRectY1;

        internal ServerOptions previous;

        internal ServerOptions(int rectX1, int rectY1, int rectWidth, int rectHeight)
        {
            this.rectX1 = rectX1;
            this.rectY1 = rectY1;
            this.rectHeight = rectHeight;
            this.rectWidth = rectWidth;
        }

        internal void LoadDialog(int rectX1, int rectY1, int rectWidth, int rectHeight)
        {
            this.rectX1 = rectX1;
            this.rectY1 = rectY1;
            this.rectHeight = rectHeight;
            this.rectWidth = rectWidth;
        }

        internal void FindClient(int rectX1, int rectY1)
        {
            this.rectX1 = rectX1;
            this.rectY1 = rectY1;
        }

        internal void OpenAddin(int rightX, int bottomY)
        {
            // Replaces height and width with the given values, while EnableForm below adds the
            // values to the current ones.
            rectHeight = bottomY;
            rectWidth = rightX;
        }

        internal void EnableForm(int rightX, int bottomY)
        {
            rectHeight += bottomY;
            rectWidth += rightX;
        }
    }
}
