/*
 * Spreads one page's rendering over threadCount background workers. ConnectActivity moves the
 * bounds to the origin and splits them into one tile per thread. For each tile it builds a
 * PdfTileRenderer with a clone of the graphic renderer, wraps it in a ComponentLayout and starts
 * that worker's thread at once. UnregisterBitmap then hands every node to all workers, and
 * ResolvePage, CloseMenuItem and DeleteXmlFile use the same workers array, so ConnectActivity must
 * run before them.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class BookmarkConverter : PdfTileRenderer
    {
        private int pageNumber, threadCount;

        private ComponentLayout[] workers;
        private ManualResetEventSlim[] completionEvents;

        internal BookmarkConverter(int pageNumber, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] completionEvents)
            : base(0, threadCount)
        {
            this.pageNumber = pageNumber;
            this.threadCount = threadCount;
            graphicRenderer = renderer;
            this.completionEvents = completionEvents;
        }

        internal override void ConnectActivity(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox clipBounds, PdfStandardRectangle pageRectangle, PdfRendererSettings settings, int renderFlags, double scale)
        {
            if (graphicRenderer == null) { graphicRenderer = new SolutionManager(threadCount, settings); }
            // Rebases to the origin and keeps the size: X1=100, X2=300 becomes X1=0, X2=200.
            bounds.X2 -= bounds.X1;
            bounds.Y2 -= bounds.Y1;
            bounds.X1 = bounds.Y1 = 0;

            surface.Bounds = bounds;

            // With a single thread, the whole rebased area is rendered as one tile.
            BoundingBox[] tiles = threadCount > 1 ? bounds.Split(threadCount) : new BoundingBox[] { bounds };
            workers = new ComponentLayout[threadCount];

            for (int i = 0; i < threadCount; i++)
            {
                var tileRenderer = new PdfTileRenderer(i, threadCount, settings.EnableRenderingCache);
                tileRenderer.GraphicRenderer = graphicRenderer.Clone();
                tileRenderer.ConnectActivity(surface, bounds, tiles[i], pageRectangle, settings, renderFlags, scale);

                // Workers use slots 1 to threadCount, so the caller's array needs at least
                // threadCount + 1 entries; slot 0 is not written here.
                completionEvents[i + 1] = new ManualResetEventSlim(false);

                workers[i] = new ComponentLayout(tileRenderer, pageNumber, settings, completionEvents[i + 1]);
                workers[i].ConnectActivity = EmulatorTree.FindAction(30548) + i.ToString();
                // The thread starts before any node is queued and polls its queue until nodes
                // arrive.
                workers[i].ResolvePage();
            }
        }

        internal override void ResolvePage() 
        {
            for (int i = 0; i < threadCount; i++) { workers[i].RemoveControl.ResolvePage(); }
        }

        internal void CloseMenuItem()
        {
            for (int i = 0; i < threadCount; i++) 
            { workers[i].RemoveControl.GraphicRenderer.PostProcessRenderingSurface(); }
        }

        internal override void UnregisterBitmap(PdfRenderNode node, PdfRendererSettings settings)
        {
            // Every worker receives the same node, and the cast throws InvalidCastException for
            // any other node type.
            for (int i = 0; i < threadCount; i++) { workers[i].UnregisterBitmap((IconConverter)node); }
        }

        internal System.Collections.Generic.List<PdfRenderingError> DeleteXmlFile()
        {
            var errors = new System.Collections.Generic.List<PdfRenderingError>();

            for (int i = 0; i < workers.Length; i++)
            {
                // Only failed workers add an entry, so the list is empty when every worker
                // succeeded.
                if (workers[i].CloseEmulator != null) { errors.Add(workers[i].CloseEmulator); }
            }

            return errors;
        }
    }
}
