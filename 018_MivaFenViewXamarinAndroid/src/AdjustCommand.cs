/*
 * Splits PDF pages into fixed-size pixel tiles, renders missing tiles on the thread pool and
 * caches the finished bitmaps. ActionService looks up a tile in DeviceCollection by a key built
 * from page index, row and column. On a miss or a zoom change it fetches the page's render list
 * and queues a DomainService job that fills a ServerHelper's pixel buffer. When the job posts
 * back, the tile goes into the cache and the view is told, or a cancelled tile's bitmap is
 * disposed.
 */
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	internal class GroupSite
	{
		/// <summary>
		/// Skips three bytes, reads the fourth and complements it, then reads everything left in
		/// the stream. When bit 32 of the complemented byte is set, every returned byte is
		/// bit-inverted. The buffer is sized from Length and Position, so the stream must support
		/// both.
		/// </summary>
		internal static byte[] IncreaseControl(long length, Stream stream)
		{
			for (int i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}

			ushort value = (ushort)stream.ReadByte();

			value = (ushort)~value;

			byte[] result = new byte[stream.Length - stream.Position];

			int readCount = stream.Read(result, 0, result.Length);

			if ((value & 32) != 0)
			{
				for (int i = 0; i < result.Length; i++)
				{
					result[i] = (byte)~result[i];
				}
			}

			return result;
		}
	}

	internal class BitmapLayout
	{
		internal int logCount;

		internal int activeCaption;

		internal BitmapLayout(int first, int second)
		{
			this.logCount = first;

			this.activeCaption = second;
		}
	}

	/// <summary>
	/// Orders StubLoader objects by ascending managerToken; equal tokens compare as 0.
	/// </summary>
	internal class DeploymentSettings : IComparer<StubLoader>
	{
		public int Compare(StubLoader x, StubLoader y)
		{
			if (x.managerToken < y.managerToken)
			{
				return -1;
			}
			else if (x.managerToken > y.managerToken)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// On-screen rectangle of one visual page: logCount and activeCaption are its left and top, and
	/// keywordsInitialized and nameHandle are its width and height.
	/// </summary>
	internal class StubLoader
	{
		internal int logCount, activeCaption, keywordsInitialized, nameHandle, lineID, lastSession;

		internal double generatorID;

		internal int managerToken;

		internal PdfVisualPage idLength;

		internal object nextLock;

		internal StubLoader(PdfVisualPage visualPage, int left, int top, int width, int height)
		{
			this.idLength = visualPage;

			this.logCount = left;

			this.activeCaption = top;

			this.keywordsInitialized = width;

			this.nameHandle = height;

			this.lineID = 0;

			this.lastSession = 0;
		}

		/// <summary>
		/// Maps a point to page units by its relative offset from the rectangle's top-left corner.
		/// For example, left 100, width 200 and a 612-wide page put x = 200 at 0.5 × 612 = 306. Y
		/// is scaled the same way from the top, with no flip.
		/// </summary>
		internal PdfPoint DisableDisk(double x, double y)
		{
			return new PdfPoint { X = (x - this.logCount) / keywordsInitialized * idLength.Page.Width, Y = (y - this.activeCaption) / nameHandle * idLength.Page.Height };
		}

		/// <summary>
		/// Measures, per axis, how much of this rectangle lies inside the viewport (left, top,
		/// width, height) and stores the covered area ratio in generatorID.
		/// </summary>
		internal void FindControl(double left, double top, double width, double height)
		{
			double visibleWidth = 0;

			double visibleHeight = 0;

			// adjust visibleWidth

			if (this.logCount < left)
			{
				// The rectangle starts left of the viewport, so only its part right of the
				// viewport's left edge counts. Layout left 0 and width 100 with viewport left 50
				// give 50, and full height then gives a ratio of 0.5.
				visibleWidth = this.logCount + this.keywordsInitialized - left;

				if (visibleWidth > width)
				{
					visibleWidth = width;
				}
			}
			else
			{
				visibleWidth = this.keywordsInitialized;

				if (this.logCount - left + visibleWidth > width)
				{
					visibleWidth = width - (this.logCount - left);
				}
			}

			// adjust visibleHeight

			if (this.activeCaption < top)
			{
				visibleHeight = this.activeCaption + this.nameHandle - top;

				if (visibleHeight > height)
				{
					visibleHeight = height;
				}
			}
			else
			{
				visibleHeight = this.nameHandle;

				if (this.activeCaption - top + visibleHeight > height)
				{
					visibleHeight = height - (this.activeCaption - top);
				}
			}

			generatorID = visibleWidth * visibleHeight / (this.keywordsInitialized * this.nameHandle);
		}
	}

	/// <summary>
	/// Holds one tile's pixel buffer and its zoom (lineID), and turns the buffer into an Android
	/// bitmap on the first request.
	/// </summary>
	internal class ServerHelper
	{
		bool swapRedBlue;

		Bitmap bitmap;

		internal ServerStream keywordsInitialized;

		int[] pixels;

		internal double lineID;

		internal ServerHelper(ServerStream tileInfo)
		{
			keywordsInitialized = tileInfo;
		}

		/// <summary>
		/// Builds the bitmap lazily from UpdateStream, sized from the tile's pixel rectangle, then
		/// drops the array. Later reads return the same bitmap, so the buffer must be filled before
		/// the first read.
		/// </summary>
		internal Bitmap TogglePath
		{
			get
			{
				if (bitmap == null)
				{
					var bitmapBits = pixels;

					if (swapRedBlue)
					{
						bitmapBits = new int[pixels.Length];

						for (int i = 0; i < pixels.Length; i++)
						{
							// Swaps red and blue in each packed pixel: the mask keeps alpha and
							// green, bits 16–23 move to 0–7 and bits 0–7 move to 16–23, so
							// 0xAARRGGBB becomes 0xAABBGGRR.
							bitmapBits[i] = (int)(pixels[i] & 0xFF00FF00L) | ((pixels[i] >> 16) & 0xFF) | ((pixels[i] << 16) & 0xFF0000);
						}
					}

					int width = keywordsInitialized.previousVariable - keywordsInitialized.idLength;

					int height = keywordsInitialized.activeGenerator - keywordsInitialized.nextLock;

					bitmap = Bitmap.CreateBitmap(bitmapBits, width, height, Bitmap.Config.Argb8888);
					pixels = null;
				}

				return bitmap;
			}
		}

		internal void SaveReference(object[] args)
		{
			this.swapRedBlue = args[0] != null;
		}

		internal void DisableQueue()
		{
			if (bitmap != null)
				bitmap.Dispose();
		}

		internal int[] UpdateStream
		{
			get { return pixels; }
			set { pixels = value; }
		}
	}

	/// <summary>
	/// Least-recently-used cache of finished tiles keyed by ServerStream.CheckStore, holding at
	/// most UpdateForm entries (32 by default). Replacement, eviction, zoom mismatch and clearing
	/// dispose the dropped tile's bitmap; TogglePath does not.
	/// </summary>
	internal class DeviceCollection
	{
		class CacheEntry
		{
			internal ServerHelper tile;

			internal long lastAccess;

			internal CacheEntry(ServerHelper tile)
			{
				this.tile = tile;
			}
		}

		int capacity;
		Dictionary<int, CacheEntry> entries;

		internal DeviceCollection()
		{
			capacity = 32;
			entries = new Dictionary<int, CacheEntry>();
		}

		internal int UpdateForm
		{
			get { return capacity; }
			set { capacity = value; }
		}

		internal void PrintTeltanex(ServerHelper tile)
		{
			if (entries.ContainsKey(tile.keywordsInitialized.CheckStore))
			{
				var cacheEntry = entries[tile.keywordsInitialized.CheckStore];

				cacheEntry.tile.DisableQueue();

				cacheEntry.tile = tile;

				cacheEntry.lastAccess = DateTime.Now.Ticks;

				return;
			}

			var newCacheEntry = new CacheEntry(tile) { lastAccess = DateTime.Now.Ticks };

			entries[tile.keywordsInitialized.CheckStore] = newCacheEntry;

			if (entries.Count > capacity)
			{
				long minLastCacheEntryAccess = long.MaxValue;

				int keyOfMinLastCacheEntryAccess = 0;

				foreach (var pair in entries)
				{
					if (pair.Value.lastAccess < minLastCacheEntryAccess)
					{
						minLastCacheEntryAccess = pair.Value.lastAccess;

						keyOfMinLastCacheEntryAccess = pair.Key;
					}
				}

				entries[keyOfMinLastCacheEntryAccess].tile.DisableQueue();

				entries.Remove(keyOfMinLastCacheEntryAccess);
			}
		}

		/// <summary>
		/// Returns the cached tile when its zoom matches or ignoreZoom is set, and refreshes its
		/// stamp. A tile at another zoom is disposed and removed, and null is returned.
		/// </summary>
		internal ServerHelper ToggleReference(int key, double zoom, bool ignoreZoom)
		{
			ServerHelper result = null;

			if (entries.ContainsKey(key))
			{
				var cacheEntry = entries[key];

				if (cacheEntry.tile.lineID == zoom || ignoreZoom)
				{
					cacheEntry.lastAccess = DateTime.Now.Ticks;

					result = cacheEntry.tile;
				}
				else
				{
					cacheEntry.tile.DisableQueue();

					entries.Remove(key);
				}
			}

			return result;
		}

		internal void TogglePath(ServerStream tileInfo)
		{
			if (entries.ContainsKey(tileInfo.CheckStore))
			{
				entries.Remove(tileInfo.CheckStore);
			}
		}

		internal void SaveReference()
		{
			foreach (var pair in entries)
			{
				pair.Value.tile.DisableQueue();
			}

			entries.Clear();
		}

		/// <summary>
		/// Drops every tile whose zoom differs from the given one. The keys are copied first
		/// because removing from a Dictionary while enumerating it throws
		/// InvalidOperationException.
		/// </summary>
		internal void DisableQueue(double zoom)
		{
			int resultsCount = entries.Count;

			int[] keys = new int[resultsCount];

			entries.Keys.CopyTo(keys, 0);

			for (int i = 0; i < keys.Length; i++)
			{
				CacheEntry cacheEntry = entries[keys[i]];

				if (cacheEntry.tile.lineID != zoom)
				{
					cacheEntry.tile.DisableQueue();

					entries.Remove(keys[i]);
				}
			}
		}
	}

	/// <summary>
	/// One tile of a page: logCount is the tile edge in pixels, and row and column place the tile
	/// in the page's grid. idLength, nextLock, previousVariable and activeGenerator bound its pixel
	/// rectangle, and currentData holds the rendered area as x, y, width and height.
	/// </summary>
	internal class ServerStream
	{
		internal const int logCount = 512;

		internal const int activeCaption = 16;

		StubLoader pageLayout;

		int key, pageIndex, row, column;

		internal bool managerToken;

		internal int idLength, nextLock, previousVariable, activeGenerator;

		internal int[] currentData;

		internal PdfStandardRectangle lastContainer;

		internal int optionsAvailable;

		internal PdfStandardRectangle idAvailable;

		internal ServerStream(StubLoader pageLayout, byte row, byte column)
		{
			this.pageLayout = pageLayout;

			this.pageIndex = pageLayout.idLength.ToggleReference;

			this.row = row;

			this.column = column;

			// Packs page index, row and column into one key, each of row and column fitting in 8
			// bits; page 2, row 1, column 3 gives 131072 + 256 + 3 = 131331.
			this.key = (pageIndex << 16) + (row << 8) + column;
		}

		internal StubLoader CloseQueue
		{
			get { return pageLayout; }
			set { pageLayout = value; }
		}

		internal int CheckStore
		{
			get { return key; }
		}

		internal int NavigateImage
		{
			get { return pageIndex; }
		}

		internal int RegisterAddin
		{
			get { return row; }
		}

		internal int ClearDevice
		{
			get { return column; }
		}

		/// <summary>
		/// Sets idAvailable to the part of the page box this tile covers by scaling its 512-pixel
		/// offset and size against the rendered width (currentData[2]) or height (currentData[3]),
		/// then clamping the far edge. At rotation 0, width 1024 and box width 612 put column 1 at
		/// LLX + 306 to LLX + 612.
		/// </summary>
		internal void AttachMethod(int rotation)
		{
			double left = lastContainer.LLX;

			double bottom = lastContainer.LLY;

			double right = lastContainer.URX;

			double top = lastContainer.URY;

			switch (rotation)
			{
				case 0:
				case 360:

					left = lastContainer.LLX + ((double)column * logCount) / currentData[2] * lastContainer.Width;

					right = left + ((double)logCount) / currentData[2] * lastContainer.Width;

					if (right > lastContainer.URX)
					{
						right = lastContainer.URX;
					}

					top = lastContainer.URY - ((double)row * logCount) / currentData[3] * lastContainer.Height;

					bottom = top - ((double)logCount) / currentData[3] * lastContainer.Height;

					if (bottom < lastContainer.LLY)
					{
						bottom = lastContainer.LLY;
					}

					break;

				// At 90 degrees rows advance along x and columns upward from the bottom, so the
				// width scaling uses currentData[3].
				case 90:
				case -270:

					left = lastContainer.LLX + ((double)row * logCount) / currentData[3] * lastContainer.Width;

					right = left + ((double)logCount) / currentData[3] * lastContainer.Width;

					if (right > lastContainer.URX)
					{
						right = lastContainer.URX;
					}

					bottom = lastContainer.LLY + ((double)column * logCount) / currentData[2] * lastContainer.Height;

					top = bottom + ((double)logCount) / currentData[2] * lastContainer.Height;

					if (top > lastContainer.URY)
					{
						top = lastContainer.URY;
					}

					break;

				case 180:
				case -180:

					right = lastContainer.URX - ((double)column * logCount) / currentData[2] * lastContainer.Width;

					left = right - ((double)logCount) / currentData[2] * lastContainer.Width;

					if (left < lastContainer.LLX)
					{
						left = lastContainer.LLX;
					}

					bottom = lastContainer.LLY + ((double)row * logCount) / currentData[3] * lastContainer.Height;

					top = bottom + ((double)logCount) / currentData[3] * lastContainer.Height;

					if (top > lastContainer.URY)
					{
						top = lastContainer.URY;
					}

					break;

				case 270:
				case -90:

					top = lastContainer.URY - ((double)column * logCount) / currentData[2] * lastContainer.Height;

					bottom = top - ((double)logCount) / currentData[2] * lastContainer.Height;

					if (bottom < lastContainer.LLY)
					{
						bottom = lastContainer.LLY;
					}

					right = lastContainer.URX - ((double)row * logCount) / currentData[3] * lastContainer.Width;

					left = right - ((double)logCount) / currentData[3] * lastContainer.Width;

					if (left < lastContainer.LLX)
					{
						left = lastContainer.LLX;
					}

					break;
			}

			idAvailable = new PdfStandardRectangle(left, bottom, right, top);
		}

		public override string ToString()
		{
			return string.Format("[Tile: row={0}, col={1}, index={2}]", pageIndex, row, column);
		}
	}

	internal class ActionService
	{
		PdfCoreView view;

		DeviceCollection tileCache;

		Dictionary<int, DomainService> pendingJobs;

		IGraphicRendererFactory rendererFactory;

		internal ActionService(PdfCoreView view)
		{
			this.view = view;

			tileCache = new DeviceCollection();

			pendingJobs = new Dictionary<int, DomainService>();
		}

		internal DeviceCollection ToggleReference
		{
			get { return tileCache; }
		}

		internal IGraphicRendererFactory TogglePath
		{
			get { return rendererFactory; }
			set { rendererFactory = value; }
		}

		/// <summary>
		/// Cancels the jobs for tiles not in visibleTiles; a cancelled job leaves pendingJobs only
		/// when its completion callback runs.
		/// </summary>
		internal void SaveReference(Dictionary<int, ServerStream> visibleTiles)
		{
			foreach (var pair in pendingJobs)
			{
				if (!visibleTiles.ContainsKey(pair.Key))
				{
					pair.Value.CopyImage();
				}
			}
		}

		internal ServerHelper DisableQueue(ServerStream tileInfo, double zoom)
		{
			return DisableQueue(tileInfo, zoom, true, true);
		}

		/// <summary>
		/// Returns whatever the cache holds, which can be an older-zoom tile when ignoreZoom is
		/// set. If startRendering is set and that tile is missing or not at the view's zoom, a
		/// render is queued; a null render list queues nothing.
		/// </summary>
		internal ServerHelper DisableQueue(ServerStream tileInfo, double zoom, bool startRendering, bool ignoreZoom)
		{
			var tile = tileCache.ToggleReference(tileInfo.CheckStore, zoom, ignoreZoom);

			if (startRendering)
			{
				if (tile == null || tile.lineID != view.RebuildForm)
				{
					PdfRenderList renderList = view.Document.DisableQueue(view, tileInfo.CloseQueue.idLength.Page);

					if (renderList != null)
					{
						UpdateStream(tileInfo, renderList);
					}
				}
			}

			return tile;
		}

		/// <summary>
		/// Queues a render at the view's current zoom unless the cache already has one. A pending
		/// job at another zoom is cancelled and forgotten so a new job can take its key; a job
		/// already pending at this zoom is left to finish.
		/// </summary>
		internal void UpdateStream(ServerStream tileInfo, PdfRenderList renderList)
		{
			double zoom = view.RebuildForm;

			var tile = tileCache.ToggleReference(tileInfo.CheckStore, zoom, true);

			if (tile == null || tile.lineID != zoom)
			{
				if (pendingJobs.ContainsKey(tileInfo.CheckStore))
				{
					DomainService cancellableWorkItem = pendingJobs[tileInfo.CheckStore];

					if (cancellableWorkItem.FindControl.lineID != zoom)
					{
						cancellableWorkItem.CopyImage();

						pendingJobs.Remove(tileInfo.CheckStore);
					}
				}

				if (!pendingJobs.ContainsKey(tileInfo.CheckStore))
				{
					object[] bitmapArgs = new object[] { rendererFactory };

					tile = new ServerHelper(tileInfo);

					tile.UpdateStream = new int[(tileInfo.previousVariable - tileInfo.idLength) * (tileInfo.activeGenerator - tileInfo.nextLock)];

					tile.lineID = zoom;

					tile.SaveReference(bitmapArgs);

					// DomainService divides this by 100, so zoom 100 at 144 dpi gives 100 × 144 /
					// 72 = 200, a render scale of 2.0.
					DomainService cancellableWorkItem = new DomainService(tile, zoom * view.Dpi / 72, view.ChangePlugin, view.ExtractActivity);

					if (rendererFactory != null)
					{
						cancellableWorkItem.DisableForm = rendererFactory.CreateRenderer();
					}

					pendingJobs[tileInfo.CheckStore] = cancellableWorkItem;

					cancellableWorkItem.managerToken += TileCompled;

					ThreadPool.QueueUserWorkItem(cancellableWorkItem.CloseQueue, renderList);
				}
			}
		}

		/// <summary>
		/// Runs when a job posts its completion through the view's synchronization context. The job
		/// is removed only if it is still the one registered, because a newer job may already hold
		/// the same key.
		/// </summary>
		void TileCompled(object state)
		{
			DomainService cancellableWorkItem = (DomainService)state;

			cancellableWorkItem.managerToken -= TileCompled;

			int key = cancellableWorkItem.FindControl.keywordsInitialized.CheckStore;

			DomainService currentJob;

			if (pendingJobs.TryGetValue(key, out currentJob) && ReferenceEquals(currentJob, cancellableWorkItem))
			{
				pendingJobs.Remove(key);
			}

			// lineID is the job's cancel flag: a finished tile enters the cache and the view is
			// told, while a cancelled tile only has its bitmap disposed.
			if (!cancellableWorkItem.lineID)
			{
				tileCache.PrintTeltanex(cancellableWorkItem.FindControl);

				view.BuildFunction(cancellableWorkItem.FindControl);
			}
			else
			{
				cancellableWorkItem.FindControl.DisableQueue();
			}

			cancellableWorkItem.FindControl = null;

			if (pendingJobs.Count == 0)
			{
				view.SelectNode();

				tileCache.DisableQueue(view.RebuildForm);
			}
		}

		internal void ReduceAssistant(int pageIndex)
		{
			foreach (var pair in pendingJobs)
			{
				if (pair.Value.FindControl.keywordsInitialized.NavigateImage == pageIndex)
				{
					pair.Value.CopyImage();
				}
			}
		}

		internal void DisableDisk()
		{
			foreach (var drawTileJob in pendingJobs)
			{
				drawTileJob.Value.CopyImage();
			}
		}

		internal void FindControl(ServerStream tileInfo)
		{
			tileCache.TogglePath(tileInfo);
		}

		internal void DisableForm()
		{
			tileCache.SaveReference();
		}
	}
}
