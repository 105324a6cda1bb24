/*
 * Caches rendered tile bitmaps keyed by tile hash code. Once more than capacity entries (default
 * 32) are held, it evicts the least recently used. Each entry keeps a QueueAttribute and a tick
 * stamp that is refreshed on store and on lookup. Superseded, evicted, cleared and stale-zoom
 * entries have their bitmap released through Replace. DisconnectAssistant only drops the entry.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	class CommandService
	{
		private class SymbolInvoker
		{
			internal QueueAttribute bitmapToken;

			internal long lastTime;

			internal SymbolInvoker(QueueAttribute bitmapToken)
			{
				this.bitmapToken = bitmapToken;
			}
		}

		private int capacity;

		private Dictionary<int, SymbolInvoker> bitmaps;

		internal CommandService()
		{
			this.capacity = 32;
			this.bitmaps = new Dictionary<int, SymbolInvoker>();
		}

		internal int UpdateWindow
		{
			get
			{
				return this.capacity;
			}
			set
			{
				this.capacity = value;
			}
		}

		internal void FreeBitmap(QueueAttribute token)
		{
			if (this.bitmaps.ContainsKey(token.token.AddAspect))
			{
				var bitmapSettings = this.bitmaps[token.token.AddAspect];

				// Releases the old bitmap before swapping in the new token, so each tile keeps a
				// single live bitmap.
				bitmapSettings.bitmapToken.Replace();
				bitmapSettings.bitmapToken = token;
				bitmapSettings.lastTime = DateTime.Now.Ticks;
			}
			else
			{
				var bitmapSettings = new SymbolInvoker(token);

				bitmapSettings.lastTime = DateTime.Now.Ticks;

				this.bitmaps[token.token.AddAspect] = bitmapSettings;

				// Eviction runs only when a new key is added. With capacity 32, storing a 33rd
				// distinct tile removes the entry with the smallest lastTime and releases its
				// bitmap.
				if (this.bitmaps.Count > this.capacity)
				{
					// get settings with oldest lastTime
					long lastTime = long.MaxValue;
					int key = 0;

					foreach (var item in this.bitmaps)
					{
						if (item.Value.lastTime < lastTime)
						{
							lastTime = item.Value.lastTime;
							key = item.Key;
						}
					}

					this.bitmaps[key].bitmapToken.Replace();
					this.bitmaps.Remove(key);
				}
			}
		}

		internal QueueAttribute CheckDatabase(int tileHashCode, double zoomFactor, bool useLastBitmapIfPresent)
		{
			QueueAttribute bitmapToken = null;

			if (this.bitmaps.ContainsKey(tileHashCode))
			{
				var bitmapSettings = this.bitmaps[tileHashCode];
				// Exact double comparison, so the zoom must equal the value stored when the tile
				// was rendered.
				bool matches = bitmapSettings.bitmapToken.zoomFactor == zoomFactor;

				// With useLastBitmapIfPresent, a bitmap at another zoom is still returned and
				// refreshed. Otherwise that entry is released and removed, and null is returned.
				if (matches || useLastBitmapIfPresent)
				{
					bitmapSettings.lastTime = DateTime.Now.Ticks;
					bitmapToken = bitmapSettings.bitmapToken;
				}
				else
				{
					bitmapSettings.bitmapToken.Replace();
					var p = this.bitmaps.Remove(tileHashCode);
				}
			}

			return bitmapToken;
		}

		internal void DisconnectAssistant(TileToken tile)
		{
			if (this.bitmaps.ContainsKey(tile.AddAspect))
			{
				var p = this.bitmaps.Remove(tile.AddAspect);
			}
		}

		internal void CheckComponent()
		{
			foreach (var item in this.bitmaps)
			{
				item.Value.bitmapToken.Replace();
			}

			this.bitmaps.Clear();
		}

		internal void Replace(double zoomFactor)
		{
			// Keys are copied first because removing from a Dictionary while enumerating it
			// throws.
			int[] keys = new int[this.bitmaps.Count];

			this.bitmaps.Keys.CopyTo(keys, 0);

			for (int i = 0; i < keys.Length; i++)
			{
				var item = this.bitmaps[keys[i]];

				if (item.bitmapToken.zoomFactor != zoomFactor)
				{
					item.bitmapToken.Replace();
					var p = this.bitmaps.Remove(keys[i]);
				}
			}
		}
	}
}
