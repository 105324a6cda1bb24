/*
 * Converts one PdfPage into a PdfRenderList on a worker thread through ExtractDomain. The state
 * argument is ignored. When conversion ends, the filterList callback is posted to the captured
 * SynchronizationContext with this object as the argument. FreeForm sets the cancelled flag, which
 * RegisterImage reports, and asks the renderer to stop converting.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    internal class ProcessSerializer
    {
        private PdfPage page;
        internal SendOrPostCallback filterList;
        private SynchronizationContext syncContext;
        private volatile bool cancelled;

        private PdfPageRenderer pageRenderer;
        private PdfRenderList renderList;

        /// <summary>
        /// The graphic renderer is set only when a factory is supplied.
        /// </summary>
        internal ProcessSerializer(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.syncContext = syncContext;

            this.pageRenderer = new PdfPageRenderer(page);
            if (rendererFactory != null)
            {
                this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }

        internal PdfRenderList UncheckConnection
        {
            get { return renderList; }
        }

        internal PdfPage JoinTemplate
        {
            get { return page; }
        }

        internal bool RegisterImage
        {
            get { return cancelled; }
        }

        internal void FreeForm()
        {
            cancelled = true;
            pageRenderer.StopPageToRenderListConversion();
        }

        internal void ExtractDomain(object state)
        {
            DateTime startTime = DateTime.Now;

            // If cancelled before starting, conversion is skipped but the callback is still
            // posted. The receiver then sees RegisterImage true and a null UncheckConnection. A
            // failed conversion also leaves the render list null.
            if (!cancelled)
            {
                try
                {
                    PdfRendererSettings settings = new PdfRendererSettings();
                    settings.IsViewerContext = true;

                    renderList = pageRenderer.ConvertPageToRenderList();
                }
                catch (Exception)
                {}
            }

            DateTime endTime = DateTime.Now;

            TimeSpan workingProcessTime = endTime.Subtract(startTime);

            syncContext.Post(filterList, this);
        }
    }
}
