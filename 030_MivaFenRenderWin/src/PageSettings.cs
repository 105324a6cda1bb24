/*
 * Splits page rendering across threadCount workers. ReplaceMenuItem moves the page bounds to the
 * origin, cuts them into one band per thread and starts a NetworkSet worker for each band with its
 * own PdfTileRenderer and graphic renderer clone. The other methods broadcast to or collect from
 * those workers, so ReplaceMenuItem must run before them.
 */
namespace MivaFen.Render.Win
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    
    internal class PageSettings : PdfTileRenderer
    {
        private int instanceIndex;
        private int threadCount;
        private NetworkSet[] workers;
        private ManualResetEventSlim[] completionEvents;

        
        internal PageSettings(int instanceIndex, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] completionEvents)
            : base(0, threadCount)
        {
            this.instanceIndex = instanceIndex;
            this.threadCount = threadCount;
            this.graphicRenderer = renderer;
            this.completionEvents = completionEvents;
        }

        
        internal override void ReplaceMenuItem(PdfRenderingSurface surface, BoundingBox pageBounds, BoundingBox tileBounds, PdfStandardRectangle rectangle, PdfRendererSettings settings, int rotation, double zoom)
        {
            // Without a renderer from the constructor a DockingPaneCollection is made here, and
            // each tile then works on its own Clone of it.
            if (graphicRenderer == null)
                this.graphicRenderer = new DockingPaneCollection(this.threadCount, settings);

            // Moves the bounds to the origin while keeping their size: X1 = 100, X2 = 700 becomes
            // X1 = 0, X2 = 600.
            pageBounds.X2 = pageBounds.X2 - pageBounds.X1;
            pageBounds.Y2 = pageBounds.Y2 - pageBounds.Y1;
            pageBounds.X1 = 0;
            pageBounds.Y1 = 0;
            surface.Bounds = pageBounds;

            // A single thread uses the whole page as its one band.
            BoundingBox[] bounds = this.threadCount > 1 ? pageBounds.Split(this.threadCount) : new BoundingBox[] { pageBounds };
            workers = new NetworkSet[this.threadCount];
            for (int i = 0; i < this.threadCount; i++)
            {
                var tileRenderer = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);
                tileRenderer.GraphicRenderer = this.graphicRenderer.Clone();
                tileRenderer.ReplaceMenuItem(surface, pageBounds, bounds[i], rectangle, settings, rotation, zoom);
                // Worker i gets slot i + 1, so completionEvents needs threadCount + 1 entries;
                // slot 0 is not set here.
                completionEvents[i + 1] = new ManualResetEventSlim(false);
                this.workers[i] = new NetworkSet(tileRenderer, this.instanceIndex, settings, completionEvents[i + 1]);
                this.workers[i].ReplaceEmulator = ViewResolver.JoinLine(29882) + i.ToString();
                this.workers[i].ReplaceMenuItem();
            }
        }
        
        internal override void PublishDatabase()
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                this.workers[i].ProcessResource.PublishDatabase();
            }
        }
        
        internal void SaveTreeNode()
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                this.workers[i].ProcessResource.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        
        internal override void ReplaceEmulator(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                // The same node goes to every worker, which matches the threadCount releases
                // DatabaseSet counts for each node; a node of another type fails the cast.
                this.workers[i].PublishDatabase((AssistantDictionary)node);
            }
        }
        
        internal List<PdfRenderingError> ShowStore()
        {
            List<PdfRenderingError> list = new List<PdfRenderingError>();
            // Collects only the non-null worker errors, so the list is empty when no worker
            // reported one.
            for (int i = 0; i < this.workers.Length; i++)
            {
                if (this.workers[i].DetachPane != null)
                {
                    list.Add(this.workers[i].DetachPane);
                }
            }
            return list;
        }
    }
}
