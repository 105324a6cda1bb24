/*
 * A page-level tile renderer that splits the page bounds into m_TileCountY boxes and starts one
 * ImageTable worker per box, each with its own PdfTileRenderer and a clone of the graphic
 * renderer. InsertPlugin must run first, since every other method uses the workers it creates.
 * DetachContext then broadcasts each command to all workers, and CheckServer gathers their errors.
 */
using System;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class PaneTable : PdfTileRenderer
    {
        int m_ProperyRender;
        int m_TileCountY;
        ImageTable[] m_PageHelpers;
        ManualResetEventSlim[] m_ProcessedEvents;

        /// <summary>
        /// processedEvents must hold at least tilesCountY + 1 slots, because workers use slots 1
        /// onward.
        /// </summary>
        internal PaneTable(int pageNumber, int tilesCountY, IGraphicRenderer renderer, ManualResetEventSlim[] processedEvents)
            : base(0, tilesCountY)
        {
            m_ProperyRender = pageNumber;
            m_TileCountY = tilesCountY;
            graphicRenderer = renderer;
            m_ProcessedEvents = processedEvents;
        }

        internal override void InsertPlugin(PdfRenderingSurface dataWrapper, BoundingBox bounds, BoundingBox docBounds, PdfStandardRectangle cropBox, PdfRendererSettings settings, int rotationAngle, double scaleFactor)
        {
            // Falls back to a BookmarkSettings renderer when none was passed in.
            if (graphicRenderer == null)
            {
                graphicRenderer = new BookmarkSettings(m_TileCountY, settings);
            }

            // Moves the bounds to the origin, keeping their size: (50, 100, 650, 900) becomes (0,
            // 0, 600, 800).
            bounds.X2 = bounds.X2 - bounds.X1;
            bounds.Y2 = bounds.Y2 - bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;

            dataWrapper.Bounds = bounds;

            // A single tile uses the whole box without calling Split.
            BoundingBox[] boundsList = (m_TileCountY > 1) ? bounds.Split(m_TileCountY) : new BoundingBox[] { bounds };

            m_PageHelpers = new ImageTable[m_TileCountY];

            for (int i = 0; i < m_TileCountY; i++)
            {
                PdfTileRenderer tileRenderer = new PdfTileRenderer(i, m_TileCountY, settings.EnableRenderingCache);
                tileRenderer.GraphicRenderer = graphicRenderer.Clone();
                tileRenderer.InsertPlugin(dataWrapper, bounds, boundsList[i], cropBox, settings, rotationAngle, scaleFactor);
                // Each worker gets a fresh unsignalled event in slot i + 1, which it sets when its
                // loop ends.
                m_ProcessedEvents[i + 1] = (new ManualResetEventSlim(false));
                m_PageHelpers[i] = new ImageTable(tileRenderer, m_ProperyRender,
                    settings, m_ProcessedEvents[i + 1]);
                m_PageHelpers[i].InsertPlugin = ServerFactory.InsertToolbox(30735) + i.ToString();
                // Workers start here, so they are polling their queues before any command is sent.
                m_PageHelpers[i].ProcessPackage();
            }

        }

        internal override void ProcessPackage()
        {
            for (int i = 0; i < m_TileCountY; i++)
            {
                // Starts each tile renderer; the worker threads are already running from
                // InsertPlugin.
                m_PageHelpers[i].SplitAspect.ProcessPackage();
            }
        }

        internal void RebuildDirectory()
        {
            for (int i = 0; i < m_TileCountY; i++)
            {
                m_PageHelpers[i].SplitAspect.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void DetachContext(PdfRenderNode commandArg, PdfRendererSettings settings)
        {
            for (int i = 0; i < m_TileCountY; i++)
            {
                // The same node goes to every worker, which suits a countdown equal to
                // m_TileCountY; the cast throws for any other PdfRenderNode type.
                m_PageHelpers[i].DetachContext((ActivityStream)commandArg);
            }
        }

        /// <summary>
        /// Collects the non-null errors, one per failed worker; empty means none reported.
        /// </summary>
        internal System.Collections.Generic.List<PdfRenderingError> CheckServer()
        {
            System.Collections.Generic.List<PdfRenderingError> exceptions = new System.Collections.Generic.List<PdfRenderingError>();

            for (int i = 0; i < m_PageHelpers.Length; i++)
            {
                if (m_PageHelpers[i].ExtractStore != null)
                {
                    exceptions.Add(m_PageHelpers[i].ExtractStore);
                }
            }

            return exceptions;
        }
    }
}
