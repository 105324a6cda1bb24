/*
 * Pooled render node carrying a reference count; CloseEmulator exposes that count so the pool can
 * re-arm it.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class OutlineInvoker : PdfRenderNode
    {
        private AssistantHelper pool;
        private int referenceCount;

        internal OutlineInvoker(PdfRenderCommand command, AssistantHelper pool, int referenceCount)
            : base(command)
        {
            this.pool = pool;
            this.referenceCount = referenceCount;
        }

        internal int CloseEmulator
        {
            get { return referenceCount; }
            set { referenceCount = value; }
        }

        internal void QuotePlugin()
        {
            // The decrement is atomic so that concurrent releases from several threads count
            // correctly; only the release that reaches zero returns the node to its pool.
            if (Interlocked.Decrement(ref referenceCount) == 0)
            {
                pool.QuotePlugin(this);
            }
        }
    }
}
