/*
 * Renders one tile's pixels from a page render list on a worker thread and posts completion back.
 * The job is built around a ProcessTable whose pixel buffer receives the output, plus a resolution
 * that becomes a scale factor. GenerateOptions runs on the thread pool, draws the tile region with
 * a new PdfTileRenderer and posts childColor with this job as state. ProcessClient marks the job
 * cancelled and cancels the active tile renderer, and the completion handler reads
 * queryInitialized to tell a cancelled job from a finished one.
 */
namespace MivaFen.View.Xamarin.Android
{
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class ConnectionCollection
    {
        private Dictionary<object, object> localResources;
        private Dictionary<object, object> sharedResources;
        private PdfTileRenderer tileRenderer;
        /// <summary>
        /// Resolution divided by 100, used for both axes; for example, resolution 150 gives scale
        /// 1.5.
        /// </summary>
        private double scale;

        /// <summary>
        /// Cancel flag, volatile because ProcessClient sets it from another thread while the worker
        /// runs.
        /// </summary>
        internal volatile bool queryInitialized;

        private SynchronizationContext syncContext;
        private ProcessTable tile;

        /// <summary>
        /// Completion callback, posted once per GenerateOptions run with this job as its state.
        /// </summary>
        internal SendOrPostCallback childColor;

        private IGraphicRenderer graphicRenderer;

        private PdfRenderList renderList;

        private PdfRendererSettings settings;

        internal ConnectionCollection(ProcessTable tile, double resolution, SynchronizationContext syncContext, Dictionary<object, object> sharedResources)
        {
            this.scale = resolution / 100d;
            this.tile = tile;
            this.syncContext = syncContext;
            this.sharedResources = sharedResources;
            this.localResources = new Dictionary<object, object>();
            this.settings = new PdfRendererSettings();
        }

        internal ProcessTable PrintFile
        {
            get
            {
                return this.tile;
            }

            set
            {
                this.tile = value;
            }
        }

        internal IGraphicRenderer InsertDatabase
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

        internal PdfRenderList EnablePackage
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

        internal PdfRendererSettings CloneClient
        {
            get
            {
                return this.settings;
            }

            set
            {
                this.settings = value;
            }
        }

        /// <summary>
        /// The flag is set first, so even when GenerateOptions has not yet created the tile
        /// renderer, the completion handler still sees the job as cancelled.
        /// </summary>
        internal void ProcessClient()
        {
            this.queryInitialized = true;
            if (this.tileRenderer != null)
            {
                this.tileRenderer.CancelRendering();
            }
        }

        /// <summary>
        /// State must be a PdfRenderList. activeAddress is read as x, y, width, height and turned
        /// into corners, so {0, 512, 1024, 2048} gives (0, 512)-(1024, 2560). The output size is
        /// previousUrl - nameEnabled by containerAvailable - managerHeader, which matches the pixel
        /// buffer length the caller allocated. Exceptions are swallowed and the callback is still
        /// posted.
        /// </summary>
        internal void GenerateOptions(object state)
        {
            PdfRenderList list = (PdfRenderList)state;
            TreeNodeService info = this.tile.valuesMap;

            this.tileRenderer = new PdfTileRenderer(0, 1);
            this.tileRenderer.GraphicRenderer = this.graphicRenderer;
            try
            {
                this.settings.BackgroundColor = -1;
                this.tileRenderer.RenderTile(this.tile.valuesMap.ResolveDirectory, this.tile.OpenTextFile, new BoundingBox(info.activeAddress[0], info.activeAddress[1], info.activeAddress[0] + info.activeAddress[2], info.activeAddress[1] + info.activeAddress[3]), info.colorSet, info.uriDisposed, info.nameEnabled, info.managerHeader, info.previousUrl - info.nameEnabled, info.containerAvailable - info.managerHeader, this.scale, this.scale, list, this.settings);
            }
            catch
            {
            }

            this.syncContext.Post(this.childColor, this);
        }

        /// <summary>
        /// Runs GenerateOptions on the render list stored in EnablePackage and ignores its own
        /// state argument.
        /// </summary>
        internal void ResolveDirectory(object state)
        {
            this.GenerateOptions(this.renderList);
        }
    }
}
