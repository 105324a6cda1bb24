/*
 * Tracks which page values have been seen under each long key: the key comes from ResolveResource
 * and the value from LoadDomain. SaveOptions records a page, BuildProcess checks for it, and the
 * ExitGroup overloads remove pages. SaveNetwork drops whole keys by their sign bit. A key is kept
 * only while its set is non-empty.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
	internal class ControlContext
	{
		private Dictionary<long, HashSet<int>> pagesByKey;


		internal ControlContext()
		{
			this.pagesByKey = new Dictionary<long, HashSet<int>>();
		}


		/// <summary>
		/// Counts distinct keys, not pages. Two pages that share a ResolveResource count once.
		/// </summary>
		internal int SplitSolution
		{
			get
			{
				return this.pagesByKey.Count;
			}
		}


		/// <param name="page"></param>
		internal void SaveOptions(PageOptions page)
		{
			if (!this.pagesByKey.ContainsKey(page.ResolveResource))
			{
				this.pagesByKey[page.ResolveResource] = new HashSet<int> { page.LoadDomain };
			}
			else
			{
				// Adding a LoadDomain that is already present leaves the set unchanged, so
				// repeated saves of one page have no effect.
				bool added = this.pagesByKey[page.ResolveResource].Add(page.LoadDomain);
			}
		}

		/// <param name="page"></param>
		internal bool BuildProcess(PageOptions page)
		{
			bool result = false;
			if (this.pagesByKey.ContainsKey(page.ResolveResource))
			{
				result = this.pagesByKey[page.ResolveResource].Contains(page.LoadDomain);
			}
			return result;
		}

		/// <param name="page"></param>
		internal bool ExitGroup(PageOptions page)
		{
			bool result = false;

			if (this.pagesByKey.ContainsKey(page.ResolveResource))
			{
				HashSet<int> set = this.pagesByKey[page.ResolveResource];
				if (set.Contains(page.LoadDomain))
				{
					result = set.Remove(page.LoadDomain);
					// Dropping the emptied set keeps the key count in SplitSolution equal to the
					// number of keys that still hold pages.
					if (set.Count == 0)
					{
						bool removed = this.pagesByKey.Remove(page.ResolveResource);
					}
				}
			}

			return result;
		}

		/// <param name="pages"></param>
		internal void ExitGroup(IEnumerable<PageOptions> pages)
		{
			foreach (PageOptions pageInformation in pages)
			{
				bool result = this.ExitGroup(pageInformation);
			}
		}

		/// <param name="flag"></param>
		internal void SaveNetwork(int flag)
		{
			if (this.pagesByKey.Count > 0)
			{
				// The keys are copied first because removing from the dictionary while enumerating
				// its Keys collection would throw.
				long[] keys = new long[this.pagesByKey.Count];
				this.pagesByKey.Keys.CopyTo(keys, 0);

				for (int i = 0; i < keys.Length; i++)
				{
					// Bit 63 is 1 for negative keys and 0 otherwise, so a flag of 1 removes every
					// negative key and a flag of 0 removes the rest. Any other flag matches
					// nothing.
					if (((keys[i] >> 63) & 1) == flag)
					{
						bool removed = this.pagesByKey.Remove(keys[i]);
					}
				}
			}
		}
	}
}
