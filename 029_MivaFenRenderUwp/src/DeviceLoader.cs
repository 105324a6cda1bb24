/*
 * A PdfRenderNode that carries a countdown shared by several callers and hands itself to a
 * MenuStack once that count runs out.
 */
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class DeviceLoader : PdfRenderNode
    {
        private MenuStack volumeQueue;
        private int remainingCount;

        internal DeviceLoader(PdfRenderCommand runCommand, MenuStack volumeQueue, int remainingCount)
            : base(runCommand)
        {
            this.volumeQueue = volumeQueue;
            this.remainingCount = remainingCount;
        }

        internal int DeleteSelection
        {
            get { return remainingCount; }
            set { remainingCount = value; }
        }

        internal void SaveBuilder()
        {
            // Interlocked makes the decrement atomic across threads, so only the call that reaches
            // zero queues the node; a count starting at 3 queues it on the third call.
            if (Interlocked.Decrement(ref remainingCount) == 0)
            {
                volumeQueue.SaveBuilder(this);
            }
        }
    }
}
