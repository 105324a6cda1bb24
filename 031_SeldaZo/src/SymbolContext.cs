/*
 * Splits one tile's rendering across threadCount workers. FormatResource must run first: it moves
 * the bounds to a zero origin and divides them into one slice per thread. It then gives each
 * worker its own PdfTileRenderer, a cloned graphic renderer and a fresh signal. JoinNode,
 * QuoteBuilder, ChangeActivity and UnregisterProcess loop over those workers, so calling them
 * earlier finds workers null.
 */
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.Collections.Generic;
using System.Threading;

namespace SeldaZo
{
    internal class SymbolContext : PdfTileRenderer
    {
        private int workerOption;
        private int threadCount;
        private StubScope[] workers;
        private ManualResetEventSlim[] signals;//threading

        /// <summary>
        /// signals needs threadCount + 1 slots, because FormatResource fills slots 1 to threadCount
        /// and never touches slot 0.
        /// </summary>
        internal SymbolContext(int workerOption, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] signals) : base(0, threadCount)
        {
            this.workerOption = workerOption;
            this.threadCount = threadCount;
            this.graphicRenderer = renderer;
            this.signals = signals;
        }

        internal override void FormatResource(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle visibleRectangle, PdfRendererSettings settings, int mode, double factor)
        {
            if (this.graphicRenderer == null)
            {
                // When no renderer was supplied, one is built from the thread count and settings
                // on first use.
                this.graphicRenderer = new BookmarkOptions(this.threadCount, settings);
            }

            // X2 and Y2 become width and height before X1 and Y1 are zeroed, so the order matters:
            // (100, 50, 300, 250) becomes (0, 0, 200, 200).
            bounds.X2 = bounds.X2 - bounds.X1; //make local coordinates
            bounds.Y2 = bounds.Y2 - bounds.Y1; //make local coordinates
            bounds.X1 = 0;
            bounds.Y1 = 0;

            surface.Bounds = bounds;

            // The result is indexed per thread below, so it needs at least threadCount boxes.
            var boundList = this.threadCount > 1 ? bounds.Split(this.threadCount) : new BoundingBox[] { bounds };

            workers = new StubScope[this.threadCount];

            for (var threadIndex = 0; threadIndex < this.threadCount; threadIndex++)
            {
                var ctx = new PdfTileRenderer(threadIndex, this.threadCount, settings.EnableRenderingCache);
                // Each worker gets its own Clone of the renderer rather than the shared field.
                ctx.GraphicRenderer = graphicRenderer.Clone();
                ctx.FormatResource(surface, bounds, boundList[threadIndex], visibleRectangle, settings, mode, factor);

                signals[threadIndex + 1] = new ManualResetEventSlim(false); //starts as non singalled

                workers[threadIndex] = new StubScope(ctx, this.workerOption, settings, signals[threadIndex + 1]);
                workers[threadIndex].FormatResource = ProcessEditor.RebuildConfig(31704) + threadIndex.ToString();

                workers[threadIndex].JoinNode();
            }
        }

        internal override void JoinNode()
        {
            for (var i = 0; i < this.threadCount; i++)
            {
                workers[i].AllocateContext.JoinNode();
            }
        }

        internal void QuoteBuilder()
        {
            for (var i = 0; i < this.threadCount; i++)
            {
                workers[i].AllocateContext.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void ChangeActivity(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (var i = 0; i < this.threadCount; i++)
            {
                // The same node goes to every worker; the cast throws InvalidCastException unless
                // the node is a MenuItemTable.
                workers[i].ChangeActivity((MenuItemTable)node);
            }
        }

        internal List<PdfRenderingError> UnregisterProcess()
        {
            var list = new List<PdfRenderingError>();
            for (var i = 0; i < workers.Length; i++)
            {
                if (workers[i].LoadView != null)
                {
                    list.Add(workers[i].LoadView);
                }
            }

            return list;
        }
    }
}
