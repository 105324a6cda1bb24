/*
 * Keeps a reusable chain of Package nodes behind a sentinel head. DisconnectForm fills the node
 * after lastTreeNode and allocates only when the chain ends. ResolveServer rewinds so the next
 * pass overwrites old nodes, and EditAspect drops the chain.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    class ClientSite
    {
        Package firstBrowserNavigator;
        Package lastTreeNode;

        internal ClientSite()
        {
            EditAspect();
        }

        internal Package DisconnectForm(double nx, double ny, int nt)
        {
            var h = this.lastTreeNode.next;
            if (h == null)
            {
                h = new Package(nx, ny, nt);
                this.lastTreeNode.next = h;
            }
            else
            {
                h.x = nx;
                h.y = ny;
                h.dirFlag = nt;
            }

            this.lastTreeNode = this.lastTreeNode.next;
            return h;
        }

        internal void ResolveServer()
        {
            // Nodes past the cursor stay linked so they can be reused.
            lastTreeNode = firstBrowserNavigator;
        }

        internal void EditAspect()
        {
            firstBrowserNavigator = lastTreeNode = new Package(0, 0, 0);
        }
    }
}
