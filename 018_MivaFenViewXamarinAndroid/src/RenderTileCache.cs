/*
 * Least-recently-used cache of rendered tiles keyed by TilePosition.Key, which also releases
 * bitmaps. Add stamps entries with DateTime ticks. When the count exceeds MaxItems, the oldest
 * entry is evicted and its bitmap released. Get also checks the render scale: on a mismatch it
 * evicts the entry unless ignoreScale is set. RemoveOtherScales purges every tile rendered at a
 * different scale. Clear releases bitmaps, but Remove only drops the entry.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
    internal class RenderTileCache
    {
        internal int MaxItems
        {
            get
            {
                return this.maxItems;
            }

            set
            {
                maxItems = value;
            }
        }

        internal RenderTileCache()
        {
            this.maxItems = 32; this.items = new System.Collections.Generic.Dictionary<int, RenderTileCache.RenderTileQueueItem>();
        }

        internal void Add(MivaFen.View.Xamarin.Android.RenderTile renderTile)
        {
            // When a tile replaces one at the same key, the old tile's bitmap is released before
            // the swap. A new key beyond the limit evicts exactly one oldest entry, which is then
            // released and removed.
            System.DateTime ticks; if (this.items.ContainsKey(renderTile.Position.Key)) { RenderTileCache.RenderTileQueueItem renderTileQueueItem = this.items[renderTile.Position.Key]; renderTileQueueItem.Tile.ReleaseBitmap(); renderTileQueueItem.Tile = renderTile; ticks = System.DateTime.Now; renderTileQueueItem.LastAccessTicks = ticks.Ticks; } else
            { RenderTileCache.RenderTileQueueItem renderTileQueueItem = new RenderTileCache.RenderTileQueueItem(renderTile); ticks = System.DateTime.Now; renderTileQueueItem.LastAccessTicks = ticks.Ticks; this.items[renderTile.Position.Key] = renderTileQueueItem; if (this.items.Count > this.maxItems) { long minTicks = long.MaxValue; int minKey = 0; foreach (System.Collections.Generic.KeyValuePair<int, RenderTileCache.RenderTileQueueItem> queueItems in this.items) { if (queueItems.Value.LastAccessTicks < minTicks) { minTicks = queueItems.Value.LastAccessTicks; minKey = queueItems.Key; } } this.items[minKey].Tile.ReleaseBitmap(); bool removed = this.items.Remove(minKey); } }
        }

        internal MivaFen.View.Xamarin.Android.RenderTile Get(int key, double renderScale, bool ignoreScale)
        {
            // Scales must match exactly as doubles. Example: a cached scale of 1.5 requested at
            // 2.0 with ignoreScale false removes and releases the entry and returns null. With
            // ignoreScale true, the stale tile is returned and its stamp refreshed, so the caller
            // must check RenderScale.
            MivaFen.View.Xamarin.Android.RenderTile renderTile = null; if (this.items.ContainsKey(key)) { RenderTileCache.RenderTileQueueItem renderTileQueueItem = this.items[key]; if (renderTileQueueItem.Tile.RenderScale == renderScale || ignoreScale) { renderTileQueueItem.LastAccessTicks = System.DateTime.Now.Ticks; renderTile = renderTileQueueItem.Tile; } else {renderTileQueueItem.Tile.ReleaseBitmap(); bool removed = this.items.Remove(key); } }
            return renderTile;
        }

        internal void Remove(MivaFen.View.Xamarin.Android.TilePosition displayTilePosition)
        {
            // Only the dictionary entry is dropped; the tile's bitmap is not released here.
            if (this.items.ContainsKey(displayTilePosition.Key)) { bool removed = this.items.Remove(displayTilePosition.Key); }
        }

        internal void Clear()
        {
            foreach (System.Collections.Generic.KeyValuePair<int, RenderTileCache.RenderTileQueueItem> queueItems in this.items) { queueItems.Value.Tile.ReleaseBitmap(); }
            this.items.Clear();
        }

        internal void RemoveOtherScales(double renderScale)
        {
            // The keys are copied first, because removing from a Dictionary while enumerating it
            // throws.
            int[] keys = new int[this.items.Count]; this.items.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; i++) { RenderTileCache.RenderTileQueueItem renderTileQueueItem = this.items[keys[i]]; if (renderTileQueueItem.Tile.RenderScale != renderScale) { renderTileQueueItem.Tile.ReleaseBitmap(); bool removed = this.items.Remove(keys[i]); } }
        }

        private int maxItems;
        private System.Collections.Generic.Dictionary<int, RenderTileCache.RenderTileQueueItem> items;

        /// <summary>
        /// Pairs a tile with the tick stamp of its last Add or accepted Get.
        /// </summary>
        private class RenderTileQueueItem
        {
            internal RenderTileQueueItem(MivaFen.View.Xamarin.Android.RenderTile tile)
            {
                this.Tile = tile;
            }

            internal MivaFen.View.Xamarin.Android.RenderTile Tile;
            internal long LastAccessTicks;
        }
    }
}
