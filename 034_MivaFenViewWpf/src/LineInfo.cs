/*
 * Runs one background render of a single tile. The constructor captures the tile, the scale and
 * the context to report back to; InsertMethod runs on a worker thread and fills the tile's pixel
 * buffer, while ListDevice may cancel the job from another thread. The worker then posts
 * nextVersion with the job itself to the captured context, where the owner reads addressDisposed
 * to decide whether to keep the tile.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class LineInfo
    {
        private Dictionary<object, object> renderState;
        private Dictionary<object, object> sharedResources;
        private PdfTileRenderer renderer;
        private double scale;
        /// <summary>
        /// Cancellation flag; volatile because it is written by whoever cancels and read when
        /// completion is handled.
        /// </summary>
        internal volatile bool addressDisposed;
        private SynchronizationContext syncContext;
        private FileService tile;
        internal FileService CheckServer { get { return tile; } set { tile = value; } }
        internal SendOrPostCallback nextVersion;
        private IGraphicRenderer graphicRenderer;
        internal IGraphicRenderer ExitStore { get { return graphicRenderer; } set { graphicRenderer = value; } }
        private PdfRenderList renderList;
        internal PdfRenderList FreeProcess { get { return renderList; } set { renderList = value; } }
        private PdfRendererSettings settings;
        internal PdfRendererSettings DisposeActivity { get { return settings; } set { settings = value; } }
        internal LineInfo(FileService tile, double zoom, SynchronizationContext syncContext, Dictionary<object,object> sharedResources)
        {
            // The incoming zoom already includes the DPI factor; dividing by 100 turns a
            // percentage into a scale.
            this.scale = zoom / 100;
            this.tile = tile;
            this.syncContext = syncContext;
            this.sharedResources = sharedResources;
            this.renderState = new System.Collections.Generic.Dictionary<object, object>();
            this.settings = new PdfRendererSettings();
        }

        /// <summary>
        /// Sets the flag first, so a job cancelled before its renderer exists is still discarded
        /// when it completes.
        /// </summary>
        internal void ListDevice()
        {
            addressDisposed = true;
            if (renderer != null)
            {
                renderer.CancelRendering();
            }
        }


        internal void InsertMethod(object state)
        {
            PdfRenderList list = (PdfRenderList)state;
            MemoryToken token = tile.valuesLength;

            this.renderer = new PdfTileRenderer(0, 1);
            this.renderer.GraphicRenderer = graphicRenderer;
            try
            {
                // The bounding box is built from nodeInstance read as x, y, width and height,
                // converted to corner coordinates.
                this.renderer.RenderTile(
                tile.valuesLength.SelectDeployment,
                tile.ExtractControl,
                    new BoundingBox(token.nodeInstance[0], token.nodeInstance[1], token.nodeInstance[0] + token.nodeInstance[2], token.nodeInstance[1] + token.nodeInstance[3]),
                    token.currentUserData,
                    token.dataEnabled,
                    token.nextSyncObject,
                    token.outputHeader,
                    token.namesInstance,
                    (token.firstVariable - token.outputHeader),
                    (token.currentLock - token.namesInstance),
                    scale, list, this.renderState, settings);
            }
            catch { }
            // Any render exception is swallowed above, so this post is reached on every run and
            // the owner always gets its callback.
            syncContext.Post(nextVersion, this);
        }
        /// <summary>
        /// Ignores its argument and renders the list stored in FreeProcess.
        /// </summary>
        internal void SelectDeployment(object state)
        {
            InsertMethod(renderList);
        }
    }
}
