/*
 * Pool of render nodes shared by the worker threads. FindCommand hands out a queued node or makes
 * a new one, setting its command and resetting its pending count to the thread count. A node comes
 * back through ProcessDrive once every worker has processed it.
 */
using System.Collections.Concurrent;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class SymbolInfo
    {
        private int renderThreadCount;

        private ConcurrentQueue<DriveList> freeNodes;

        internal SymbolInfo(int renderThreadCount)
        {
            freeNodes = new ConcurrentQueue<DriveList>();
            this.renderThreadCount = renderThreadCount;
            // The pool starts with one node that already has a stroke context.
            var item = new DriveList(PdfRenderCommand.None, this, renderThreadCount)
            {
                CTM = new PdfMatrix(),
                StrokeCtx = new StrokeContext()
            };
            freeNodes.Enqueue(item);
        }

        internal DriveList FindCommand(PdfRenderCommand command)
        {
            if (freeNodes.TryDequeue(out var result))
            {
                result.FindCommand = renderThreadCount;
            }
            else
            {
                result = new DriveList(command, this, renderThreadCount)
                {
                    CTM = new PdfMatrix()
                };
            }
            result.Command = command;
            // Stroke commands need a StrokeContext; other commands keep whatever context the node
            // already has.
            switch (command)
            {
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    result.StrokeCtx ??= new StrokeContext();
                    break;
            }
            return result;
        }

        internal void ProcessDrive(DriveList node)
        {
            freeNodes.Enqueue(node);
        }
    }
}
