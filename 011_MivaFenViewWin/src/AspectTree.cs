/*
 * Keeps a size-bounded cache of rendered tiles keyed by tile key, evicting the least recently used
 * entry. Each entry holds a ComponentStack and a tick timestamp that is refreshed on insert and on
 * a matching lookup. A stack that is replaced, evicted, dropped for a zoom mismatch or cleared has
 * RebuildTextFile called on it, which releases its bitmap and pinned pixels. SelectLine removes an
 * entry without that call.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
#pragma warning disable 1591
	class AspectTree
	{
		int maxCount;
		System.Collections.Generic.Dictionary<int, CacheEntry> entries;

		internal AspectTree()
		{
			// Default capacity of 32 entries; GenerateStream can change it, and the limit is only
			// checked when a new key is inserted.
			this.maxCount = 32;
			entries = new System.Collections.Generic.Dictionary<int, CacheEntry>();
		}

		internal int GenerateStream
		{
			get { return maxCount; }
			set { this.maxCount = value; }
		}

		/// <summary>
		/// Stores a stack under its tile key; an existing stack for that key is released before
		/// being replaced. When a new key pushes the count past maxCount, for example the 33rd key
		/// with the default limit, one entry with the smallest lastAccess is released and removed.
		/// </summary>
		internal void HideSolution(ComponentStack action)
		{
			if (this.entries.ContainsKey(action.valuesEnabled.JoinDialog))
			{
				CacheEntry currAction = entries[action.valuesEnabled.JoinDialog];
				currAction.stack.RebuildTextFile();
				currAction.stack = action;
				currAction.lastAccess = DateTime.Now.Ticks;
			}
			else
			{
				CacheEntry newAction = new CacheEntry(action);
				newAction.lastAccess = DateTime.Now.Ticks;
				entries[action.valuesEnabled.JoinDialog] = newAction;

				if (entries.Count > this.maxCount)
				{
					long minAccess = long.MaxValue;
					int minKey = 0;
					for (System.Collections.Generic.Dictionary<int, CacheEntry>.Enumerator enumerator = entries.GetEnumerator(); enumerator.MoveNext(); )
					{
						KeyValuePair<int, CacheEntry> keyValue = enumerator.Current;
                        if (keyValue.Value.lastAccess < minAccess)
                        {
                            minAccess = keyValue.Value.lastAccess;
                            minKey = keyValue.Key;
                        }
					}
					entries[minKey].stack.RebuildTextFile();
					bool success = entries.Remove(minKey);
				}
			}
		}

		/// <summary>
		/// Returns the cached stack when its zoom (firstPath) equals yJoin exactly or
		/// matchingFormats is true, refreshing its timestamp. A mismatched entry is released and
		/// removed, and an unknown key also returns null.
		/// </summary>
		internal ComponentStack NavigateDatabase(int jobNumber, double yJoin, bool matchingFormats)
		{
			ComponentStack comp = null;
			if (this.entries.ContainsKey(jobNumber))
			{
				CacheEntry currAction = this.entries[jobNumber];

				if (currAction.stack.firstPath == yJoin || matchingFormats)
				{
					currAction.lastAccess = DateTime.Now.Ticks;
					comp = currAction.stack;
				}
				else
				{
					currAction.stack.RebuildTextFile();
					bool success = this.entries.Remove(jobNumber);
				}
			}
			return comp;
		}

		/// <summary>
		/// Removes the entry for the tile without calling RebuildTextFile on its stack.
		/// </summary>
		internal void SelectLine(ComponentSerializer pageJob)
		{
			if (entries.ContainsKey(pageJob.JoinDialog))
			{
				bool success = entries.Remove(pageJob.JoinDialog);
			}
		}

		/// <summary>
		/// Releases every cached stack, then empties the dictionary.
		/// </summary>
		internal void DetachProject()
		{
            for (Dictionary<int, CacheEntry>.Enumerator enumerator = entries.GetEnumerator(); enumerator.MoveNext(); )
            {
                KeyValuePair<int, CacheEntry> keyValue = enumerator.Current;
                keyValue.Value.stack.RebuildTextFile();
            }
			entries.Clear();
		}

		internal void RebuildTextFile(double yJoin)
		{
			// Keys are copied first because removing from a Dictionary while enumerating it
			// throws.
			int[] keys = new int[entries.Count];
			entries.Keys.CopyTo(keys, 0);

			for (int i = 0; i < keys.Length; i++)
			{
				CacheEntry currAction = entries[keys[i]];
				if (currAction.stack.firstPath != yJoin)
				{
					currAction.stack.RebuildTextFile();
					entries.Remove(keys[i]);
				}
			}
		}

		class CacheEntry
		{
			internal ComponentStack stack;
			internal long lastAccess;

			internal CacheEntry(ComponentStack stack)
			{
				this.stack = stack;
			}
		}
	}
#pragma warning restore 1591
}
