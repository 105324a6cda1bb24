/*
 * Converts one PDF page into a render list, then posts the Completed callback through the stored
 * synchronization context, passing the task itself as state. Cancel may come from another thread:
 * the volatile flag skips a conversion that has not started, and the renderer's stop call ends a
 * running one. RenderList stays null when conversion is skipped or throws.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android {
    internal class PageConversionTask {

        private PdfPage page;
        private SynchronizationContext syncContext;
        private PdfPageRenderer pageRenderer;
        private volatile bool cancelled;
        private PdfRenderList renderList;

        internal SendOrPostCallback Completed;

        internal PageConversionTask(PdfPage page, SynchronizationContext syncContext, MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory) {
            this.page = page;
            this.syncContext = syncContext;
            this.pageRenderer = new PdfPageRenderer(page);
            // Without a factory, the page renderer's GraphicRenderer is left untouched.
            if (rendererFactory != null) {
                this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }

        internal PdfPage Page {
            get { return page; }
        }

        internal bool IsCancelled {
            get { return cancelled; }
        }

        internal PdfRenderList RenderList {
            get {
                return renderList;
            }
        }

        internal void ConvertPage(object state) {
            if (cancelled == false) {
                try {
                    PdfRendererSettings settings = new PdfRendererSettings() { IsViewerContext = true };
                    renderList = pageRenderer.ConvertPageToRenderList(settings);
                } catch (global::System.Exception) {

                }
            }
            // Completed is posted even when the task was cancelled or conversion threw, so the
            // handler always learns that the task ended and must check IsCancelled and a null
            // RenderList itself.
            syncContext.Post(Completed, this);
        }

        internal void Cancel() {
            cancelled = true;
            pageRenderer.StopPageToRenderListConversion();
        }
    }
}
