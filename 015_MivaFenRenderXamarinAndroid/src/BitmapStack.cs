/*
 * Pooled render node whose reference count, once released down to zero, sends the node back to the
 * ImageHelper it came from.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class BitmapStack : PdfRenderNode
    {
        private ImageHelper pool;
        private int referenceCount;

        internal BitmapStack(PdfRenderCommand command, ImageHelper pool, int referenceCount)
            : base(command)
        {
            this.pool = pool;
            this.referenceCount = referenceCount;
        }

        internal int LoadCommand
        {
            get
            {
                return referenceCount;
            }

            set
            {
                referenceCount = value;
            }
        }

        internal void RebuildConfig()
        {
            // Interlocked keeps concurrent decrements from losing updates; only the call that
            // moves the count from 1 to 0 re-queues the node, so a count of 3 enqueues it on the
            // third call.
            if (System.Threading.Interlocked.Decrement(ref referenceCount) == 0)
            {
                pool.RebuildConfig(this);
            }
        }
    }
}
