/*
 * Renders one page in parallel horizontal bands. CopyImage must run first. It normalises the clip
 * area, splits it into height boxes and gives each box its own PdfTileRenderer with a cloned
 * graphic renderer. It wraps each tile renderer in a TemplateLayout with its own reset event and
 * starts it. The other methods then fan out over the stored layouts to start them, forward nodes,
 * post-process their surfaces and gather errors.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Represents a class that renders PDF document.
    /// </summary>
    internal class QueueSite : PdfTileRenderer
    {

        private int topsNetwork;
        private int height;
        private TemplateLayout[] folders;
        private ManualResetEventSlim[] invoker;


        internal QueueSite(int threadsNum, int height, IGraphicRenderer factory, ManualResetEventSlim[] queueOut)
            : base(0, height)
        {
            topsNetwork = threadsNum;
            this.height = height;
            graphicRenderer = factory;
            // The event array is written from index 1 upward, so it must have at least height + 1
            // slots; slot 0 is not touched here.
            invoker = queueOut;
        }




        /// <summary>
        /// Renders page.
        /// </summary>
        /// <param name="surface">Surface to render page to.</param>
        /// <param name="clipRect">Clip area.</param>
        /// <param name="cropBoxRect">Crop box area.</param>
        /// <param name="mediaBoxRect">Media box area.</param>
        /// <param name="settings">Rendering settings.</param>
        /// <param name="pageRotation">Page rotation.</param>
        /// <param name="dpiScale">DPI scale factor.</param>
        internal override void CopyImage(PdfRenderingSurface surface, BoundingBox clipRect, BoundingBox cropBoxRect, PdfStandardRectangle mediaBoxRect, PdfRendererSettings settings, int pageRotation, double dpiScale)
        {


            // A ServerSet sized by the band count is created only when no renderer factory was
            // passed in.
            if (graphicRenderer == null)
                graphicRenderer = new ServerSet(height, settings);

            // Moves the clip rectangle to the origin while keeping its size, for example
            // (100,50)-(400,250) becomes (0,0)-(300,200).
            clipRect.X2 -= clipRect.X1;
            clipRect.Y2 -= clipRect.Y1;
            clipRect.X1 = clipRect.Y1 = 0;

            surface.Bounds = clipRect;


            // Only one box is used when there is a single band, so Split is called only for two or
            // more.
            BoundingBox[] surfaceBoxes = height > 1 ? clipRect.Split(height) : new BoundingBox[] { clipRect };


            folders = new TemplateLayout[height];

            for (int i = 0; i < height; i++)
            {
                PdfTileRenderer renderer = new PdfTileRenderer(i, height, settings.EnableRenderingCache);

                // Each band gets its own clone, so the bands share no graphic renderer state.
                renderer.GraphicRenderer = graphicRenderer.Clone();

                renderer.CopyImage(surface, clipRect, surfaceBoxes[i], mediaBoxRect, settings, pageRotation, dpiScale);

                invoker[i + 1] = new ManualResetEventSlim(false);
                folders[i] = new TemplateLayout(renderer, topsNetwork, settings, invoker[i + 1]);

                folders[i].CopyImage = "Renderer " + i.ToString();

                folders[i].CheckEmulator();
            }

        }
        internal override void CheckEmulator()
        {
            for (int i = 0; i < height; i++)
            {
                // Relies on folders built by CopyImage; calling it earlier dereferences a null
                // array.
                folders[i].FreeQueue.CheckEmulator();
            }
        }

        internal void DeployAddin()
        {
            for (int i = 0; i < height; i++)
            {
                folders[i].FreeQueue.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void ExtractSelection(PdfRenderNode element, PdfRendererSettings settings)
        {

            for (int i = 0; i < height; i++)
            {
                // The same node goes to every band, and the cast throws InvalidCastException for
                // anything other than a NetworkInvoker.
                folders[i].ExtractSelection((NetworkInvoker)element);
            }
        }

        internal List<PdfRenderingError> SplitTemplate()
        {
            var errors = new List<PdfRenderingError>();

            for (int i = 0; i < folders.Length; i++)
            {
                // Bands without an error are skipped, so an empty list means every band finished
                // without one.
                if (folders[i].JoinToolbox != null)
                    errors.Add(folders[i].JoinToolbox);
            }

            return errors;
        }


    }
}
