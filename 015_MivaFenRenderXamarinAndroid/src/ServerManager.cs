/*
 * Keeps an ordered list of DirectoryTable entries and trims its tail using PrintDockingPane tests
 * between neighbouring entries; ShowDomain appends, JoinImage replaces the tail, and ReduceOutline
 * collapses it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ServerManager
	{
		internal List<DirectoryTable> versionCache;

		internal ServerManager()
		{
			this.versionCache = new List<DirectoryTable>();
		}

		internal void ShowDomain(DirectoryTable item)
		{
			int count = this.versionCache.Count;
			// Before appending, the last entry is dropped when the one before it rejects it; for
			// example, [a,b] with a.PrintDockingPane(b) false becomes [a,item].
			if (count > 1 && !this.versionCache[count - 2].PrintDockingPane(this.versionCache[count - 1]))
			{
				this.versionCache.RemoveAt(count - 1);
			}
			this.versionCache.Add(item);
		}

		internal void JoinImage(DirectoryTable item)
		{
			if (this.versionCache.Count > 0)
			{
				this.versionCache[this.versionCache.Count - 1] = item;
				return;
			}
			this.versionCache.Add(item);
		}

		internal void ReduceOutline(bool closed)
		{
			int num = this.versionCache.Count;
			while (num > 1)
			{
				if (this.versionCache[num - 2].PrintDockingPane(this.versionCache[num - 1]))
				{
					break;
				}
				// The last entry overwrites its predecessor, so [a,b,c] with b rejecting c becomes
				// [a,c].
				DirectoryTable directoryTable = this.versionCache[num - 1];
				this.versionCache.RemoveAt(num - 1);
				num = this.versionCache.Count;
				this.versionCache[num - 1] = directoryTable;
			}
			if (closed)
			{
				while (num > 1)
				{
					// Trailing entries are removed until one passes against the first entry,
					// always leaving at least one entry.
					if (this.versionCache[num - 1].PrintDockingPane(this.versionCache[0]))
					{
						break;
					}
					this.versionCache.RemoveAt(num - 1);
					num = this.versionCache.Count;
				}
			}
		}
	}
}
