/*
 * Converts one page into a render list away from the UI thread. OrderCondition, whose signature
 * fits a thread-pool callback, builds the list. It then posts previousUrl, with this helper as
 * state, to the captured SynchronizationContext, where the receiver reads the result through
 * UnregisterAddin. ExitIcon flags a stop and asks the page renderer to abort. The post happens in
 * every outcome, so the receiver must cope with a null list after a stop or failure.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.Drawing.Imaging;
using System.Threading;

namespace MivaFen.View.Win
{
    internal class ActivatorHelper
    {
        private PdfPage page;
        private SynchronizationContext syncContext;
        private PdfPageRenderer pageRenderer;
        /// <summary>
        /// Volatile so that a stop set by ExitIcon on another thread is seen by OrderCondition.
        /// </summary>
        private volatile bool stopRequested;
        private PdfRenderList renderList;
        internal SendOrPostCallback previousUrl;

        internal ActivatorHelper(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.syncContext = syncContext;
            this.pageRenderer = new PdfPageRenderer(page);
            if (rendererFactory != null)
                this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
        }

        internal PdfPage SearchQueue
        {
            get
            {
                return page;
            }
        }

        internal bool AttachXmlFile
        {
            get
            {
                return stopRequested;
            }
        }

        internal PdfRenderList UnregisterAddin
        {
            get
            {
                return renderList;
            }
        }

        internal void OrderCondition(object state)
        {
            DateTime startTime = DateTime.Now;
            // Checked only once, before converting; a stop that arrives during conversion relies
            // on StopPageToRenderListConversion.
            if (!stopRequested)
            {
                try
                {
                    PdfRendererSettings rendererSettings = new PdfRendererSettings();
                    rendererSettings.IsViewerContext = true;
                    renderList = pageRenderer.ConvertPageToRenderList();
                }
                catch (Exception)
                {
                }
            }
            TimeSpan duration = DateTime.Now.Subtract(startTime);
            syncContext.Post(previousUrl, this);
        }

        internal void ExitIcon()
        {
            stopRequested = true;
            pageRenderer.StopPageToRenderListConversion();
        }
    }
}
