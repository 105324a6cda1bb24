/*
 * Pools TemplateService path objects in a ConcurrentQueue so callers can reuse them instead of
 * allocating new ones per render command. BuildMemory hands out a pooled or new path set up for a
 * command, and JoinCommand puts it back. The capacity value does not limit the pool size; it is
 * only passed on to each path.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Concurrent;

    internal class DialogHelper
    {
        private int capacity;
        private ConcurrentQueue<TemplateService> pool;

        /// <summary>
        /// Seeds the pool with one path that already has a matrix and a stroke context.
        /// </summary>
        internal DialogHelper(int capacity)
        {
            pool = new ConcurrentQueue<TemplateService>();

            this.capacity = capacity;

            TemplateService path;

            path = new TemplateService(MivaFen.Rendering.Core.PdfRenderCommand.None, this, capacity);
            path.CTM = new MivaFen.Graphics.PdfMatrix();
            path.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
            pool.Enqueue(path);
        }

        /// <summary>
        /// A recycled path keeps its previous CTM and StrokeCtx. Only BuildMemory and Command are
        /// set here. A new path gets a fresh CTM but no stroke context unless the command strokes.
        /// </summary>
        internal TemplateService BuildMemory(MivaFen.Rendering.Core.PdfRenderCommand command)
        {
            TemplateService path;

            if (pool.TryDequeue(out path))
            {
                path.BuildMemory = this.capacity;
            }
            else
            {
                path = new TemplateService(command, this, this.capacity);
                path.CTM = new MivaFen.Graphics.PdfMatrix();
            }

            path.Command = command;

            // Stroking commands need a StrokeCtx, so one is created if the path has none. Other
            // commands leave StrokeCtx as it is.
            switch (command)
            {
                case MivaFen.Rendering.Core.PdfRenderCommand.StrokePath:
                case MivaFen.Rendering.Core.PdfRenderCommand.FillAndStrokePath:
                case MivaFen.Rendering.Core.PdfRenderCommand.ClipStrokePath:

                    if (path.StrokeCtx == null)
                    {
                        path.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
                    }

                    break;
            }

            return path;
        }

        /// <summary>
        /// Putting the same path back twice would let two later callers get the same object.
        /// </summary>
        internal void JoinCommand(TemplateService path)
        {
            pool.Enqueue(path);
        }
    }
}
