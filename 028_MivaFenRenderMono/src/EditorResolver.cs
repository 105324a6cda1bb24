/*
 * Splits page rendering across several worker threads, with one tile renderer for each part of the
 * page bounds. AllocateProject must run first. It moves the bounds to the origin, splits them into
 * threadCount tiles, gives each tile a clone of the graphic renderer and starts a worker for it.
 * ConnectDrive then broadcasts every node to all workers, and EnableDirectory gathers the errors
 * they recorded.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class EditorResolver : PdfTileRenderer
    {
        private int pageIndex;

        private int threadCount;

        private ActivatorDictionary[] workers;

        /// <summary>
        /// Shared with the caller: slot i + 1 belongs to worker i, so the array needs threadCount +
        /// 1 entries, and slot 0 is not filled here.
        /// </summary>
        private ManualResetEventSlim[] doneEvents;

        internal EditorResolver(int pageIndex, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] doneEvents) : base(0, threadCount)
        {
            this.pageIndex = pageIndex;
            this.threadCount = threadCount;
            graphicRenderer = renderer;
            this.doneEvents = doneEvents;
        }

        internal override void AllocateProject(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox clipBounds, PdfStandardRectangle pageBox, PdfRendererSettings settings, int renderOption, double renderScale)
        {
            if (graphicRenderer == null)
            {
                // A DeploymentStream is created only when the constructor received no renderer.
                graphicRenderer = new DeploymentStream(threadCount, settings);
            }
            // Moves the bounds to the origin while keeping their size, e.g. (100, 50)-(300, 250)
            // becomes (0, 0)-(200, 200).
            bounds.X2 -= bounds.X1;
            bounds.Y2 -= bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;
            surface.Bounds = bounds;
            var tiles = threadCount > 1 ? bounds.Split(threadCount) : new BoundingBox[]
            {
                bounds
            };
            workers = new ActivatorDictionary[threadCount];
            int index;
            for (index = 0; index < threadCount; index++)
            {
                var pdfTileRenderer = new PdfTileRenderer(index, threadCount, settings.EnableRenderingCache);
                pdfTileRenderer.GraphicRenderer = graphicRenderer.Clone();
                pdfTileRenderer.AllocateProject(surface, bounds, tiles[index], pageBox, settings, renderOption, renderScale);
                doneEvents[index + 1] = new ManualResetEventSlim(false);
                workers[index] = new ActivatorDictionary(pdfTileRenderer, pageIndex, settings, doneEvents[index + 1])
                {
                    AllocateProject = PartitionStream.FindBuilder(28913) + index
                };
                // Each worker starts at once and polls its queue for nodes.
                workers[index].ReplacePane();
            }
        }

        internal override void ReplacePane()
        {
            for (var i = 0; i < threadCount; i++)
            {
                workers[i].NavigateImage.ReplacePane();
            }
        }

        internal void ShowBuilder()
        {
            for (var i = 0; i < threadCount; i++)
            {
                workers[i].NavigateImage.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void ConnectDrive(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (var pdfRenderImageSubTasksIndex = 0; pdfRenderImageSubTasksIndex < threadCount; pdfRenderImageSubTasksIndex++)
            {
                // The same node goes to every worker and is cast to DriveList, so it must come
                // from the node pool. It is recycled only after as many ProcessDrive calls as its
                // pending count, so that count has to equal threadCount.
                workers[pdfRenderImageSubTasksIndex].ConnectDrive((DriveList)node);
            }
        }

        internal List<PdfRenderingError> EnableDirectory()
        {
            var list = new List<PdfRenderingError>();
            for (var pdfRenderImageSubTasksIndex = 0; pdfRenderImageSubTasksIndex < workers.Length; pdfRenderImageSubTasksIndex++)
            {
                if (workers[pdfRenderImageSubTasksIndex].SearchBitmap != null)
                {
                    list.Add(workers[pdfRenderImageSubTasksIndex].SearchBitmap);
                }
            }
            return list;
        }
    }
}
