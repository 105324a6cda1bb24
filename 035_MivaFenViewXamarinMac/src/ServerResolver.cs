/*
 * Runs one tile render on a worker thread and reports back through a SynchronizationContext.
 * DetachTeltanex draws the render list into the DialogToken's pixel buffer with a PdfTileRenderer,
 * then always posts lastTimer with the resolver as state, even if rendering threw. FreeProcess
 * sets the volatile messageToken flag, and the completion handler checks that flag to decide
 * whether to keep the pixels.
 */
using System.Collections.Generic;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    internal sealed class ServerResolver
    {
        #region Constructors

        internal ServerResolver(DialogToken tile, double documentScalingFactor, SynchronizationContext synchronizationContext, Dictionary<object, object> formattedPageRangeParts)
        {
            // The incoming factor is divided by 100, so 200 becomes a scale of 2.0.
            this.scalingFactor = documentScalingFactor / 100;
            this.bitmapTile = tile;
            this.synchronizationContext = synchronizationContext;
            this.sharedResources = formattedPageRangeParts;
            this.localResources = new Dictionary<object, object>();
            this.rendererSettings = new PdfRendererSettings();
        }

        #endregion

        #region Properties

        internal DialogToken BuildDirectory
        {
            get { return this.bitmapTile; }
            set { this.bitmapTile = value; }
        }

        internal IGraphicRenderer JoinDatabase
        {
            get { return this.graphicRenderer; }
            set { this.graphicRenderer = value; }
        }

        internal PdfRenderList ListServer
        {
            get { return this.renderList; }
            set { this.renderList = value; }
        }

        internal PdfRendererSettings ExtractAddin
        {
            get { return this.rendererSettings; }
            set { this.rendererSettings = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// If this is called before the worker has created its renderer, only the flag is set: the
        /// render runs to the end and its result is discarded on completion.
        /// </summary>
        internal void FreeProcess()
        {
            this.messageToken = true;
            if (this.tileRenderer != null)
            {
                this.tileRenderer.CancelRendering();
            }
        }

        internal void DetachTeltanex(object state)
        {
            PdfRenderList list = (PdfRenderList)state;
            SelectionTable tile = this.bitmapTile.managerAvailable;
            System.DateTime start = System.DateTime.Now;
            this.tileRenderer = new PdfTileRenderer(0, 1);
            this.tileRenderer.GraphicRenderer = this.graphicRenderer;

            try
            {
                // The arguments are the tile key, the pixel buffer, the page's pixel box from
                // parentCancel, the page rectangle, activeFont, the tile's page-space rectangle,
                // the buffer origin and size taken from the bounds, the scale, the render list,
                // per-job resources and the settings.
                this.tileRenderer.RenderTile(this.bitmapTile.managerAvailable.DetachProcess, this.bitmapTile.InsertActivator, new BoundingBox(tile.parentCancel[0], tile.parentCancel[1], tile.parentCancel[0] + tile.parentCancel[2], tile.parentCancel[1] + tile.parentCancel[3]),
                    tile.pathList, tile.activeFont, tile.userDataEnabled, tile.childPropStore, tile.timerHandle, tile.idHeader - tile.childPropStore, tile.filterHeader - tile.timerHandle, this.scalingFactor, list, this.localResources, this.rendererSettings);
            }
            catch
            {

            }

            System.TimeSpan dt = System.DateTime.Now.Subtract(start);

            this.synchronizationContext.Post(this.lastTimer, this);
        }

        /// <summary>
        /// Runs the same job, but renders the ListServer list instead of the state object.
        /// </summary>
        internal void DetachProcess(object state)
        {
            DetachTeltanex(this.renderList);
        }

        #endregion


        private Dictionary<object, object> localResources;
        private Dictionary<object, object> sharedResources;
        private PdfTileRenderer tileRenderer;
        private double scalingFactor;

        internal volatile bool messageToken;
        private SynchronizationContext synchronizationContext;
        private DialogToken bitmapTile;

        internal SendOrPostCallback lastTimer;

        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings rendererSettings;

    }
}
