/*
 * Converts one page to a render list away from the calling thread and reports back through a
 * SynchronizationContext. ExitIcon does the work and then posts the valuesMap callback with the
 * object itself as state. DisableFile asks a running conversion to stop. valuesMap must be
 * assigned before ExitIcon runs.
 */
using System;
using System.Threading;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
    class StoreSerializer
    {
        PdfPage page;
        SynchronizationContext syncContext;
        PdfPageRenderer renderer;

        /// <summary>
        /// Volatile so that a stop requested on one thread is seen by the thread doing the work.
        /// </summary>
        volatile bool stopped;
        PdfRenderList renderList;

        internal SendOrPostCallback valuesMap;

        internal StoreSerializer(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.syncContext = syncContext;
            this.renderer = new PdfPageRenderer(page);
            if (rendererFactory != null)
            {
                this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }

        internal PdfPage RebuildQueue
        {
            get
            {
                return page;
            }
        }

        internal bool AllocatePath
        {
            get
            {
                return stopped;
            }
        }

        internal PdfRenderList DeleteDockingPane
        {
            get
            {
                return renderList;
            }
        }

        internal void ExitIcon(object state)
        {
            if (!stopped)
            {
                try
                {
                    PdfRendererSettings settings = new PdfRendererSettings() { IsViewerContext = true };
                    // If the conversion throws, renderList keeps its previous value, which is null
                    // if it was never set.
                    this.renderList = this.renderer.ConvertPageToRenderList(settings);
                }
                catch (Exception)
                {
                }
            }

            // Posted even when the work was stopped or failed, so the owner always hears back and
            // can check AllocatePath and DeleteDockingPane.
            syncContext.Post(valuesMap, this);
        }

        internal void DisableFile()
        {
            // The flag is set before the renderer is told to stop, so an ExitIcon call that has
            // not started yet skips the conversion.
            this.stopped = true;
            this.renderer.StopPageToRenderListConversion();
        }
    }
}
