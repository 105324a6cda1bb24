/*
 * Supplies tiles to the view: it returns whatever the tile cache holds and, when that tile is
 * missing or at another resolution, starts a render on the thread pool. Running renderers are kept
 * in a dictionary keyed by tile key, so each tile has at most one render in flight. When a render
 * finishes, ExitIcon either stores the tile in the cache and tells the view, or disposes it. Once
 * no renders remain, ExitIcon notifies the view and drops cached tiles of other resolutions.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
    class OutlineQueue
    {
        PdfCoreView view;

        ProjectInfo tileCache;
        Dictionary<int , EditorSerializer > renderers;
        /// <summary>
        /// When set, each new renderer gets its own graphic renderer from it, and new tiles get red
        /// and blue swapped.
        /// </summary>
        IGraphicRendererFactory rendererFactory;

        internal OutlineQueue(PdfCoreView view)
        {
            this.view = view;

            tileCache = new ProjectInfo ();
            renderers = new Dictionary<int , EditorSerializer >();
        }

        internal ProjectInfo DisableFunction
        {
            get
            {
                return tileCache;
            }
        }

        internal IGraphicRendererFactory HideConnection
        {
            get
            {
                return rendererFactory;
            }

            set
            {
                rendererFactory = value;
            }
        }

        /// <summary>
        /// Calls ReplaceStub on each running renderer whose tile key is not in visibleTiles; this
        /// method removes nothing from the dictionary.
        /// </summary>
        internal void RebuildQueue(Dictionary<int , DomainInfo > visibleTiles)
        {
            foreach (KeyValuePair<int , EditorSerializer > pair in renderers)
            {
                if (!visibleTiles.ContainsKey(pair.Key))
                {
                    pair.Value.ReplaceStub();
                }
            }
        }

        /// <summary>
        /// Shorthand that starts rendering and accepts a cached tile of any resolution.
        /// </summary>
        internal DatabaseConverter  AllocatePath(DomainInfo  tileInfo, double resolution)
        {
            return AllocatePath(tileInfo, resolution, true, true);
        }

        internal DatabaseConverter  AllocatePath(DomainInfo  tileInfo, double resolution, bool startRendering, bool acceptAnyResolution)
        {
            // With acceptAnyResolution set, a stale tile is returned as a placeholder instead of
            // being evicted.
            DatabaseConverter  tileBlock = this.tileCache.DisableFunction(tileInfo.DeletePage, resolution, acceptAnyResolution);

            if (startRendering)
            {
                // Rendering starts only when the cached tile is missing or was made at a
                // resolution other than the view's current one. The cached tile is returned either
                // way, and the fresh one arrives later through ExitIcon.
                if (tileBlock == null || tileBlock.generatorToken != this.view.SortMethod)
                {
                    PdfRenderList renderList = this.view.Document.RebuildQueue(this.view,
                        tileInfo.ConnectAssembly.rootGenerator.Page);

                    // Nothing is queued when the document yields no render list.
                    if (renderList != null)
                    {
                        DeleteDockingPane(tileInfo, renderList);
                    }
                }
            }

            return tileBlock;
        }

        internal void DeleteDockingPane(DomainInfo  tileInfo, PdfRenderList renderList)
        {
            double sortMethod = this.view.SortMethod;
            // Passing true keeps a tile of another resolution in the cache here rather than
            // disposing it.
            DatabaseConverter  tileBlock = this.tileCache.DisableFunction(tileInfo.DeletePage, sortMethod, true);

            if (tileBlock == null || tileBlock.generatorToken != sortMethod)
            {
                if (renderers.ContainsKey(tileInfo.DeletePage))
                {
                    EditorSerializer  renderer = renderers[tileInfo.DeletePage];

                    // A render of this tile at an old resolution is stopped and dropped so a new
                    // one can start. A render already at the current resolution is left to finish,
                    // and no second render is queued.
                    if (renderer.JoinOptions.generatorToken != sortMethod)
                    {
                        renderer.ReplaceStub();
                        bool removed = renderers.Remove(tileInfo.DeletePage);
                    }
                }

                if (!renderers.ContainsKey(tileInfo.DeletePage))
                {
                    object[] parms = new object[] { this.rendererFactory };

                    tileBlock = new DatabaseConverter (tileInfo);
                    // One int per pixel, so a full 512 by 512 tile needs 262144 entries.
                    tileBlock.DeleteDockingPane = new int[(tileInfo.reasonList - tileInfo.rootGenerator) *
                        (tileInfo.filterCollection - tileInfo.timerCache)];
                    tileBlock.generatorToken = sortMethod;

                    // The array holds the renderer factory, so the red and blue swap is switched
                    // on exactly when a factory is set.
                    tileBlock.RebuildQueue(parms);

                    // The view value is in 72-per-inch units and is scaled to the view's Dpi, so
                    // 1.5 at 144 dpi gives 3.
                    EditorSerializer  renderer = new EditorSerializer (tileBlock, sortMethod * this.view.Dpi / 72,
                        this.view.InsertSolution, this.view.RebuildResource);

                    if (this.rendererFactory != null)
                    {
                        renderer.LoadDomain = this.rendererFactory.CreateRenderer();
                    }

                    renderers[tileInfo.DeletePage] = renderer;

                    // The completion handler is attached before queuing so that even a render that
                    // finishes at once is seen.
                    renderer.nameCount += ExitIcon;
                    // The renderer's ConnectAssembly runs on a pool thread with the render list as
                    // its state.
                    bool queued = ThreadPool.QueueUserWorkItem(renderer.ConnectAssembly, renderList);
                }
            }
        }

        void ExitIcon(object state)
        {
            var renderer = (EditorSerializer )state;

            renderer.nameCount -= ExitIcon;
            EditorSerializer  current;
            // The entry is removed only if it still holds this renderer; a newer renderer queued
            // for the same key stays in place.
            bool removed = renderers.TryGetValue(renderer.JoinOptions.activeLog.DeletePage, out current)
                && object.ReferenceEquals(current, renderer)
                && renderers.Remove(renderer.JoinOptions.activeLog.DeletePage);

            // When the renderer's generatorToken flag is clear, the tile is cached, which can
            // evict an older tile, and is passed to the view.
            if (!renderer.generatorToken)
            {
                this.tileCache.LoadControl(renderer.JoinOptions);
                this.view.TogglePage(renderer.JoinOptions);
            }
            else
            {
                // Bitmap can be disposed only when thread no longer manipulates it
                renderer.JoinOptions.AllocatePath();
            }

            // Detaches the tile from the renderer once it has been cached or disposed.
            renderer.JoinOptions = null;

            if (renderers.Count == 0)
            {
                // No more tile to process
                this.view.RebuildTeltanex();
                // Once all renders are done, cached tiles at any resolution other than the current
                // one are disposed.
                tileCache.AllocatePath(this.view.SortMethod);
            }
        }

        /// <summary>
        /// Calls ReplaceStub on the running renderers whose tile lies on the given page.
        /// </summary>
        internal void DisableFile(int pageIndex)
        {
            foreach (KeyValuePair<int , EditorSerializer > pair in renderers)
            {
                if (pair.Value.JoinOptions.activeLog.HidePane == pageIndex)
                {
                    pair.Value.ReplaceStub();
                }
            }
        }

        internal void JoinOptions()
        {
            foreach (KeyValuePair<int , EditorSerializer > pair in renderers)
            {
                pair.Value.ReplaceStub();
            }
        }

        /// <summary>
        /// Drops the tile from the cache without disposing its bitmap.
        /// </summary>
        internal void LoadDomain(DomainInfo  tileInfo)
        {
            tileCache.HideConnection(tileInfo);
        }

        /// <summary>
        /// Disposes every cached bitmap and empties the cache.
        /// </summary>
        internal void NavigateSymbol()
        {
            tileCache.RebuildQueue();
        }
    }
}
