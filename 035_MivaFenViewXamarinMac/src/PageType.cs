using System;
using System.Collections.Generic;

using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Provides cache for image tiles.
	/// </summary>
	internal class PageType
	{
		int m_cacheCapacity;
		Dictionary<int, ImageTileEntry> m_tiles;

		internal PageType()
		{
			m_cacheCapacity = 32;
			m_tiles = new Dictionary<int, ImageTileEntry>();
		}

		internal int OpenDrive
		{
			get
			{
				return m_cacheCapacity;
			}
			set
			{
				m_cacheCapacity = value;
			}
		}

		/// <summary>
		/// Keyed by the tile's PublishVector. Replacing an entry disposes the old image first, and
		/// only a new key can trigger eviction of the single least recently used tile.
		/// </summary>
		internal void PrintBookmark(TextFileEventArgs imageTileArgs)
		{
			DateTime dateTime;
			if(m_tiles.ContainsKey(imageTileArgs.addressDisposed.PublishVector))
			{
				ImageTileEntry value = m_tiles[imageTileArgs.addressDisposed.PublishVector];
				value.imageData.OrderBuilder();
				value.imageData = imageTileArgs;
				dateTime = DateTime.Now;
				value.LastAccessTime = dateTime.Ticks;
			}
			else
			{
				ImageTileEntry value = new ImageTileEntry(imageTileArgs);
				ImageTileEntry value1 = value;
				dateTime = DateTime.Now;
				value1.LastAccessTime = dateTime.Ticks;
				m_tiles[imageTileArgs.addressDisposed.PublishVector] = value;
				if(m_tiles.Count>m_cacheCapacity)
				{
					long minTime = Int64.MaxValue;
					int keyToRemove = 0;
					using(Dictionary<int, ImageTileEntry>.Enumerator enumerator = m_tiles.GetEnumerator())
					{
						while(enumerator.MoveNext())
						{
							KeyValuePair<int, ImageTileEntry> current = enumerator.Current;
							if(current.Value.LastAccessTime<minTime)
							{
								minTime = current.Value.LastAccessTime;
								keyToRemove = current.Key;
							}
						}
					}

					// Evicted images are disposed before removal, so callers must not keep using a
					// tile after it leaves the cache.
					m_tiles[keyToRemove].imageData.OrderBuilder();
					bool flag = m_tiles.Remove(keyToRemove);
				}
			}
		}

		/// <summary>
		/// Try to retrieve Image data from cache if it is available. Returns null if not found in cache.
		/// </summary>
		/// <param name="id">Tile sort id.</param>
		/// <param name="zoom">Required zoom.</param>
		/// <param name="ignoreZoom">True to return the tile regardless of its zoom.</param>
		internal TextFileEventArgs RebuildRegistry(int id, double zoom, bool ignoreZoom)
		{
			TextFileEventArgs image = null;
			if(this.m_tiles.ContainsKey(id))
			{
				ImageTileEntry imageTile = this.m_tiles[id];
				// Exact double comparison: a tile made at a slightly different zoom counts as
				// stale.
				if(imageTile.imageData.nextOptions == zoom || ignoreZoom)
				{
					imageTile.LastAccessTime = DateTime.Now.Ticks;
					image = imageTile.imageData;
				}
				else
				{
					// A stale tile is disposed and removed, so the next caller renders it again.
					imageTile.imageData.OrderBuilder();
					bool flag = m_tiles.Remove(id);
				}
			}
			
			return image;
		}

		/// <summary>
		/// Removes the entry without disposing its image.
		/// </summary>
		internal void RemoveEditor(ActivatorOptions options)
		{
			if(m_tiles.ContainsKey(options.PublishVector))
			{
				bool flag = m_tiles.Remove(options.PublishVector);
			}
		}

		/// <summary>
		/// Clears all cached image tiles and releases associated resources.
		/// </summary>
		internal void ReplaceDockingPane()
		{
			using (Dictionary<int, ImageTileEntry>.Enumerator enumerator = m_tiles.GetEnumerator())
			{
				while(enumerator.MoveNext())
				{
					KeyValuePair<int, ImageTileEntry> current = enumerator.Current;
					current.Value.imageData.OrderBuilder();
				}
			}

			m_tiles.Clear();
		}

		/// <summary>
		/// Removes cached image tiles rendered at a zoom other than the specified one.
		/// </summary>
		internal void OrderBuilder(double zoom)
		{
			// Keys are copied first, because removing entries while enumerating the dictionary
			// would throw.
			int[] arr = new int[m_tiles.Count];
			m_tiles.Keys.CopyTo(arr, 0);
			for(int i = 0; i<arr.Length; i++)
			{
				ImageTileEntry imageTile = m_tiles[arr[i]];
				if(imageTile.imageData.nextOptions != zoom)
				{
					imageTile.imageData.OrderBuilder();
					bool flag = m_tiles.Remove(arr[i]);
				}
			}
		}

		/// <summary>
		/// Cache element.
		/// </summary>
		private class ImageTileEntry
		{
			internal TextFileEventArgs imageData;
			internal long LastAccessTime;

			internal ImageTileEntry(TextFileEventArgs imageData)
			{
				this.imageData = imageData;
			}
		}
	}
}
