/*
 * Keeps a per-index pool of StoreService records in a concurrent queue so that render commands can
 * reuse them. ConnectPath takes a pooled record or builds a new one, stamps it with the index and
 * command, and makes sure stroke commands carry a StrokeContext. SortImage puts a record back into
 * the pool.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class BitmapSet
    {
        int index;
        ConcurrentQueue<StoreService> pool;
        internal BitmapSet(int index)
        {
            pool = new ConcurrentQueue<StoreService>();
            this.index = index;

            // seed with 1 data
            StoreService data = new StoreService(PdfRenderCommand.None, this, index);
            // The seed record gets both a CTM and a stroke context, while records built later in
            // ConnectPath get only a CTM.
            data.CTM = new PdfMatrix();
            data.StrokeCtx = new StrokeContext();

            pool.Enqueue(data);

        }

        internal StoreService ConnectPath(PdfRenderCommand command)
        {
            StoreService data;
            if (pool.TryDequeue(out data))
            {
                // A reused record keeps its CTM and other state; only the index, Command and a
                // missing StrokeCtx are set here.
                data.ConnectPath = this.index;
            }
            else
            {
                data = new StoreService(command, this, this.index);
                data.CTM = new PdfMatrix();
            }

            data.Command = command;
            // validates whether associated ctx's required

            switch (command)
            {
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    if (data.StrokeCtx == null)
                    {
                        data.StrokeCtx = new StrokeContext();
                    }
                    break;
            }
            return data;
        }

        internal void SortImage(StoreService item)
        {
            pool.Enqueue(item);
        }
    }
}
