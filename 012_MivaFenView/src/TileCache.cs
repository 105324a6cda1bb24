/*
 * Keeps rendered tiles keyed by tile ID, each with the time it was last stored or read. The image
 * of a tile is released when it is replaced, evicted, dropped for a zoom mismatch or cleared.
 * Callers may ask for a tile at another zoom, so a stale image can stay on screen until a fresh
 * one arrives.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View
{
	// stores up to size tiles. 
	// When number of stored tiles exceeds, removes the least recent used tile
	internal class TileCache
	{
		private int size;
		private Dictionary<int, CacheItem> cacheItems;

		internal TileCache()
		{	
			this.size = 32;
			this.cacheItems = new Dictionary<int, CacheItem>();
		}

		internal int Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}

		internal void Add(TileData tile)
		{				
			if (this.cacheItems.ContainsKey(tile.Definition.ID))
			{						
				CacheItem ci = this.cacheItems[tile.Definition.ID];
				// A tile stored under an existing ID replaces the old one and releases its image.
				// The count does not grow, so no eviction is needed.
				ci.Tile.Release();
				ci.Tile = tile;
				ci.Ticks = DateTime.Now.Ticks;
			}
			else
			{
				CacheItem newCacheItem = new CacheItem(tile) { Ticks = DateTime.Now.Ticks };
				this.cacheItems[tile.Definition.ID] = newCacheItem;

				if (this.cacheItems.Count > this.size)
				{
					long ticks = long.MaxValue;
					int id = 0;

					foreach (KeyValuePair<int, CacheItem> pair in this.cacheItems)
					{
						if (pair.Value.Ticks < ticks)
						{
							ticks = pair.Value.Ticks;
							id = pair.Key;
						}
					}

					this.cacheItems[id].Tile.Release();
					this.cacheItems.Remove(id);
				}
			}
		}

		internal TileData Get(int id, double zoom, bool returnDirtyTile)
		{
			TileData tile = null;

			if (this.cacheItems.ContainsKey(id))
			{
				CacheItem ci = this.cacheItems[id];
				// A tile at another zoom is returned only when returnDirtyTile is set. Otherwise
				// it is released and dropped, and the call returns null.
				if (ci.Tile.Zoom == zoom || returnDirtyTile)
				{
					ci.Ticks = DateTime.Now.Ticks;
					tile = ci.Tile;
				}
				else
				{
					// remove tile of different zoom
					ci.Tile.Release();
					this.cacheItems.Remove(id);
				}
			}

			return tile;
		}

		internal void Remove(TileDefinition td)
		{
			// Drops the entry without releasing its image.
			if (this.cacheItems.ContainsKey(td.ID))
			{
				this.cacheItems.Remove(td.ID);
			}
		}

		internal void Clear()
		{
			foreach (KeyValuePair<int, CacheItem> pair in this.cacheItems)
			{
				pair.Value.Tile.Release();
			}

			this.cacheItems.Clear();
		}

		internal void KeepTilesForZoom(double zoom)
		{
			// Keys are copied first because removing from a Dictionary while enumerating it
			// throws.
			int[] keys = new int[this.cacheItems.Count];
			this.cacheItems.Keys.CopyTo(keys, 0);

			for (int i = 0; i < keys.Length; i++)
			{
				CacheItem item = this.cacheItems[keys[i]];
				if (item.Tile.Zoom != zoom)
				{
					item.Tile.Release();
					this.cacheItems.Remove(keys[i]);
				}
 			}
		}

		private class CacheItem
		{
			internal TileData Tile;
			internal long Ticks;

			internal CacheItem(TileData tile)
			{
				this.Tile = tile;
			}
		}
	}
}
