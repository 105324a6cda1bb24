/*
 * Caches one PdfRenderList per PdfPage and evicts the least recently used page once more than
 * capacity pages (default 32) are held. Storing or looking up a page refreshes its tick stamp, and
 * storing for a page already present overwrites its list. Evicted, removed and cleared lists are
 * simply dropped from the dictionary, with nothing released.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	class StreamSerializer
	{
		private class PathSettings
		{
			internal PdfRenderList renderList;

			internal long lastTime;

			internal PathSettings(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}
		}

		private int capacity;

		private Dictionary<PdfPage, PathSettings> renders;

		internal StreamSerializer()
		{
			this.capacity = 32;

			this.renders = new Dictionary<PdfPage, PathSettings>();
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

		internal void FreeBitmap(PdfPage page, PdfRenderList renderList)
		{
			if (this.renders.ContainsKey(page))
			{
				var settings = this.renders[page];

				settings.renderList = renderList;
				settings.lastTime = DateTime.Now.Ticks;
			}
			else
			{
				var settings = new PathSettings(renderList);

				settings.lastTime = DateTime.Now.Ticks;

				this.renders[page] = settings;

				// Eviction happens only when a new page is inserted. The scan picks the entry with
				// the smallest lastTime.
				if (this.renders.Count > this.capacity)
				{
					// get settings with oldest lastTime
					long lastTime = long.MaxValue;
					PdfPage key = null;

					foreach (var item in this.renders)
					{
						if (item.Value.lastTime < lastTime)
						{
							lastTime = item.Value.lastTime;
							key = item.Key;
						}
					}

					if (key != null)
					{
						this.renders.Remove(key);
					}
				}
			}
		}

		/// <summary>
		/// Returns null for a page that is not cached, and refreshes the stamp on a hit.
		/// </summary>
		internal PdfRenderList CheckDatabase(PdfPage page)
		{
			PdfRenderList renderList = null;

			if (this.renders.ContainsKey(page))
			{
				var settings = this.renders[page];

				settings.lastTime = DateTime.Now.Ticks;
				renderList = settings.renderList;
			}

			return renderList;
		}

		internal void DisconnectAssistant(PdfPage page)
		{
			if (this.renders.ContainsKey(page))
			{
				var p = this.renders.Remove(page);
			}
		}

		internal void CheckComponent()
		{
			this.renders.Clear();
		}
	}
}
