/*
 * Renders a page as tilesCount tiles, each on its own worker thread. SelectControl moves the
 * bounds to the origin, splits them into tiles, and for each tile builds a PdfTileRenderer with a
 * cloned graphic renderer and starts a ControlAttribute worker signalled through resetEvents[i +
 * 1]. DeployOutline then sends every command node to all tile queues, while PrintDisk and
 * TestAssembly forward to each tile renderer and RegisterMemory gathers tile errors. SelectControl
 * must run first, because it creates tileThreads, which the other methods index.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class Template : PdfTileRenderer
    {
        private int tileIndex;
        private int tilesCount;
        private ControlAttribute[] tileThreads;
        private ManualResetEventSlim[] resetEvents;

        /// <summary>
        /// resetEvents needs at least tilesCount + 1 slots; slot 0 is not touched here.
        /// </summary>
        internal Template(int tileIndex, int tilesCount, IGraphicRenderer iGraphicRenderer, ManualResetEventSlim[] resetEvents)
            :
            base(0, tilesCount)
        {
            this.tileIndex = tileIndex;
            this.tilesCount = tilesCount;
            graphicRenderer = iGraphicRenderer;
            this.resetEvents = resetEvents;
        }

        internal override void SelectControl(PdfRenderingSurface renderingSurface, BoundingBox renderBounds,
            BoundingBox surfaceBoundig, PdfStandardRectangle extMediaBox, PdfRendererSettings renderSettings,
                int generationId, double labelVersion)
        {
            // Without a renderer from the caller, an ActionSet is built as the default; each tile
            // gets its own clone below.
            if (graphicRenderer == null)
            {
                graphicRenderer = new ActionSet(tilesCount, renderSettings);
            }

            // The bounds are moved to the origin while keeping their size: X1 100 and X2 300
            // become X1 0 and X2 200.
            renderBounds.X2 = renderBounds.X2 - renderBounds.X1;
            renderBounds.Y2 = renderBounds.Y2 - renderBounds.Y1;
            renderBounds.X1 = 0;
            renderBounds.Y1 = 0;

            renderingSurface.Bounds = renderBounds;

            BoundingBox[] tilesBounds;

            if (tilesCount > 1)
            {
                tilesBounds = renderBounds.Split(tilesCount);
            }
            else
            {
                tilesBounds = new BoundingBox[] { renderBounds };
            }

            tileThreads = new ControlAttribute[tilesCount];

            for (int i = 0; i < tilesCount; i++)
            {
                PdfTileRenderer pdfTileRenderer = new PdfTileRenderer(i, tilesCount, renderSettings.EnableRenderingCache);
                pdfTileRenderer.GraphicRenderer = graphicRenderer.Clone();
                pdfTileRenderer.SelectControl(renderingSurface, renderBounds, tilesBounds[i], extMediaBox, renderSettings, generationId, labelVersion);

                // Events are offset by one, so tile 0 uses resetEvents[1].
                resetEvents[i + 1] = new ManualResetEventSlim(false);
                tileThreads[i] = new ControlAttribute(pdfTileRenderer, tileIndex, renderSettings, resetEvents[i + 1]);
                tileThreads[i].SelectControl = "TileThread" + i;
                // The worker starts at once and polls its queue until a ParseComplete node
                // arrives.
                tileThreads[i].PrintDisk();
            }
        }

        internal override void PrintDisk()
        {
            for (int i = 0; i < tilesCount; i++)
            {
                tileThreads[i].PublishComponent.PrintDisk();
            }
        }

        internal void TestAssembly()
        {
            for (int i = 0; i < tilesCount; i++)
            {
                tileThreads[i].PublishComponent.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void DeployOutline(PdfRenderNode cmdQueueNode, PdfRendererSettings renderSettings)
        {
            for (int i = 0; i < tilesCount; i++)
            {
                // The same node goes to every tile queue, and each worker releases it through
                // CopyAddin after running it; the node must be a MenuSite or the cast throws.
                tileThreads[i].DeployOutline((MenuSite)cmdQueueNode);
            }
        }

        internal List<PdfRenderingError> RegisterMemory()
        {
            List<PdfRenderingError> errorList = new List<PdfRenderingError>();

            // Only tiles whose worker recorded an error contribute; an empty list means no tile
            // failed.
            for (int i = 0; i < tileThreads.Length; i++)
            {
                if (tileThreads[i].BatchBuildPage != null)
                {
                    errorList.Add(tileThreads[i].BatchBuildPage);
                }
            }

            return errorList;
        }
    }
}
