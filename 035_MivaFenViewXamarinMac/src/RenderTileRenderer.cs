using System.Collections.Generic;
using MivaFen.Rendering.Core;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Represents the page render tiles renderer. 
    /// </summary>
    internal class RenderTileRenderer
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of <see cref="RenderTileRenderer"/> class.
        /// </summary>
        /// <param name="view">View that displays the render tiles.</param>
        internal RenderTileRenderer(PdfCoreView view)
        {
            this.view = view;

            cache = new RenderTileCache();

            providers = new Dictionary<int, RenderTileProvider>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Stops all process if page not required.
        /// </summary>
        /// <param name="requiredTiles">Required render tiles.</param>
        internal void StopUnused(Dictionary<int, RenderTileIndex> requiredTiles)
        {
            // Unneeded providers are only stopped here. Each one leaves the dictionary in its
            // completion callback, which keeps this loop from changing the collection it
            // enumerates.
            foreach (KeyValuePair<int, RenderTileProvider> entry in providers)
            {
                if (!requiredTiles.ContainsKey(entry.Key))
                {
                    entry.Value.Stop();
                }
            }
        }

        /// <summary>
        /// Gets a render tile and invokes rendering of it if needed.
        /// </summary>
        /// <param name="tileIndex">Render tile to get.</param>
        /// <param name="zoom">Scale factor.</param>
        /// <returns>Render tile.</returns>
        internal RenderTile GetTile(RenderTileIndex tileIndex, double zoom)
        {
            return GetTile(tileIndex, zoom, true, true);
        }

        /// <summary>
        /// Gets a render tile and invokes rendering of it if needed.
        /// </summary>
        /// <param name="tileIndex">Render tile to get.</param>
        /// <param name="zoom">Scale factor.</param>
        /// <param name="render">Indicates if rendering should be started when the render tile is missing or outdated.</param>
        /// <param name="anyZoom">Indicates if a cached render tile is returned whatever its scale factor.</param>
        /// <returns>Render tile.</returns>
        internal RenderTile GetTile(RenderTileIndex tileIndex, double zoom, bool render, bool anyZoom)
        {
            RenderTile tile = this.cache.Get(tileIndex.Key, zoom, anyZoom);

            if (render)
            {
                // A cached tile at another zoom is still returned for display while a render at
                // the current zoom is started.
                if (tile == null || tile.zoom != this.view.RebuildForm)
                {
                    // No render starts when the document has no render list for the page yet.
                    PdfRenderList renderList = this.view.Document.SelectProcess(this.view, tileIndex.Request.visualPage.Page);

                    if (renderList != null)
                    {
                        Render(tileIndex, renderList);
                    }
                }
            }

            return tile;
        }

        /// <summary>
        /// Renders page region for render tile.
        /// </summary>
        /// <param name="tileIndex">Render tile to get.</param>
        /// <param name="renderList">Page render list.</param>
        internal void Render(RenderTileIndex tileIndex, PdfRenderList renderList)
        {
            double zoom = this.view.RebuildForm;

            RenderTile tile = this.cache.Get(tileIndex.Key, zoom, true);

            // Nothing is started when a tile at the current zoom is already cached.
            if (tile == null || tile.zoom != zoom)
            {
                if (this.providers.ContainsKey(tileIndex.Key))
                {
                    RenderTileProvider runningProvider = this.providers[tileIndex.Key];

                    // A provider already running for another zoom is stopped and replaced; one
                    // running at the current zoom is left alone.
                    if (runningProvider.Tile.zoom != zoom)
                    {
                        runningProvider.Stop();

                        this.providers.Remove(tileIndex.Key);
                    }
                }

                // At most one provider runs per tile key.
                if (!this.providers.ContainsKey(tileIndex.Key))
                {
                    object[] parameters = new object[] { graphicRendererFactory };

                    tile = new RenderTile(tileIndex);

                    // The buffer covers the full tile rectangle, including any border.
                    tile.Pixels = new int[(tileIndex.right - tileIndex.left) * (tileIndex.bottom - tileIndex.top)];

                    tile.zoom = zoom;

                    tile.Initialize(parameters);

                    // Resolution is zoom times the view DPI over 72. Example: zoom 1.5 at 144 DPI
                    // gives 3.0.
                    RenderTileProvider provider = new RenderTileProvider(tile, zoom * this.view.Dpi / 72d, this.view.SortToolbar,
                                                                         this.view.IncreaseProcess);

                    if (graphicRendererFactory != null)
                    {
                        provider.GraphicRenderer = this.graphicRendererFactory.CreateRenderer();
                    }

                    this.providers[tileIndex.Key] = provider;

                    // The handler is attached before the work is queued, so the completion post
                    // cannot be missed.
                    provider.Completed += PostCompleted;

                    ThreadPool.QueueUserWorkItem(provider.Render, renderList);
                }
            }
        }

        /// <summary>
        /// Callback for rendering complete.
        /// </summary>
        /// <param name="state">Render tile provider.</param>
        private void PostCompleted(object state)
        {
            RenderTileProvider provider = (RenderTileProvider)state;

            // This runs on the view's context, because the provider posts completion through it.
            provider.Completed -= PostCompleted;

            RenderTileProvider current;

            if (this.providers.TryGetValue(provider.Tile.tileIndex.Key, out current) && current == provider)
            {
                this.providers.Remove(provider.Tile.tileIndex.Key);
            }

            // Tiles from stopped providers are disposed instead of cached.
            if (!provider.stopped)
            {
                cache.Add(provider.Tile);

                this.view.ToggleBookmark(provider.Tile);
            }
            else
            {
                provider.Tile.Dispose();
            }

            provider.Tile = null;

            // Once the last provider finishes, the view is notified and tiles at other zooms are
            // dropped.
            if (this.providers.Count == 0)
            {
                this.view.PublishConfig();

                cache.RemoveOtherZooms(this.view.RebuildForm);
            }
        }

        /// <summary>
        /// Cancels all page render process that falls to specified page.
        /// </summary>
        /// <param name="pageKey">Page tile of which in render process.</param>
        internal void StopPage(int pageKey)
        {
            foreach (KeyValuePair<int, RenderTileProvider> entry in this.providers)
            {
                if (entry.Value.Tile.tileIndex.PageKey == pageKey)
                {
                    entry.Value.Stop();
                }
            }
        }

        /// <summary>
        /// Stops all page render process.
        /// </summary>
        internal void StopAll()
        {
            foreach (KeyValuePair<int, RenderTileProvider> entry in this.providers)
            {
                entry.Value.Stop();
            }
        }

        /// <summary>
        /// Removes the specified render tile from the cache.
        /// </summary>
        /// <param name="tileIndex">Render tile to remove.</param>
        internal void RemoveFromCache(RenderTileIndex tileIndex)
        {
            cache.Remove(tileIndex);
        }

        /// <summary>
        /// Clears the render tile cache.
        /// </summary>
        internal void ClearCache()
        {
            cache.Clear();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets graphic renderer to use for render tiles rendering.
        /// </summary>
        internal IGraphicRendererFactory GraphicRendererFactory
        {
            get
            {
                return graphicRendererFactory;
            }
            set
            {
                graphicRendererFactory = value;
            }
        }

        /// <summary>
        /// Gets the render tile cache.
        /// </summary>
        internal RenderTileCache Cache
        {
			get
			{
				return cache;
			}
		}


		#endregion


        #region Privates

		private PdfCoreView view;
		private RenderTileCache cache;
        private Dictionary<int, RenderTileProvider> providers;
		private IGraphicRendererFactory graphicRendererFactory;

		#endregion
	}
}
