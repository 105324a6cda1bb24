/*
 * Converts one PDF page to a render list on a worker thread and reports back through a
 * synchronization context. The constructor builds a page renderer, with a graphic renderer from
 * the factory when one is given. HidePackage converts the page unless the job was cancelled, then
 * posts propStoreHeader with this loader as its state, so the receiver reads the result through
 * OpenTextFile and the cancel flag through TogglePane. DisconnectBookmark sets the flag and stops
 * a conversion in progress.
 */
namespace MivaFen.View.Xamarin.Android
{
    using System;
    using System.Threading;
    using MivaFen;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class ClientLoader
    {
        private PdfPage page;
        private SynchronizationContext syncContext;
        private PdfPageRenderer renderer;
        /// <summary>
        /// Volatile because DisconnectBookmark sets it on one thread while HidePackage reads it on
        /// the worker.
        /// </summary>
        private volatile bool cancelled;

        private PdfRenderList renderList;

        /// <summary>
        /// Must be assigned before HidePackage runs, since Post hands it this loader as state.
        /// </summary>
        internal SendOrPostCallback propStoreHeader;

        internal ClientLoader(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.syncContext = syncContext;
            this.renderer = new PdfPageRenderer(page);
            if (rendererFactory != null)
            {
                this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }

        internal PdfPage GenerateResource
        {
            get
            {
                return this.page;
            }
        }

        internal bool TogglePane
        {
            get
            {
                return this.cancelled;
            }
        }

        internal PdfRenderList OpenTextFile
        {
            get
            {
                return this.renderList;
            }
        }

        /// <summary>
        /// Exceptions from conversion are swallowed, leaving renderList as it was (null if never
        /// set), and the callback is posted whether conversion ran, failed or was skipped.
        /// </summary>
        internal void HidePackage(object state)
        {
            if (!this.cancelled)
            {
                try
                {
                    var settings = new PdfRendererSettings();
                    settings.IsViewerContext = true;
                    this.renderList = this.renderer.ConvertPageToRenderList(settings);
                }
                catch (Exception)
                {
                }
            }

            this.syncContext.Post(this.propStoreHeader, this);
        }

        internal void DisconnectBookmark()
        {
            this.cancelled = true;
            this.renderer.StopPageToRenderListConversion();
        }
    }
}
