namespace MivaFen.View.Xamarin.Mac
{
    using System;
#if PORTABLE && !WINDOWS_UWP && !WINDOWS_PHONE
#endif
    using MivaFen;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using System.Threading;
    using MivaFen.Rendering.Core;

    internal class PageRenderListConversion
    {
        #region Private fields
        private PdfPage pdfPage;
        private SynchronizationContext callingContext;
        private PdfPageRenderer documentRenderer;
        private volatile bool cancelled;
        private PdfRenderList renderList;
        internal SendOrPostCallback callback;
        #endregion

        #region Internal constructors
        internal PageRenderListConversion(PdfPage page, SynchronizationContext callback, IGraphicRendererFactory rendererFactory)
        {
            pdfPage = page;
            this.callingContext = callback;
            documentRenderer = new PdfPageRenderer(page);
            if (rendererFactory != null)
            {
                documentRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }
        #endregion

        #region Internal properties
        internal PdfPage Page
        {
            get { return pdfPage; }
        }

        internal bool Cancelled
        {
            get { return cancelled; }
        }

        internal PdfRenderList PageRenderList
        {
            get { return renderList; }
        }
        #endregion

        #region Internal methods
        internal void ConvertPageToList(object state)
        {
            if (!cancelled)
            {
                try
                {
                    renderList = documentRenderer.ConvertPageToRenderList();
                }
                catch (Exception)
                {
                }
            }

            callingContext.Post(this.callback, this);
        }

        internal void CancelPageToRenderListConversion()
        {
            cancelled = true;
            documentRenderer.StopPageToRenderListConversion();
        }
        #endregion
    }
}
