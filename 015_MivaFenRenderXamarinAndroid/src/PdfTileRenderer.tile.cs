/*
 * Splits one render target into tiles and renders them in parallel. RemoveStream sets up one tile
 * renderer and one ContextScope worker thread per tile, AttachDatabase hands each command node to
 * every worker, and OpenTreeNode gathers the errors the workers recorded. Workers are started as
 * soon as they are built, and each one gets its own clone of the graphic renderer.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal class VectorDesigner : MivaFen.Rendering.PdfTileRenderer
    {
        private int index;
        private int tileCount;
        private ContextScope[] workers;
        private ManualResetEventSlim[] signals;

        internal VectorDesigner(int index, int tileCount, IGraphicRenderer graphicRenderer, ManualResetEventSlim[] signals)
            : base(0, tileCount)
        {
            this.index = index;
            this.tileCount = tileCount;
            this.graphicRenderer = graphicRenderer;
            this.signals = signals;
        }

        internal override void RemoveStream(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tBounds, PdfStandardRectangle clipBox, PdfRendererSettings settings, int insideClip, double outlineWidth)
        {
            if (graphicRenderer == null)
            {
                // A renderer is created only when none was passed in; each worker gets a clone of
                // it.
                graphicRenderer = new NetworkInvoker(tileCount, settings);
            }

            // The bounds are moved to the origin and keep their size: (10,20,110,70) becomes
            // (0,0,100,50).
            bounds.X2 = bounds.X2 - bounds.X1;
            bounds.Y2 = bounds.Y2 - bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;
            surface.Bounds = bounds;
            // With a single tile the whole area is used without splitting.
            BoundingBox[] tSurfaces = tileCount > 1 ? bounds.Split(tileCount)
                : new BoundingBox[1] { bounds };

            workers = new ContextScope[tileCount];
            for (int i = 0; i < tileCount; i++)
            {
                var ctp = new PdfTileRenderer(i, tileCount, settings.EnableRenderingCache);
                ctp.GraphicRenderer = graphicRenderer.Clone();
                ctp.RemoveStream(surface, bounds, tSurfaces[i], clipBox, settings, insideClip, outlineWidth);

                // Slot i+1 goes to worker i, so signals needs tileCount+1 entries; slot 0 is not
                // filled here.
                signals[i + 1] = new ManualResetEventSlim(false);
                workers[i] = new ContextScope(ctp, index, settings, signals[i + 1]);
                workers[i].RemoveStream = "Render thread:" + i;
                workers[i].SplitTextFile();
            }
        }

        internal override void SplitTextFile()
        {
            for (int i = 0; i < tileCount; i++)
            {
                workers[i].RebuildToolbar.SplitTextFile();
            }
        }

        internal void ExtractMethod()
        {
            for (int i = 0; i < tileCount; i++)
            {
                // Post-processing runs on each worker's own graphic renderer clone.
                workers[i].RebuildToolbar.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void AttachDatabase(PdfRenderNode command, PdfRendererSettings settings)
        {
            for (int i = 0; i < tileCount; i++)
            {
                // The same node goes to every worker, each worker decrements its reference count
                // after rendering, and the last one returns it to the pool.
                workers[i].AttachDatabase((SymbolTable)command);
            }
        }

        internal List<PdfRenderingError> OpenTreeNode()
        {
            var errors = new List<PdfRenderingError>();
            for (int i = 0; i < workers.Length; i++)
            {
                // A null error means that worker stopped without an exception.
                if (workers[i].NavigateRegistry != null)
                {
                    errors.Add(workers[i].NavigateRegistry);
                }
            }
            return errors;
        }
    }
}
