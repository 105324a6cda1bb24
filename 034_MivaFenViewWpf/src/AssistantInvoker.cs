/*
 * Converts one PDF page into a render list and hands the result back through a synchronization
 * context. UpdateCondition does the conversion unless RemoveActivator has already cancelled it,
 * then posts lastLock to the context with this instance as its argument. The receiver reads the
 * result from ViewSolution and checks FreeBitmap to tell a cancelled run from a finished one.
 */
using System;
using System.Windows.Controls;
using MivaFen.Rendering;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Function;

namespace MivaFen.View.Wpf
{
    #region AssistantInvoker

    internal class AssistantInvoker
    {
        private PdfPage page;
        private SynchronizationContext syncContext;
        private PdfPageRenderer pageRenderer;
        /// <summary>
        /// Volatile because RemoveActivator and UpdateCondition can run on different threads.
        /// </summary>
        volatile private bool cancelled;
        private PdfRenderList renderList;
        /// <summary>
        /// The callback posted when UpdateCondition ends, so it must be assigned before that call.
        /// </summary>
        internal SendOrPostCallback lastLock;

        internal AssistantInvoker(PdfPage page, SynchronizationContext context, IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.syncContext = context;
            this.pageRenderer = new PdfPageRenderer(page);

            if (rendererFactory != null)
            {
                this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }

        internal PdfPage SaveQueue
        {
            get { return page; }
        }

        internal bool FreeBitmap
        {
            get { return cancelled; }
        }

        internal PdfRenderList ViewSolution
        {
            get { return renderList; }
        }

        internal void UpdateCondition(object state)
        {
            if (!cancelled)
            {
                try
                {
                    PdfRendererSettings settings = new PdfRendererSettings();
                    settings.IsViewerContext = true;
                    renderList = pageRenderer.ConvertPageToRenderList();
                }
                catch (Exception)
                {// Fault tolerance
                }
            }

            // This is posted even after a cancel or a swallowed exception, so ViewSolution may
            // still be null when the callback runs.
            syncContext.Post(lastLock, this);
        }

        internal void RemoveActivator()
        {
            cancelled = true;
            pageRenderer.StopPageToRenderListConversion();
        }
    }
    #endregion AssistantInvoker
}
