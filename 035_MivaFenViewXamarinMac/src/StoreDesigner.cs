/*
 * Converts one PDF page into a render list on a worker thread and reports back through a
 * synchronization context. RemoveActivity always ends by posting currentContainer with the object
 * itself as state, so the callback must be assigned before the work is queued. CloseDockingPane
 * sets a cancel flag and stops the converter, and the callback can read IncreasePartition to tell
 * a cancelled run from a finished one.
 */
using System;
using System.Threading;

namespace MivaFen.View.Xamarin.Mac
{
    internal class StoreDesigner
    {
        private PdfPage page;
        private SynchronizationContext syncContext;
        private Rendering.PdfPageRenderer pageRenderer;
        /// <summary>
        /// Volatile because CloseDockingPane writes it on one thread and RemoveActivity reads it on
        /// the worker thread.
        /// </summary>
        private volatile bool cancelled;
        private Rendering.PdfRenderList renderList;

        internal SendOrPostCallback currentContainer;

        internal StoreDesigner(PdfPage page, SynchronizationContext syncContext, Rendering.Core.IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.syncContext = syncContext;

            this.pageRenderer = new Rendering.PdfPageRenderer(page);

            if (rendererFactory != null)
            {
                this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }
        internal PdfPage BatchBuildOutline
        {
            get
            {
                return page;
            }
        }

        internal bool IncreasePartition
        {
            get
            {
                return cancelled;
            }
        }
        /// <summary>
        /// If the run was cancelled before it started, or the conversion throws, renderList stays
        /// null, so the receiver must handle a null UnregisterOptions.
        /// </summary>
        internal void RemoveActivity(object state)
        {
            if (!cancelled)
            {
                try
                {
                    Rendering.PdfRendererSettings rendererSettings = new Rendering.PdfRendererSettings();

                    rendererSettings.IsViewerContext = true;
                    renderList = this.pageRenderer.ConvertPageToRenderList();
                }
                catch (Exception)
                {
                }
            }
            syncContext.Post(currentContainer, this);
        }

        internal Rendering.PdfRenderList UnregisterOptions
        {
            get
            {
                return renderList;
            }
        }

        internal void CloseDockingPane()
        {
            cancelled = true;
            pageRenderer.StopPageToRenderListConversion();
        }
    }
}
