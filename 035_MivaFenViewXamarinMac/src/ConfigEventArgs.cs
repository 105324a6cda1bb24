/*
 * Renders one PDF tile and then posts a completion callback to a captured synchronization context.
 * Before rendering, the caller must set the owner, the graphic renderer, the render list and
 * activeUrl. AllocateReference and AllocateResource then read the target region and page
 * parameters from the owner's current DirectoryHelper. ToggleForm can cancel the render in
 * progress through the shared tileRenderer field.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System.Collections.Generic;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    internal class ConfigEventArgs
    {
        private Dictionary<object, object> localCache;
        private Dictionary<object, object> sharedCache;
        private PdfTileRenderer tileRenderer;
        private double zoomFactor;
        /// <summary>
        /// This flag is set by ToggleForm. It is volatile so that a write from one thread is seen
        /// by reads on other threads.
        /// </summary>
        internal volatile bool lockHeader;
        private System.Threading.SynchronizationContext syncContext;
        private ClientManager owner;
        internal System.Threading.SendOrPostCallback activeUrl;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings rendererSettings;
        internal ConfigEventArgs(ClientManager owner, double zoom, System.Threading.SynchronizationContext syncContext, Dictionary<object, object> cache)
        {
            // The zoom arrives as a percentage, so 150 becomes 1.5, which is used for both the
            // horizontal and vertical scale.
            this.zoomFactor = zoom / 100.0;
            this.owner = owner;
            this.syncContext = syncContext;
            this.sharedCache = cache;
            this.localCache = new Dictionary<object, object>();
            this.rendererSettings = new PdfRendererSettings();
        }

        internal ClientManager DisconnectPlugin
        {
            get { return owner; }
            set { owner = value; }
        }

        internal IGraphicRenderer ListDatabase
        {
            get { return graphicRenderer; }
            set { graphicRenderer = value; }
        }

        internal PdfRenderList PrintActivity
        {
            get { return renderList; }
            set { renderList = value; }
        }

        internal PdfRendererSettings TestStub
        {
            get { return rendererSettings; }
            set { rendererSettings = value; }
        }

        internal void ToggleForm()
        {
            // The flag is set even if no renderer exists yet, which is the case when ToggleForm
            // runs before AllocateResource.
            lockHeader = true;

            if (tileRenderer != null)
                tileRenderer.CancelRendering();
        }

        internal void AllocateResource(object state)
        {
            // If state is not a PdfRenderList, this cast throws before any rendering starts.
            PdfRenderList currentRenderList = (PdfRenderList)state;

            DirectoryHelper renderCommand = owner.currentCategory;

			// Each call replaces the previous renderer, so ToggleForm cancels only the most recent
			// one.
			tileRenderer = new PdfTileRenderer(0, 1);

            tileRenderer.GraphicRenderer = graphicRenderer;

            try
            {
                rendererSettings.BackgroundColor = -1;

                // queryList is read as x, y, width, height. For example, (10, 20, 100, 50) gives a
                // box from (10, 20) to (110, 70). The differences variableCount - namesCount and
                // timerSet - nextWindow are passed as extents.
                tileRenderer.RenderTile(owner.currentCategory.AllocateReference, owner.ProcessLine,
                    new BoundingBox(renderCommand.queryList[0], renderCommand.queryList[1], renderCommand.queryList[0] + renderCommand.queryList[2], renderCommand.queryList[1] + renderCommand.queryList[3]),
                    renderCommand.uriToken, renderCommand.pathPosition, renderCommand.namesCount, renderCommand.nextWindow,
                    renderCommand.variableCount - renderCommand.namesCount, renderCommand.timerSet - renderCommand.nextWindow,
                    zoomFactor, zoomFactor, currentRenderList, rendererSettings);
            }
            catch
            { }
            // Because the catch block swallows every exception, this post runs whether rendering
            // succeeded or failed, and it hands this instance to activeUrl.
            syncContext.Post(activeUrl, this);
        }

        internal void AllocateReference(object state)
        {
            // The state argument is ignored and the renderList property is used instead, so
            // PrintActivity must be set before this call.
            AllocateResource(renderList);
        }
    }
}
