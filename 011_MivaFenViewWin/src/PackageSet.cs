/*
 * Caches rendered tiles keyed by OrderSymbol, 32 by default. GenerateConfig stores a tile and,
 * when the count exceeds capacity, disposes and removes the least recently touched entries.
 * AddView takes back a cached tile whose ListDisk still matches. Failing that, it returns the
 * requested tile, or recycles a cached tile of the same size once the cache is full. AddDomain
 * flags one page's tiles, and FreeConfig disposes every cached tile.
 */
using MivaFen.Rendering;
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win;

internal class PackageSet : IDisposable
{
	private class CacheEntry
	{
		internal ConditionProvider tile;

		internal long lastAccess;

		internal CacheEntry(ConditionProvider tile)
		{
			this.tile = tile;
		}

		public override string ToString()
		{
			return tile.ToString();
		}
	}

	private bool disposed;

	private int capacity;

	private Dictionary<long, CacheEntry> entries;

	internal int ExitSolution
	{
		get
		{
			return capacity;
		}
		set
		{
			capacity = value;
		}
	}

	internal int EditResource => entries.Count;

	internal PackageSet()
	{
		capacity = 32;
		entries = new Dictionary<long, CacheEntry>();
		disposed = false;
	}

	internal void DeploySelection(List<ConditionProvider> tiles)
	{
		foreach (ConditionProvider item in tiles)
		{
			GenerateConfig(item);
		}
	}

	internal void GenerateConfig(ConditionProvider tile)
	{
		// Tiles flagged RebuildDrive or DetachAssistant are never cached; AddView sets
		// RebuildDrive on every tile it hands out that was not returned unchanged.
		if (tile.RebuildDrive || tile.DetachAssistant)
		{
			return;
		}
		CacheEntry value = new CacheEntry(tile);
		value.lastAccess = DateTime.Now.Ticks;
		// An entry with the same key is replaced by the new one.
		entries[tile.OrderSymbol] = value;
		if (entries.Count <= capacity)
		{
			return;
		}
		// Each pass scans every entry for the smallest lastAccess and removes it: with capacity
		// 32, a 33rd insert evicts one tile.
		while (entries.Count > capacity)
		{
			long oldestAccess = long.MaxValue;
			long oldestKey = 0L;
			foreach (KeyValuePair<long, CacheEntry> item in entries)
			{
				if (item.Value.lastAccess < oldestAccess)
				{
					oldestAccess = item.Value.lastAccess;
					oldestKey = item.Key;
				}
			}
			// Eviction stops if the oldest entry's key is zero or negative.
			if (oldestKey <= 0)
			{
				break;
			}
			tile = entries[oldestKey].tile;
			tile.Dispose();
			entries.Remove(oldestKey);
		}
	}

	internal ConditionProvider AddView(ConditionProvider tile)
	{
		ConditionProvider result = null;
		bool unchanged = false;
		if (entries.ContainsKey(tile.OrderSymbol))
		{
			entries[tile.OrderSymbol].lastAccess = DateTime.Now.Ticks;
			result = entries[tile.OrderSymbol].tile;
			// A cached tile counts as unchanged only when its ListDisk equals the request's; it is
			// then removed from the cache and returned without being reset.
			unchanged = result.ListDisk == tile.ListDisk;
		}
		if (unchanged)
		{
			entries.Remove(tile.OrderSymbol);
		}
		else
		{
			result = null;
			// Below capacity the requested tile is used as is. At capacity, the first cached tile
			// with the same width and height is taken out, adopts the request through JoinWindow
			// and is reset through DisposeDirectory.
			if (entries.Count < capacity)
			{
				result = tile;
			}
			else
			{
				foreach (KeyValuePair<long, CacheEntry> item in entries)
				{
					if (item.Value.tile.ResolveClient == tile.ResolveClient && item.Value.tile.RemoveLine == tile.RemoveLine)
					{
						result = item.Value.tile;
						break;
					}
				}
				if (result == null)
				{
					result = tile;
				}
				else
				{
					entries.Remove(result.OrderSymbol);
					result.JoinWindow(tile);
					result.DisposeDirectory(result.RebuildDomain, !tile.HideBuilder.CloneOutline);
				}
			}
			result.DeleteRegistry = true;
			result.RebuildDrive = true;
		}
		return result;
	}

	internal void AddDomain(int pageIndex)
	{
		foreach (KeyValuePair<long, CacheEntry> item in entries)
		{
			if (item.Value.tile.SelectPackage == pageIndex)
			{
				item.Value.tile.DeleteRegistry = true;
			}
		}
	}

	internal void FreeConfig()
	{
		foreach (KeyValuePair<long, CacheEntry> item in entries)
		{
			item.Value.tile.Dispose();
		}
		entries.Clear();
	}

	protected virtual void UpdatePage(bool disposing)
	{
		if (!disposed)
		{
			FreeConfig();
			disposed = true;
		}
	}

	public void Dispose()
	{
		UpdatePage(disposing: true);
		GC.SuppressFinalize(this);
	}
}
