/*
 * Recycles render nodes through a thread-safe queue. ResolveSymbol hands out a pooled node or
 * builds a new one, then resets its consumer count and command. CheckLine puts a node back into
 * the queue. The queue is seeded with one node, so the first request needs no allocation.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class DeviceEditor
    {
        private int consumerCount;
        private ConcurrentQueue<AspectDictionary> pool;

        internal DeviceEditor(int consumerCount)
        {
            pool = new ConcurrentQueue<AspectDictionary>();

            this.consumerCount = consumerCount;

            AspectDictionary end = new AspectDictionary(PdfRenderCommand.None, this, consumerCount);
            end.CTM = new PdfMatrix();
            end.StrokeCtx = new StrokeContext();
            pool.Enqueue(end);
        }

        internal AspectDictionary ResolveSymbol(PdfRenderCommand command)
        {
            AspectDictionary node;

            if (pool.TryDequeue(out node))
            {
                // A reused node keeps its CTM and StrokeCtx from earlier use; only the count and
                // command are reset.
                node.ResolveSymbol = this.consumerCount;
            }
            else
            {
                node = new AspectDictionary(command, this, this.consumerCount);
                node.CTM = new PdfMatrix();
            }

            node.Command = command;

            switch (command)
            {
                case PdfRenderCommand.ClipStrokePath:
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                    // Stroking commands need a stroke context; newly built nodes lack one, while
                    // the seeded node and reused stroke nodes already have one.
                    if (node.StrokeCtx == null) node.StrokeCtx = new StrokeContext();
                    break;
            }

            return node;
        }

        internal void CheckLine(AspectDictionary node)
        {
            pool.Enqueue(node);
        }
    }
}
