using MivaFen.Rendering;
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
	/// <summary>
	/// Caches tiles.
	/// </summary>
	internal class TileCache
	{
        /// <summary>
        /// Constructs TileCache.
        /// </summary>
		internal TileCache()
		{
			maxSize = 32;
			cache = new Dictionary<int, TileCache.CacheRecord>();
		}

        /// <summary>
        /// Returns or sets maximum number of tiles.
        /// </summary>
		internal int MaxSize
		{
			get
			{
				return maxSize;
			}
			set
			{
				maxSize = value;
			}
		}

        /// <summary>
        /// Caches tile data.
        /// </summary>
        /// <param name="rawTile"></param>
		internal void Add(MethoselneNoer rawTile)
		{
            // Tiles are keyed by TileHash only, so a tile at a new scale replaces the entry for
            // the same position.
            if (cache.ContainsKey(rawTile.addressCache.TileHash))
            {
                CacheRecord record = cache[rawTile.addressCache.TileHash];
                // The replaced tile gets InsertResource before it loses its cache reference, and
                // every other removal path here does the same. Remove is the one path that skips
                // it.
                record.tile.InsertResource();
                record.tile = rawTile;
                record.accessTime = DateTime.Now.Ticks;
            }
            else
            {
                CacheRecord record = new CacheRecord(rawTile);
                record.accessTime = DateTime.Now.Ticks;
                cache[rawTile.addressCache.TileHash] = record;
                if (cache.Count > maxSize)
                {
                    long oldestAccessTime = long.MaxValue;
                    // The cache is never empty here, so the scan always sets oldestHash to a real
                    // key.
                    int oldestHash = 0;
                    foreach (KeyValuePair<int, CacheRecord> keyValuePair in cache)
                    {
                        if (keyValuePair.Value.accessTime < oldestAccessTime)
                        {
                            oldestAccessTime = keyValuePair.Value.accessTime;
                            oldestHash = keyValuePair.Key;
                        }
                    }
                    cache[oldestHash].tile.InsertResource();
                    cache.Remove(oldestHash);
                }
            }
        }

        /// <summary>
        /// Returns tile held in the cache.
        /// </summary>
        /// <param name="tileHash"></param>
        /// <param name="scale"></param>
        /// <param name="ignoreScale"></param>
        /// <returns></returns>
		internal MethoselneNoer Get(int tileHash, double scale, bool ignoreScale)
		{
			MethoselneNoer rawTile = null;
			if (cache.ContainsKey(tileHash))
			{
                CacheRecord record = cache[tileHash];
				// A non-short-circuit OR is used, so both sides are always evaluated. A scale
				// mismatch without ignoreScale evicts the entry and returns null.
				if (record.tile.previousWrapper == scale | ignoreScale)
				{
					record.accessTime = DateTime.Now.Ticks;
					rawTile = record.tile;
				}
				else
				{
					record.tile.InsertResource();
					cache.Remove(tileHash);
				}
			}
			return rawTile;
		}

        /// <summary>
        /// Removes tile from cache.
        /// </summary>
        /// <param name="tile"></param>
		internal void Remove(TileInfo tile)
		{
			if (cache.ContainsKey(tile.TileHash))
			{
				cache.Remove(tile.TileHash);
			}
		}

        /// <summary>
        /// Clears the cache.
        /// </summary>
		internal void Clear()
		{
            foreach (KeyValuePair<int, CacheRecord> keyValuePair in cache)
            {
                keyValuePair.Value.tile.InsertResource();
            }
            cache.Clear();
		}

        /// <summary>
        /// Clears tiles with different scale.
        /// </summary>
        /// <param name="scale"></param>
		internal void RemoveWithDifferentScale(double scale)
		{
			// The keys are copied first because removing entries while enumerating the dictionary
			// would throw.
			int[] array = new int[cache.Count];
			cache.Keys.CopyTo(array, 0);
			for (int i = 0; i < array.Length; i++)
			{
                CacheRecord record = cache[array[i]];
				if (record.tile.previousWrapper != scale)
				{
					record.tile.InsertResource();
					cache.Remove(array[i]);
				}
			}
		}

		/// <summary>
		/// Specifies cache capacity.
		/// </summary>
		private int maxSize;

		/// <summary>
		/// Specifies cache.
		/// </summary>
		private Dictionary<int, TileCache.CacheRecord> cache;

        /// <summary>
        /// Specifies tile cache structure.
        /// </summary>
		private class CacheRecord
		{
            /// <summary>
            /// Constructs structure.
            /// </summary>
            /// <param name="tile"></param>
			internal CacheRecord(MethoselneNoer tile)
			{
				this.tile = tile;
			}

			/// <summary>
			/// Specifies tile.
			/// </summary>
			internal MethoselneNoer tile;

			/// <summary>
			/// Specifies access time.
			/// </summary>
			internal long accessTime;
		}
	}
}
