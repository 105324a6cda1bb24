/*
 * Splits one tile's rendering into strips that render in parallel. HideCommand must run first. It
 * creates the graphic renderer from the settings if none was given and cuts the origin-based
 * bounds into stripCount pieces. For each piece it builds a PdfTileRenderer with a cloned
 * renderer, wraps it in a worker with its own ManualResetEventSlim, names it and calls its
 * SplitAddin. SplitAddin, ConnectVector and ShowIcon then forward to every strip, and
 * ResolveProject collects the errors the strip workers recorded.
 */
using System;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class AddinContext : PdfTileRenderer
    {
        private int rendererId, stripCount;
        private DirectoryInfo[] stripRenderers;
        /// <summary>
        /// HideCommand stores strip i's new event at index i + 1, so the caller's array needs
        /// stripCount + 1 slots; slot 0 is not touched here.
        /// </summary>
        private ManualResetEventSlim[] stripEvents;

        internal AddinContext(int rendererId, int stripCount, IGraphicRenderer renderer, ManualResetEventSlim[] stripEvents) : base(0, stripCount)
        {
            this.rendererId = rendererId;
            this.stripCount = stripCount;
            graphicRenderer = renderer;
            this.stripEvents = stripEvents;
        }

        internal override void HideCommand(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox area,
                                   PdfStandardRectangle rectangle,
                                   PdfRendererSettings settings, int value, double scale)
        {
            if (graphicRenderer == null)
            {
                graphicRenderer = new MemoryInvoker(stripCount, settings);
            }

            // Moves the area to the origin while keeping its size, e.g. X1 = 100, X2 = 300 becomes
            // X1 = 0, X2 = 200; X2 must be computed before X1 is cleared.
            bounds.X2 = bounds.X2 - bounds.X1;
            bounds.Y2 = bounds.Y2 - bounds.Y1;

            bounds.X1 = 0;
            bounds.Y1 = 0;
            surface.Bounds = bounds;

            BoundingBox[] strips = stripCount > 1 ? bounds.Split(stripCount) : new BoundingBox[] { bounds };

            stripRenderers = new DirectoryInfo[stripCount];

            for (int i = 0; i < stripCount; i++)
            {
                PdfTileRenderer renderer = new PdfTileRenderer(i, stripCount, settings.EnableRenderingCache);
                // Each strip draws through its own clone rather than one shared renderer.
                renderer.GraphicRenderer = graphicRenderer.Clone();

                renderer.HideCommand(surface, bounds, strips[i], rectangle,
                                 settings, value, scale);

                stripEvents[i + 1] = new ManualResetEventSlim(false);
                stripRenderers[i] = new DirectoryInfo(
                    renderer, rendererId, settings, stripEvents[i + 1]);

                stripRenderers[i].HideCommand = "strip" + i.ToString();
                stripRenderers[i].SplitAddin();
            }
        }

        internal override void SplitAddin()
        {
            for (int i = 0; i < stripCount; i++)
            {
                stripRenderers[i].RemoveStream.SplitAddin();
            }
        }

        internal void ConnectVector()
        {
            for (int i = 0; i < stripCount; i++)
            {
                stripRenderers[i].RemoveStream.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        /// <summary>
        /// Every strip gets the same node; the cast throws InvalidCastException for any other node
        /// type.
        /// </summary>
        internal override void ShowIcon(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (int i = 0; i < stripCount; i++)
            {
                stripRenderers[i].ShowIcon((StoreService)node);
            }
        }

        /// <summary>
        /// Returns an empty list when no strip recorded an error.
        /// </summary>
        internal System.Collections.Generic.List<PdfRenderingError> ResolveProject()
        {
            var errors = new System.Collections.Generic.List<PdfRenderingError>();
            for (int i = 0; i < stripRenderers.Length; i++)
            {
                if (stripRenderers[i].SearchGroup != null)
                {
                    errors.Add(stripRenderers[i].SearchGroup);
                }
            }

            return errors;
        }
    }
}
