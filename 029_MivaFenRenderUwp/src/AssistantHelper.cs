/*
 * Recycles render nodes across rendering threads through a thread-safe queue. CloseEmulator hands
 * out a queued node, or builds a new one when the queue is empty, stamps it with the requested
 * command and arms its reference count to the thread count. Each OutlineInvoker.QuotePlugin call
 * then decrements that count, and the last one enqueues the node again through QuotePlugin here.
 * Recycled nodes keep whatever CTM and StrokeCtx they last held.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class AssistantHelper
    {
        private int threadCount;
        private ConcurrentQueue<OutlineInvoker> nodes;

        internal AssistantHelper(int threadCount)
        {
            nodes = new ConcurrentQueue<OutlineInvoker>();
            this.threadCount = threadCount;

            var item = new OutlineInvoker(PdfRenderCommand.None, this, threadCount)
            {
                CTM = new PdfMatrix(),
                StrokeCtx = new StrokeContext(),
            };

            nodes.Enqueue(item);
        }

        internal OutlineInvoker CloseEmulator(PdfRenderCommand command)
        {
            OutlineInvoker renderNode;
            if (nodes.TryDequeue(out renderNode))
            {
                // A recycled node is re-armed, so each of the threadCount consumers must release
                // it once more before it returns to the queue.
                renderNode.CloseEmulator = this.threadCount;
            }
            else
            {
                renderNode = new OutlineInvoker(command, this, this.threadCount)
                {
                    CTM = new PdfMatrix(),
                };
            }
            renderNode.Command = command;

            switch (command)
            {
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    {
                        // Stroking commands need a stroke context, so a node built without one
                        // gets one here; a node that already has one keeps it.
                        if (renderNode.StrokeCtx == null)
                        {
                            renderNode.StrokeCtx = new StrokeContext();
                        }
                    }
                    break;
            }

            return renderNode;
        }

        internal void QuotePlugin(OutlineInvoker node)
        {
            nodes.Enqueue(node);
        }
    }
}
