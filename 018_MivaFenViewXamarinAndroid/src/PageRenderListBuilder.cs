/*
 * Converts one PDF page into a render list, normally on a worker thread via Build. It then posts
 * Completed back through the captured SynchronizationContext, with the builder itself as state.
 * Cancel sets a volatile flag and asks the page renderer to stop conversion. The flag is checked
 * only before conversion starts. The callback reads the result from RenderList, which stays
 * unassigned when cancelled early or when conversion throws.
 */
using MivaFen.Rendering;
using System;
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
    internal class PageRenderListBuilder
    {
        /// <summary>
        /// Must be assigned before Build runs, because Build posts it unconditionally.
        /// </summary>
        internal System.Threading.SendOrPostCallback Completed;

        internal PageRenderListBuilder(PdfPage page, System.Threading.SynchronizationContext syncContext, MivaFen.Rendering.Core.IGraphicRendererFactory graphicRendererFactory)
        {
            // The graphic renderer is replaced only when a factory is given; otherwise the page
            // renderer keeps its own default.
            this.page = page; this.syncContext = syncContext; this.pageRenderer = new MivaFen.Rendering.PdfPageRenderer(page); if (graphicRendererFactory != null) { this.pageRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer(); }
        }

        internal MivaFen.PdfPage Page
        {
            get
            {
                return this.page;
            }
        }

        internal bool IsCancelled
        {
            get
            {
                return isCancelled;
            }
        }

        internal MivaFen.Rendering.PdfRenderList RenderList
        {
            get
            {
                return renderList;
            }
        }

        private MivaFen.PdfPage page;
        private System.Threading.SynchronizationContext syncContext;
        private MivaFen.Rendering.PdfPageRenderer pageRenderer;
        private volatile bool isCancelled;
        private MivaFen.Rendering.PdfRenderList renderList;

        internal void Build(object state)
        {
            // Any exception is swallowed, so a failed conversion leaves RenderList as it was, null
            // for a fresh builder.
            if (!this.isCancelled) { try { MivaFen.Rendering.PdfRendererSettings rendererSettings = new MivaFen.Rendering.PdfRendererSettings(); rendererSettings.IsViewerContext = true; this.renderList = this.pageRenderer.ConvertPageToRenderList(rendererSettings); } catch (System.Exception) { } }
            // Posted even after cancellation or failure, so the listener always gets exactly one
            // completion per Build call.
            this.syncContext.Post(this.Completed, this);
        }

        internal void Cancel()
        {
            this.isCancelled = true; this.pageRenderer.StopPageToRenderListConversion();
        }
    }
}
