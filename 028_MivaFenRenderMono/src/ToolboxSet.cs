/*
 * Pool of reusable EmulatorSet render nodes held in a concurrent queue. Register takes a free node
 * or creates one, resets its reference count and sets its command. DeployDatabase, called by a
 * node once its count reaches zero, puts it back. The constructor seeds the pool with one node
 * that already has a CTM and a StrokeCtx.
 */
#region using

using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

#endregion

namespace MivaFen.Render.Mono
{
    internal class ToolboxSet
    {
        /// <summary>
        /// Reference count given to every node handed out: the number of DeployDatabase calls
        /// before the node returns to the pool.
        /// </summary>
        private int renderId;
        private ConcurrentQueue<EmulatorSet> freeItems;

        internal ToolboxSet(int renderId)
        {
            this.freeItems = new ConcurrentQueue<EmulatorSet>();

            this.renderId = renderId;
            EmulatorSet commandToken = new EmulatorSet(PdfRenderCommand.None, this, renderId);
            commandToken.CTM = new PdfMatrix();
            commandToken.StrokeCtx = new StrokeContext();
            this.freeItems.Enqueue(commandToken);
        }

        internal EmulatorSet Register(PdfRenderCommand renderCommand)
        {
            EmulatorSet renderTask;

            if (this.freeItems.TryDequeue(out renderTask))
            {
                // A reused node keeps its previous CTM and StrokeCtx; only the count and the
                // command are reset.
                renderTask.Register = this.renderId;
            }
            else
            {
                renderTask = new EmulatorSet(renderCommand, this, this.renderId);
                // A new node gets a fresh CTM, but a StrokeCtx only if the command below needs
                // one.
                renderTask.CTM = new PdfMatrix();
            }

            renderTask.Command = renderCommand;

            switch (renderCommand)
            {
                // Stroking commands need a stroke context. One is created only when the node has
                // none, so a reused node keeps its existing one.
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    {
                        if (renderTask.StrokeCtx == null)
                        {
                            renderTask.StrokeCtx = new StrokeContext();
                        }

                        break;
                    }
            }

            return renderTask;
        }

        internal void DeployDatabase(EmulatorSet renderTask)
        {
            this.freeItems.Enqueue(renderTask);
        }
    }
}
