using MivaFen;
using System;
using System.Linq;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Render page provider.
    /// </summary>
    /// <remarks>
    /// Used internally.
    /// </remarks>
    internal class MenuItemLoader
    {
        /// <summary>
        /// A page renderer is created once per loader and reused, so cancelling stops the same
        /// conversion that Render started.
        /// </summary>
        private PdfPage page;
        private SynchronizationContext syncContext;
        private PdfPageRenderer r;
        /// <summary>
        /// The field is volatile because CancelRender runs on the main thread while Render reads
        /// the flag on a worker thread.
        /// </summary>
        private volatile bool isDisposed = false;
        private PdfRenderList rList;

        /// <summary>
        /// Called on the main thread when rendering completes.
        /// </summary>
        internal SendOrPostCallback RenderCompleted;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="page">Page to render.</param>
        /// <param name="syncContext">Syncronization context of the main thread.</param>
        /// <param name="gFactory">Graphic renderer factory.</param>
        /// <remarks>
        /// syncContext - used to send operations from worker thread to the main thread.
        /// </remarks>
        internal MenuItemLoader(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory gFactory)
        {
            this.page = page;
            this.syncContext = syncContext;
            r = new PdfPageRenderer(page);
            if (gFactory != null)
            {
                // With no factory, the page renderer keeps its default graphic renderer.
                r.GraphicRenderer = gFactory.CreateRenderer();
            }
        }

        /// <summary>
        /// Page used for rendering.
        /// </summary>
        internal PdfPage Page
        {
            get
            {
                return page;
            }
        }

        /// <summary>
        /// Returns true if rendering cancelled.
        /// </summary>
        internal bool IsCancelled
        {
            get
            {
                return isDisposed;
            }
        }

        /// <summary>
        /// Gets a render list for a specified page.
        /// </summary>
        internal PdfRenderList RenderList
        {
            get
            {
                return rList;
            }
        }

        /// <summary>
        /// Renders a page and creates a render list.
        /// </summary>
        /// <param name="data">Callback parameter (Application defined).</param>
        internal void Render(object data)
        {
            DateTime dateStarted = DateTime.Now;
            // If the loader was cancelled before the work began, conversion is skipped and
            // RenderList stays null, but the completion callback is still posted.
            if (!isDisposed)
            {
                // Conversion errors are swallowed, so a failed render looks like a null or earlier
                // RenderList to the callback.
                try
                {
                    PdfRendererSettings settings = new PdfRendererSettings();
                    settings.IsViewerContext = true;

                    rList = r.ConvertPageToRenderList(settings);
                }
                catch (Exception x)
                {
                }
            }
            TimeSpan ts = DateTime.Now.Subtract(dateStarted);
            // The callback is always posted to the main thread with this loader as its state, so
            // the handler should check IsCancelled and RenderList.
            syncContext.Post(RenderCompleted, this);
        }

        /// <summary>
        /// Cancels the render.
        /// </summary>
        internal void CancelRender()
        {
            // The flag is set before stopping conversion so that a Render that has not started yet
            // skips the work.
            isDisposed = true;
            r.StopPageToRenderListConversion();
        }
    }
}
