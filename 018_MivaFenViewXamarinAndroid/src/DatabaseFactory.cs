/*
 * Coordinates tile rendering for a view. It looks tiles up in a MenuItemQueue keyed by
 * ImageInternalID and starts a PaneEditor on the thread pool for each tile that is missing or
 * rendered at another zoom level. At most one renderer per key is tracked in renderers. Each
 * renderer posts back through the view's SynchronizationContext to OnTileRendered. That method
 * caches and shows the tile, or disposes it if cancelled. Once no renderers remain, it commits the
 * view and drops cached tiles at other levels. The cancel methods only flag renderers; entries
 * leave the map only in the two Update paths and OnTileRendered.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
    class DatabaseFactory
    {
        PdfCoreView view;
        MenuItemQueue bitmapCache;
        Dictionary<int, PaneEditor> renderers;
        IGraphicRendererFactory graphicRendererFactory;
        internal DatabaseFactory(PdfCoreView view)
        {
            this.view = view;
            this.bitmapCache = new MenuItemQueue();
            this.renderers = new Dictionary<int, PaneEditor>();
        }

        internal MenuItemQueue BitmapCache
        {
            get { return this.bitmapCache; }
        }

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

        internal void Update(Dictionary<int, ActivatorManager> tiles)
        {
            // Cancels renderers whose key is missing from the given tile set. The entries stay
            // until their callback runs, so the dictionary is not changed while it is enumerated.
            foreach (KeyValuePair<int, PaneEditor> pair in this.renderers)
            {
                if (!tiles.ContainsKey(pair.Key))
                {
                    pair.Value.Cancel();
                }
            }
        }

        /// <summary>
        /// Checks the level but accepts a cached bitmap at any level. This lets a stale tile be
        /// shown while a fresh one renders.
        /// </summary>
        internal ComponentEditor Close(ActivatorManager tile, double level)
        {
            return this.Close(tile, level, true, true);
        }

        /// <summary>
        /// Returns whatever the cache holds, which may be null or at another level. With
        /// verifyLevel set, a missing or stale tile also fetches the page's render list from the
        /// document and starts a render.
        /// </summary>
        internal ComponentEditor Close(ActivatorManager tile, double level, bool verifyLevel, bool ignoreLevel)
        {
        	ComponentEditor container = this.bitmapCache.Close(tile.ImageInternalID, level, ignoreLevel);

            if (verifyLevel)
            {
                if (container == null || container.level != this.view.level)
                {
                    PdfRenderList renderList = this.view.Document.Close(this.view, tile.ImageInvoker.page.Page);
                    if (renderList is object)
                    {
                        Update(tile, renderList);
                    }
                }
            }

            return container;
        }

        internal void Update(ActivatorManager tile, PdfRenderList renderList)
        {
            double level = this.view.level;
            // Looks up with ignoreLevel so a stale entry is not evicted here. It stays cached
            // until the new render replaces it.
            ComponentEditor container = this.bitmapCache.Close(tile.ImageInternalID, level, true);

            if (container == null || container.level != level)
            {
                // A renderer already running for this key at the same level is left alone, so
                // repeated requests start no duplicate work. One at another level is cancelled and
                // forgotten.
                if (renderers.ContainsKey(tile.ImageInternalID))
                {
                    PaneEditor existingRenderer = renderers[tile.ImageInternalID];
                    if (existingRenderer.ItemRenderer.level != level)
                    {
                        existingRenderer.Cancel();
                        renderers.Remove(tile.ImageInternalID);
                    }
                }

                if (!renderers.ContainsKey(tile.ImageInternalID))
                {
                    object[] javaItems = { graphicRendererFactory };
                    container = new ComponentEditor(tile);
                    // Pixel buffer sized to the tile's pixel extent, the same dimensions
                    // ComponentEditor.Image later uses for the bitmap.
                    container.Pixels = new int[(tile.width - tile.dx) * (tile.height - tile.dy)];
                    container.level = level;
                    container.Initialize(javaItems);
                    // Scales the zoom level by Dpi / 72, and PaneEditor later divides by 100. So
                    // level 100 at 144 dpi gives a ratio of 2.
                    PaneEditor renderer = new PaneEditor(container, level * this.view.Dpi / 72, this.view.Context, this.view.temporaryVariables);
                    if (graphicRendererFactory != null)
                    {
                        renderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
                    }

                    renderers[tile.ImageInternalID] = renderer;
                    // The handler is attached before the work is queued, so the completion post
                    // always finds it.
                    renderer.timeOutImageHandler += new System.Threading.SendOrPostCallback(OnTileRendered);
                    ThreadPool.QueueUserWorkItem(new WaitCallback(renderer.StartRendering), renderList);
                }
            }
        }

        void OnTileRendered(object state)
        {
            PaneEditor renderer = (PaneEditor)state;
            renderer.timeOutImageHandler -= new System.Threading.SendOrPostCallback(OnTileRendered);
            int tileId = renderer.ItemRenderer.tile.ImageInternalID;
            PaneEditor current;
            // Removes the entry only if it still points at this renderer. A replacement started
            // for the same key after a cancel stays tracked.
            if (renderers.TryGetValue(tileId, out current) && ReferenceEquals(current, renderer))
            {
                renderers.Remove(tileId);
            }
            if (!renderer.cancelled)
            {
                this.bitmapCache.Update(renderer.ItemRenderer);
                this.view.UpdateTile(renderer.ItemRenderer);
            }
            else
            {
                renderer.ItemRenderer.Dispose();
            }

            // Detaches the editor; it is now either owned by the cache or disposed.
            renderer.ItemRenderer = null;

            // When the last renderer finishes, the view commits and cached tiles rendered at other
            // levels are disposed.
            if (renderers.Count == 0)
            {
                this.view.Commit();
                this.bitmapCache.Close(this.view.level);
            }
        }

        /// <summary>
        /// Cancels running renders whose tile's version ID equals the given value.
        /// </summary>
        internal void Close(int page)
        {
            foreach (KeyValuePair<int, PaneEditor> pair in this.renderers)
            {
                if (pair.Value.ItemRenderer.tile.ImageVersionID == page)
                {
                    pair.Value.Cancel();
                }
            }
        }

        internal void Cancel()
        {
            foreach (KeyValuePair<int, PaneEditor> pair in this.renderers)
            {
                pair.Value.Cancel();
            }
        }

        internal void Remove(ActivatorManager tile)
        {
            this.bitmapCache.Remove(tile);
        }

        internal void Clear()
        {
            this.bitmapCache.Clear();
        }
    }
}
