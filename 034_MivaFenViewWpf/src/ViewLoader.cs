/*
 * Keeps up to CacheSize rendered tiles, 32 by default, keyed by AspectSet.Key, and evicts the
 * least recently used one. Each Add or successful Find stamps the entry with the current tick.
 * Eviction, a dpi mismatch, replacement and Clear all call Release on the dropped tile, while
 * Remove only unlinks it.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf {
	internal class ViewLoader {
		internal ViewLoader() {
			this.cacheSize = 32;
			this.cacheDictionary = new Dictionary<int, ViewLoader.CacheEntry>();
		}

		internal int CacheSize {
			get {
				return this.cacheSize;
			}
			set {
				this.cacheSize = value;
			}
		}

		internal void Add(ContextList tile) {
			// A tile with the same key replaces the old one, which is released. The count does not
			// grow, so nothing is evicted.
			if (this.cacheDictionary.ContainsKey(tile.aspect.Key)) {
				ViewLoader.CacheEntry cacheEntry = this.cacheDictionary[tile.aspect.Key];
				cacheEntry.item.Release();
				cacheEntry.item = tile;
				cacheEntry.accessTick = DateTime.Now.Ticks;
				return;
			}
			ViewLoader.CacheEntry value = new ViewLoader.CacheEntry(tile) {
				accessTick = DateTime.Now.Ticks
			};
			this.cacheDictionary[tile.aspect.Key] = value;
			// One entry, the one with the smallest tick, is evicted and released.
			if (this.cacheDictionary.Count > this.cacheSize) {
				long oldestTick = 9223372036854775807L;
				int oldestKey = 0;
				using (Dictionary<int, ViewLoader.CacheEntry>.Enumerator enumerator = this.cacheDictionary.GetEnumerator()) {
					while (enumerator.MoveNext()) {
						KeyValuePair<int, ViewLoader.CacheEntry> keyValuePair = enumerator.Current;
						if (keyValuePair.Value.accessTick < oldestTick) {
							oldestTick = keyValuePair.Value.accessTick;
							oldestKey = keyValuePair.Key;
						}
					}
				}
				this.cacheDictionary[oldestKey].item.Release();
				this.cacheDictionary.Remove(oldestKey);
			}
		}

		internal ContextList Find(int key, double renderDpi, bool ignoreDpi) {
			ContextList result = null;
			if (this.cacheDictionary.ContainsKey(key)) {
				ViewLoader.CacheEntry cacheEntry = this.cacheDictionary[key];
				// The dpi must match exactly unless ignoreDpi is set. A mismatched tile is
				// released and removed, and the caller gets null.
				if (cacheEntry.item.renderDpi == renderDpi || ignoreDpi) {
					cacheEntry.accessTick = DateTime.Now.Ticks;
					result = cacheEntry.item;
				} else {
					cacheEntry.item.Release();
					this.cacheDictionary.Remove(key);
				}
			}
			return result;
		}

		internal void Remove(AspectSet aspect) {
			// Does not call Release, so the caller keeps a usable tile.
			if (this.cacheDictionary.ContainsKey(aspect.Key)) {
				this.cacheDictionary.Remove(aspect.Key);
			}
		}

		internal void Clear() {
			using (Dictionary<int, ViewLoader.CacheEntry>.Enumerator enumerator = this.cacheDictionary.GetEnumerator()) {
				while (enumerator.MoveNext()) {
					enumerator.Current.Value.item.Release();
				}
			}
			this.cacheDictionary.Clear();
		}

		internal void RemoveOtherDpi(double renderDpi) {
			// Keys are copied first, because removing entries while enumerating the dictionary
			// would throw.
			int[] keys = new int[this.cacheDictionary.Count];
			this.cacheDictionary.Keys.CopyTo(keys, 0);
			for (int i = 0; i < keys.Length; i++) {
				ViewLoader.CacheEntry cacheEntry = this.cacheDictionary[keys[i]];
				if (cacheEntry.item.renderDpi != renderDpi) {
					cacheEntry.item.Release();
					this.cacheDictionary.Remove(keys[i]);
				}
			}
		}

		private int cacheSize;

		private Dictionary<int, ViewLoader.CacheEntry> cacheDictionary;

		private class CacheEntry {
			internal CacheEntry(ContextList item) {
				this.item = item;
			}

			internal ContextList item;

			internal long accessTick;
		}
	}
}
