/*
 * Splits a page's area into tileCount tiles and gives each tile to a TreeNodeSet worker, along
 * with its own tile renderer, cloned graphic renderer and done event. FindPane must run first,
 * because it builds the workers that RebuildSolution, InsertXmlFile, DisableComponent and
 * PrintXmlFile all walk. Commands are broadcast to every worker, and errors are gathered from all
 * of them afterwards.
 */
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    class VectorSite : PdfTileRenderer
    {

        private int capacity;
        private int tileCount;
        private TreeNodeSet[] workers;
        private ManualResetEventSlim[] doneEvents;

        internal VectorSite(int capacity, int tileCount, IGraphicRenderer renderer, ManualResetEventSlim[] doneEvents)
            : base(0, tileCount)
        {
            this.capacity = capacity;
            this.tileCount = tileCount;
            this.graphicRenderer = renderer;
            this.doneEvents = doneEvents;
        }

        internal override void FindPane(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle rectangle, PdfRendererSettings settings, int pageIndex, double scale)
        {
            // A null renderer is replaced by a PageManager sized by the tile count; each tile
            // later gets its own clone.
            if (this.graphicRenderer == null)
            {
                this.graphicRenderer = new PageManager(this.tileCount, settings);
            }

            // Normalises bounds to the origin: (100,50)-(400,250) becomes (0,0)-(300,200).
            bounds.X2 -= bounds.X1;
            bounds.Y2 -= bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;

            surface.Bounds = bounds;

            BoundingBox[] pageBounds = this.tileCount > 1 ? bounds.Split(this.tileCount) : new BoundingBox[] { bounds };

            this.workers = new TreeNodeSet[this.tileCount];

            for (int i = 0; i < this.tileCount; i++)
            {
                PdfTileRenderer tile = new PdfTileRenderer(i, this.tileCount, settings.EnableRenderingCache);
                tile.GraphicRenderer = this.graphicRenderer.Clone();

                tile.FindPane(surface, bounds, pageBounds[i], rectangle, settings, pageIndex, scale);

                // Slot i+1 gets tile i's event, so doneEvents needs at least tileCount+1 entries;
                // slot 0 is not touched here.
                this.doneEvents[i + 1] = new ManualResetEventSlim(false);
                this.workers[i] = new TreeNodeSet(tile, this.capacity, settings, this.doneEvents[i + 1]);
                this.workers[i].FindPane = PathSite.ClearVector(30735) + i;
                this.workers[i].RebuildSolution();
            }
        }

        internal override void RebuildSolution()
        {
            for (int i = 0; i < this.tileCount; i++)
            {
                this.workers[i].CheckVector.RebuildSolution();
            }
        }

        internal void InsertXmlFile()
        {
            for (int i = 0; i < this.tileCount; i++)
            {
                this.workers[i].CheckVector.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void DisableComponent(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (int i = 0; i < this.tileCount; i++)
            {
                // The node must be a PageEventArgs, and the same instance is passed to every
                // worker.
                workers[i].DisableComponent((PageEventArgs)node);
            }
        }

        internal List<PdfRenderingError> PrintXmlFile()
        {
            List<PdfRenderingError> result = new List<PdfRenderingError>();

            for (int i = 0; i < workers.Length; i++)
            {
                // Only workers that recorded an error contribute, so an empty list means no worker
                // reported one.
                if (workers[i].NavigateGroup != null)
                {
                    result.Add(workers[i].NavigateGroup);
                }
            }

            return result;
        }
    }
}
