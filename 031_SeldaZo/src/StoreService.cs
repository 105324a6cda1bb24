/*
 * Render node with a shared countdown: each SortImage call decrements it, and only the call that
 * reaches zero returns the node to its owning BitmapSet.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class StoreService : PdfRenderNode
    {
        private BitmapSet owner;
        private int counter;

        internal StoreService(PdfRenderCommand command, BitmapSet owner, int counter)
            : base(command)
        {
            this.owner = owner;
            this.counter = counter;
        }

        internal int ConnectPath
        {
            get { return counter; }
            set { counter = value; }
        }

        internal void SortImage()
        {
            // Interlocked keeps the count exact when several render threads finish with the node
            // at once.
            if (Interlocked.Decrement(ref counter) == 0)
            {
                owner.SortImage(this);
            }
        }
    }
}
