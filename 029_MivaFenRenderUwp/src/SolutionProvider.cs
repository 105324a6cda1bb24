/*
 * Recycles NetworkInvoker nodes through a concurrent queue so several threads can take and return
 * them. Each node handed out has its reference count reset to queNum. A node's DisconnectProject
 * puts it back once that count reaches zero.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.Collections.Concurrent;


namespace MivaFen.Render.Uwp
{
    internal class SolutionProvider
    {

        private int queNum;
        private ConcurrentQueue<NetworkInvoker> pool;


        internal SolutionProvider(int count)
        {
            pool = new ConcurrentQueue<NetworkInvoker>();
            queNum = count;
            // Seeds the pool with one ready node that already has a matrix and stroke context.
            NetworkInvoker n = new NetworkInvoker(PdfRenderCommand.None, this, count);
            n.CTM = new PdfMatrix();
            n.StrokeCtx = new StrokeContext();
            pool.Enqueue(n);
        }

        internal NetworkInvoker IncreaseFunction(PdfRenderCommand command)
        {
            NetworkInvoker n;

            if (pool.TryDequeue(out n))
            {
                // A reused node keeps its existing CTM and StrokeCtx objects; only the count and
                // command are reset.
                n.IncreaseFunction = queNum;
            }
            else
            {
                n = new NetworkInvoker(command, this, queNum);
                n.CTM = new PdfMatrix();
            }

            n.Command = command;

            switch (command)
            {
                // Only stroking commands need a stroke context, which is created lazily and then
                // kept for later reuse.
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    if (n.StrokeCtx == null)
                        n.StrokeCtx = new StrokeContext();
                    break;
            }

            return n;
        }

        internal void DisconnectProject(NetworkInvoker n)
        {
            pool.Enqueue(n);
        }
    }
}
