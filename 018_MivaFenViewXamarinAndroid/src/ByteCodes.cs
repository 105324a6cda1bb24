/*
 * Supports a tiled PDF page view on Android: page geometry is split into 512-pixel tiles, each
 * tile is rendered into an ARGB pixel array on a thread-pool worker, and finished tiles are kept
 * in a bounded least-recently-used cache. TileRenderQueue drives the flow. GetTile checks
 * TileCache, and StartRendering builds a PageTile with a pixel buffer and queues a TileRenderJob.
 * The job posts its completion through a SynchronizationContext, so OnJobCompleted updates the
 * pending-job map and the cache on that context. PageRenderListConverter turns a whole page into a
 * render list and posts completion the same way, and RenderListCache keeps those lists per page.
 * StringTable loads a length-prefixed UTF-16 string blob from an embedded resource when it is
 * first used.
 */
namespace MivaFen.View.Xamarin.Android
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Threading;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering;
	using MivaFen.View;
	using MivaFen.Graphics;
	using Bitmap = global::Android.Graphics.Bitmap;

	internal class VersionInfo
	{
		internal const string AssemblyVersion = "15.3.2.0";

		private const string FileVersion = "15.3.2";
		internal const string ProductVersion = "15.3.2";
	}
	internal class PageRenderListConverter
	{
		/// <summary>
		/// A renderer from rendererFactory replaces the page renderer's graphic renderer; with a
		/// null factory the PdfPageRenderer keeps whatever it has by default.
		/// </summary>
		internal PageRenderListConverter(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;
			this.renderer = new PdfPageRenderer(page);
			if (rendererFactory != null)
				this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
		}
		internal PdfPage Page
		{
			get { return page; }
		}
		internal bool IsCancelled
		{
			get { return cancelled; }
		}
		internal PdfRenderList RenderList
		{
			get { return renderList; }
		}
		/// <summary>
		/// Has the WaitCallback shape, so it can run on a worker thread. The completed callback is
		/// posted in every case, so it must be attached before this runs. RenderList stays null if
		/// the conversion was cancelled beforehand or threw.
		/// </summary>
		internal void ConvertPage(object state)
		{
			if (!cancelled)
			{
				try
				{
					PdfRendererSettings settings = new PdfRendererSettings();
					settings.IsViewerContext = true;
					renderList = renderer.ConvertPageToRenderList(settings);
				}
				catch (Exception) { }
			}
			syncContext.Post(completed, this);
		}
		/// <summary>
		/// The volatile flag is visible to the worker thread; if conversion is already running,
		/// StopPageToRenderListConversion asks the renderer to stop it.
		/// </summary>
		internal void Cancel()
		{
			cancelled = true;
			renderer.StopPageToRenderListConversion();
		}
		private PdfPage page;
		private SynchronizationContext syncContext;
		private PdfPageRenderer renderer;
		private volatile bool cancelled;
		private PdfRenderList renderList;
		internal SendOrPostCallback completed;
	}
	/// <summary>
	/// Holds per-page render lists in a least-recently-used cache. It is unsynchronized, so callers
	/// should use it from one thread, such as the completion context.
	/// </summary>
	internal class RenderListCache
	{
		internal RenderListCache()
		{
			capacity = 32;
			entries = new Dictionary<PdfPage, CacheEntry>();
		}
		internal int Capacity
		{
			get { return capacity; }
			set { capacity = value; }
		}
		/// <summary>
		/// Replacing an existing page refreshes its timestamp and never evicts. A new page can push
		/// Count one above capacity, and then exactly one oldest entry is removed, so lowering
		/// Capacity shrinks the cache by only one entry per later Add.
		/// </summary>
		internal void Add(PdfPage page, PdfRenderList renderList)
		{
			if (entries.ContainsKey(page))
			{
				CacheEntry existingEntry = entries[page];
				existingEntry.renderList = renderList;
				existingEntry.lastAccessTicks = DateTime.Now.Ticks;
			}
			else
			{
				CacheEntry newEntry = new CacheEntry(renderList);
				newEntry.lastAccessTicks = DateTime.Now.Ticks;
				entries[page] = newEntry;
				if (entries.Count > capacity)
				{
					// Linear scan for the smallest lastAccessTicks; on ties the first entry
					// enumerated wins. The entry just added has the newest timestamp, so it is
					// normally not the one evicted.
					long oldestTicks = long.MaxValue;
					PdfPage oldestPage = null;
					foreach (KeyValuePair<PdfPage, CacheEntry> entry in entries)
					{
						if (entry.Value.lastAccessTicks < oldestTicks)
						{
							oldestTicks = entry.Value.lastAccessTicks;
							oldestPage = entry.Key;
						}
					}
					if (oldestPage != null)
						entries.Remove(oldestPage);
				}
			}
		}
		/// <summary>
		/// A hit counts as an access and refreshes the timestamp, which keeps frequently viewed
		/// pages from eviction; a miss returns null.
		/// </summary>
		internal PdfRenderList Get(PdfPage page)
		{
			PdfRenderList result = null;
			if (entries.ContainsKey(page))
			{
				CacheEntry entry = entries[page];
				entry.lastAccessTicks = DateTime.Now.Ticks;
				result = entry.renderList;
			}
			return result;
		}
		internal void Remove(PdfPage page)
		{
			if (entries.ContainsKey(page))
			{
				entries.Remove(page);
			}
		}
		internal void Clear()
		{
			entries.Clear();
		}
		private class CacheEntry
		{
			internal CacheEntry(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}
			internal PdfRenderList renderList;
			internal long lastAccessTicks;
		}

		private int capacity;
		private Dictionary<PdfPage, CacheEntry> entries;
	}
	internal class StringTable
	{
		/// <summary>
		/// Runs once, before the first GetString. The resource name is stored encoded and is turned
		/// back into UTF-8 text before the manifest lookup.
		/// </summary>
		static StringTable()
		{
			if (data == null)
			{
				string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				data = ResourceDecoder.Decode(97, stream);
			}
		}
		/// <summary>
		/// The offset is a byte index into data pointing at a length prefix. A clear top bit means
		/// a one-byte length of 0–127. Top bits 10 mean a two-byte length of 14 bits, for example
		/// 0x81 0x2C gives (0x01&lt;&lt;8)|0x2C = 300 bytes. Top bits 11 mean a four-byte length of
		/// 30 bits. The length counts bytes, not characters.
		/// </summary>
		internal static string GetString(int offset)
		{
			int length = 0;
			if ((data[offset] & 0x80) == 0)
			{
				length = data[offset];
				offset++;
			}
			else if ((data[offset] & 0x40) == 0)
			{
				length = (data[offset] & ~0x80) << 8;
				length |= data[offset + 1];
				offset += 2;
			}
			else
			{
				length = (data[offset] & ~0xC0) << 24;
				length |= data[offset + 1] << 16;
				length |= data[offset + 2] << 8;
				length |= data[offset + 3];
				offset += 4;
			}
			if (length < 1)
				return string.Empty;
			// Encoding.Unicode is UTF-16 little-endian, so 300 bytes yield 150 characters.
			string result = System.Text.Encoding.Unicode.GetString(data, offset, length);
			return result;
		}
		internal static byte[] data;
	}
	internal class ResourceDecoder
	{
		/// <summary>
		/// The loop reads and discards three header bytes, and the fourth byte is a flag byte.
		/// After complementing it, bit 0x20 decides whether every remaining byte is bit-inverted.
		/// If the stream has already ended, ReadByte returns -1, the complement becomes 0, and no
		/// inversion happens.
		/// </summary>
		internal static byte[] Decode(long key, System.IO.Stream stream)
		{
			int headerIndex = 1;
			while (headerIndex < 4)
			{
				stream.ReadByte();
				headerIndex++;
			}
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
			// Reads the rest of the stream in one call, which assumes the stream reports its
			// Length and fills the buffer in a single Read.
			byte[] buffer = new byte[stream.Length - stream.Position];
			stream.Read(buffer, 0, buffer.Length);
			if ((flags & 0x20) != 0)
			{
				for (int i = 0; i < buffer.Length; i++)
				{
					buffer[i] = (byte)~buffer[i];
				}
			}
			return buffer;
		}
	}
	internal class IntPair
	{
		internal int first;
		internal int second;
		internal IntPair(int first, int second)
		{
			this.first = first;
			this.second = second;
		}
	}
	/// <summary>
	/// Orders layouts by ascending sortOrder only; layouts with equal sortOrder compare as equal,
	/// so a sort leaves their relative order unspecified.
	/// </summary>
	internal class PageLayoutComparer : IComparer<PageLayout>
	{
		public int Compare(PageLayout x, PageLayout y)
		{
			if (x.sortOrder < y.sortOrder)
				return -1;
			if (x.sortOrder > y.sortOrder)
				return 1;
			return 0;
		}
	}
	internal class PageLayout
	{
		internal int x, y, width, height, offsetX, offsetY;
		internal double visibleRatio;
		internal int sortOrder;
		internal PdfVisualPage visualPage;
		internal object tag;
		internal PageLayout(PdfVisualPage visualPage, int x, int y, int width, int height)
		{
			this.visualPage = visualPage;
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
			this.offsetX = 0;
			offsetY = 0;
		}
		/// <summary>
		/// Maps a view coordinate linearly onto the page. For example, x=100, width=200 and
		/// viewX=200 give X = 0.5 × page width. Points outside the layout give values below 0 or
		/// above the page size.
		/// </summary>
		internal PdfPoint ToPagePoint(double viewX, double viewY)
		{
			return new PdfPoint()
			{
				X = ((viewX - x) / width) * visualPage.Page.Width,
				Y = ((viewY - y) / height) * visualPage.Page.Height
			};
		}
		/// <summary>
		/// Stores the fraction of this layout's area that falls inside the view rectangle. Example:
		/// x=100, width=200, viewX=150, viewWidth=1000 gives a visible width of 300−150=150. Then
		/// y=0, height=400, viewY=0, viewHeight=300 clips the height to 300. The ratio is
		/// 150×300/(200×400) = 0.5625.
		/// </summary>
		internal void ComputeVisibleRatio(double viewX, double viewY, double viewWidth, double viewHeight)
		{
			double visibleWidth = 0;
			double visibleHeight = 0;
			if (x < viewX)
			{
				visibleWidth = (x + width) - viewX;
				if (visibleWidth > viewWidth)
					visibleWidth = viewWidth;
			}
			else
			{
				visibleWidth = width;
				if (((x - viewX) + visibleWidth) > viewWidth)
					visibleWidth = viewWidth - (x - viewX);
			}
			if (y < viewY)
			{
				visibleHeight = (y + height) - viewY;
				if (visibleHeight > viewHeight)
					visibleHeight = viewHeight;
			}
			else
			{
				visibleHeight = height;
				if ((y - viewY + visibleHeight) > viewHeight)
					visibleHeight = viewHeight - (y - viewY);
			}
			visibleRatio = visibleWidth * visibleHeight / (width * height);
		}
	}
	internal class PageTile
	{
		internal PageTile(TileInfo tileInfo)
		{
			this.tileInfo = tileInfo;
		}
		/// <summary>
		/// Builds the Android bitmap lazily on first access and then drops the pixel array. Pixels
		/// must therefore be filled with exactly width×height values before the first read, and
		/// Pixels returns null afterwards.
		/// </summary>
		internal Bitmap Image
		{
			get
			{
				if (bitmap == null)
				{
					int[] colors = pixels;
					if (swapRedBlue)
					{
						colors = new int[pixels.Length];
						for (int i = 0; i < pixels.Length; i++)
						{
							// Keeps alpha and green and swaps bits 0–7 with bits 16–23. For
							// example, 0xFF112233 becomes 0xFF332211.
							colors[i] = (int)((int)((uint)pixels[i] & 0xFF00FF00) | ((uint)pixels[i] >> 16 & 0x000000FF) | ((uint)pixels[i] << 16 & 0x00FF0000));
						}
					}
					int width = tileInfo.pixelRight - tileInfo.pixelLeft;
					int height = tileInfo.pixelBottom - tileInfo.pixelTop;
					this.bitmap = Bitmap.CreateBitmap(colors, width, height, Bitmap.Config.Argb8888);
					pixels = null;
				}
				return bitmap;
			}
		}
		/// <summary>
		/// StartRendering passes the renderer factory as args[0], so the red/blue swap is enabled
		/// exactly when a graphic renderer factory is set.
		/// </summary>
		internal void Initialize(object[] args)
		{
			this.swapRedBlue = args[0] != null;
		}
		internal void ReleaseBitmap()
		{
			if (bitmap != null)
				bitmap.Dispose();
		}
		internal int[] Pixels
		{
			get{return pixels; }
			set{ pixels=value; }
		}
	

		private bool swapRedBlue;
		private Bitmap bitmap;
		internal TileInfo tileInfo;
		private int[] pixels;
		internal double zoom;
	}
	/// <summary>
	/// Least-recently-used cache of rendered tiles keyed by TileInfo.Key. Unlike RenderListCache,
	/// it disposes a tile's bitmap when that tile is replaced, evicted, invalidated by zoom, or
	/// cleared.
	/// </summary>
	internal class TileCache
	{
		private int capacity;
		private Dictionary<int, TileEntry> entries;
		internal TileCache()
		{
			capacity = 32;
			entries = new Dictionary<int, TileEntry>();
		}
		internal int Capacity
		{
			get { return capacity; }
			set { capacity = value; }
		}
		internal void Add(PageTile tile)
		{
			if (entries.ContainsKey(tile.tileInfo.Key))
			{
				TileEntry existingEntry = entries[tile.tileInfo.Key];
				existingEntry.tile.ReleaseBitmap();
				existingEntry.tile = tile;
				existingEntry.lastAccessTicks = DateTime.Now.Ticks;
			}
			else
			{
				TileEntry newEntry = new TileEntry(tile);
				newEntry.lastAccessTicks = DateTime.Now.Ticks;
				entries[tile.tileInfo.Key] = newEntry;
				if (entries.Count > capacity)
				{
					long oldestTicks = long.MaxValue;
					int oldestKey = 0;
					foreach (KeyValuePair<int, TileEntry> entry in entries)
					{
						if (entry.Value.lastAccessTicks < oldestTicks)
						{
							oldestTicks = entry.Value.lastAccessTicks;
							oldestKey = entry.Key;
						}
					}
					entries[oldestKey].tile.ReleaseBitmap();
					entries.Remove(oldestKey);
				}
			}
		}
		/// <summary>
		/// Returns the tile only if it was rendered at the requested zoom, or at any zoom when
		/// anyZoom is true. A tile at a different zoom is disposed and dropped, so a later call for
		/// the old zoom misses.
		/// </summary>
		internal PageTile Get(int key, double zoom, bool anyZoom)
		{
			PageTile result = null;
			if (entries.ContainsKey(key))
			{
				TileEntry entry = entries[key];
				if (entry.tile.zoom == zoom | anyZoom)
				{
					entry.lastAccessTicks = DateTime.Now.Ticks;
					result = entry.tile;
				}
				else
				{
					entry.tile.ReleaseBitmap();
					entries.Remove(key);
				}
			}
			return result;
		}
		internal void Remove(TileInfo tileInfo)
		{
			if (entries.ContainsKey(tileInfo.Key))
				entries.Remove(tileInfo.Key);
		}
		internal void Clear()
		{
			foreach (KeyValuePair<int, TileEntry> entry in entries)
			{
				entry.Value.tile.ReleaseBitmap();
			}
			entries.Clear();
		}
		/// <summary>
		/// Keys are copied first because removing from a Dictionary while enumerating it throws
		/// InvalidOperationException.
		/// </summary>
		internal void RemoveOtherZooms(double zoom)
		{
			int[] keys = new int[entries.Count];
			entries.Keys.CopyTo(keys, 0);
			for (int i = 0; i < keys.Length; i++)
			{
				TileEntry entry = entries[keys[i]];
				if (entry.tile.zoom != zoom)
				{
					entry.tile.ReleaseBitmap();
					entries.Remove(keys[i]);
				}
			}
		}
		private class TileEntry
		{
			internal TileEntry(PageTile tile)
			{
				this.tile = tile;
			}
			internal PageTile tile;
			internal long lastAccessTicks;
		}
	}
	internal class TileInfo
	{
		internal const int TileSize = 512;
		internal const int PageIndexShift = 16;
		/// <summary>
		/// Row and column are bytes, so each fits its 8-bit slot in the key. Example: page 3, row
		/// 1, column 2 gives 196608 + 256 + 2 = 196866. Page indexes above 32767 would overflow the
		/// int key.
		/// </summary>
		internal TileInfo(PageLayout layout, byte row, byte column)
		{
			this.layout = layout;
			pageIndex = layout.visualPage.IncreaseControl;
			this.row = row;
			this.column = column;
			key = (pageIndex << 16) + (row << 8) + column;
		}
		internal PageLayout Layout
		{
			get { return layout; }
			set { layout = value; }
		}
		internal int Key
		{
			get { return key; }
		}
		internal int PageIndex
		{
			get { return pageIndex; }
		}
		internal int Row
		{
			get { return row; }
		}
		internal int Column
		{
			get { return column; }
		}
		/// <summary>
		/// Converts this tile's 512-pixel cell into a rectangle in page space. pageBounds[2] and
		/// pageBounds[3] are the page's pixel width and height, and rotation changes which edge
		/// rows and columns start from. At rotation 0 with pageBounds[2]=1200, column 2 starts at
		/// 1024/1200 of the width, and its right edge is clamped to URX. Any other rotation value
		/// leaves tileArea equal to the whole pageArea.
		/// </summary>
		internal void ComputeTileArea(int rotation)
		{
			double llx = pageArea.LLX;
			double lly = pageArea.LLY;
			double urx = pageArea.URX;
			double ury = pageArea.URY;
			switch (rotation)
			{
				case 0:
				case 360:
					{
						llx = pageArea.LLX + ((double)(column * 512) / pageBounds[2]) * pageArea.Width;
						urx = llx + (512d / pageBounds[2]) * pageArea.Width;
						if (urx > pageArea.URX)
							urx = pageArea.URX;
						ury = pageArea.URY - ((double)(row * 512) / pageBounds[3]) * pageArea.Height;
						lly = ury - (512d / pageBounds[3]) * pageArea.Height;
						if (lly < pageArea.LLY)
							lly = pageArea.LLY;
						break;
					}
				case 90:
				case -270:
					{
						llx = pageArea.LLX + ((double)(row * 512) / pageBounds[3]) * pageArea.Width;
						urx = llx + (512d / pageBounds[3]) * pageArea.Width;
						if (urx > pageArea.URX)
							urx = pageArea.URX;
						lly = pageArea.LLY + ((double)(column * 512) / pageBounds[2]) * pageArea.Height;
						ury = lly + (512d / pageBounds[2]) * pageArea.Height;
						if (ury > pageArea.URY)
							ury = pageArea.URY;
						break;
					}
				case 180:
				case -180:
					{
						urx = pageArea.URX - ((double)(column * 512) / pageBounds[2]) * pageArea.Width;
						llx = urx - (512d / pageBounds[2]) * pageArea.Width;
						if (llx < pageArea.LLX)
							llx = pageArea.LLX;
						lly = pageArea.LLY + ((double)(row * 512) / pageBounds[3]) * pageArea.Height;
						ury = lly + (512d / pageBounds[3]) * pageArea.Height;
						if (ury > pageArea.URY)
							ury = pageArea.URY;
						break;
					}
				case 270:
				case -90:
					{
						ury = pageArea.URY - ((double)(column * 512) / pageBounds[2]) * pageArea.Height;
						lly = ury - (512d / pageBounds[2]) * pageArea.Height;
						if (lly < pageArea.LLY)
							lly = pageArea.LLY;
						urx = pageArea.URX - ((double)(row * 512) / pageBounds[3]) * pageArea.Width;
						llx = urx - (512d / pageBounds[3]) * pageArea.Width;
						if (llx < pageArea.LLX)
							llx = pageArea.LLX;
						break;
					}
			}
			tileArea = new PdfStandardRectangle(llx, lly, urx, ury);
		}
		public override string ToString()
		{
			return string.Format(StringTable.GetString(276), pageIndex, row, column);
		}
	

		private PageLayout layout;
		private int key, pageIndex, row, column;
		internal bool visible;
		internal int pixelLeft, pixelTop, pixelRight;
		internal int pixelBottom;
		internal int[] pageBounds;
		internal PdfStandardRectangle pageArea;
		internal int rotation;
		internal PdfStandardRectangle tileArea;
	}
	/// <summary>
	/// Holds at most one pending job per tile key. It is unsynchronized; pendingJobs is read and
	/// written from the view's calls and from OnJobCompleted, which arrives through the view's
	/// SynchronizationContext.
	/// </summary>
	internal class TileRenderQueue
	{
		internal TileRenderQueue(PdfCoreView view)
		{
			this.view = view;
			tileCache = new TileCache();
			pendingJobs = new Dictionary<int, TileRenderJob>();
		}
		internal TileCache TileCache
		{
			get { return tileCache; }
		}
		internal IGraphicRendererFactory RendererFactory
		{
			get { return rendererFactory; }
			set { rendererFactory = value; }
		}
		/// <summary>
		/// Only sets cancellation on each job; jobs stay in pendingJobs until their completion is
		/// posted, so the dictionary is not changed during this enumeration.
		/// </summary>
		internal void CancelJobsNotIn(Dictionary<int, TileInfo> visibleTiles)
		{
			foreach (KeyValuePair<int, TileRenderJob> job in pendingJobs)
			{
				if (!visibleTiles.ContainsKey(job.Key))
				{
					job.Value.Cancel();
				}
			}
		}
		internal PageTile GetTile(TileInfo tileInfo, double zoom)
		{
			return GetTile(tileInfo, zoom, true, true);
		}
		/// <summary>
		/// Returns the cached tile right away, possibly at a stale zoom when anyZoom is set. A
		/// fresh render starts when the tile is missing or was drawn at a zoom other than
		/// view.JoinAssembly, and only if ConnectStub yields a render list.
		/// </summary>
		internal PageTile GetTile(TileInfo tileInfo, double zoom, bool startRendering, bool anyZoom)
		{
			PageTile tile = tileCache.Get(tileInfo.Key, zoom, anyZoom);
			if (startRendering && (tile == null || tile.zoom != view.JoinAssembly))
			{
				var renderList = view.Document.ConnectStub(view, tileInfo.Layout.visualPage.Page);
				if (renderList != null)
				{
					StartRendering(tileInfo, renderList);
				}
			}
			return tile;
		}
		internal void StartRendering(TileInfo tileInfo, PdfRenderList renderList)
		{
			double zoom = view.JoinAssembly;
			PageTile tile = tileCache.Get(tileInfo.Key, zoom, true);
			// A pending job at the current zoom is kept, which avoids duplicate work. A pending
			// job at another zoom is cancelled and removed, so its later completion cannot remove
			// the replacement.
			if ((tile == null) || ((tile != null) && (tile.zoom != zoom)))
			{
				if (pendingJobs.ContainsKey(tileInfo.Key))
				{
					TileRenderJob pendingJob = pendingJobs[tileInfo.Key];
					if (pendingJob.Tile.zoom != zoom)
					{
						pendingJob.Cancel();
						pendingJobs.Remove(tileInfo.Key);
					}
				}
				if (!pendingJobs.ContainsKey(tileInfo.Key))
				{
					object[] args = new object[] { rendererFactory };
					tile = new PageTile(tileInfo);
					// The buffer holds one ARGB int per pixel of the tile's pixel rectangle, for
					// example 512×512 = 262144 ints.
					tile.Pixels = new int[(tileInfo.pixelRight - tileInfo.pixelLeft) * (tileInfo.pixelBottom - tileInfo.pixelTop)];
					tile.zoom = zoom;
					tile.Initialize(args);
					// Example scale: zoom 100 and Dpi 144 give 100×144/72 = 200, which the job
					// divides by 100 to get 2.0.
					TileRenderJob job = new TileRenderJob(tile, zoom * view.Dpi / 72, view.CleanDrive, view.DisposeMenuItem);
					if (rendererFactory != null)
					{
						job.GraphicRenderer = rendererFactory.CreateRenderer();
					}
					pendingJobs[tileInfo.Key] = job;
					job.completed += new System.Threading.SendOrPostCallback(OnJobCompleted);
					System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(job.Render), renderList);
				}
			}
		}
		/// <summary>
		/// Runs through the posted callback. The identity check stops a stale job's completion from
		/// removing a newer job for the same key. Cancelled results are disposed instead of cached.
		/// Once no jobs remain, the view is notified through CleanAssembly and tiles from other
		/// zooms are purged.
		/// </summary>
		private void OnJobCompleted(object state)
		{
			TileRenderJob job = (TileRenderJob)state;
			job.completed -= new System.Threading.SendOrPostCallback(OnJobCompleted);
			if (pendingJobs.ContainsKey(job.Tile.tileInfo.Key) && pendingJobs[job.Tile.tileInfo.Key] == job)
				pendingJobs.Remove(job.Tile.tileInfo.Key);
			if (!job.cancelled)
			{
				tileCache.Add(job.Tile);
				view.SaveGroup(job.Tile);
			}
			else
			{
				job.Tile.ReleaseBitmap();
			}
			job.Tile = null;
			if (pendingJobs.Count == 0)
			{
				view.CleanAssembly();
				tileCache.RemoveOtherZooms(view.JoinAssembly);
			}
		}
		internal void CancelPageJobs(int pageIndex)
		{
			foreach (KeyValuePair<int, TileRenderJob> job in pendingJobs)
			{
				if (job.Value.Tile.tileInfo.PageIndex == pageIndex)
				{
					job.Value.Cancel();
				}
			}
		}
		internal void CancelAllJobs()
		{
			foreach (KeyValuePair<int, TileRenderJob> job in pendingJobs)
			{
				job.Value.Cancel();
			}
		}
		internal void RemoveTile(TileInfo tileInfo)
		{
			tileCache.Remove(tileInfo);
		}
		internal void ClearCache()
		{
			tileCache.Clear();
		}
	

		private PdfCoreView view;
		private TileCache tileCache;
		private Dictionary<int, TileRenderJob> pendingJobs;
		private IGraphicRendererFactory rendererFactory;
	}
	/// <summary>
	/// Renders one tile into its PageTile's pixel array on a worker thread and posts itself to
	/// completed when finished.
	/// </summary>
	internal class TileRenderJob
	{
		internal TileRenderJob(PageTile tile, double scale, SynchronizationContext syncContext, Dictionary<object, object> sharedResources)
		{
			this.scale = scale / 100;
			this.tile = tile;
			this.syncContext = syncContext;
			this.sharedResources = sharedResources;
			this.localResources = new Dictionary<object, object>();
			settings = new PdfRendererSettings();
		}
		internal PageTile Tile
		{
			get { return tile; }
			set { tile = value; }
		}
		internal IGraphicRenderer GraphicRenderer
		{
			get { return graphicRenderer; }
			set { graphicRenderer = value; }
		}
		internal PdfRenderList RenderList
		{
			get { return renderList; }
			set { renderList = value; }
		}
		internal PdfRendererSettings Settings
		{
			get { return settings; }
			set { settings = value; }
		}
		/// <summary>
		/// If rendering has not started, renderer is still null and only the flag is set;
		/// OnJobCompleted then discards the result because cancelled is true.
		/// </summary>
		internal void Cancel()
		{
			cancelled = true;
			if (renderer != null)
			{
				renderer.CancelRendering();
			}
		}
		/// <summary>
		/// WaitCallback target; the state must be the page's PdfRenderList. Exceptions are
		/// swallowed so completion is always posted and the job always leaves pendingJobs. The
		/// pageBounds origin and size become an absolute bounding box.
		/// </summary>
		internal void Render(object state)
		{
			PdfRenderList pageRenderList = (PdfRenderList)state;
			TileInfo info = tile.tileInfo;
			this.renderer = new PdfTileRenderer(0, 1);
			this.renderer.GraphicRenderer = graphicRenderer;
			try
			{
				settings.BackgroundColor = -1;
				this.renderer.RenderTile(tile.tileInfo.Key, tile.Pixels, new BoundingBox(info.pageBounds[0], info.pageBounds[1], info.pageBounds[0] + info.pageBounds[2], info.pageBounds[1] + info.pageBounds[3]), info.pageArea, info.rotation, info.pixelLeft, info.pixelTop, info.pixelRight - info.pixelLeft, info.pixelBottom - info.pixelTop, this.scale, this.scale, pageRenderList, settings);
			}
			catch
			{ }
			syncContext.Post(completed, this);
		}
		/// <summary>
		/// Renders from the RenderList property, ignoring the callback state, so RenderList must be
		/// assigned before this is queued.
		/// </summary>
		internal void RenderCached(object state)
		{
			Render(renderList);
		}
	

		private Dictionary<object, object> localResources;
		private Dictionary<object, object> sharedResources;
		private PdfTileRenderer renderer;
		private double scale;
		internal volatile bool cancelled;
		private SynchronizationContext syncContext;
		private PageTile tile;
		internal SendOrPostCallback completed;
		private IGraphicRenderer graphicRenderer;
		private PdfRenderList renderList;
		private PdfRendererSettings settings;
	}
}
