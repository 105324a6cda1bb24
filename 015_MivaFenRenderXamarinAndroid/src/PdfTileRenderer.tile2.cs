/*
 * Pools render nodes for reuse among threadCount workers. NavigateMenuItem takes a pooled node or
 * builds a new one, resets its reference count and sets its command, and OrderMenuItem puts it
 * back once the count drops to zero.
 */
using System.Collections.Concurrent;

using MivaFen.Graphics;

using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DialogAttribute
    {
        private int threadCount;
        private ConcurrentQueue<SymbolTable> pool;

        internal DialogAttribute(int threadCount)
        {
            pool = new ConcurrentQueue<SymbolTable>();
            this.threadCount = threadCount;
            // The pool starts with one ready node that carries a matrix and a stroke context.
            var tCommand = new SymbolTable(PdfRenderCommand.None, this, threadCount);
            tCommand.CTM = new PdfMatrix();
            tCommand.StrokeCtx = new StrokeContext();
            pool.Enqueue(tCommand);
        }

        internal SymbolTable NavigateMenuItem(PdfRenderCommand command)
        {
            SymbolTable tCommand;
            if (pool.TryDequeue(out tCommand))
            {
                // A reused node keeps its matrix and stroke context; only its count and command
                // are reset.
                tCommand.NavigateMenuItem = threadCount;
            }
            else
            {
                tCommand = new SymbolTable(command, this, threadCount);
                tCommand.CTM = new PdfMatrix();
            }
            tCommand.Command = command;
            switch (command)
            {
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    // Stroke contexts are made only for stroking commands and stay on the node
                    // afterwards.
                    if (tCommand.StrokeCtx == null)
                    {
                        tCommand.StrokeCtx = new StrokeContext();
                    }
                    break;
            }
            return tCommand;
        }

        internal void OrderMenuItem(SymbolTable command)
        {
            pool.Enqueue(command);
        }
    }
}
