/*
 * Splits one page's rendering across threadCount worker threads. RemoveActivity moves the bounds
 * to the origin, cuts them into one tile per thread, and builds and starts one DomainLoader per
 * tile, each with its own PdfTileRenderer and a cloned graphic renderer. AddForm then broadcasts
 * every node to all workers, and RebuildDatabase collects the errors they recorded. The doneEvents
 * array is shared with the caller, and worker i signals slot i + 1.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using System.Threading;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class MenuDictionary : PdfTileRenderer
    {
        private int pageIndex;
        private int threadCount;
        private DomainLoader[] workers;
        private ManualResetEventSlim[] doneEvents;

        internal MenuDictionary(int pageIndex, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] doneEvents)
            : base(0, threadCount)
        {
            this.pageIndex = pageIndex;
            this.threadCount = threadCount;
            // The renderer may be null; RemoveActivity then creates a MenuContext from the
            // settings.
            graphicRenderer = renderer;
            this.doneEvents = doneEvents;
        }

        internal override void RemoveActivity(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle pageRectangle, PdfRendererSettings settings, int rotation, double zoom)
        {
            if (graphicRenderer == null)
            {
                graphicRenderer = new MenuContext(this.threadCount, settings);
            }

            // Moves the box to the origin but keeps its size; for example, (100, 50)-(300, 250)
            // becomes (0, 0)-(200, 200).
            bounds.X2 = bounds.X2 - bounds.X1;
            bounds.Y2 = bounds.Y2 - bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;
            surface.Bounds = bounds;
            // One thread gets the whole box; with more threads, Split has to return at least
            // threadCount boxes because each worker reads boundingBoxes[i].
            BoundingBox[] boundingBoxes = this.threadCount > 1 ? bounds.Split(this.threadCount) : new BoundingBox[] { bounds };
            workers = new DomainLoader[this.threadCount];
            for (int i = 0; i < this.threadCount; i++)
            {
                PdfTileRenderer renderer = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);
                renderer.GraphicRenderer = graphicRenderer.Clone();
                renderer.RemoveActivity(surface, bounds, boundingBoxes[i], pageRectangle, settings, rotation, zoom);
                // Slot 0 is never written here, so doneEvents needs threadCount + 1 entries.
                doneEvents[i + 1] = new ManualResetEventSlim(false);
                workers[i] = new DomainLoader(renderer, this.pageIndex, settings, doneEvents[i + 1]);
                workers[i].RemoveActivity = "S2P Worker thread " + i.ToString();
                workers[i].CloseDockingPane();
            }
        }

        internal override void CloseDockingPane()
        {
            for (int i = 0; i < threadCount; i++)
            {
                // The workers array exists only after RemoveActivity has run.
                workers[i].IncreasePartition.CloseDockingPane();
            }
        }

        internal void TestLine()
        {
            for (int i = 0; i < threadCount; i++)
            {
                workers[i].IncreasePartition.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void AddForm(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                // The same node object is queued to every worker, so each worker's renderer
                // handles it and calls ProcessTeltanex on it. The cast throws if the node is not a
                // ConditionInvoker.
                workers[i].AddForm((ConditionInvoker)node);
            }
        }

        internal List<PdfRenderingError> RebuildDatabase()
        {
            List<PdfRenderingError> results = new List<PdfRenderingError>();
            for (int i = 0; i < workers.Length; i++)
            {
                // Only workers whose renderer threw report an error, so an empty list means none
                // has failed so far.
                if (workers[i].UnregisterOptions != null)
                {
                    results.Add(workers[i].UnregisterOptions);
                }
            }

            return results;
        }
    }
}
