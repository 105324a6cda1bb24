/*
 * Keeps a thread-safe pool of reusable SymbolInfo objects for one thread index. UnregisterView
 * takes an object from the pool, or creates one when the pool is empty. It then sets the command
 * and makes sure stroke commands have a stroke context. ExitDeployment puts the object back for
 * reuse.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class PartitionHelper
    {
        private int threadIndex;
        private ConcurrentQueue<SymbolInfo> pool;

        internal PartitionHelper(int threadIndex)
        {
            pool = new ConcurrentQueue<SymbolInfo>();
            this.threadIndex = threadIndex;
            // The pool starts with one ready object that has a fresh matrix and stroke context.
            SymbolInfo symbol = new SymbolInfo(PdfRenderCommand.None, this, threadIndex);
            symbol.CTM = new PdfMatrix();
            symbol.StrokeCtx = new StrokeContext();
            pool.Enqueue(symbol);
        }

        internal SymbolInfo UnregisterView(PdfRenderCommand command)
        {
            SymbolInfo symbol;
            if (pool.TryDequeue(out symbol))
            {
                symbol.UnregisterView = threadIndex;
            }
            else
            {
                // Newly created objects get a matrix but no stroke context. The switch below adds
                // one only for stroke commands.
                symbol = new SymbolInfo(command, this, threadIndex);
                symbol.CTM = new PdfMatrix();
            }


            // A reused object keeps its previous matrix and stroke context. Only Command and the
            // UnregisterView index are reset.
            symbol.Command = command;

            switch (command)
            {
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    if (symbol.StrokeCtx == null)
                        symbol.StrokeCtx = new StrokeContext();
                    break;
            }

            return symbol;
        }

        internal void ExitDeployment(SymbolInfo symbol)
        {
            pool.Enqueue(symbol);
        }
    }
}
