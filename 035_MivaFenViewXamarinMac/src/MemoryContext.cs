/*
 * Caches rendered tile data by tile key with a size limit. When a new key pushes the count over
 * the limit, it evicts the least recently accessed entry. Eviction, replacement, a zoom mismatch,
 * BatchBuildOutline and the zoom purge all call IncreasePartition on the dropped data first.
 * UnregisterLine removes entries without that call.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	class MemoryContext
	{
		int capacity;
        Dictionary<int, AssemblyTable> entries;

        internal MemoryContext()
        {
            capacity = 32;	// initial cache size

			entries = new Dictionary<int, AssemblyTable>();
        }

        internal int SelectTeltanex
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

        /// <summary>
        /// Storing a key that already exists calls IncreasePartition on the old data, replaces it
        /// in place and refreshes its access time, so a replacement never evicts anything.
        /// </summary>
        internal void ProcessTeltanex(PluginSettings drawData)
        {
            DateTime ltsNow;
			
			if (entries.ContainsKey(drawData.activeWrapper.RebuildIcon))
			{
				AssemblyTable ai = entries[drawData.activeWrapper.RebuildIcon];

				ai.drawData.IncreasePartition();

				ai.drawData = drawData;
				ltsNow = DateTime.Now;
				ai.lastAccess = ltsNow.Ticks;
				return;
			}
			
			AssemblyTable inter = new AssemblyTable(drawData);

			ltsNow = DateTime.Now;
			inter.lastAccess = ltsNow.Ticks;

            entries[drawData.activeWrapper.RebuildIcon] = inter;

            // Only a new key can push the count over capacity, and only by one, so a single
            // eviction restores the limit.
            if (entries.Count > capacity)
            {
				long older = long.MaxValue;
				int olderSeat = 0;

				foreach (var valuePair in entries)
				{
					if (valuePair.Value.lastAccess < older)
					{
						older = valuePair.Value.lastAccess;
						olderSeat = valuePair.Key;
					}
				}
				
				entries[olderSeat].drawData.IncreasePartition();

				bool xx = entries.Remove(olderSeat);	// old seat
            }
        }

        internal PluginSettings RemoveLine(int key, double zoom, bool force)
        {
            PluginSettings drawData = null;
			
			if (entries.ContainsKey(key))
            {
                AssemblyTable ai = entries[key];

				// The non-short-circuit | on two plain bools acts like ||. Without force, data
				// made at another zoom is released and removed, and the method returns null.
				if ((ai.drawData.colorHandle == zoom) | force)
				{
					ai.lastAccess = DateTime.Now.Ticks;

					drawData = ai.drawData;
				}
				else
				{
					ai.drawData.IncreasePartition();

					bool xx = entries.Remove(key);	// old zoom
				}
            }

            return drawData;
        }

        internal void UnregisterLine(AspectManager tile)
        {
            if (entries.ContainsKey(tile.RebuildIcon))
            {
                bool xx = entries.Remove(tile.RebuildIcon);
            }
        }

        internal void BatchBuildOutline()
        {
            foreach (var valuePair in entries)
            {
				valuePair.Value.drawData.IncreasePartition();
            }

            entries.Clear();
        }

		/// <summary>
		/// Keys are copied first because removing from a Dictionary while enumerating it throws.
		/// </summary>
		internal void IncreasePartition(double zoom)
		{
			int[] xr = new int[entries.Count];

			entries.Keys.CopyTo(xr, 0);

			for (int i = 0; i < xr.Length; i++)
			{
				AssemblyTable ai = entries[xr[i]];

				if (ai.drawData.colorHandle != zoom)
				{
					ai.drawData.IncreasePartition();

					entries.Remove(xr[i]);
				}
			}
		}

		private class AssemblyTable
		{
			internal PluginSettings drawData;
			internal long lastAccess;

			internal AssemblyTable(PluginSettings drawData)
			{
				this.drawData = drawData;
			}
		}
    }
}
