/*
 * Keeps a reusable singly linked chain of AddinQueue nodes behind a fixed head node. Refilling it
 * after UpdateEmulator overwrites existing nodes instead of allocating new ones.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ContextStack
    {
        private AddinQueue first;
        private AddinQueue current;

        internal ContextStack()
        {
            ToggleBitmap();
        }

        internal AddinQueue RemoveAddin(double x, double y, int flags)
        {
            // A following node left from an earlier fill is reused and overwritten; a new node is
            // created only past the chain's end.
            AddinQueue node = this.current.queryAvailable;
            if (node == null)
            {
                node = new AddinQueue(x, y, flags);
                this.current.queryAvailable = node;
            }
            else
            {
                node.sessionEnabled = x;
                node.activeAddress = y;
                node.lineInitialized = flags;
            }

            this.current = this.current.queryAvailable;

            return node;
        }

        internal void UpdateEmulator()
        {
            current = first;
        }

        internal void ToggleBitmap()
        {
            first = current = new AddinQueue(0.0, 0.0, 0);
        }
    }
}
