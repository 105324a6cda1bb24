/*
 * Converts one PDF page into a render list away from the calling thread and reports back through a
 * synchronization context. The owner builds the job, assigns completedCallback, then runs
 * ConvertPage, whose object parameter fits a thread-pool WaitCallback. When conversion ends, the
 * job posts itself to the captured context, so the callback runs there and can read RenderList and
 * IsCancelled. Cancel may come from another thread at any time.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Threading;

namespace MivaFen.View.Wpf
{
    internal class PageConversionJob
    {
        private PdfPage page;
        private SynchronizationContext syncContext;
        private PdfPageRenderer pageRenderer;
        /// <summary>
        /// Volatile so that a Cancel made on another thread is seen by ConvertPage without locking.
        /// </summary>
        private volatile bool cancelled;
        private PdfRenderList renderList;
        internal SendOrPostCallback completedCallback;

        internal PageConversionJob(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.syncContext = syncContext;
            this.pageRenderer = new PdfPageRenderer(page);
            if (rendererFactory != null)
            {
                this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }

        internal PdfPage Page
        {
            get
            {
                return page;
            }
        }
        internal bool IsCancelled
        {
            get
            {
                return cancelled;
            }
        }
        internal PdfRenderList RenderList
        {
            get
            {
                return renderList;
            }
        }

        internal void ConvertPage(object state)
        {
            if (!cancelled)
            {
                try
                {
                    new PdfRendererSettings().IsViewerContext = true;
                    renderList = pageRenderer.ConvertPageToRenderList();
                }
                catch (Exception)
                {
                }
            }
            // Posted whether the conversion ran, threw or was skipped, so the callback fires once
            // per run and must handle a null RenderList.
            syncContext.Post(completedCallback, this);
        }

        internal void Cancel()
        {
            cancelled = true;
            pageRenderer.StopPageToRenderListConversion();
        }
    }
}
