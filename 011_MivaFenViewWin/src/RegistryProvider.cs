/*
 * Renders one tile's pixels into its ResourceSite buffer on a worker thread with a
 * PdfTileRenderer. It then posts propStoreLength, with itself as state, to the captured
 * synchronization context. CloneAction may cancel from another thread, and the handler reads
 * EnableBookmark to tell a cancelled job from a finished one.
 */
namespace MivaFen.View.Win
{
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class RegistryProvider
    {
        // Fields
        private Dictionary<object, object> properties;
        private PdfTileRenderer tileRenderer;
        private double zoom;
        private volatile bool cancelled = false;
        private SynchronizationContext syncContext;
        private ResourceSite site;
        internal SendOrPostCallback propStoreLength;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;

        // Constructors
        internal RegistryProvider(ResourceSite site, double resolution, SynchronizationContext syncContext, Dictionary<object, object> properties)
        {
            // Divided by 100: a resolution of 150 gives a zoom of 1.5.
            this.zoom = resolution / 100.0;
            this.site = site;
            this.syncContext = syncContext;
            this.properties = properties;
        }

        // Properties
        internal bool EnableBookmark
        {
            get { return this.cancelled; }
        }

        internal ResourceSite DisposeServer
        {
            get { return this.site; }
            set { this.site = value; }
        }

        internal IGraphicRenderer AllocateDatabase
        {
            get { return this.graphicRenderer; }
            set { this.graphicRenderer = value; }
        }

        internal PdfRenderList SaveConfig
        {
            get { return this.renderList; }
            set { this.renderList = value; }
        }

        // Methods
        internal void CloneAction()
        {
            this.cancelled = true;
            // The tile renderer is created inside BatchBuild, so a cancel before that point only
            // sets the flag, which the completion handler then reads.
            if (this.tileRenderer != null)
            {
                this.tileRenderer.CancelRendering();
            }
        }

        internal void BatchBuild(object state)
        {
            PdfRenderList renderList = (PdfRenderList) state;
            ReferenceManager propStore = this.site.pathPosition;
            this.tileRenderer = new PdfTileRenderer();
            this.tileRenderer.GraphicRenderer = this.graphicRenderer;
            try
            {
                // messageCollection is read as x, y, width, height, so [10, 20, 100, 50] gives the
                // box (10, 20, 110, 70); the pixel width and height use the same differences that
                // sized the site's buffer.
                this.tileRenderer.RenderTile(this.site.pathPosition.CloseDevice, this.site.Disconnect, new BoundingBox(propStore.messageCollection[0], propStore.messageCollection[1], propStore.messageCollection[0] + propStore.messageCollection[2], propStore.messageCollection[1] + propStore.messageCollection[3]), propStore.uriSet, propStore.sessionToken, propStore.currentPropStore, propStore.dataHeader, propStore.propStoreID - propStore.currentPropStore, propStore.timerPosition - propStore.dataHeader, this.zoom, renderList);
            }
            catch
            {
            }
            // Posted even after an exception or cancellation, so the handler runs for every job
            // that reaches this point.
            this.syncContext.Post(this.propStoreLength, this);
        }

        internal void CloseDevice(object state)
        {
            // Thread-pool entry that renders with the render list stored through SaveConfig,
            // ignoring the passed state.
            this.BatchBuild(this.renderList);
        }
    }
}
