/*
 * Spreads page rendering over worker threads. SelectTreeNode moves the rendering bounds to the
 * origin and splits them into one region per thread. For each region it builds a PdfTileRenderer
 * with its own cloned graphic renderer, plus a completion event and a PartitionStack whose thread
 * it starts at once. DeleteNode queues every incoming node on every worker. UncheckNode and
 * CloneTextFile forward to each worker's tile renderer, and ReplaceGroup gathers the errors the
 * workers recorded. SelectTreeNode must run first, because it creates graphicsQueues.
 */
#region using

using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

#endregion

namespace MivaFen.Render.Mono
{
    internal class PaneStream : PdfTileRenderer
    {
        #region Fields

        /// <summary>
        /// Passed to each PartitionStack, which uses it as the id in its error reports.
        /// </summary>
        int renderQueueVersion;
        int threadCount;
        PartitionStack[] graphicsQueues;
        /// <summary>
        /// Array supplied by the caller. Slot 0 is not written here; slots 1 to threadCount each
        /// get one worker's event, so the array needs threadCount+1 entries.
        /// </summary>
        ManualResetEventSlim[] renderCompleteEvents;

        #endregion

        #region Constructors

        internal PaneStream(int queueVersion, int threadCount, IGraphicRenderer graphicRenderer, ManualResetEventSlim[] renderCompleteEvents)
            : base(0, threadCount)
        {
            this.renderQueueVersion = queueVersion;
            this.threadCount = threadCount;
            this.graphicRenderer = graphicRenderer;
            this.renderCompleteEvents = renderCompleteEvents;
        }

        #endregion

        #region PagesRenderer

        internal override void SelectTreeNode(PdfRenderingSurface renderingSurface, BoundingBox renderingBounds, BoundingBox cropBox, PdfStandardRectangle mediaBox, PdfRendererSettings settings, int rotation, double scale)
        {
            // A graphic renderer is built from settings only when the constructor got none.
            if (this.graphicRenderer == null)
            {
                this.graphicRenderer = new RegistryTable(this.threadCount, settings);
            }

            // Turns the bounds into a size at the origin, so (100,50)-(400,250) becomes
            // (0,0)-(300,200). X2 and Y2 have to be computed before X1 and Y1 are zeroed.
            renderingBounds.X2 = renderingBounds.X2 - renderingBounds.X1;
            renderingBounds.Y2 = renderingBounds.Y2 - renderingBounds.Y1;
            renderingBounds.X1 = 0;
            renderingBounds.Y1 = 0;

            renderingSurface.Bounds = renderingBounds;

            // With one thread the whole area is a single region. Otherwise Split gives one region
            // per thread, indexed by n below.
            BoundingBox[] boundingBoxes = this.threadCount > 1 ? renderingBounds.Split(this.threadCount) : new BoundingBox[] { renderingBounds };

            this.graphicsQueues = new PartitionStack[this.threadCount];

            for (int n = 0; n < this.threadCount; n++)
            {
                PdfTileRenderer pagesRenderer = new PdfTileRenderer(n, this.threadCount, settings.EnableRenderingCache);
                // Each worker gets its own clone, so no two workers use the same renderer
                // instance.
                pagesRenderer.GraphicRenderer = this.graphicRenderer.Clone();
                // The worker's tile renderer receives the full bounds plus its own region in the
                // crop box position.
                pagesRenderer.SelectTreeNode(renderingSurface, renderingBounds, boundingBoxes[n], mediaBox, settings, rotation, scale);
                this.renderCompleteEvents[n + 1] = new ManualResetEventSlim(false);
                this.graphicsQueues[n] = new PartitionStack(pagesRenderer, this.renderQueueVersion, settings, renderCompleteEvents[n + 1]);
                // The thread is named with the worker index appended and then started; from then
                // on it polls its queue.
                this.graphicsQueues[n].SelectTreeNode = PaneStack.CloneDirectory(28913) + n.ToString();
                this.graphicsQueues[n].UncheckNode();
            }
        }

        internal override void UncheckNode()
        {
            for (int n = 0; n < this.threadCount; n++)
            {
                this.graphicsQueues[n].DisconnectFile.UncheckNode();
            }
        }

        internal void CloneTextFile()
        {
            for (int n = 0; n < this.threadCount; n++)
            {
                this.graphicsQueues[n].DisconnectFile.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void DeleteNode(PdfRenderNode pdfRenderNode, PdfRendererSettings settings)
        {
            for (int n = 0; n < this.threadCount; n++)
            {
                // The same node is queued on every worker. Each worker that processes it
                // decrements the node's count, and the one that reaches zero returns it to its
                // pool.
                this.graphicsQueues[n].DeleteNode((EmulatorSet)pdfRenderNode);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns one entry per worker that recorded an error, or an empty list if none did.
        /// Worker error fields are read without waiting, so they are complete only after the
        /// completion events are set.
        /// </summary>
        internal List<PdfRenderingError> ReplaceGroup()
        {
            List<PdfRenderingError> errors = new List<PdfRenderingError>();

            for (int n = 0; n < this.graphicsQueues.Length; n++)
            {
                if (this.graphicsQueues[n].DisposeMethod != null)
                {
                    errors.Add(this.graphicsQueues[n].DisposeMethod);
                }
            }

            return errors;
        }
        #endregion
    }
}
