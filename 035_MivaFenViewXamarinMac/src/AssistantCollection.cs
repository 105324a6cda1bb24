using System;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Rendering;

using CoreGraphics;
using CoreImage;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Class that stores render lists for limited number of pages.
	/// If renderings queue exeeds, least recently accessed rendering list is removed.
	/// </summary>
	internal class AssistantCollection
	{
		int _maximumRenderingsInCache;
		/// <summary>
		/// Keyed by page instance. Each entry holds a render list and the tick count of its last
		/// access, which is used to pick the least recently used page.
		/// </summary>
		Dictionary<PdfPage, _StorageInfo> _renderings;

		/// <summary>
		/// Creates new instance of RenderingQueue class.
		/// </summary>
		internal AssistantCollection()
		{
			this._maximumRenderingsInCache = 32;
			this._renderings = new Dictionary<PdfPage, _StorageInfo>();
		}

		/// <summary>
		/// Maximum renderings count queue can keep.
		/// </summary>
		internal int RemoveCondition
		{
			get { return this._maximumRenderingsInCache; }
			set
			{
				this._maximumRenderingsInCache = value;
			}
		}

		/// <summary>
		/// Adds rendering to the renderings queue.
		/// </summary>
		internal void UpdateDomain(PdfPage page, PdfRenderList renderList)
		{

			// Replacing the list of a page that is already cached refreshes its access time but
			// never triggers eviction, because the count does not grow.
			if (this._renderings.ContainsKey(page))
			{
				var storageInfo = this._renderings[page];

				storageInfo.RenderList = renderList;
				storageInfo.LastAccessTicks = System.DateTime.Now.Ticks;
			}
			else
			{
				var storageInfo = new _StorageInfo(renderList);
				storageInfo.LastAccessTicks = System.DateTime.Now.Ticks;

				// The new entry is inserted before the size check, so the cache briefly holds one
				// item over the limit. At most one entry is evicted per call.
				this._renderings[page] = storageInfo;

				// remove the most older access rendering
				if (this._renderings.Count > this._maximumRenderingsInCache)
				{
					// determine the oldest accessed rendering
					var smallestAccessedTicks = Int64.MaxValue;
					PdfPage pageToRemove = null;

					// This is a linear scan over every entry on each overflowing insert. The new
					// entry carries the newest ticks, so it is evicted only if the clock reading
					// did not advance.
					foreach (var item in this._renderings)
					{
						if (item.Value.LastAccessTicks < smallestAccessedTicks)
						{
							smallestAccessedTicks = item.Value.LastAccessTicks;
							pageToRemove = item.Key;
						}
					}

					// Removing an entry drops only the reference. Nothing is disposed here.
					if (pageToRemove != null) this._renderings.Remove(pageToRemove);
				}
			}
		}

		/// <summary>
		/// Returns rendering for the page from the storage.
		/// </summary>
		internal PdfRenderList ProcessControl(PdfPage page)
		{
			PdfRenderList renderList = null;

			if (this._renderings.ContainsKey(page))
			{
				var storageInfo = this._renderings[page];

				// A read refreshes the entry's access time, so pages that are fetched often
				// survive eviction. A miss returns null.
				storageInfo.LastAccessTicks = System.DateTime.Now.Ticks;

				renderList = storageInfo.RenderList;
			}

			return renderList;
		}

		/// <summary>
		/// Removes rendering for page from the queue if there is such rendering in the queue.
		/// </summary>
		/// <param name="page">Page.</param>
		internal void UpdateSymbol(PdfPage page)
		{
			if (this._renderings.ContainsKey(page)) this._renderings.Remove(page);
		}

		/// <summary>
		/// Removes all renderings from the queue and disposes them.
		/// </summary>
		internal void DisconnectForm()
		{
			this._renderings.Clear();
		}

		/// <summary>
		/// A reference type, so updating a field of a looked-up entry changes the stored entry in
		/// place.
		/// </summary>
		class _StorageInfo
		{
			internal PdfRenderList RenderList;
			internal long LastAccessTicks;

			internal _StorageInfo(PdfRenderList renderList)
			{
				this.RenderList = renderList;
			}
		}
	}
}
