using System;
using MivaFen.Rendering;
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// State object for cached rendering operation.
    /// </summary>
    internal class PageRenderListConversion
    {
        private PdfPage page;
        private SynchronizationContext synchronizationContext;

        private PdfPageRenderer pageRenderer;
        /// <summary>
        /// Volatile because Cancel runs on the UI thread while ConvertPage reads this flag on a
        /// worker thread.
        /// </summary>
        private volatile bool isCanceled;

        private PdfRenderList renderList;

        /// <summary>
        /// Must be set before ConvertPage is queued, because it is posted with this object as its
        /// state.
        /// </summary>
        internal SendOrPostCallback conversionCompleted;


        /// <summary>
        /// Initializes a new instance of the PageRenderListConversion class.
        /// </summary>
        /// <param name="page">Page to convert.</param>
        /// <param name="synchronizationContext">Context on which completion is posted.</param>
        /// <param name="rendererFactory">Graphic renderer factory.</param>
        internal PageRenderListConversion(PdfPage page, SynchronizationContext synchronizationContext, IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.synchronizationContext = synchronizationContext;
            this.pageRenderer = new PdfPageRenderer(page);
            // A null factory leaves the page renderer's default graphic renderer in place.
            if (null != rendererFactory)
            {
                this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }

        /// <summary>
        /// Gets page.
        /// </summary>
        internal PdfPage Page
        {
            get
            {
                return this.page;
            }
        }

        /// <summary>
        /// Gets a value indicating whether rendering process was canceled.
        /// </summary>
        internal bool IsCanceled
        {
            get
            {
                return this.isCanceled;
            }
        }

        /// <summary>
        /// Gets result of rendering.
        /// </summary>
        internal PdfRenderList RenderList
        {
            get
            {
                return this.renderList;
            }
        }

        /// <summary>
        /// Convert page to RenderList
        /// </summary>
        /// <param name="userState">State object</param>
        internal void ConvertPage(object userState)
        {
            // A conversion canceled before it starts does no work but still reports completion.
            if (!(this.isCanceled))
            {
                try
                {
                    PdfRendererSettings settings = new PdfRendererSettings();
                    settings.IsViewerContext = true;

                    this.renderList = this.pageRenderer.ConvertPageToRenderList();
                }
                catch (Exception)
                {
                }
            }

            // Posting instead of calling directly makes the handler run on the owner's context,
            // not the worker thread.
            this.synchronizationContext.Post(this.conversionCompleted, this);
        }

        /// <summary>
        /// Cancels conversion.
        /// </summary>
        internal void Cancel()
        {
            // The flag is set first so a conversion that ends right after stopping is still seen
            // as canceled.
            this.isCanceled = true;
            this.pageRenderer.StopPageToRenderListConversion();
        }
    }
}
