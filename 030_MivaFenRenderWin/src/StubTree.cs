/*
 * Splits the rendering of one clip area across threadCount worker threads and forwards later
 * commands to all of them. ProcessFunction must run first. It supplies a default graphic renderer
 * if none was given, moves the clip rectangle to the origin and divides it into one box per
 * thread. For each box it prepares a PdfTileRenderer with the result of Clone(), creates a
 * completion event and starts a ClientOptions worker. The other methods loop over the workers
 * array that call creates: they pass commands on, post-process each worker's surface and collect
 * the errors the workers reported.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class StubTree : PdfTileRenderer
    {
        private int renderingParameter;
        private int threadCount;
        private ClientOptions[] workers;
        private ManualResetEventSlim[] renderingDoneEvents;

        internal StubTree(int renderingParameter, int threadCount, IGraphicRenderer graphicRenderer, ManualResetEventSlim[] renderingDoneEvents)
            : base(0, threadCount)
        {
            this.renderingParameter = renderingParameter;
            this.threadCount = threadCount;
            this.graphicRenderer = graphicRenderer;
            this.renderingDoneEvents = renderingDoneEvents;
        }

        internal override void ProcessFunction(PdfRenderingSurface renderingSurface, BoundingBox clippingRectangle, BoundingBox renderingBounds, PdfStandardRectangle drawingRectangle, PdfRendererSettings renderSettings, int resourceRegionSize, double actualLineWeight)
        {
            if (graphicRenderer == null)
            {
                graphicRenderer = new BitmapStream(threadCount, renderSettings);
            }

            // Turns the rectangle into a size at the origin, e.g. (100,50)-(400,250) becomes
            // (0,0)-(300,200); X2 and Y2 are updated before X1 and Y1 are cleared.
            clippingRectangle.X2 = clippingRectangle.X2 - clippingRectangle.X1;
            clippingRectangle.Y2 = clippingRectangle.Y2 - clippingRectangle.Y1;
            clippingRectangle.X1 = 0;
            clippingRectangle.Y1 = 0;

            renderingSurface.Bounds = clippingRectangle;

            // With one thread, the whole rectangle is used as the only tile.
            BoundingBox[] boundingBoxes = (threadCount > 1) ? clippingRectangle.Split(threadCount) : new BoundingBox[] { clippingRectangle };
            workers = new ClientOptions[threadCount];

            for (int i = 0; i < threadCount; i++)
            {
                PdfTileRenderer gri = new PdfTileRenderer(i, threadCount, renderSettings.EnableRenderingCache);
                // Each tile receives its own Clone() result rather than the shared graphicRenderer
                // instance.
                gri.GraphicRenderer = graphicRenderer.Clone();

                gri.ProcessFunction(renderingSurface, clippingRectangle, boundingBoxes[i], drawingRectangle, renderSettings, resourceRegionSize, actualLineWeight);

                // Events fill slots 1..threadCount, so renderingDoneEvents needs threadCount + 1
                // entries; slot 0 is not set here.
                renderingDoneEvents[i + 1] = new ManualResetEventSlim(false);

                workers[i] = new ClientOptions(
                    gri,
                    renderingParameter,
                    renderSettings,
                    renderingDoneEvents[i + 1]);

                workers[i].SplitSolution = "threadId" + i.ToString();
                workers[i].ProcessFunction();
            }
        }

        internal override void HideDatabase()
        {
            for (int i = 0; i < threadCount; i++)
            {
                workers[i].BuildControl.HideDatabase();
            }
        }

        internal void ChangeContext()
        {
            for (int i = 0; i < threadCount; i++)
            {
                workers[i].BuildControl.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void SplitSolution(PdfRenderNode renderNode, PdfRendererSettings renderSettings)
        {
            for (int i = 0; i < threadCount; i++)
            {
                // The same node goes to every worker; any node that is not a DatabaseResolver
                // makes the cast throw InvalidCastException.
                workers[i].HideDatabase((DatabaseResolver)renderNode);
            }
        }

        /// <summary>
        /// Gathers only non-null errors, so an empty list means no worker reported one.
        /// </summary>
        internal List<PdfRenderingError> BatchBuildAssembly()
        {
            List<PdfRenderingError> errors = new List<PdfRenderingError>();

            for (int i = 0; i < workers.Length; i++)
            {
                if (workers[i].CopyTextFile != null)
                {
                    errors.Add(workers[i].CopyTextFile);
                }
            }

            return errors;
        }
    }
}
