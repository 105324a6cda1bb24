/*
 * Splits page rendering across threadCount workers. ViewSelection rebases the page bounds to the
 * origin and cuts them into one tile per worker. Each worker gets its own PdfTileRenderer with a
 * cloned graphic renderer and its own completion event. ViewSelection must run before the other
 * methods, which loop over workers to start them, broadcast nodes, post-process surfaces and
 * collect errors.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class QueueTree : PdfTileRenderer
    {
        private int workerParameter;

        private int threadCount;
        private FormInfo[] workers;
        private ManualResetEventSlim[] completionEvents;

        internal QueueTree(int workerParameter, int threadCount, IGraphicRenderer renderer, ManualResetEventSlim[] completionEvents)
            : base(0, threadCount)
        {
            this.workerParameter = workerParameter;
            this.threadCount = threadCount;

            graphicRenderer = renderer;
            // ViewSelection fills slots 1 to threadCount of this array, one per worker; slot 0 is
            // not touched in this class.
            this.completionEvents = completionEvents;
        }

        internal override void ViewSelection(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds, PdfStandardRectangle rectangle, PdfRendererSettings settings, int tileOption, double scaleFactor)
        {
            if (graphicRenderer == null)
            {
                graphicRenderer = new DirectoryEditor(this.threadCount, settings);
            }

            // Rebase to the origin before the surface takes the bounds, e.g. X1 100 and X2 300
            // become X1 0 and X2 200.
            bounds.X2 = bounds.X2 - bounds.X1;
            bounds.Y2 = bounds.Y2 - bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;

            surface.Bounds = bounds;

            // With one thread the whole area stays a single tile.
            BoundingBox[] boundingBoxes = this.threadCount > 1 ? bounds.Split(this.threadCount) :
                new BoundingBox[] { bounds };

            workers = new FormInfo[this.threadCount];

            for (int i = 0; i < this.threadCount; i++)
            {
                var renderer = new PdfTileRenderer(i, this.threadCount, settings.EnableRenderingCache);

                renderer.GraphicRenderer = graphicRenderer.Clone();
                renderer.ViewSelection(surface, bounds, boundingBoxes[i], rectangle, settings, tileOption, scaleFactor);

                // Worker i signals slot i + 1.
                completionEvents[i + 1] = new ManualResetEventSlim(false);

                workers[i] = new FormInfo(renderer, this.workerParameter, settings, completionEvents[i + 1]);
                workers[i].ViewSelection = "Renderer " + i.ToString();
                workers[i].CopyAction();
            }
        }

        internal override void CopyAction()
        {
            for (int i = 0; i < threadCount; i++)
            {
                workers[i].ShowCommand.CopyAction();
            }
        }

        internal void FormatBitmap()
        {
            for (int i = 0; i < threadCount; i++)
            {
                workers[i].ShowCommand.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void ProcessCondition(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (int i = 0; i < this.threadCount; i++)
            {
                // Every worker receives the same node, which must be an AspectDictionary or the
                // cast throws.
                workers[i].ProcessCondition((AspectDictionary)node);
            }
        }

        internal List<PdfRenderingError> EditOptions()
        {
            List<PdfRenderingError> errors = new List<PdfRenderingError>();

            // Only workers that recorded an error contribute; an empty list means none did.
            for (int i = 0; i < workers.Length; i++)
            {
                if (workers[i].PrintActivity != null)
                {
                    errors.Add(workers[i].PrintActivity);
                }
            }

            return errors;
        }
    }
}
