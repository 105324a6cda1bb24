/*
 * Renders a page with several worker threads, one per tile of the page. DisconnectDisk must run
 * first. It moves the bounds to the origin and splits them into threadCount tiles. It then builds
 * and starts one StreamEventArgs worker per tile, each with its own tile renderer and cloned
 * graphic renderer. ListLine sends every node to all workers. ConnectPage, FindBuilder and
 * ConnectLine then act on each worker in turn.
 */
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class TextFileContext : PdfTileRenderer
    {
        private int pageIndex;
        private int threadCount;
        private StreamEventArgs[] workers;
        private ManualResetEventSlim[] doneEvents;

        internal TextFileContext(int pageIndex, int threadCount, IGraphicRenderer renderer,
            ManualResetEventSlim[] doneEvents)
            : base(0, threadCount)
        {
            this.pageIndex = pageIndex;
            this.threadCount = threadCount;
            graphicRenderer = renderer;
            this.doneEvents = doneEvents;
        }

        internal override void DisconnectDisk(PdfRenderingSurface surface, BoundingBox bounds,
            BoundingBox tileBounds, PdfStandardRectangle visibleArea, PdfStandardRectangle pageArea,
            PdfRendererSettings settings, int mode, double scale)
        {
            // Without a renderer from the constructor, a PackageQueue sized for threadCount is
            // created and used as the template for the clones.
            if (graphicRenderer == null)
                graphicRenderer = new PackageQueue(threadCount, settings);


            // Shifts the bounds to start at 0,0 but keeps their size; e.g. X1 100, X2 300 becomes
            // X1 0, X2 200.
            bounds.X2 = bounds.X2 - bounds.X1;
            bounds.Y2 = bounds.Y2 - bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;
            surface.Bounds = bounds;


            BoundingBox[] bbs;

            if (threadCount > 1)
                bbs = bounds.Split(threadCount);
            else
                bbs = new[] {bounds};

            workers = new StreamEventArgs[threadCount];
            for (var i = 0; i < threadCount; i++)
            {
                var renderer = new PdfTileRenderer(i, threadCount, settings.EnableRenderingCache);
                // Each worker gets its own clone, so no graphic renderer instance is shared
                // between threads.
                renderer.GraphicRenderer = graphicRenderer.Clone();
                renderer.DisconnectDisk(surface, bounds, bbs[i], visibleArea, pageArea,
                    settings,
                    mode, scale);
                // Slot i+1 is used, so doneEvents needs threadCount + 1 entries; slot 0 is not
                // touched here.
                doneEvents[i + 1] = new ManualResetEventSlim(false);
                workers[i] = new StreamEventArgs(renderer, pageIndex, settings, doneEvents[i + 1]);
                workers[i].NavigateAssembly = "RenderingThread" + i;
                workers[i].DisconnectDisk();
            }
        }

        internal override void ConnectPage()
        {
            for (var i = 0; i < threadCount; i++)
                workers[i].RebuildToolbar.ConnectPage();
        }

        internal void FindBuilder()
        {
            for (var i = 0; i < threadCount; i++)
                workers[i].RebuildToolbar.GraphicRenderer.PostProcessRenderingSurface();
        }

        internal override void ListLine(PdfRenderNode node, PdfRendererSettings settings)
        {
            // Every worker receives the same node object; the cast requires nodes to be
            // NodeDictionary instances.
            for (var i = 0; i < threadCount; i++)
                workers[i].ConnectPage((NodeDictionary) node);
        }

        internal System.Collections.Generic.List<PdfRenderingError> ConnectLine()
        {
            var list = new System.Collections.Generic.List<PdfRenderingError>();
            // Only workers whose thread caught an exception contribute; an empty list means no
            // thread reported a failure.
            for (var i = 0; i < workers.Length; i++)
            {
                if (workers[i].ConnectFile != null)
                    list.Add(workers[i].ConnectFile);
            }
            return list;
        }
    }
}
