/*
 * Splits a page rendering across tileCount workers. IncreaseStub divides the surface into tiles
 * and builds, for each one, a PdfTileRenderer with its own renderer clone plus a ConfigTree
 * worker; the other methods fan calls out to every worker. The caller's completionEvents array
 * must hold tileCount + 1 slots, since slot 0 is left alone and worker i signals slot i + 1.
 * TestProcess gathers the workers' errors.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ImageEventArgs : PdfTileRenderer
    {
        private int rendererParameter;
        private int tileCount;
        private ManualResetEventSlim[] completionEvents;
        private ConfigTree[] workers;

        internal ImageEventArgs(int rendererParameter, int tileCount, IGraphicRenderer renderer, ManualResetEventSlim[] completionEvents)
            : base(0, tileCount)
        {
            this.rendererParameter = rendererParameter;
            this.tileCount = tileCount;
            graphicRenderer = renderer;
            this.completionEvents = completionEvents;
        }

        internal override void IncreaseStub(PdfRenderingSurface surface, BoundingBox surfaceBounds, BoundingBox tileBounds, PdfStandardRectangle rectangle, PdfRendererSettings settings, int flags, double factor)
        {
            // A missing renderer is replaced by a PaneSettings built for the tile count, so the
            // clones below always have a source.
            if (graphicRenderer == null)
            {
                graphicRenderer = new PaneSettings(this.tileCount, settings);
            }

            // Moves the bounds to the origin while keeping their size; for example, X1 100 and X2
            // 300 become X1 0 and X2 200.
            surfaceBounds.X2 -= surfaceBounds.X1;
            surfaceBounds.Y2 -= surfaceBounds.Y1;
            surfaceBounds.X1 = 0; surfaceBounds.Y1 = 0;

            surface.Bounds = surfaceBounds;

            // A single tile needs no split, so the whole surface becomes that tile.
            var bounds = this.tileCount > 1 ? surfaceBounds.Split(this.tileCount) : new BoundingBox[] { surfaceBounds };
            workers = new ConfigTree[this.tileCount];

            for (var line = 0; line < this.tileCount; line++)
            {
                var renderer = new PdfTileRenderer(line, this.tileCount, settings.EnableRenderingCache);
                // Each tile renders through its own clone of the shared renderer.
                renderer.GraphicRenderer = graphicRenderer.Clone();
                renderer.IncreaseStub(surface, surfaceBounds, bounds[line], rectangle, settings, flags, factor);

                completionEvents[line + 1] = new ManualResetEventSlim(false);

                workers[line] = new ConfigTree(renderer, this.rendererParameter, settings, completionEvents[line + 1]);
                workers[line].IncreaseStub = "Renderer " + line;
                workers[line].AddContext();
            }
        }

        internal override void AddContext()
        {
            for (var line = 0; line < tileCount; line++)
            {
                workers[line].RegisterConnection.AddContext();
            }
        }

        internal void BuildTemplate()
        {
            for (var line = 0; line < tileCount; line++)
            {
                workers[line].RegisterConnection.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void OpenDrive(PdfRenderNode node, PdfRendererSettings settings)
        {
            // The same node goes to every worker and must be an OutlineInvoker, or the cast
            // throws.
            for (var line = 0; line < this.tileCount; line++)
            {
                workers[line].OpenDrive((OutlineInvoker)(node));
            }
        }

        internal List<PdfRenderingError> TestProcess()
        {
            // Only workers that recorded an error contribute, so a run without errors returns an
            // empty list.
            var errors = new List<PdfRenderingError>();

            for (var line = 0; line < workers.Length; line++)
            {
                if (workers[line].DetachActivator != null)
                {
                    errors.Add(workers[line].DetachActivator);
                }
            }

            return errors;
        }
    }
}
