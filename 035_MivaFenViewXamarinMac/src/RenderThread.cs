/*
 * Schedules tile rendering on the thread pool and keeps finished tiles in a TilesCache keyed by
 * ExitToolbox. GetTile serves a cached bitmap. When that bitmap is missing or at another zoom,
 * GetTile fetches the page's render list from the core view and calls RenderTile, which starts at
 * most one TileRenderThread per key. Each worker posts OnTileRendered back through the core's
 * synchronization context, where the tile is either cached or freed. When no workers remain, the
 * view is rebuilt and tiles of other zooms are dropped. The workers themselves never touch
 * m_tileThreads; only the methods here read and change it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CoreGraphics;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    internal class RenderThread
    {
        private PdfCoreView m_core;
        private TilesCache m_tilesCache;
        /// <summary>
        /// Workers in flight, keyed by ExitToolbox. OnTileRendered removes an entry only if it
        /// still holds the same thread, since RenderTile may have replaced it.
        /// </summary>
        private Dictionary<int, TileRenderThread> m_tileThreads;
        private IGraphicRendererFactory m_factory;

        internal RenderThread(PdfCoreView core)
        {
            m_core = core;
            m_tilesCache = new TilesCache();
            m_tileThreads = new Dictionary<int, TileRenderThread>();
        }

        internal TilesCache Cache { get { return m_tilesCache; } }

        internal IGraphicRendererFactory RendererFactory { get { return m_factory; } set { m_factory = value; } }

        /// <summary>
        /// Aborts every worker whose key is absent from newTiles. Aborted workers stay in the map
        /// until their own completion callback removes them.
        /// </summary>
        internal void CancelUnused(Dictionary<int, VectorTree> newTiles)
        {
            foreach (var keyvalue in m_tileThreads)
            {
                if (!newTiles.ContainsKey(keyvalue.Key))
                {
                    keyvalue.Value.Abort();
                }
            }
        }

        internal TileBitmap GetTile(VectorTree tile, double zoom)
        {
            return GetTile(tile, zoom, true, true);
        }

        internal TileBitmap GetTile(VectorTree tile, double zoom, bool tryCreate, bool increaseExpiration)
        {
            // Passing increaseExpiration as skipZoom means that true returns a tile of any zoom
            // instead of evicting it. The zoom check below then decides whether to re-render.
            TileBitmap btile = m_tilesCache.Get(tile.ExitToolbox, zoom, increaseExpiration);
            if (tryCreate)
            {
                // A tile at a stale zoom is still returned to the caller while a fresh one renders
                // in the background.
                if (btile == null || btile.zoom != m_core.CloseOptions)
                {
                    PdfRenderList renderList = m_core.Document.CleanAspect(m_core, tile.ClearMenuItem.previousWindow.Page);
                    if (renderList != null)
                        RenderTile(tile, renderList);
                }
            }
            return btile;
        }

        internal void RenderTile(VectorTree tile, PdfRenderList renderList)
        {
            double dpi = m_core.CloseOptions;
            // Looked up with skipZoom true, so a stale tile stays in the cache for display until
            // its replacement arrives.
            TileBitmap btile = m_tilesCache.Get(tile.ExitToolbox, dpi, true);
            if (btile == null || btile.zoom != dpi)
            {
                if (m_tileThreads.ContainsKey(tile.ExitToolbox))
                {
                    TileRenderThread thread = m_tileThreads[tile.ExitToolbox];
                    // A worker already rendering at the current dpi is left alone, so repeated
                    // requests do not restart it. A worker at another dpi is aborted and replaced.
                    if (thread.Tile.zoom != dpi)
                    {
                        thread.Abort();
                        m_tileThreads.Remove(tile.ExitToolbox);
                    }
                }
                if (!m_tileThreads.ContainsKey(tile.ExitToolbox))
                {
                    object[] retValue = new object[] { m_factory };
                    btile = new TileBitmap(tile);
                    // The buffer size is filterCollection minus previousWindow times parentFont
                    // minus parentId, the same dimensions TileBitmap.Image reads back.
                    btile.Pixels = new int[(tile.filterCollection - tile.previousWindow) * (tile.parentFont - tile.parentId)];
                    btile.zoom = dpi;
                    // Sets the RGBA pixel layout flag exactly when a renderer factory exists.
                    btile.SetFormat(retValue);

                    // The scale passed is dpi times the core's Dpi over 72. For example,
                    // CloseOptions 100 and Dpi 144 give 200, which the worker divides by 100 into
                    // a factor of 2.
                    TileRenderThread thread = new TileRenderThread(btile, dpi * 1 * m_core.Dpi / 72.0, m_core.ClearLine, m_core.OrderReference);
                    if (m_factory != null)
                        thread.GraphicRenderer = m_factory.CreateRenderer();
                    m_tileThreads[tile.ExitToolbox] = thread;

                    // The handler is attached before queuing, so the worker's post has a target.
                    thread.responseCallBack += OnTileRendered;
                    ThreadPool.QueueUserWorkItem(thread.Render, renderList);
                }
            }
        }

        private void OnTileRendered(object state)
        {
            TileRenderThread thread = (TileRenderThread)state;
            // Detaches the handler so that the finished worker no longer refers back to this
            // object.
            thread.responseCallBack -= OnTileRendered;
            TileRenderThread current;
            if (m_tileThreads.TryGetValue(thread.Tile.tileInfo.ExitToolbox, out current) && current == thread)
                m_tileThreads.Remove(thread.Tile.tileInfo.ExitToolbox);
            // Only completed work is cached and passed to HideForm; the bitmap of an aborted tile
            // is freed instead.
            if (!thread.aborted)
            {
                m_tilesCache.Add(thread.Tile);
                m_core.HideForm(thread.Tile);
            }
            else
                thread.Tile.Free();
            // Clears the worker's reference to the bitmap, which now belongs to the cache or has
            // been freed.
            thread.Tile = null;
            // Once the last worker finishes, the view rebuilds and cached tiles at any zoom other
            // than the current CloseOptions are discarded.
            if (m_tileThreads.Count == 0)
            {
                m_core.Rebuild();
                m_tilesCache.RemoveOtherZooms(m_core.CloseOptions);
            }
        }

        /// <summary>
        /// Aborts the workers whose tile has LoadMenu equal to page. As in CancelUnused, they stay
        /// in the map until they report back.
        /// </summary>
        internal void CancelPage(int page)
        {
            foreach (var keyvalue in m_tileThreads)
            {
                if (keyvalue.Value.Tile.tileInfo.LoadMenu == page)
                {
                    keyvalue.Value.Abort();
                }
            }
        }

        internal void CancelAll()
        {
            foreach (var keyvalue in m_tileThreads)
            {
                keyvalue.Value.Abort();
            }
        }

        internal void RemoveTile(VectorTree key)
        {
            // Removes the cache entry only; unlike ClearCache, this does not call Free on the
            // bitmap.
            m_tilesCache.Remove(key);
        }

        internal void ClearCache()
        {
            m_tilesCache.Clear();
        }
    }

    /// <summary>
    /// Renders one TileBitmap from a PdfRenderList on a pool thread, then posts itself to
    /// responseCallBack through the given context. It posts whether the render finished, failed or
    /// was aborted.
    /// </summary>
    internal class TileRenderThread
    {
        private Dictionary<object, object> m_tileRequestState;
        private Dictionary<object, object> m_state;
        private PdfTileRenderer m_renderer;
        private double m_offset;
        /// <summary>
        /// Set by Abort and read in OnTileRendered; volatile so the value is visible across
        /// threads.
        /// </summary>
        internal volatile bool aborted;
        private SynchronizationContext m_syncContext;
        private TileBitmap m_tile;
        internal SendOrPostCallback responseCallBack;
        private IGraphicRenderer m_graphicRenderer;
        private PdfRenderList m_renderList;
        private PdfRendererSettings m_settings;
        

        internal TileRenderThread(TileBitmap tile, double zoom, SynchronizationContext ctx, Dictionary<object, object> state)
        {
            // The zoom is divided by 100 to give the scale passed to RenderTile as both the x and
            // the y factor.
            m_offset = zoom / 100.0;
            m_tile = tile;
            m_syncContext = ctx;
            m_state = state;
            m_tileRequestState = new Dictionary<object, object>();
            m_settings = new PdfRendererSettings();
        }

        internal TileBitmap Tile { get { return m_tile; } set { m_tile = value; } }
        internal IGraphicRenderer GraphicRenderer { get { return m_graphicRenderer; } set { m_graphicRenderer = value; } }
        internal PdfRenderList RenderList { get { return m_renderList; } set { m_renderList = value; } }
        internal PdfRendererSettings Settings { get { return m_settings; } set { m_settings = value; } }


        internal void Abort()
        {
            aborted = true;

            // The renderer exists only once Render has started. Aborting before that just sets the
            // flag; Render still runs and posts back, and OnTileRendered then sees the flag.
            if (m_renderer != null)
            {
                m_renderer.CancelRendering();
            }
        }

        internal void Render(object state)
        {
            PdfRenderList renderList = (PdfRenderList)state;
            VectorTree tile = m_tile.tileInfo;
            DateTime start = DateTime.Now;
            // A new PdfTileRenderer is created for each call, so Abort cancels only the most
            // recent run.
            m_renderer = new PdfTileRenderer(0, 1);
            m_renderer.GraphicRenderer = m_graphicRenderer;
            try
            {
                m_settings.BackgroundColor = -1;
                // The bounding box is built from timerCount read as x, y, width and height. The
                // pixel area starts at previousWindow, parentId and matches the size of the buffer
                // allocated in RenderTile.
                m_renderer.RenderTile(m_tile.tileInfo.ExitToolbox, m_tile.Pixels, new BoundingBox(tile.timerCount[0], tile.timerCount[1], tile.timerCount[0] + tile.timerCount[2], tile.timerCount[1] + tile.timerCount[3]), tile.fontHeader, tile.messageEnabled, tile.previousWindow, tile.parentId, tile.filterCollection - tile.previousWindow, tile.parentFont - tile.parentId, m_offset, m_offset, renderList, m_settings);
            }
            catch
            {
            }
            TimeSpan time = DateTime.Now.Subtract(start);
            // Exceptions are swallowed above, so the callback is always posted and the owner can
            // clear its bookkeeping.
            m_syncContext.Post(responseCallBack, this);
        }

        /// <summary>
        /// Thread-pool entry point that renders the list stored in RenderList instead of one passed
        /// as state.
        /// </summary>
        internal void RenderStoredList(object state)
        {
            Render(m_renderList);
        }
    }
}
