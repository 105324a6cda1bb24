/*
 * Converts one PdfPage into a render list; ResolveStream does the work and is meant to run on a
 * worker thread. Unless cancelled first, it runs the conversion and swallows any exception. It
 * then always posts lockHandle with itself to the sync context. The handler there reads
 * ClearBitmap, which is null if the conversion was skipped or failed, and NavigateXmlFile, the
 * cancel flag. PrintPlugin sets that flag and asks the renderer to stop converting.
 */
using System;
using System.Threading;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    class ReferenceManager
    {
        private PdfPage page;
        private SynchronizationContext syncContext;
        private PdfPageRenderer pageRenderer;
        /// <summary>
        /// Written by PrintPlugin on another thread and read by the worker, hence volatile.
        /// </summary>
        volatile private bool cancelled;

        private PdfRenderList renderList;

        internal PdfPage RegisterDisk
        {
            get
            {
                return page;
            }
        }

        internal bool NavigateXmlFile
        {
            get
            {
                return cancelled;
            }
        }

        internal PdfRenderList ClearBitmap
        {
            get
            {
                return renderList;
            }
        }

        #region Methods and events

        internal ReferenceManager(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.syncContext = syncContext;
            this.pageRenderer = new PdfPageRenderer(page);
            if (rendererFactory != null)
            {
                this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }

        /// <summary>
        /// Must be set before ResolveStream runs, as it is posted unconditionally.
        /// </summary>
        internal SendOrPostCallback lockHandle;

        internal void ResolveStream(object state)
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
                {
                }
            }

            syncContext.Post(lockHandle, this);
        }

        internal void PrintPlugin()
        {
            cancelled = true;
            pageRenderer.StopPageToRenderListConversion();
        }

        #endregion
    }
}
