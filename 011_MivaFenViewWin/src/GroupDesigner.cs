using System;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    internal class GroupDesigner
    {
        private Dictionary<object, object> m_propertyStore;
        private PdfTileRenderer m_currentRenderer;
        private double m_scale;
        internal volatile bool m_cancelRendering = false;
        private SynchronizationContext m_mainThreadContext;
        private ReferenceList m_args;
        internal SendOrPostCallback m_rendererSetupCompletedCallback;
        private IGraphicRenderer m_renderer;
        private PdfRenderList m_renderList;
        private Dictionary<object, object> m_attributes;
        private PdfRendererSettings m_renderingSettings;

        internal GroupDesigner(ReferenceList args, double nScale, SynchronizationContext mainThreadContext, Dictionary<object, object> attributes)
        {
            m_scale = nScale / 100.0;
            m_args = args;
            m_mainThreadContext = mainThreadContext;
            m_attributes = attributes;
            m_propertyStore = new Dictionary<object, object>();
            m_renderingSettings = new PdfRendererSettings();
        }

        internal ReferenceList Args
        {
            get { return m_args; }
            set { m_args = value; }
        }

        internal IGraphicRenderer Renderer
        {
            get { return m_renderer; }
            set { m_renderer = value; }
        }

        internal PdfRenderList RenderList
        {
            get { return m_renderList; }
            set { m_renderList = value; }
        }

        internal PdfRendererSettings RenderingSettings
        {
            get { return m_renderingSettings; }
            set { m_renderingSettings = value; }
        }

        internal void CancelRendering()
        {
            m_cancelRendering = true;
            if (m_currentRenderer != null)
            {
                m_currentRenderer.CancelRendering();
            }
        }

        internal void DoWork(object argument)
        {
            PdfRenderList list = (PdfRenderList)argument;
            OutlineProvider op = m_args.m_outlineProvider;
            DateTime startTime = DateTime.Now;
            m_currentRenderer = new PdfTileRenderer(0, 1);
            m_currentRenderer.GraphicRenderer = m_renderer;
#if !WindowsCE
            try
            {
#endif
            m_currentRenderer.RenderTile(m_args.m_outlineProvider.m_document, m_args.m_tileBitmap, new BoundingBox(
                op.m_cropBox[0], op.m_cropBox[1], op.m_cropBox[0] + op.m_cropBox[2], op.m_cropBox[1] + op.m_cropBox[3]),
                op.m_pageRotation, op.m_currentSize, op.m_documentCenterPoint, op.m_zoom, op.m_tileOffsetX - op.m_documentCenterPoint, op.m_tileOffsetY - op.m_zoom, m_scale, list, m_renderingSettings);
#if !WindowsCE
            }
            catch
            {
            }
#endif
            DateTime renderingDoneTime = DateTime.Now;
            TimeSpan render = renderingDoneTime.Subtract(startTime);
            Debug.WriteLine("render time: " + render.TotalMilliseconds + " ms");
            m_mainThreadContext.Post(m_rendererSetupCompletedCallback, this);
        }

        internal void RenderTile(object argument)
        {
            DoWork(m_renderList);
        }
    }
}
