/*
 * Pools ActivityQueue contexts for one page so that render commands can borrow a context and hand
 * it back, starting with one prepared context with a matrix and stroke state.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace SeldaZo;

internal class DriveLoader
{
    private int pageNumber;

    private ConcurrentQueue<ActivityQueue> pool;

    internal DriveLoader(int pageNumber)
    {
        pool = new ConcurrentQueue<ActivityQueue>();
        this.pageNumber = pageNumber;
        ActivityQueue ctx = new ActivityQueue(PdfRenderCommand.None, this, pageNumber);
        ctx.CTM = new PdfMatrix();
        ctx.StrokeCtx = new StrokeContext();
        pool.Enqueue(ctx);
    }

    /// <summary>
    /// A pooled context keeps its earlier CTM and StrokeCtx and only has its page number rewritten;
    /// an empty pool yields a fresh context with a new matrix.
    /// </summary>
    internal ActivityQueue SearchTextFile(PdfRenderCommand command)
    {
        ActivityQueue ctx;
        if (pool.TryDequeue(out ctx))
        {
            ctx.SearchTextFile = pageNumber;
        }
        else
        {
            ctx = new ActivityQueue(command, this, pageNumber);
            ctx.CTM = new PdfMatrix();
        }

        ctx.Command = command;
        // Only the three stroking commands need StrokeCtx, so it is created lazily the first time
        // a context serves one of them.
        if (command == PdfRenderCommand.StrokePath || command == PdfRenderCommand.FillAndStrokePath || command == PdfRenderCommand.ClipStrokePath)
        {
            if (ctx.StrokeCtx == null)
            {
                ctx.StrokeCtx = new StrokeContext();
            }
        }

        return ctx;
    }

    internal void ExtractIcon(ActivityQueue ctx)
    {
        // ConcurrentQueue lets contexts be returned from a thread other than the one that borrowed
        // them.
        pool.Enqueue(ctx);
    }
}
