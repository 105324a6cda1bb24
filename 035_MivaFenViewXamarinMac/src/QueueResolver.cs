/*
 * Renders one section on a worker thread and reports back through a SynchronizationContext. The
 * caller sets the Activator, the zoom and an optional graphic renderer, subscribes
 * onSectionRendered, and then queues StartSectionRender with a render list. The renderer fills the
 * Activator's int array, and the callback is posted with this object as state once RenderTile
 * returns or throws. Cancel can come from another thread; it sets a volatile flag that the
 * completion handler reads.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using MivaFen;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class QueueResolver
    {
        private Dictionary<Object, Object> listToSynchronize;
        private Dictionary<Object, Object> activeThreads;
        private PdfTileRenderer renderer;
        private double dpiToZoom;
        /// <summary>
        /// Volatile because Cancel and the completion handler run on the context thread while
        /// rendering runs on a pool thread.
        /// </summary>
        internal volatile bool isCanceled;
        private SynchronizationContext syncContext;
        private Activator bitmap; 
        
        internal SendOrPostCallback onSectionRendered;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings rendererSetting;

        internal QueueResolver(Activator bitmap, double zoom, SynchronizationContext syncContext, Dictionary<Object, Object> activeThreads)
        {
            // Turns a percentage into a scale factor; SolutionScope passes viewZoom*Dpi/72, so
            // zoom 100 at 144 dpi arrives as 200 and becomes 2.0.
            this.dpiToZoom = zoom / 100.0;
            this.bitmap = bitmap;
            this.syncContext = syncContext;
            this.activeThreads = activeThreads;

            this.listToSynchronize = new Dictionary<Object, Object>();
            this.rendererSetting = new PdfRendererSettings();
        }

        internal Activator cacheEntry
        {
            get
            {
                return this.bitmap;
            }
            set
            {
                this.bitmap = value;
            }
        }

        internal IGraphicRenderer GraphicRenderer
        {
            get
            {
                return this.graphicRenderer;
            }
            set
            {
                this.graphicRenderer = value;
            }
        }

        internal PdfRenderList RenderList
        {
            get
            {
                return this.renderList;
            }
            set
            {
                this.renderList = value;
            }
        }

        internal PdfRendererSettings Settings
        {
            get
            {
                return this.rendererSetting;
            }
            set
            {
                this.rendererSetting = value;
            }
        }

        internal void Cancel()
        {
            this.isCanceled = true;

            // renderer is created only when StartSectionRender begins, so a cancel before that
            // only sets the flag.
            if (renderer != null)
            {
                renderer.CancelRendering();
            }
        }

        internal void StartSectionRender(object state)
        {
            var renderList = (PdfRenderList)state;
            OptionsStream tag = bitmap.tag;
            DateTime startTime = System.DateTime.Now;

            renderer = new PdfTileRenderer(0, 1);
            renderer.GraphicRenderer = this.graphicRenderer;

            try
            {
                this.rendererSetting.BackgroundColor = -1;

                // The bounding box runs from the offsets in dimensions to offset plus size; the
                // pixel window starts at areaXmin/areaYmin with the area's width and height; both
                // axes use the same scale.
                renderer.RenderTile(bitmap.tag.sectionId, bitmap.ImageBitmap, new BoundingBox(tag.dimensions[0], tag.dimensions[1], tag.dimensions[0] + tag.dimensions[2], tag.dimensions[1] + tag.dimensions[3]), tag.frame, tag.quality, tag.areaXmin, tag.areaYmin, (tag.areaXmax - tag.areaXmin), (tag.areaYmax - tag.areaYmin), this.dpiToZoom, this.dpiToZoom, renderList, this.rendererSetting);
            }
            catch
            {
            }

            var renderTime = System.DateTime.Now.Subtract(startTime);
            // Posted after the try block even when rendering threw, so the owner always hears back
            // and can release this renderer.
            syncContext.Post(onSectionRendered, this);
        }

        internal void StartTask(object state)
        {
            // Ignores state and renders the list held in RenderList instead.
            this.StartSectionRender(this.RenderList);
        }
    }
}
