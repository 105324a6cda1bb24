/*
 * Thread-safe pool of PageEventArgs nodes shared by render threads. UpdateSelection reuses a
 * queued node or creates a new one, then resets its reference count and command. A node's own
 * countdown calls IncreaseDevice to queue it again once the last consumer releases it.
 */
using System.Collections.Concurrent;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    class XmlFileLayout
    {

        int referenceCount;
        private ConcurrentQueue<PageEventArgs> pool;

        internal XmlFileLayout(int referenceCount)
        {
            this.pool = new ConcurrentQueue<PageEventArgs>();
            this.referenceCount = referenceCount;


            {
                // Seeds the pool with one ready node that carries a matrix and a stroke context.
                PageEventArgs state = new PageEventArgs(PdfRenderCommand.None, this, referenceCount);
                state.CTM = new MivaFen.Graphics.PdfMatrix();
                state.StrokeCtx = new StrokeContext();
                this.pool.Enqueue(state);
            }
       }

        internal PageEventArgs UpdateSelection(PdfRenderCommand command)
        {
            PageEventArgs state;

            if (this.pool.TryDequeue(out state))
            {
                // A reused node keeps the CTM and StrokeCtx objects it already had; only its count
                // and command are reset.
                state.UpdateSelection = this.referenceCount;
            }
            else
            {
                // The pool grows on demand, since nodes created here join it when released.
                state = new PageEventArgs(command, this, this.referenceCount);
                state.CTM = new MivaFen.Graphics.PdfMatrix();
            }

            state.Command = command;
            if ((command == PdfRenderCommand.StrokePath) || (command == PdfRenderCommand.FillAndStrokePath) ||
                (command == PdfRenderCommand.ClipStrokePath))
            {
                // Stroke commands need a StrokeCtx, and a node created on demand starts without
                // one.
                if (state.StrokeCtx == null)
                {
                    state.StrokeCtx = new MivaFen.Rendering.Core.StrokeContext();
                }
            }

            return (state);
        }

        internal void IncreaseDevice(PageEventArgs node)
        {
            this.pool.Enqueue(node);
        }
    }
}
