/*
 * Caches up to a capacity of idle tiles (32 unless changed), keyed by each MenuItemToken's packed
 * 64-bit key, so a tile asked for again with the same version can be handed back. Tiles enter
 * through DetachTeltanex and are claimed through DeployCommand. Past capacity, the entry with the
 * oldest LastAccess tick is disposed and dropped. InsertAction flags one page's cached tiles
 * dirty, and OrderVector or Dispose disposes and removes all entries.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
	internal class ClientList : IDisposable
	{
		internal ClientList()
		{
			this.capacity = 32;
			this.entries = new Dictionary<long, ClientList.CacheEntry>();
			this.disposed = false;
		}
		private bool disposed;
		private int capacity;
		private Dictionary<long, ClientList.CacheEntry> entries;
		internal int InsertAspect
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
		internal int EnableFile
		{
			get
			{
				return this.entries.Count;
			}
		}

		internal void ListVector(List<MenuItemToken> tiles)
		{
			foreach (MenuItemToken menuItemToken in tiles)
			{
				this.DetachTeltanex(menuItemToken);
			}
		}

		internal void DetachTeltanex(MenuItemToken tile)
		{
			// Tiles still in use or already disposed are not cached; a key already present is
			// overwritten, and the replaced token is not disposed here.
			if (!tile.EnableDomain && !tile.UnregisterMenuItem)
			{
				ClientList.CacheEntry value = new ClientList.CacheEntry(tile);
				value.LastAccess = DateTime.Now.Ticks;
				this.entries[tile.DetachActivity] = value;
				if (this.entries.Count > this.capacity)
				{
					while (this.entries.Count > this.capacity)
					{
						long num = 9223372036854775807L;
						long num2 = 0L;
						foreach (KeyValuePair<long, ClientList.CacheEntry> keyValuePair in this.entries)
						{
							if (keyValuePair.Value.LastAccess < num)
							{
								num = keyValuePair.Value.LastAccess;
								num2 = keyValuePair.Key;
							}
						}
						// A zero or negative key ends the loop, which can leave the cache above
						// capacity; any key built with layer 1 is negative because that bit is the
						// sign bit.
						if (num2 <= 0L)
						{
							break;
						}
						this.entries[num2].Tile.Dispose();
						this.entries.Remove(num2);
					}
				}
			}
		}

		internal MenuItemToken DeployCommand(MenuItemToken tile)
		{
			MenuItemToken result = null;
			bool flag = false;
			// A hit needs the cached version (HideDisk) to equal the requested one; the entry is
			// then taken out of the cache and returned with its flags unchanged.
			if (this.entries.ContainsKey(tile.DetachActivity))
			{
				this.entries[tile.DetachActivity].LastAccess = DateTime.Now.Ticks;
				result = this.entries[tile.DetachActivity].Tile;
				flag = (result.HideDisk == tile.HideDisk);
			}
			if (flag)
			{
				this.entries.Remove(tile.DetachActivity);
			}
			else
			{
				// On a miss or version mismatch the caller's own tile comes back marked dirty and
				// in use; a mismatched cached entry stays until evicted or cleared.
				result = null;
				if (this.entries.Count < this.capacity)
				{
					result = tile;
				}
				else if (result == null)
				{
					result = tile;
				}
				else
				{
					this.entries.Remove(result.DetachActivity);
					result.DeleteForm(tile);
					result.EditBuilder(!tile.RegisterMenuItem.HideQueue);
				}
				result.ExtractForm = true;
				result.EnableDomain = true;
			}
			return result;
		}

		internal void InsertAction(int pageIndex)
		{
			using (Dictionary<long, ClientList.CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<long, ClientList.CacheEntry> keyValuePair = enumerator.Current;
					// CloseSymbol decodes the page field of the key; matching tiles stay cached
					// but are flagged for redraw.
					if (keyValuePair.Value.Tile.CloseSymbol == pageIndex)
					{
						keyValuePair.Value.Tile.ExtractForm = true;
					}
				}
			}
		}

		internal void OrderVector()
		{
			foreach (KeyValuePair<long, ClientList.CacheEntry> keyValuePair in this.entries)
			{
				keyValuePair.Value.Tile.Dispose();
			}
			this.entries.Clear();
		}

		/// <summary>
		/// Runs once; later calls do nothing.
		/// </summary>
		protected virtual void SaveQueue(bool disposing)
		{
			if (!this.disposed)
			{
				this.OrderVector();
				this.disposed = true;
			}
		}

		public void Dispose()
		{
			this.SaveQueue(true);
			GC.SuppressFinalize(this);
		}
		private class CacheEntry
		{
			internal CacheEntry(MenuItemToken tile)
			{
				this.Tile = tile;
			}
			internal MenuItemToken Tile;
			internal long LastAccess;
			public override string ToString()
			{
				return this.Tile.ToString();
			}
		}
	}
}
