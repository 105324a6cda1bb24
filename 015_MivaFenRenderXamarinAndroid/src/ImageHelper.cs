/*
 * Pool of BitmapStack render nodes held in a concurrent queue. LoadCommand hands out a node,
 * reusing a queued one when there is one, and each node comes back through RebuildConfig once its
 * reference count has been released to zero.
 */
using System.Collections.Concurrent;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ImageHelper
    {
        /// <summary>
        /// The count each handed-out node starts with, which is how many releases it takes before
        /// the node returns to the queue.
        /// </summary>
        private int referenceCount;
        private ConcurrentQueue<BitmapStack> pool;

        internal ImageHelper(int referenceCount)
        {
            pool = new ConcurrentQueue<BitmapStack>();
            this.referenceCount = referenceCount;

            // The constructor seeds the queue with one ready node that has a matrix and a stroke
            // context.
            var bitmapStack = new BitmapStack(PdfRenderCommand.None, this, referenceCount);
            bitmapStack.CTM = new Graphics.PdfMatrix();
            bitmapStack.StrokeCtx = new StrokeContext();

            pool.Enqueue(bitmapStack);
        }

        internal BitmapStack LoadCommand(PdfRenderCommand command)
        {
            BitmapStack result;

            // A reused node reached zero before it was queued, so its count is reset here. A new
            // node gets the count through its constructor.
            if (pool.TryDequeue(out result))
            {
                result.LoadCommand = this.referenceCount;
            }
            else
            {
                result = new BitmapStack(command, this, this.referenceCount);
                result.CTM = new Graphics.PdfMatrix();
            }

            result.Command = command;

            // Only stroking commands need a stroke context, and one is created only when the node
            // lacks it.
            switch (command)
            {
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    if (result.StrokeCtx == null)
                    {
                        result.StrokeCtx = new StrokeContext();
                    }

                    break;
            }

            return result;
        }

        internal void RebuildConfig(BitmapStack node)
        {
            pool.Enqueue(node);
        }
    }
}
