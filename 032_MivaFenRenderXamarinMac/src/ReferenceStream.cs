/*
 * A render node with a shared countdown. Each consumer calls TestCommand once, and the call that
 * drops the count to zero returns the node to its WindowManager for reuse.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ReferenceStream : PdfRenderNode
    {
        private int referenceCount;
        private WindowManager pool;
        internal ReferenceStream(PdfRenderCommand command, WindowManager pool, int referenceCount) :
            base(command)
        {
            this.pool = pool;
            this.referenceCount = referenceCount;
        }
        internal int RemoveXmlFile
        {
            get
            {
                return this.referenceCount;
            }
            set
            {
                this.referenceCount = value;
            }
        }
        internal void TestCommand()
        {
            // Interlocked keeps the decrement atomic across worker threads, so only one caller
            // sees zero and requeues the node.
            if (System.Threading.Interlocked.Decrement(ref this.referenceCount) == 0)
            {
                this.pool.TestCommand(this);
            }
        }
    }

}
