/*
 * Keeps a per-page pool of ProjectLoader contexts in a concurrent queue. UncheckTemplate hands out
 * a context for a render command, reusing a pooled one when available and creating one otherwise.
 * AttachServer returns a context to the pool, and the constructor seeds the pool with one context.
 */
#region

using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

#endregion

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DriveEventArgs
    {
        private readonly int pageIndex;
        private readonly ConcurrentQueue<ProjectLoader> pool;

        internal DriveEventArgs(int pageIndex)
        {
            pool = new ConcurrentQueue<ProjectLoader>();
            this.pageIndex = pageIndex;
            var context = new ProjectLoader(PdfRenderCommand.None, this, pageIndex);
            context.CTM = new PdfMatrix();
            context.StrokeCtx = new StrokeContext();
            pool.Enqueue(context);
        }

        internal ProjectLoader UncheckTemplate(PdfRenderCommand command)
        {
            ProjectLoader context;
            if (pool.TryDequeue(out context))
            {
                // A reused context keeps the CTM and stroke context from its last use; only the
                // page index and command are set again.
                context.UncheckTemplate = pageIndex;
            }
            else
            {
                context = new ProjectLoader(command, this, pageIndex);
                context.CTM = new PdfMatrix();
            }

            context.Command = command;

            if (command == PdfRenderCommand.StrokePath || command == PdfRenderCommand.FillAndStrokePath ||
                command == PdfRenderCommand.ClipStrokePath)
            {
                // Stroke commands need a stroke context, so one is created here only when the
                // context has none.
                if (context.StrokeCtx == null) context.StrokeCtx = new StrokeContext();
            }

            return context;
        }

        internal void AttachServer(ProjectLoader context)
        {
            pool.Enqueue(context);
        }
    }
}
