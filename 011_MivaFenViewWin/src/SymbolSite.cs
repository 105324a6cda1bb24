/*
 * Caches ProjectContext pages by their CleanDialog key, with room for 32 by default.
 * ProcessResource stores a page with a timestamp and evicts the oldest entries beyond capacity.
 * DetachPane takes a page out for reuse or returns the request itself. Stored pages are disposed
 * on eviction, on replacement by another instance, and by ReplaceMenuItem or Dispose.
 */
using System.Collections.Generic;

using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	internal class SymbolSite : System.IDisposable
	{
		private bool disposed;
		private int capacity;
		private Dictionary<long, CacheEntry> cache;

		internal SymbolSite()
		{
			capacity = 32;
			cache = new Dictionary<long, CacheEntry>();
			disposed = false;
		}

		internal int SearchQueue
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

		internal int InsertOutline
		{
			get
			{
				return cache.Count;
			}
		}

		internal void IncreaseStream(List<ProjectContext> pages)
		{
			foreach (ProjectContext pdfViewerPagePaintRequest in pages)
			{
				ProcessResource(pdfViewerPagePaintRequest);
			}
		}

		internal void ProcessResource(ProjectContext page)
		{
			// Pages with ShowDockingPane or LoadPartition set are not stored. DetachPane sets
			// ShowDockingPane on every page it returns except a matching hit.
			if (page.ShowDockingPane || page.LoadPartition) return;

			CacheEntry oldItem;
			// Only a different instance under the same key is disposed, so re-adding the same page
			// keeps it alive.
			if (cache.TryGetValue(page.CleanDialog, out oldItem) && !ReferenceEquals(oldItem.page, page)) oldItem.page.Dispose();
			CacheEntry cacheItem = new CacheEntry(page);
			cacheItem.lastAccess = System.DateTime.Now.Ticks;
			cache[page.CleanDialog] = cacheItem;

			if (cache.Count > capacity)
			{

				// Each pass scans for the smallest lastAccess. Adding a 33rd page at capacity 32
				// removes one entry.
				while (cache.Count > capacity)
				{

					long obsoleteCacheItemTimestamp = long.MaxValue;
					long obsoleteCacheItemPageHashCode = 0;

					foreach (var cacheCouple in cache)
					{
						if (cacheCouple.Value.lastAccess < obsoleteCacheItemTimestamp)
						{
							obsoleteCacheItemTimestamp = cacheCouple.Value.lastAccess;
							obsoleteCacheItemPageHashCode = cacheCouple.Key;
						}
					}

					// A key of zero or below stops eviction and leaves the cache above capacity.
					// So does finding no entry older than long.MaxValue.
					if (obsoleteCacheItemPageHashCode <= 0) break;

					page = cache[obsoleteCacheItemPageHashCode].page;

					page.Dispose();
					cache.Remove(obsoleteCacheItemPageHashCode);
				}
			}
		}

		/// <summary>
		/// On a hit with matching ResolveTeltanex, the cached page is removed from the cache and
		/// handed back to the caller. On a miss, the request itself is returned while there is
		/// room. When the cache is full, a cached page with the same InsertBookmark and
		/// ClearTemplate is taken out and reused for the request.
		/// </summary>
		internal ProjectContext DetachPane(ProjectContext request)
		{
			ProjectContext retval = null;
			bool found = false;
			if (cache.ContainsKey(request.CleanDialog))
			{
				// A hit refreshes the timestamp even when the flags differ and the entry stays.
				cache[request.CleanDialog].lastAccess = System.DateTime.Now.Ticks;
				retval = cache[request.CleanDialog].page;
				found = retval.ResolveTeltanex == request.ResolveTeltanex;
			}
			if (found)
			{
				cache.Remove(request.CleanDialog);
			}
			else
			{
				// Clears a cached page whose ResolveTeltanex did not match; that entry stays in the
				// cache.
				retval = null;

				if (cache.Count < capacity)
				{
					retval = request;
				}
				else
				{

					foreach (var cacheCouple in cache)
					{
						if (cacheCouple.Value.page.InsertBookmark == request.InsertBookmark &&
							cacheCouple.Value.page.ClearTemplate == request.ClearTemplate)
						{
							retval = cacheCouple.Value.page;
							break;
						}
					}

					if (retval == null)
					{
						retval = request;
					}
					else
					{
						cache.Remove(retval.CleanDialog);
						// DisposeFile and GenerateResource reinitialise the reused page from the
						// request before it is returned.
						retval.DisposeFile(request);
						retval.GenerateResource(retval.ExtractOptions, !request.ListClient);
					}
				}

				retval.AttachPage = true;
				retval.ShowDockingPane = true;
			}

			return retval;
		}

		internal void ReplaceEmulator(int pageIndex)
		{

			foreach (var cacheCouple in cache)
			{
				if (cacheCouple.Value.page.GeneratePackage == pageIndex)
				{
					cacheCouple.Value.page.AttachPage = true;
				}
			}
		}

		internal void ReplaceMenuItem()
		{

			foreach (var cacheCouple in cache)
			{
				cacheCouple.Value.page.Dispose();
			}

			cache.Clear();
		}

		/// <summary>
		/// disposed makes the clearing run only once.
		/// </summary>
		protected virtual void CloneStore(bool disposing)
		{

			if (!this.disposed)
			{
				ReplaceMenuItem();

			}
			this.disposed = true;
		}

		public void Dispose()
		{
			CloneStore(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// lastAccess holds DateTime.Now ticks, which eviction compares.
		/// </summary>
		private class CacheEntry
		{
			internal ProjectContext page;
			internal long lastAccess;

			internal CacheEntry(ProjectContext page)
			{
				this.page = page;
			}

			public override string ToString()
			{
				return page.ToString();
			}
		}
	}
}
