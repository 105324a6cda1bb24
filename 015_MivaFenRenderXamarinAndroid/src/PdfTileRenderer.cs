/*
 * Render nodes are pooled and shared among worker threads. IconService takes them from a pool
 * sized by RenderThreadCount, and each SymbolTable counts the workers still holding it.
 */
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class IconService : NetworkEventArgs
    {
        private DialogAttribute nodePool;

        internal IconService(MivaFen.Rendering.PdfTileRenderer parent, MivaFen.Rendering.PdfRendererSettings settings) : base(parent, settings)
        {
            nodePool = new DialogAttribute(settings.RenderThreadCount);
        }
        internal override PdfRenderNode ExtractDisk(PdfRenderCommand command)
        {
            return nodePool.NavigateMenuItem(command);
        }
    }

    internal class SymbolTable : PdfRenderNode
    {
        private DialogAttribute queue;
        private int referenceCount;

        internal SymbolTable(PdfRenderCommand command, DialogAttribute queue, int referenceCount)
            : base(command)
        {
            this.queue = queue;
            this.referenceCount = referenceCount;
        }

        internal int NavigateMenuItem
        {
            get { return referenceCount; }
            set { referenceCount = value; }
        }

        internal void OrderMenuItem()
        {
            // Interlocked.Decrement lets exactly one caller see zero, so only the last worker
            // returns the node; with a count of 4, the fourth call puts it back in the pool.
            if (System.Threading.Interlocked.Decrement(ref referenceCount) == 0)
                queue.OrderMenuItem(this);
        }
    }
}
