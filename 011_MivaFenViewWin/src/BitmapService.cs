/*
 * Schedules and collects tile bitmaps for a view. Finished bitmaps live in a DirectoryEventArgs
 * cache keyed by tile key, and renders in progress are ClientSerializer objects kept in renderers
 * under the same key. AttachXmlFile returns what the cache holds. When a bitmap is missing or at
 * another zoom, it fetches the page's render list and starts a thread-pool render through
 * UnregisterAddin. Each render posts back to OrderCondition, which caches or disposes the bitmap.
 * Once no render is left, OrderCondition notifies the view and purges cached bitmaps made at other
 * zooms.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.View.Win
{
    internal class BitmapService
    {
        private PdfCoreView view;
        private DirectoryEventArgs bitmapCache;
        private Dictionary<int, ClientSerializer> renderers;
        private IGraphicRendererFactory rendererFactory;

        internal BitmapService(PdfCoreView view)
        {
            this.view = view;
            bitmapCache = new DirectoryEventArgs();
            renderers = new Dictionary<int, ClientSerializer>();
        }

        internal DirectoryEventArgs EnableDialog
        {
            get
            {
                return bitmapCache;
            }
        }

        internal IGraphicRendererFactory ResolveActivity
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
        /// Cancels renders for tiles that are no longer visible. ProcessPackage only flags and
        /// cancels, so the dictionary is not altered during the loop; each entry leaves later in
        /// OrderCondition.
        /// </summary>
        internal void SearchQueue(Dictionary<int, ViewStream> visibleTiles)
        {
            foreach (KeyValuePair<int, ClientSerializer> pair in renderers)
            {
                if (!visibleTiles.ContainsKey(pair.Key))
                    pair.Value.ProcessPackage();
            }
        }

        internal AssistantCollection AttachXmlFile(ViewStream tile, double zoom)
        {
            return AttachXmlFile(tile, zoom, true, true);
        }

        /// <summary>
        /// With acceptAnyZoom, a bitmap at a stale zoom is still returned, so something can be
        /// shown while a fresh render is queued. With renderMissing false, nothing is queued.
        /// </summary>
        internal AssistantCollection AttachXmlFile(ViewStream tile, double zoom, bool renderMissing, bool acceptAnyZoom)
        {
            AssistantCollection item = bitmapCache.EnableDialog(tile.PrintOutline, zoom, acceptAnyZoom);
            if (renderMissing)
            {
                if (item == null || item.currentWrapper != view.ViewDirectory)
                {
                    // A null render list queues nothing, and the item, possibly null, is returned
                    // as it is.
                    PdfRenderList renderList = view.Document.SearchQueue(view, tile.ProcessPackage.nextManager.Page);
                    if (renderList != null)
                        UnregisterAddin(tile, renderList);
                }
            }
            return item;
        }

        internal void UnregisterAddin(ViewStream tile, PdfRenderList renderList)
        {
            double currentScale = view.ViewDirectory;
            // Rechecked at the view's current scale, so a tile already cached at that scale is not
            // rendered twice.
            AssistantCollection item = bitmapCache.EnableDialog(tile.PrintOutline, currentScale, true);
            if (item == null || item.currentWrapper != currentScale)
            {
                if (renderers.ContainsKey(tile.PrintOutline))
                {
                    ClientSerializer factory = renderers[tile.PrintOutline];
                    // A render at another scale is cancelled and dropped. A render at the same
                    // scale is left running, and nothing new is queued.
                    if (factory.DisposeResource.currentWrapper != currentScale)
                    {
                        factory.ProcessPackage();
                        bool removed = renderers.Remove(tile.PrintOutline);
                    }
                }
                if (!renderers.ContainsKey(tile.PrintOutline))
                {
                    object[] pixels = new object[] { rendererFactory };
                    item = new AssistantCollection(tile);
                    // One int per pixel; for example, a 512 by 512 tile needs 262144 entries.
                    item.UnregisterAddin = new int[(tile.firstCaption - tile.nextManager) * (tile.previousOutput - tile.nextGenerator)];
                    item.currentWrapper = currentScale;
                    item.SearchQueue(pixels);
                    // Traced: ViewDirectory 100 and Dpi 96 pass 133.33 here, which
                    // ClientSerializer divides by 100 to get 1.333.
                    ClientSerializer renderer = new ClientSerializer(item, currentScale * view.Dpi / 72, view.CloseQueue, view.InsertPackage);
                    if (rendererFactory != null)
                        renderer.UnregisterResource = rendererFactory.CreateRenderer();
                    renderers[tile.PrintOutline] = renderer;
                    // Subscribed before queuing because the renderer reads generatorDisposed when
                    // it posts at the end of its work.
                    renderer.generatorDisposed += new SendOrPostCallback(OrderCondition);
                    bool queued = ThreadPool.QueueUserWorkItem(new WaitCallback(renderer.PrintOutline), renderList);
                }
            }
        }

        private void OrderCondition(object state)
        {
            ClientSerializer renderer = (ClientSerializer)state;
            renderer.generatorDisposed -= new SendOrPostCallback(OrderCondition);
            ClientSerializer current;
            // ReferenceEquals keeps a newer renderer, queued under the same key after this one was
            // cancelled, from being removed.
            if (renderers.TryGetValue(renderer.DisposeResource.lastReason.PrintOutline, out current) && object.ReferenceEquals(current, renderer))
            {
                bool removed = renderers.Remove(renderer.DisposeResource.lastReason.PrintOutline);
            }
            // If the render was not cancelled, the bitmap moves into the cache and the view is
            // told. A cancelled render's bitmap is disposed instead.
            if (renderer.currentWrapper == false)
            {
                bitmapCache.UncheckDockingPane(renderer.DisposeResource);
                view.EditDevice(renderer.DisposeResource);
            }
            else
            {
                renderer.DisposeResource.AttachXmlFile();
            }
            renderer.DisposeResource = null;
            if (renderers.Count == 0)
            {
                view.UnregisterMenu();
                bitmapCache.AttachXmlFile(view.ViewDirectory);
            }
        }

        /// <summary>
        /// Cancels every render whose tile belongs to the given page index.
        /// </summary>
        internal void ExitIcon(int pageIndex)
        {
            foreach (var pair in renderers)
            {
                if (pair.Value.DisposeResource.lastReason.ProcessTeltanex == pageIndex)
                    pair.Value.ProcessPackage();
            }
        }

        internal void DisposeResource()
        {
            foreach (var value in renderers.Values)
            {
                value.ProcessPackage();
            }
        }

        internal void UnregisterResource(ViewStream tile)
        {
            bitmapCache.ResolveActivity(tile);
        }

        internal void SelectNetwork()
        {
            bitmapCache.SearchQueue();
        }
    }
}
