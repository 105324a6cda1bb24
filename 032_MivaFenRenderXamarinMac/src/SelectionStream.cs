/*
 * Recycles EditorLayout command objects for one owner index through a ConcurrentQueue, which lets
 * several threads take and return objects.
 */
using System.Collections.Concurrent;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    class SelectionStream
    {
        int ownerIndex;
        ConcurrentQueue<EditorLayout> pool;

        internal SelectionStream(int ownerIndex)
        {
            pool = new ConcurrentQueue<EditorLayout>();
            this.ownerIndex = ownerIndex;

            // One object is pooled up front, already given a matrix and a stroke context.
            EditorLayout executor = new EditorLayout(PdfRenderCommand.None, this, ownerIndex);
            executor.CTM = new MivaFen.Graphics.PdfMatrix();
            executor.StrokeCtx = new StrokeContext();

            pool.Enqueue(executor);
        }

        internal EditorLayout UpdateSolution(PdfRenderCommand renderCommand)
        {
            EditorLayout command;

            // A reused object keeps the CTM and StrokeCtx it had before; only its owner index and
            // Command are set again.
            if (pool.TryDequeue(out command))
            {
                command.UpdateSolution = this.ownerIndex;
            }
            else
            {
                command = new EditorLayout(renderCommand, this, this.ownerIndex);
                command.CTM = new MivaFen.Graphics.PdfMatrix();
            }

            command.Command = renderCommand;

            switch (renderCommand)
            {
                // Only these three stroking commands get a StrokeCtx added when one is missing.
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:

                    if (command.StrokeCtx == null)
                        command.StrokeCtx = new StrokeContext();

                    break;
            }

            return command;
        }

        /// <summary>
        /// Puts an object back so that a later UpdateSolution can hand it out again.
        /// </summary>
        internal void LoadBitmap(EditorLayout item)
        {
            pool.Enqueue(item);
        }
    }
}
