/*
 * Renders one tile into its EmulatorStream's pixel buffer on a worker thread and posts itself back
 * through a synchronization context. LineSite creates it with a dpi value, attaches a graphic
 * renderer, queues RebuildActivator on the thread pool and registers for nextPropStore, which then
 * runs on the context whether the render finished, failed or was cancelled.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class TeltanexService {
        #region private fields
        private System.Collections.Generic.Dictionary<object, object> properties;
        private System.Collections.Generic.Dictionary<object, object> sharedProperties;
        private MivaFen.Rendering.PdfTileRenderer tileRenderer;
        private double scale;
        /// <summary>
        /// Cancel flag that LineSite reads after completion to choose between caching and disposing
        /// the bitmap.
        /// </summary>
        internal volatile bool namesPosition;
        private System.Threading.SynchronizationContext syncContext;
        private EmulatorStream tileBitmap;
        internal System.Threading.SendOrPostCallback nextPropStore;
        private MivaFen.Rendering.Core.IGraphicRenderer graphicRenderer;
        private MivaFen.Rendering.PdfRenderList renderList;
        private MivaFen.Rendering.PdfRendererSettings settings;
        #endregion
        #region internal constructors
        internal TeltanexService(EmulatorStream tileBitmap, double dpi, System.Threading.SynchronizationContext syncContext, System.Collections.Generic.Dictionary<object, object> sharedProperties) {
            // Both axes use the dpi argument divided by 100; a dpi of 2 gives 0.02.
            this.scale = dpi / 100;
            this.tileBitmap = tileBitmap;
            this.syncContext = syncContext;
            this.sharedProperties = sharedProperties;
            this.properties = new System.Collections.Generic.Dictionary<object, object>();
            settings = new MivaFen.Rendering.PdfRendererSettings();
        }
        #endregion

        #region internal properties
        internal EmulatorStream BuildPlugin {
            get {
                return tileBitmap;
            }
            set {
                tileBitmap = value;
            }
        }
        internal MivaFen.Rendering.Core.IGraphicRenderer RemoveCommand {
            get {
                return graphicRenderer;
            }
            set {
                graphicRenderer = value;
            }
        }
        internal MivaFen.Rendering.PdfRenderList ProcessCommand {
            get {
                return renderList;
            }
            set {
                renderList = value;
            }
        }
        internal MivaFen.Rendering.PdfRendererSettings ReplaceTeltanex {
            get {
                return settings;
            }
            set {
                settings = value;
            }
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Before RebuildActivator creates the tile renderer only the flag is set; that render then
        /// runs to its end and LineSite discards the result.
        /// </summary>
        internal void ClearSelection() {
            namesPosition = true;
            if (tileRenderer != null) {
                tileRenderer.CancelRendering();
            }
        }
        internal void RebuildActivator(object state) {
            MivaFen.Rendering.PdfRenderList list = (MivaFen.Rendering.PdfRenderList)state;
            ConfigInvoker tile = tileBitmap.userDataHandle;
            System.DateTime startTime = System.DateTime.Now;
            tileRenderer = new MivaFen.Rendering.PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = graphicRenderer;
            try {
                settings.BackgroundColor = -1;
                // The source box spans x, y to x plus width, y plus height from lineCollection;
                // pixel origin and size come from the tile's edge fields, and output lands in the
                // buffer LineSite allocated.
                tileRenderer.RenderTile(tileBitmap.userDataHandle.EnableBuilder, tileBitmap.RemoveAssistant, new MivaFen.Rendering.Core.BoundingBox(tile.lineCollection[0], tile.lineCollection[1], tile.lineCollection[0] + tile.lineCollection[2], tile.lineCollection[1] + tile.lineCollection[3]), tile.keywordsCollection, tile.versionEnabled, tile.fontSet, tile.variableInitialized, tile.managerID - tile.fontSet, tile.keywordsList - tile.variableInitialized, scale, scale, list, settings);
            } catch {
            }
            System.TimeSpan renderingTime = System.DateTime.Now.Subtract(startTime);
            // Posting follows the catch, so the completion callback fires for failed renders too.
            syncContext.Post(nextPropStore, (object)this);
        }
        /// <summary>
        /// Renders the list stored in ProcessCommand instead of the queued state, so ProcessCommand
        /// must be set before this is queued.
        /// </summary>
        internal void EnableBuilder(object state) {
            RebuildActivator(renderList);
        }
        #endregion
    }
}
