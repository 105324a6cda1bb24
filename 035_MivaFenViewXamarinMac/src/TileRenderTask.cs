/*
 * Renders one tile on a worker thread. RenderBufferWork takes a page render list, creates a
 * PdfTileRenderer, and fills the TileBuffer's Data using the tile's crop box, page rectangle,
 * rotation, offsets, store size and scale. It then posts itself to the synchronization context,
 * even if rendering threw. Cancel sets IsCancel and stops a renderer that already exists. If
 * Cancel comes before RenderBufferWork creates the renderer, only the flag is set, the render
 * still runs, and TileRenderManager discards the result by checking the flag.
 */
using System.Collections.Generic;
using System.Threading;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
    internal class TileRenderTask
    {
        #region Private Fields

        private Dictionary<object, object> m_controlProperties;

        private Dictionary<object, object> m_extendedProperties;

        private PdfTileRenderer m_tileRenderer;

        private double m_scale;

        /// <summary>
        /// Volatile because Cancel runs on a different thread from the render worker.
        /// </summary>
        internal volatile bool IsCancel;

        private SynchronizationContext m_syncContext;

        private TileBuffer m_renderPane;

        internal SendOrPostCallback RenderBufferWorkComplete;

        private MivaFen.Rendering.Core.IGraphicRenderer m_renderFactory;

        private MivaFen.Rendering.PdfRenderList m_prenderList;

        private MivaFen.Rendering.PdfRendererSettings m_renderSetting;

        #endregion Private Fields

        #region Internal Constructors

        internal TileRenderTask(TileBuffer renderPane, double zoom, SynchronizationContext syncContext, Dictionary<object, object> extendedProperties)
        {
            // The incoming zoom is a percentage already multiplied by Dpi/72, so 100 becomes a
            // scale of 1.0 at 72 dpi.
            this.m_scale = zoom / 100.0;

            this.m_renderPane = renderPane;

            m_syncContext = syncContext;

            this.m_extendedProperties = extendedProperties;

            m_controlProperties = new Dictionary<object, object>();

            m_renderSetting = new MivaFen.Rendering.PdfRendererSettings();
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal TileBuffer RenderPane
        {
            get { return m_renderPane; }
            set { m_renderPane = value; }
        }

        internal MivaFen.Rendering.Core.IGraphicRenderer RenderFactory
        {
            get { return m_renderFactory; }
            set { m_renderFactory = value; }
        }

        internal MivaFen.Rendering.PdfRenderList RenderList
        {
            get { return m_prenderList; }
            set { m_prenderList = value; }
        }

        internal MivaFen.Rendering.PdfRendererSettings RenderSettings
        {
            get { return m_renderSetting; }
            set { m_renderSetting = value; }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal void Cancel()
        {
            IsCancel = true;
            if (m_tileRenderer != null)
                m_tileRenderer.CancelRendering();
        }

        internal void RenderBufferWork(object parameter)
        {
            MivaFen.Rendering.PdfRenderList prenderList = (MivaFen.Rendering.PdfRenderList)parameter;
            TileInfo tileInfo = m_renderPane.tileInfo;

            m_tileRenderer = new MivaFen.Rendering.PdfTileRenderer(0, 1);

            m_tileRenderer.GraphicRenderer = m_renderFactory;

            try
            {
                // The bounding box is built from the crop box origin and origin plus size. The
                // width and height passed are the same ones used to size Data.
                m_tileRenderer.RenderTile(m_renderPane.tileInfo.Key,
                                        m_renderPane.Data,
                                        new MivaFen.Rendering.Core.BoundingBox(tileInfo.pageCropBox[0],
                                                                         tileInfo.pageCropBox[1],
                                                                         tileInfo.pageCropBox[0] + tileInfo.pageCropBox[2],
                                                                         tileInfo.pageCropBox[1] + tileInfo.pageCropBox[3]),
                                           tileInfo.pageRect,
                                           tileInfo.pageRotation,
                                           tileInfo.offsetX,
                                           tileInfo.offsetY,
                                           tileInfo.store_x - tileInfo.offsetX,
                                           tileInfo.store_y - tileInfo.offsetY,
                                           m_scale,
                                           prenderList,
                                           m_renderSetting);
            }
            catch
            {
            }

            // Always posted, so the manager always clears the task entry and releases or caches
            // the pane.
            m_syncContext.Post(RenderBufferWorkComplete, this);
        }

        /// <summary>
        /// Renders from the RenderList property rather than from the parameter, which is not read.
        /// </summary>
        internal void RenderStoredList(object parameter)
        {
            this.RenderBufferWork(m_prenderList);
        }

        #endregion Internal Methods
    }
}
