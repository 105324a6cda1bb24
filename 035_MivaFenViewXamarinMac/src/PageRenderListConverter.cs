using System;
using MivaFen.Rendering;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Represents the converter of a page to the render list.
    /// </summary>
    internal class PageRenderListConverter
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of <see cref="PageRenderListConverter"/> class.
        /// </summary>
        /// <param name="page">Page to convert.</param>
        /// <param name="synchronizationContext">Utilized SynchronizationContext instance to post conversion completed.</param>
        /// <param name="graphicRendererFactory">Utilized graphic renderer factory.</param>
        internal PageRenderListConverter(PdfPage page, SynchronizationContext synchronizationContext, IGraphicRendererFactory graphicRendererFactory)
        {
            // The page and context are kept for the completion handler, which reads Page and
            // RenderList on the context's thread.
            this.page = page;
            this.synchronizationContext = synchronizationContext;

            // One page renderer per converter, so Stop reaches the same instance that a running
            // conversion uses.
            this.pageRenderer = new PdfPageRenderer(page);

            // Without a factory the page renderer keeps its own default graphic renderer.
            if (graphicRendererFactory != null)
            {
                this.pageRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts a page to the render list.
        /// </summary>
        /// <param name="state">State object.</param>
        internal void ConvertPage(object state)
        {
			// A converter stopped before this work item runs skips the conversion but still posts
			// completion below, so the caller always hears back exactly once.
			if (!stopped)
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

            // Completion is posted, not called, so the handler runs on the context's thread.
            // RenderList stays null when the converter was stopped first or the conversion threw.
            synchronizationContext.Post(ConversionCompleted, this);
        }

        /// <summary>
        /// Stops process. 
        /// </summary>
        internal void Stop()
        {
            // The flag is set before the renderer is told to stop, so a conversion that has not
            // yet begun sees it and skips its work.
            stopped = true;
            pageRenderer.StopPageToRenderListConversion();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets page converted. 
        /// </summary>
        internal PdfPage Page
        {
            get
            {
                return page;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the process was stopped.
        /// </summary>
        internal bool IsStopped
        {
            get
            {
                return stopped;
            }
        }


        /// <summary>
        /// Gets paged render list. 
        /// </summary>
        internal PdfRenderList RenderList
        {
            get
            {
                return renderList;
            }
        }

        #endregion


        #region Privates

        /// <summary>
        /// Represents page to convert.
        /// </summary>
        private PdfPage page;

        /// <summary>
        /// Represents SynchronizationContext instance to uses for post data. 
        /// </summary>
        private SynchronizationContext synchronizationContext;

        /// <summary>
        /// Represents the page renderer.
        /// </summary>
        private PdfPageRenderer pageRenderer;

        /// <summary>
        /// Represents value indicate if process stopped. 
        /// </summary>
        private volatile bool stopped;

        /// <summary>
        /// Represents paged render list. 
        /// </summary>
        private PdfRenderList renderList;

        /// <summary>
        /// Utilized delegate. 
        /// </summary>
        internal SendOrPostCallback ConversionCompleted;

        #endregion
    }
}
