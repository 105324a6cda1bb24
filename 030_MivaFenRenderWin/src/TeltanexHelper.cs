/*
 * Keeps a reusable chain of OutlineEventArgs nodes behind a fixed head node. ResolveAssembly hands
 * out the node after current. SelectFunction rewinds to the head, so later calls overwrite
 * existing nodes instead of allocating new ones. DisconnectAspect starts a fresh chain.
 */
namespace MivaFen.Render.Win
{
    internal class TeltanexHelper
    {
        private OutlineEventArgs first;
        private OutlineEventArgs current;

        internal TeltanexHelper()
        {
            this.DisconnectAspect();
        }

        internal OutlineEventArgs ResolveAssembly(int x1, int y1, int x2, int y2)
        {
            OutlineEventArgs next = this.current.childName;
            if (next == null)
            {
                next = new OutlineEventArgs(x1, y1, x2, y2);
                this.current.childName = next;
            }
            else
            {
                next.windowInstance = x1;
                next.caption = y1;
                next.previousKeywords = x2;
                next.sessionInstance = y2;
                next.captionCollection = null;
                next.lineInstance = null;
            }
            this.current = this.current.childName;
            return next;
        }

        internal void SelectFunction()
        {
            this.current = this.first;
        }

        internal void DisconnectAspect()
        {
            this.first = (this.current = new OutlineEventArgs(32767, 32767, 0, 0));
        }
    }
}
