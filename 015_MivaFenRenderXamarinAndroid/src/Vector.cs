/*
 * Pools ResourceScope render nodes in a concurrent queue so several threads can take and return
 * them. ClearMenu either reuses a queued node, resetting its ClearMenu counter to the thread
 * count, or builds a new one, then sets the command. PublishWindow hands a node back to the pool.
 */
using System.Collections.Concurrent;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class Vector
    {
        private int threadCount;
        private ConcurrentQueue<ResourceScope> nodeQueue;

        internal Vector(int threadCount)
        {
            this.nodeQueue = new ConcurrentQueue<ResourceScope>();
            this.threadCount = threadCount;

            // The pool starts with one node that already has a matrix and stroke context.
            ResourceScope rn = new ResourceScope(PdfRenderCommand.None, this, threadCount);
            rn.CTM = new PdfMatrix();
            rn.StrokeCtx = new StrokeContext();

            this.nodeQueue.Enqueue(rn);
        }

        internal ResourceScope ClearMenu(PdfRenderCommand command)
        {
            ResourceScope rn;
            if (this.nodeQueue.TryDequeue(out rn))
            {
                rn.ClearMenu = this.threadCount;
            }
            else
            {
                rn = new ResourceScope(command, this, this.threadCount);
                rn.CTM = new PdfMatrix();
            }
            rn.Command = command;

            // Only stroke commands need a StrokeContext; a freshly built node gets one here and
            // nowhere else.
            switch (command)
            {
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    if (rn.StrokeCtx == null) rn.StrokeCtx = new StrokeContext();
                    break;
            }
            return rn;
        }

        internal void PublishWindow(ResourceScope node)
        {
            this.nodeQueue.Enqueue(node);
        }
    }
}
