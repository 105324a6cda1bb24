/*
 * Recycles AssemblyFactory render-command objects for one owner through a concurrent queue, so
 * they can be acquired on one thread and released on another. The constructor seeds one ready
 * instance. Acquire reuses a free one or builds a new one, and Release returns it. Fields other
 * than Command, OrderPane and a missing stroke context are not reset, so a reused object keeps its
 * earlier CTM and other state.
 */
using MivaFen.Rendering.Core;
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
    internal class RenderCommandPool
    {
        private int ownerId;
        private ConcurrentQueue<AssemblyFactory> freeCommands;

        internal RenderCommandPool(int ownerId)
        {
            freeCommands = new ConcurrentQueue<AssemblyFactory>();
            this.ownerId = ownerId;
            AssemblyFactory dataContext = new AssemblyFactory(PdfRenderCommand.None, this, ownerId);
            dataContext.CTM = new MivaFen.Graphics.PdfMatrix();
            dataContext.StrokeCtx = new StrokeContext();
            freeCommands.Enqueue(dataContext);
        }

        internal AssemblyFactory Acquire(PdfRenderCommand command)
        {
            AssemblyFactory dataContext;

            if (freeCommands.TryDequeue(out dataContext))
            {
                // Recycled items get this pool's owner id again, while new items receive it
                // through the constructor.
                dataContext.OrderPane = this.ownerId;
            }
            else
            {
                dataContext = new AssemblyFactory(command, this, this.ownerId);
                dataContext.CTM = new MivaFen.Graphics.PdfMatrix();
            }

            dataContext.Command = command;

            switch (command)
            {
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    // Only stroking commands need a stroke context. Items built here get one only
                    // when they are first acquired for such a command.
                    if (dataContext.StrokeCtx == null)
                        dataContext.StrokeCtx = new StrokeContext();
                    break;
            }

            return dataContext;
        }

        internal void Release(AssemblyFactory item)
        {
            freeCommands.Enqueue(item);
        }
    }
}
