/*
 * Drives tile rendering for a PdfCoreView. GetTile looks in the TileBufferCache and, when a tile
 * is missing or at another zoom, fetches the page render list and calls RenderTile. RenderTile
 * starts at most one TileRenderTask per tile key on the thread pool. A task started at a different
 * zoom is cancelled and replaced. Each task posts completion through the owner's PdfFileDevice
 * context to RenderTaskFinished. That method caches an uncancelled result and notifies the owner.
 * When no tasks remain, it signals that all tiles are rendered and prunes cached tiles at other
 * zooms.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    internal class TileRenderManager
    {
        #region Private Fields

        private PdfCoreView m_owner;

        private TileBufferCache m_buffer;

        /// <summary>
        /// One pending task per tile key. Cancel only flags a task; entries leave the map in
        /// RenderTaskFinished.
        /// </summary>
        private Dictionary<int, TileRenderTask> m_renderTasks;

        private IGraphicRendererFactory m_renderFactory;

        #endregion Private Fields

        #region Internal Constructors

        internal TileRenderManager(PdfCoreView owner)
        {
            m_owner = owner;
            m_buffer = new TileBufferCache();
            m_renderTasks = new Dictionary<int, TileRenderTask>();
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal TileBufferCache Buffer
        {
            get { return m_buffer; }
        }

        internal IGraphicRendererFactory RenderFactory
        {
            get { return m_renderFactory; }
            set { m_renderFactory = value; }
        }

        #endregion Internal Properties

        #region Internal Methods

        /// <summary>
        /// Flags every pending task whose key is not in tilesInfo; the map is only enumerated, not
        /// changed, here.
        /// </summary>
        internal void CancelHiddenTiles(Dictionary<int, TileInfo> tilesInfo)
        {
            foreach (KeyValuePair<int, TileRenderTask> kv in m_renderTasks)
            {
                if (!tilesInfo.ContainsKey(kv.Key))
                {
                    kv.Value.Cancel();
                }
            }
        }

        internal TileBuffer GetTile(TileInfo tileInfo, double zoom)
        {
            return this.GetTile(tileInfo, zoom, true, true);
        }

        /// <summary>
        /// addRender becomes the cache's forceLoad flag. When it is true, a tile at an older zoom
        /// is returned while a fresh render is queued, so the view can still show it. When it is
        /// false, such a tile is discarded and null comes back. With viaCache false, nothing is
        /// queued. A null render list also means nothing is queued.
        /// </summary>
        internal TileBuffer GetTile(TileInfo tileInfo, double zoom, bool viaCache, bool addRender)
        {
            TileBuffer tile = m_buffer.Get(tileInfo.Key, zoom, addRender);

            if (viaCache && ((tile == null) || (tile.zoom != m_owner.mCurrentZoom)))
            {
                PdfRenderList prenderList = m_owner.Document.GetRenderList(m_owner, tileInfo.RenderContext.visualPage.Page);
                if (prenderList != null)
                {
                    RenderTile(tileInfo, prenderList);
                }
            }

            return tile;
        }

        internal void RenderTile(TileInfo tileInfo, PdfRenderList prenderList)
        {
            double zoom = m_owner.mCurrentZoom;
            // forceLoad true keeps a wrong-zoom tile in the cache instead of discarding it here.
            TileBuffer tile = m_buffer.Get(tileInfo.Key, zoom, true);

            if ((tile == null) || (tile.zoom != zoom))
            {
                if (m_renderTasks.ContainsKey(tileInfo.Key))
                {
                    TileRenderTask renderTask = m_renderTasks[tileInfo.Key];
                    // A pending task at the current zoom is left running, so repeated requests
                    // don't start duplicates.
                    if (renderTask.RenderPane.zoom != zoom)
                    {
                        renderTask.Cancel();
                        m_renderTasks.Remove(tileInfo.Key);
                    }
                }

                if (m_renderTasks.ContainsKey(tileInfo.Key) == false)
                {
                    object[] renderers = new object[] { m_renderFactory };

                    int tilePixelCount = 0;

                    tile = new TileBuffer(tileInfo);
                    tile.zoom = zoom;
                    // Same row stride and row count that TileBuffer.Image and TileRenderTask use,
                    // so the buffer size matches the render area.
                    tilePixelCount = (tileInfo.store_x - tileInfo.offsetX) * (tileInfo.store_y - tileInfo.offsetY);

                    tile.Data = new int[tilePixelCount];

                    tile.SetRenderers(renderers);

                    // Zoom is scaled by Dpi/72, and the task divides by 100; e.g. zoom 100 at 144
                    // dpi gives a scale of 2.0. Each task gets its own renderer from the factory.
                    TileRenderTask renderTask = new TileRenderTask(tile, zoom * this.m_owner.Dpi / 72, m_owner.PdfFileDevice, m_owner.RenderQueue); if (m_renderFactory != null)
                        renderTask.RenderFactory = m_renderFactory.CreateRenderer();

                    m_renderTasks[tileInfo.Key] = renderTask;

                    // Subscribed before queuing so a quick completion can't be missed.
                    renderTask.RenderBufferWorkComplete += RenderTaskFinished;

                    System.Threading.ThreadPool.QueueUserWorkItem(renderTask.RenderBufferWork, prenderList);

                }
            }
        }

        /// <summary>
        /// Runs on the synchronization context the task posted to.
        /// </summary>
        private void RenderTaskFinished(object parameter)
        {
            TileRenderTask renderTask = (TileRenderTask)parameter;
            renderTask.RenderBufferWorkComplete -= RenderTaskFinished;

            TileRenderTask registeredTask;
            // Removes the entry only if it still maps to this task; a cancelled, replaced task
            // finishing late must not remove its successor.
            if (m_renderTasks.TryGetValue(renderTask.RenderPane.tileInfo.Key, out registeredTask) && registeredTask == renderTask)
                m_renderTasks.Remove(renderTask.RenderPane.tileInfo.Key);

            if (renderTask.IsCancel == false)
            {
                m_buffer.Put(renderTask.RenderPane);

                m_owner.OnTileRendered(renderTask.RenderPane);
            }
            else
            {
                // Cancelled output is released and never cached.
                renderTask.RenderPane.Cleanup();
            }

            renderTask.RenderPane = null;

            if (m_renderTasks.Count == 0)
            {
                m_owner.OnAllTilesRendered();
                // Once nothing is pending, tiles at any other zoom are dropped from the cache and
                // cleaned up.
                m_buffer.RemoveOtherZooms(m_owner.mCurrentZoom);
            }
        }

        internal void CancelPage(int pageNo)
        {
            foreach (KeyValuePair<int, TileRenderTask> kv in m_renderTasks)
            {
                if (kv.Value.RenderPane.tileInfo.PageNo == pageNo)
                {
                    kv.Value.Cancel();
                }
            }
        }

        internal void CancelAll()
        {
            foreach (KeyValuePair<int, TileRenderTask> kv in m_renderTasks)
            {
                kv.Value.Cancel();
            }
        }

        internal void RemoveTile(TileInfo tileInfo)
        {
            m_buffer.Remove(tileInfo);
        }

        internal void ClearBuffer()
        {
            m_buffer.Clear();
        }
        #endregion Internal Methods
    }
}
