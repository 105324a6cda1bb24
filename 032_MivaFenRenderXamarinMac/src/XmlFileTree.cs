/*
 * Pools MenuHelper render nodes in a ConcurrentQueue so several threads can take and return them.
 * DeployCommand dequeues a node or builds a new one, sets its command and makes sure stroking
 * commands have a stroke context. PublishDatabase puts a node back for reuse. The pool starts with
 * one node that already has a matrix and a stroke context.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class XmlFileTree
    {
        private int threadCount;
        private ConcurrentQueue<MenuHelper> pool;

        internal XmlFileTree(int threadCount)
        {
            pool = new ConcurrentQueue<MenuHelper>();
            this.threadCount = threadCount;

            var ms = new MenuHelper(PdfRenderCommand.None, this, threadCount);

            ms.CTM = new PdfMatrix();
            ms.StrokeCtx = new StrokeContext();

            pool.Enqueue(ms);   
        }

        internal MenuHelper DeployCommand(PdfRenderCommand command)
        {
            MenuHelper ms;

            if (pool.TryDequeue(out ms))
            {
                // A reused node only gets this property reset to the thread count and its command
                // set below; its matrix and stroke context carry over from earlier use.
                ms.DeployCommand = this.threadCount;
            }
            else
            {
                // A new node gets a matrix but no stroke context, which the switch adds only for
                // stroking commands.
                ms = new MenuHelper(command, this, this.threadCount);
                ms.CTM = new PdfMatrix();
            }

            ms.Command = command;

            switch (command)
            {
                case PdfRenderCommand.ClipStrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.StrokePath:
                    if (ms.StrokeCtx == null)
                    {
                        ms.StrokeCtx = new StrokeContext();
                    }
                    break;

                default:
                    break;
            }

            return ms;
        }

        /// <summary>
        /// Nothing is reset here, so a returned node comes back from DeployCommand in the state it
        /// was returned in.
        /// </summary>
        internal void PublishDatabase(MenuHelper node)
        {
            this.pool.Enqueue(node);
        }
    }
}
