/*
 * Converts one PdfPage into a PdfRenderList as a thread-pool style work item and reports back
 * through a SynchronizationContext. FormatBookmark runs the page renderer with viewer-context
 * settings unless cancellation came first. It then always posts the keywordsLength callback with
 * this instance as state. The receiver reads RemoveToolbox, which is null after a failure or an
 * early cancel, and InsertNetwork to learn whether the work was cancelled.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen;
namespace MivaFen.View.Xamarin.Android
{
    class PluginStream
    {
        PdfPage page;
        System.Threading.SynchronizationContext syncContext;
        MivaFen.Rendering.PdfPageRenderer pageRenderer;
        /// <summary>
        /// ProcessContext writes this flag and FormatBookmark reads it, and the two can run on
        /// different threads.
        /// </summary>
        volatile bool cancelled;
        MivaFen.Rendering.PdfRenderList renderList;
        internal System.Threading.SendOrPostCallback keywordsLength;
        internal PluginStream(PdfPage page, System.Threading.SynchronizationContext syncContext, MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.syncContext = syncContext;
            this.pageRenderer = new MivaFen.Rendering.PdfPageRenderer(page);
            if (rendererFactory != null)
            {
                this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }
        internal PdfPage CleanMenuItem { get { return page; } }
        internal bool InsertNetwork { get { return cancelled; } }
        internal MivaFen.Rendering.PdfRenderList RemoveToolbox { get { return renderList; } }
        internal void FormatBookmark(object state)
        {
            DateTime startTime = DateTime.Now;
            if (!cancelled)
            {
                // Any exception from the conversion is swallowed, leaving renderList null so the
                // callback is still posted.
                try
                {
                    MivaFen.Rendering.PdfRendererSettings settings = new MivaFen.Rendering.PdfRendererSettings() { IsViewerContext = true };
                    renderList = pageRenderer.ConvertPageToRenderList(settings);
                }
                catch (Exception) { }
            }
            TimeSpan elapsed = DateTime.Now.Subtract(startTime);
            this.syncContext.Post(this.keywordsLength, this);
        }
        /// <summary>
        /// Sets the flag first, so a FormatBookmark that has not yet started skips conversion, then
        /// asks the renderer to stop a conversion already running.
        /// </summary>
        internal void ProcessContext()
        {
            cancelled = true;
            pageRenderer.StopPageToRenderListConversion();
        }
    }
}
