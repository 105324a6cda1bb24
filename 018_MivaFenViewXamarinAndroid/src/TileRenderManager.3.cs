/*
 * Schedules tile rendering on the thread pool, one job per tile key, and feeds finished tiles into
 * a TileCache. A tile that is missing from the cache, or cached at a scale other than the view's
 * AddDialog value, gets a new job, which replaces any job for that key at a different scale.
 * Completion comes back through the view's IncreaseProcess synchronization context. There the job
 * is retired and the tile is cached and handed to the view; once no jobs remain, tiles at other
 * scales are purged.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.View.Xamarin.Android;

namespace MivaFen.View.Xamarin.Android {
    internal class TileRenderManager {

        private PdfCoreView view;
        private TileCache tileCache;
        private Dictionary<int, TileRenderJob> activeJobs;
        private MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory;

        internal TileRenderManager(PdfCoreView view) {
            this.view = view;
            tileCache = new TileCache();
            activeJobs = new Dictionary<int, TileRenderJob>();
        }

        internal TileCache Cache {
            get {
                return tileCache;
            }
        }

        internal MivaFen.Rendering.Core.IGraphicRendererFactory GraphicRendererFactory {
            get { return rendererFactory; }
            set {
                rendererFactory = value;
            }
        }

        internal void CancelHiddenTiles(Dictionary<int, PageTile> visibleTiles) {
            // Cancel only flags a job, and the job stays in activeJobs until its completion is
            // posted, so this enumeration is not disturbed.
            foreach (KeyValuePair<int, TileRenderJob> kvp in activeJobs) {
                if (!visibleTiles.ContainsKey(kvp.Key)) {
                    kvp.Value.Cancel();
                }
            }
        }

        internal RenderedTile GetTile(PageTile pageTile, double scale) {
            // Starts rendering if needed and accepts a cached tile at any scale in the meantime.
            return GetTile(pageTile, scale, true, true);
        }

        internal RenderedTile GetTile(PageTile pageTile, double scale, bool startRendering, bool anyScale) {
            RenderedTile set = tileCache.Get(pageTile.Key, scale, anyScale);
            if (startRendering) {
                // The cached tile is still returned even at an older scale, so the caller can draw
                // it while the new render runs.
                if (set == null || set.scale != view.AddDialog) {
                    PdfRenderList renderList = view.Document.FormatFile(view, pageTile.Page.visualPage.Page);
                    if (renderList != null) {
                        RenderTile(pageTile, renderList);
                    }
                }
            }
            return set;
        }

        internal void RenderTile(PageTile pageTile, PdfRenderList renderList) {
            double scale = view.AddDialog;
            RenderedTile set = tileCache.Get(pageTile.Key, scale, true);
            if (set == null || set.scale != scale) {
                if (activeJobs.ContainsKey(pageTile.Key)) {
                    TileRenderJob job = activeJobs[pageTile.Key];
                    if (job.Tile.scale != scale) {
                        job.Cancel();
                        bool result = activeJobs.Remove(pageTile.Key);
                    }
                }
                if (!activeJobs.ContainsKey(pageTile.Key)) {
                    object[] props = new object[] { rendererFactory };
                    set = new RenderedTile(pageTile);
                    // Each job gets a fresh pixel buffer of the tile's width times height, and the
                    // RenderedTile later builds its bitmap from it.
                    set.Pixels = new int[(pageTile.right - pageTile.left) * (pageTile.bottom - pageTile.top)];
                    set.scale = scale;
                    // Passing the factory as the first property makes the tile swap red and blue
                    // whenever a renderer factory is set.
                    set.Initialize(props);
                    // Converts the view scale to pixels as AddDialog * Dpi / 72.
                    TileRenderJob pds = new TileRenderJob(set, scale * view.Dpi / 72.0, view.IncreaseProcess, view.CleanSolution);
                    if (rendererFactory != null) {
                        pds.GraphicRenderer = rendererFactory.CreateRenderer();
                    }
                    activeJobs[pageTile.Key] = pds;
                    pds.Completed += OnTileRendered;
                    // Completed is wired before queuing, so a fast job cannot post before the
                    // handler is attached.
                    bool result = ThreadPool.QueueUserWorkItem(pds.Render, renderList);
                }
            }
        }

        private void OnTileRendered(object state) {
            TileRenderJob job = (TileRenderJob)state;
            job.Completed -= OnTileRendered;
            TileRenderJob current;
            // A cancelled job that a newer job has replaced for the same key must not remove its
            // successor, so removal requires the stored job to be this same instance.
            if (activeJobs.TryGetValue(job.Tile.pageTile.Key, out current) && current == job) {
                activeJobs.Remove(job.Tile.pageTile.Key);
            }
            if (!job.cancelled) {
                tileCache.Add(job.Tile);
                view.ClearDevice(job.Tile);
            } else {
                // Output from a cancelled job is discarded, and its bitmap is released if one was
                // ever built.
                job.Tile.ReleaseBitmap();
            }
            job.Tile = null;
            // Only when the last job finishes does the view get HideRegistry and the cache drop
            // tiles that are not at the current AddDialog scale.
            if (activeJobs.Count == 0) {
                view.HideRegistry();
                tileCache.RemoveOtherScales(view.AddDialog);
            }
        }

        internal void CancelPage(int pageIndex) {
            foreach (KeyValuePair<int, TileRenderJob> kvp in activeJobs) {
                if (kvp.Value.Tile.pageTile.PageIndex == pageIndex) {
                    kvp.Value.Cancel();
                }
            }
        }

        internal void CancelAll() {
            foreach (var i in activeJobs) {
                i.Value.Cancel();
            }
        }

        internal void RemoveTile(PageTile pageTile) {
            tileCache.Remove(pageTile);
        }

        internal void ClearCache() {
            tileCache.Clear();
        }
    }
}
