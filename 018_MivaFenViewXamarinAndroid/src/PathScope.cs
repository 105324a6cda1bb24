/*
 * Builds a page's render list on a worker and reports back through a synchronization context.
 * UpdateMethod converts the page unless cancelled, swallows any failure, and always posts
 * nodeAvailable with itself, so that callback must be set first and must check AllocateTemplate
 * for cancellation and RemoveAssistant for a null list.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class PathScope {
        #region private fields
        private PdfPage page;
        private System.Threading.SynchronizationContext syncContext;
        private MivaFen.Rendering.PdfPageRenderer renderer;
        /// <summary>
        /// Volatile so a cancel from another thread is seen by the worker before conversion starts.
        /// </summary>
        private volatile bool cancelled;
        private MivaFen.Rendering.PdfRenderList renderList;
        internal System.Threading.SendOrPostCallback nodeAvailable;
        #endregion

        internal PathScope(PdfPage page, System.Threading.SynchronizationContext syncContext, MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory) {
            this.page = page;
            this.syncContext = syncContext;
            this.renderer = new MivaFen.Rendering.PdfPageRenderer(page);
            if (rendererFactory != null) {
                this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }

        internal PdfPage DisableBitmap {
            get {
                return page;
            }
        }
        internal bool AllocateTemplate {
            get {
                return cancelled;
            }
        }
        internal MivaFen.Rendering.PdfRenderList RemoveAssistant {
            get {
                return renderList;
            }
        }
        internal void UpdateMethod(object state) {
            System.DateTime startTime = System.DateTime.Now;
            if (!cancelled) {
                try {
                    MivaFen.Rendering.PdfRendererSettings settings = new MivaFen.Rendering.PdfRendererSettings() { IsViewerContext = true };
                    renderList = renderer.ConvertPageToRenderList(settings);
                } catch (System.Exception) {
                }
            }
            System.TimeSpan elapsed = System.DateTime.Now.Subtract(startTime);
            syncContext.Post(nodeAvailable, this);
        }
        internal void OpenMenuItem() {
            // The flag stops a conversion that has not begun; the renderer call asks one already
            // running to stop.
            cancelled = true;
            renderer.StopPageToRenderListConversion();
        }
    }
}
