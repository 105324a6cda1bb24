/*
 * Renders a page in parallel tiles. PublishMenuItem moves the page bounds to the origin, cuts them
 * into tileCount parts, and gives each part a PdfTileRenderer with its own clone of the graphic
 * renderer, wrapped in an ActivityManager that is signalled through tileEvents[i + 1]. The other
 * methods forward to those workers, so PublishMenuItem must run first: it creates the workers
 * array they index.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class DomainDictionary : PdfTileRenderer
    {
        private int workerOption;
        private int tileCount;
        private ActivityManager[] workers;
        private ManualResetEventSlim[] tileEvents;

        /// <summary>
        /// tileEvents must hold at least tileCount + 1 entries; this class fills slots 1 through
        /// tileCount and never writes slot 0.
        /// </summary>
        internal DomainDictionary(int workerOption, int tileCount, IGraphicRenderer graphicRenderer, ManualResetEventSlim[] tileEvents)
            : base(0, tileCount)
        {
            this.workerOption = workerOption;
            this.tileCount = tileCount;
            this.graphicRenderer = graphicRenderer;
            this.tileEvents = tileEvents;
        }

        internal override void PublishMenuItem(
            PdfRenderingSurface surface,
            BoundingBox originalBounds,
            BoundingBox surfaceBounds,
            PdfStandardRectangle cropBox,
            PdfRendererSettings settings,
            int renderingRotation,
            double snapshotRotation)
        {
            // When no renderer was passed in, one ToolboxStack is built from the settings and
            // serves as the template that is cloned for each tile below.
            if (graphicRenderer == null)
            {
                graphicRenderer = new ToolboxStack(tileCount, settings);
            }

            // Shifts the bounds to the origin but keeps their size: X1 = 100, X2 = 400 becomes X1
            // = 0, X2 = 300.
            originalBounds.X2 = originalBounds.X2 - originalBounds.X1;
            originalBounds.Y2 = originalBounds.Y2 - originalBounds.Y1;
            originalBounds.X1 = 0;
            originalBounds.Y1 = 0;
            surface.Bounds = originalBounds;
            // A single tile uses the whole bounds as they are, with no split.
            var tileBounds = tileCount > 1 ? originalBounds.Split(tileCount) : new[] { originalBounds };
            workers = new ActivityManager[tileCount];
            for (int i = 0; i < tileCount; i++)
            {
                var renderer = new PdfTileRenderer(i, tileCount, settings.EnableRenderingCache);
                renderer.GraphicRenderer = graphicRenderer.Clone();
                renderer.PublishMenuItem(surface, originalBounds, tileBounds[i], cropBox, settings, renderingRotation, snapshotRotation);
                tileEvents[i + 1] = new ManualResetEventSlim(false);
                workers[i] = new ActivityManager(renderer, this.workerOption, settings, tileEvents[i + 1]);
                workers[i].PublishMenuItem = TreeNodeList.DisposeToolbox(28913) + i;
                workers[i].AllocateTextFile();
            }
        }

        internal override void AllocateTextFile()
        {
            for (int i = 0; i < tileCount; i++)
            {
                workers[i].InsertStore.AllocateTextFile();
            }
        }

        internal void PrintAction()
        {
            for (int i = 0; i < tileCount; i++)
            {
                workers[i].InsertStore.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        /// <summary>
        /// Starts processing.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="settings">The settings.</param>
        internal override void OrderConnection(PdfRenderNode page, PdfRendererSettings settings)
        {
            for (int i = 0; i < tileCount; i++)
            {
                // The page is cast to AssistantToken, so any other node type throws
                // InvalidCastException here.
                workers[i].OrderConnection((AssistantToken)page);
            }
        }

        /// <summary>
        /// Returns an empty list when no worker recorded an error; otherwise it holds one entry per
        /// failed worker, in tile order.
        /// </summary>
        internal List<PdfRenderingError> ResolveAssembly()
        {
            var errors = new List<PdfRenderingError>();
            for (int i = 0; i < workers.Length; i++)
            {
                if (workers[i].ResolveAddin != null)
                {
                    errors.Add(workers[i].ResolveAddin);
                }
            }

            return errors;
        }
    }
}
