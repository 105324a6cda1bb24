/*
 * Renders PDF pages in 512-pixel tiles on the thread pool and keeps the results in two small
 * least-recently-used caches. PageLayoutItem places a page in view space, and PageTile cuts that
 * placement into tiles with a per-page key and a page-space box. TileRenderManager checks
 * TileBitmapCache by key, queues a TileRenderJob for a missing or wrong-zoom tile, and gets the
 * job back on the view's SynchronizationContext. The dictionaries in these classes are not locked,
 * so calls to them must stay on that context; worker threads touch only the job's own pixel
 * buffer.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Drawing;
using System.IO;
using System.Threading;
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;


namespace MivaFen.View.Xamarin.Android
{
	internal class VersionInfo
	{
		private const String ProductVersion = "13.2.0";

		internal const String AssemblyVersion = "13.2.0.0";

		internal const String FileVersion = "13.2.0";
	}
	/// <summary>
	/// Least-recently-used map from page to render list, aged by DateTime.Now ticks, default
	/// capacity 32.
	/// </summary>
	internal class RenderListCache
	{
		private int capacity;

		private Dictionary<PdfPage, CacheEntry> entries;

		internal int Capacity {
			get {
				return capacity;
			}
			set {
				capacity = value;
			}
		}

		internal RenderListCache ()
		{
			capacity = 32;
			entries = new Dictionary<PdfPage, CacheEntry> ();
		}

		private class CacheEntry
		{
			internal MivaFen.Rendering.PdfRenderList renderList;

			internal long lastAccess;

			internal CacheEntry (MivaFen.Rendering.PdfRenderList renderList)
			{
				this.renderList = renderList;
			}
		}

		/// <summary>
		/// Replacing an existing page refreshes its timestamp without eviction. A new page may push
		/// the count past capacity; then one linear scan drops the single entry with the smallest
		/// tick (the first found on ties). A capacity lowered later is only worked down one entry
		/// per Add.
		/// </summary>
		internal void Add (PdfPage page, MivaFen.Rendering.PdfRenderList renderList)
		{
			DateTime dateTime;
			if (entries.ContainsKey (page)) {
				CacheEntry entry = entries [page];
				entry.renderList = renderList;
				dateTime = DateTime.Now;
				entry.lastAccess = dateTime.Ticks;
				return;
			}
			CacheEntry newEntry = new CacheEntry (renderList);
			dateTime = DateTime.Now;
			newEntry.lastAccess = dateTime.Ticks;
			entries [page] = newEntry;
			if (entries.Count > capacity) {
				long oldestTicks = long.MaxValue;
				PdfPage oldestPage = null;
				foreach (KeyValuePair<PdfPage, CacheEntry> keyValuePair in entries) {
					if (keyValuePair.Value.lastAccess >= oldestTicks) {
						continue;
					}
					oldestTicks = keyValuePair.Value.lastAccess;
					oldestPage = keyValuePair.Key;
				}
				if (oldestPage != null) {
					entries.Remove (oldestPage);
				}
			}
		}

		/// <summary>
		/// Returns null for an unknown page; a hit counts as a use and refreshes the timestamp.
		/// </summary>
		internal MivaFen.Rendering.PdfRenderList Get (PdfPage page)
		{
			MivaFen.Rendering.PdfRenderList pdfRenderList = null;
			if (entries.ContainsKey (page)) {
				CacheEntry entry = entries [page];
				entry.lastAccess = DateTime.Now.Ticks;
				pdfRenderList = entry.renderList;
			}
			return pdfRenderList;
		}

		internal void Remove (PdfPage page)
		{
			if (entries.ContainsKey (page)) {
				entries.Remove (page);
			}
		}

		internal void Clear ()
		{
			entries.Clear ();
		}
	}
	/// <summary>
	/// Length-prefixed UTF-16 strings read from a decoded embedded resource, loaded once in the
	/// static constructor.
	/// </summary>
	internal class StringTable
	{
		internal static Byte[] data;

		static StringTable ()
		{
			if (data == null) {
				String str = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
				Byte[] numArray = Convert.FromBase64String (str);
				str = Encoding.UTF8.GetString (numArray, 0, numArray.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly ().GetManifestResourceStream (str);
				data = ResourceDecoder.Decode (97L, manifestResourceStream);
			}
		}

		/// <summary>
		/// The top bits of the first byte pick the prefix width: high bit clear means a one-byte
		/// length of 0 to 127; 10 means two big-endian bytes with bit 7 cleared; 11 means four
		/// bytes with bits 6 and 7 cleared. For example 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 =
		/// 258 bytes, that is 129 UTF-16 characters. The length counts bytes, not characters.
		/// </summary>
		internal static String GetString (int offset)
		{
			int length = 0;
			if ((data [offset] & 128) == 0) {
				length = data [offset];
				offset++;
			} else if ((data [offset] & 64) == 0) {
				length = (data [offset] & -129) << 8;
				length |= data [offset + 1];
				offset += 2;
			} else {
				length = (data [offset] & -193) << 24;
				length |= data [offset + 1] << 16;
				length |= data [offset + 2] << 8;
				length |= data [offset + 3];
				offset += 4;
			}
			if (length < 1) {
				return String.Empty;
			}
			String str = Encoding.Unicode.GetString (data, offset, length);
			return str;
		}
	}
	internal class ResourceDecoder
	{
		/// <summary>
		/// Skips three header bytes, reads a flag byte and inverts it, then reads the rest of the
		/// stream; if bit 32 of the inverted flag is set, every remaining byte is bitwise inverted.
		/// Needs a seekable stream, because it sizes the buffer from Length minus Position.
		/// </summary>
		internal static Byte[] Decode (long key, Stream stream)
		{
			int i = 0;
			for (i = 1; i < 4; i++) {
				stream.ReadByte ();
			}
			ushort flags = (ushort)stream.ReadByte ();
			flags = (ushort)~flags;
			Byte[] numArray = new Byte[stream.Length - stream.Position];
			stream.Read (numArray, 0, numArray.Length);
			if ((flags & 32) != 0) {
				for (int j = 0; j < numArray.Length; j++) {
					numArray [j] = (Byte)(~numArray [j]);
				}
			}
			return numArray;
		}
	}
	internal class IndexPair
	{
		internal int first;

		internal int second;

		internal IndexPair (int first, int second)
		{
			this.first = first;
			this.second = second;
		}
	}
	/// <summary>
	/// Orders layout items by ascending sortOrder; equal values compare as 0.
	/// </summary>
	internal class PageLayoutItemComparer : IComparer<PageLayoutItem>
	{
		public PageLayoutItemComparer ()
		{
		}

		public int Compare (PageLayoutItem x, PageLayoutItem y)
		{
			if (x.sortOrder < y.sortOrder) {
				return -1;
			}
			if (x.sortOrder > y.sortOrder) {
				return 1;
			}
			return 0;
		}
	}
	internal class PageLayoutItem
	{
		internal int x;

		internal int y;

		internal int width;

		internal int height;

		internal int offsetX;

		internal int offsetY;

		internal double visibleFraction;

		internal int sortOrder;

		internal PdfVisualPage visualPage;

		internal Object tag;

		internal PageLayoutItem (PdfVisualPage visualPage, int x, int y, int width, int height)
		{
			this.visualPage = visualPage;
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
			this.offsetX = 0;
			this.offsetY = 0;
		}

		/// <summary>
		/// Clips the item to the view rectangle on each axis and stores visible area over full
		/// area. Example: x=100, width=200, viewX=150, viewWidth=1000 gives 150 visible; with the
		/// same numbers vertically the fraction is 150*150/(200*200) = 0.5625.
		/// </summary>
		internal void ComputeVisibleFraction (double viewX, double viewY, double viewWidth, double viewHeight)
		{
			double visibleWidth = 0;
			double visibleHeight = 0;
			if (this.x < viewX) {
				visibleWidth = this.x + this.width - viewX;
				if (visibleWidth > viewWidth) {
					visibleWidth = viewWidth;
				}
			} else {
				visibleWidth = this.width;
				if (this.x - viewX + visibleWidth > viewWidth) {
					visibleWidth = viewWidth - (this.x - viewX);
				}
			}
			if (this.y < viewY) {
				visibleHeight = this.y + this.height - viewY;
				if (visibleHeight > viewHeight) {
					visibleHeight = viewHeight;
				}
			} else {
				visibleHeight = this.height;
				if (this.y - viewY + visibleHeight > viewHeight) {
					visibleHeight = viewHeight - (this.y - viewY);
				}
			}
			this.visibleFraction = visibleWidth * visibleHeight / (this.width * this.height);
		}

		/// <summary>
		/// Maps a view coordinate linearly into page units. Example: x=150, item x=100, width 200,
		/// page width 612 gives 50/200*612 = 153.
		/// </summary>
		internal PdfPoint ToPagePoint (double x, double y)
		{
			PdfPoint pdfPoint = new PdfPoint ();
			pdfPoint.X = (x - this.x) / this.width * this.visualPage.Page.Width;
			pdfPoint.Y = (y - this.y) / this.height * this.visualPage.Page.Height;
			return pdfPoint;
		}
	}
	/// <summary>
	/// Tile pixels rendered off-thread, turned into an Android bitmap on first use.
	/// </summary>
	internal class TileBitmap
	{
		private bool swapRedBlue;

		private global::Android.Graphics.Bitmap bitmap;

		internal PageTile tile;

		private int[] pixels;

		internal double zoom;

		/// <summary>
		/// Built lazily from pixels. When swapRedBlue is set, each int keeps its alpha and green
		/// bits (mask 0xFF00FF00) and swaps bits 0-7 with bits 16-23. The pixel array is then
		/// dropped, so after the first read Pixels returns null.
		/// </summary>
		internal global::Android.Graphics.Bitmap Bitmap {
			get {
				if (bitmap == null) {
					int[] numArray = pixels;
					if (swapRedBlue) {
						numArray = new int[pixels.Length];
						for (int i = 0; i < pixels.Length; i++) {
							numArray [i] = (int)(pixels [i] & 4278255360L) | pixels [i] >> 16 & 255 | pixels [i] << 16 & 16711680;
						}
					}
					int width = tile.right - tile.left;
					int height = tile.bottom - tile.top;
					bitmap = global::Android.Graphics.Bitmap.CreateBitmap (numArray, width, height, global::Android.Graphics.Bitmap.Config.Argb8888);
					pixels = null;
				}
				return bitmap;
			}
		}

		internal int[] Pixels {
			get {
				return pixels;
			}
			set {
				pixels = value;
			}
		}

		internal TileBitmap (PageTile tile)
		{
			this.tile = tile;
		}

		/// <summary>
		/// args[0] is the renderer factory passed by StartRendering, so channel swapping is on
		/// exactly when a factory was set.
		/// </summary>
		internal void Initialize (Object[] args)
		{
			this.swapRedBlue = args [0] != null;
		}

		internal void Release ()
		{
			if (bitmap != null) {
				bitmap.Dispose ();
			}
		}
	}
	/// <summary>
	/// Least-recently-used store of tile bitmaps keyed by PageTile.Key. Unlike RenderListCache, it
	/// releases a bitmap whenever it replaces or evicts it.
	/// </summary>
	internal class TileBitmapCache
	{
		private int capacity;

		private Dictionary<int, CacheEntry> entries;

		internal int Capacity {
			get {
				return capacity;
			}
			set {
				capacity = value;
			}
		}

		internal TileBitmapCache ()
		{
			capacity = 32;
			entries = new Dictionary<int, CacheEntry> ();
		}

		internal void Add (TileBitmap tileBitmap)
		{
			DateTime dateTime;
			if (entries.ContainsKey (tileBitmap.tile.Key)) {
				CacheEntry entry = entries [tileBitmap.tile.Key];
				entry.tileBitmap.Release ();
				entry.tileBitmap = tileBitmap;
				dateTime = DateTime.Now;
				entry.lastAccess = dateTime.Ticks;
				return;
			}
			CacheEntry newEntry = new CacheEntry (tileBitmap);
			dateTime = DateTime.Now;
			newEntry.lastAccess = dateTime.Ticks;
			entries [tileBitmap.tile.Key] = newEntry;
			if (entries.Count > capacity) {
				long oldestTicks = long.MaxValue;
				int oldestKey = 0;
				foreach (KeyValuePair<int, CacheEntry> keyValuePair in entries) {
					if (keyValuePair.Value.lastAccess >= oldestTicks) {
						continue;
					}
					oldestTicks = keyValuePair.Value.lastAccess;
					oldestKey = keyValuePair.Key;
				}
				entries [oldestKey].tileBitmap.Release ();
				entries.Remove (oldestKey);
			}
		}

		/// <summary>
		/// With anyZoom false, an entry at a different zoom is treated as stale: it is released and
		/// removed, and null is returned. With anyZoom true, a wrong-zoom bitmap is still returned
		/// so the view can draw something while a new one renders.
		/// </summary>
		internal TileBitmap Get (int key, double zoom, bool anyZoom)
		{
			TileBitmap tileBitmap = null;
			if (entries.ContainsKey (key)) {
				CacheEntry entry = entries [key];
				if (entry.tileBitmap.zoom == zoom || anyZoom) {
					entry.lastAccess = DateTime.Now.Ticks;
					tileBitmap = entry.tileBitmap;
				} else {
					entry.tileBitmap.Release ();
					entries.Remove (key);
				}
			}
			return tileBitmap;
		}

		internal void Remove (PageTile tile)
		{
			if (entries.ContainsKey (tile.Key)) {
				entries.Remove (tile.Key);
			}
		}

		internal void Clear ()
		{
			foreach (KeyValuePair<int, CacheEntry> keyValuePair in entries) {
				keyValuePair.Value.tileBitmap.Release ();
			}
			entries.Clear ();
		}

		/// <summary>
		/// Keys are copied first because removing from a Dictionary while enumerating it throws.
		/// </summary>
		internal void RemoveOtherZooms (double zoom)
		{
			int[] keys = new int[entries.Count];
			entries.Keys.CopyTo (keys, 0);
			for (int i = 0; i < keys.Length; i++) {
				CacheEntry entry = entries [keys [i]];
				if (entry.tileBitmap.zoom != zoom) {
					entry.tileBitmap.Release ();
					entries.Remove (keys [i]);
				}
			}
		}

		private class CacheEntry
		{
			internal TileBitmap tileBitmap;

			internal long lastAccess;

			internal CacheEntry (TileBitmap tileBitmap)
			{
				this.tileBitmap = tileBitmap;
			}
		}
	}
	/// <summary>
	/// One 512x512 pixel cell of a rendered page.
	/// </summary>
	internal class PageTile
	{
		internal const int TileSize = 512;

		internal const int PageIndexShift = 16;

		private PageLayoutItem layoutItem;

		private int key;

		private int pageIndex;

		private int row;

		private int column;

		internal bool marked;

		internal int left;

		internal int top;

		internal int right;

		internal int bottom;

		internal int[] renderBounds;

		internal PdfStandardRectangle pageBox;

		internal int rotation;

		internal PdfStandardRectangle tileBox;

		internal PageLayoutItem LayoutItem {
			get {
				return layoutItem;
			}
			set {
				layoutItem = value;
			}
		}

		internal int Key {
			get {
				return key;
			}
		}

		internal int PageIndex {
			get {
				return pageIndex;
			}
		}

		internal int Row {
			get {
				return row;
			}
		}

		internal int Column {
			get {
				return column;
			}
		}

		/// <summary>
		/// Rows and columns are bytes, so they fit in 8 bits each below the page index shifted by
		/// 16, and keys stay unique per page. Example: page 3, row 1, column 2 gives 196608 + 256 +
		/// 2 = 196866.
		/// </summary>
		internal PageTile (PageLayoutItem layoutItem, Byte row, Byte column)
		{
			this.layoutItem = layoutItem;
			this.pageIndex = layoutItem.visualPage.RemoveDomain;
			this.row = row;
			this.column = column;
			this.key = (this.pageIndex << PageIndexShift) + (row << 8) + column;
		}

		/// <summary>
		/// Converts this tile's row and column into a page-space rectangle, given the render size
		/// in renderBounds[2] (width) and renderBounds[3] (height) and the rotation angle. Tiles on
		/// the last row or column are clamped to pageBox. At 90 and 270 degrees rows run along page
		/// X and columns along page Y. Example at 0 degrees: pageBox 0,0,612,792, render 1224x1584,
		/// column 1, row 0 gives X 256..512 and Y 536..792. Any other angle leaves the full
		/// pageBox.
		/// </summary>
		internal void ComputeTileBox (int angle)
		{
			double lLX = this.pageBox.LLX;
			double lLY = this.pageBox.LLY;
			double uRX = this.pageBox.URX;
			double uRY = this.pageBox.URY;
			switch (angle) {
			case 0:
			case 360:
				lLX = this.pageBox.LLX + (double)(this.column * TileSize) / this.renderBounds [2] * this.pageBox.Width;
				uRX = lLX + (double)TileSize / this.renderBounds [2] * this.pageBox.Width;
				if (uRX > this.pageBox.URX) {
					uRX = this.pageBox.URX;
				}
				uRY = this.pageBox.URY - (double)(this.row * TileSize) / this.renderBounds [3] * this.pageBox.Height;
				lLY = uRY - (double)TileSize / this.renderBounds [3] * this.pageBox.Height;
				if (lLY < this.pageBox.LLY) {
					lLY = this.pageBox.LLY;
				}
				break;
			case 90:
			case -270:
				lLX = this.pageBox.LLX + (double)(this.row * TileSize) / this.renderBounds [3] * this.pageBox.Width;
				uRX = lLX + (double)TileSize / this.renderBounds [3] * this.pageBox.Width;
				if (uRX > this.pageBox.URX) {
					uRX = this.pageBox.URX;
				}
				lLY = this.pageBox.LLY + (double)(this.column * TileSize) / this.renderBounds [2] * this.pageBox.Height;
				uRY = lLY + (double)TileSize / this.renderBounds [2] * this.pageBox.Height;
				if (uRY > this.pageBox.URY) {
					uRY = this.pageBox.URY;
				}
				break;
			case 180:
			case -180:
				uRX = this.pageBox.URX - (double)(this.column * TileSize) / this.renderBounds [2] * this.pageBox.Width;
				lLX = uRX - (double)TileSize / this.renderBounds [2] * this.pageBox.Width;
				if (lLX < this.pageBox.LLX) {
					lLX = this.pageBox.LLX;
				}
				lLY = this.pageBox.LLY + (double)(this.row * TileSize) / this.renderBounds [3] * this.pageBox.Height;
				uRY = lLY + (double)TileSize / this.renderBounds [3] * this.pageBox.Height;
				if (uRY > this.pageBox.URY) {
					uRY = this.pageBox.URY;
				}
				break;
			case 270:
			case -90:
				uRY = this.pageBox.URY - (double)(this.column * TileSize) / this.renderBounds [2] * this.pageBox.Height;
				lLY = uRY - (double)TileSize / this.renderBounds [2] * this.pageBox.Height;
				if (lLY < this.pageBox.LLY) {
					lLY = this.pageBox.LLY;
				}
				uRX = this.pageBox.URX - (double)(this.row * TileSize) / this.renderBounds [3] * this.pageBox.Width;
				lLX = uRX - (double)TileSize / this.renderBounds [3] * this.pageBox.Width;
				if (lLX < this.pageBox.LLX) {
					lLX = this.pageBox.LLX;
				}
				break;
			}
			this.tileBox = new PdfStandardRectangle (lLX, lLY, uRX, uRY);
		}

		public override string ToString ()
		{
			return String.Format (StringTable.GetString (276), this.pageIndex, this.row, this.column);
		}
	}
	/// <summary>
	/// Schedules tile rendering and owns the bitmap cache; pendingJobs holds at most one live job
	/// per tile key.
	/// </summary>
	internal class TileRenderManager
	{
		private PdfCoreView view;

		private TileBitmapCache bitmapCache;

		private Dictionary<int, TileRenderJob> pendingJobs;

		private MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory;

		internal TileBitmapCache BitmapCache {
			get {
				return bitmapCache;
			}
		}

		internal MivaFen.Rendering.Core.IGraphicRendererFactory RendererFactory {
			get {
				return rendererFactory;
			}
			set {
				rendererFactory = value;
			}
		}

		internal TileRenderManager (PdfCoreView view)
		{
			this.view = view;
			bitmapCache = new TileBitmapCache ();
			pendingJobs = new Dictionary<int, TileRenderJob> ();
		}

		/// <summary>
		/// Only flags jobs. Entries leave pendingJobs when their completion callback runs.
		/// </summary>
		internal void CancelHiddenJobs (Dictionary<int, PageTile> visibleTiles)
		{
			foreach (KeyValuePair<int, TileRenderJob> item in pendingJobs) {
				if (visibleTiles.ContainsKey (item.Key)) {
					continue;
				}
				item.Value.Cancel ();
			}
		}

		internal TileBitmap GetBitmap (PageTile tile, double zoom)
		{
			return GetBitmap (tile, zoom, true, true);
		}

		/// <summary>
		/// Returns the cached bitmap, which may be at an old zoom when anyZoom is true. With
		/// startRendering set, it also queues a render when nothing is cached or the bitmap's zoom
		/// differs from the view's current QuoteMenu value. The page's render list comes from the
		/// view's document; when it is null, nothing is queued.
		/// </summary>
		internal TileBitmap GetBitmap (PageTile tile, double zoom, bool startRendering, bool anyZoom)
		{
			TileBitmap tileBitmap = bitmapCache.Get (tile.Key, zoom, anyZoom);
			if (startRendering && (tileBitmap == null || tileBitmap.zoom != view.QuoteMenu)) {
				MivaFen.Rendering.PdfRenderList pdfRenderList = view.Document.BatchBuildDisk (view, tile.LayoutItem.visualPage.Page);
				if (pdfRenderList != null) {
					StartRendering (tile, pdfRenderList);
				}
			}
			return tileBitmap;
		}

		/// <summary>
		/// A pending job at another zoom is cancelled and replaced. A pending job at the current
		/// zoom is left running, so repeated calls for one tile do not queue duplicates.
		/// </summary>
		internal void StartRendering (PageTile tile, MivaFen.Rendering.PdfRenderList renderList)
		{
			double zoom = view.QuoteMenu;
			TileBitmap tileBitmap = bitmapCache.Get (tile.Key, zoom, true);
			if (tileBitmap == null || tileBitmap.zoom != zoom) {
				if (pendingJobs.ContainsKey (tile.Key)) {
					TileRenderJob job = pendingJobs [tile.Key];
					if (job.TileBitmap.zoom != zoom) {
						job.Cancel ();
						pendingJobs.Remove (tile.Key);
					}
				}
				if (!pendingJobs.ContainsKey (tile.Key)) {
					Object[] args = new Object[] { rendererFactory };
					tileBitmap = new TileBitmap (tile);
					tileBitmap.Pixels = new int[(tile.right - tile.left) * (tile.bottom - tile.top)];
					tileBitmap.zoom = zoom;
					tileBitmap.Initialize (args);
					// The scale is zoom * Dpi / 72, and the job divides it by 100. Example: zoom
					// 100 at 144 dpi gives 200, so the job renders at 2.0.
					TileRenderJob renderJob = new TileRenderJob (tileBitmap, zoom * view.Dpi / 72.0, view.PublishActivator, view.ExitDeployment);
					if (rendererFactory != null) {
						renderJob.GraphicRenderer = rendererFactory.CreateRenderer ();
					}
					pendingJobs [tile.Key] = renderJob;
					// The callback must be attached before queuing, because the worker posts it
					// when it finishes.
					renderJob.completed += new SendOrPostCallback (OnRenderCompleted);
					ThreadPool.QueueUserWorkItem (new WaitCallback (renderJob.Render), renderList);
				}
			}
		}

		/// <summary>
		/// Runs on the view's synchronization context. The entry is removed only if it is still
		/// this job, since a replacement job at a new zoom may already hold the key. Finished
		/// results go to the cache and the view; cancelled ones are released. Once the queue
		/// drains, the view is notified and bitmaps at other zooms are dropped.
		/// </summary>
		private void OnRenderCompleted (Object state)
		{
			TileRenderJob renderJob = (TileRenderJob)state;
			renderJob.completed -= new SendOrPostCallback (OnRenderCompleted);
			TileRenderJob currentJob;
			if (pendingJobs.TryGetValue (renderJob.TileBitmap.tile.Key, out currentJob) && currentJob == renderJob) {
				pendingJobs.Remove (renderJob.TileBitmap.tile.Key);
			}
			if (!renderJob.isCancelled) {
				bitmapCache.Add (renderJob.TileBitmap);
				view.TestTreeNode (renderJob.TileBitmap);
			} else {
				renderJob.TileBitmap.Release ();
			}
			renderJob.TileBitmap = null;
			if (pendingJobs.Count == 0) {
				view.ResolveBuilder ();
				bitmapCache.RemoveOtherZooms (view.QuoteMenu);
			}
		}

		internal void CancelPageJobs (int pageIndex)
		{
			foreach (KeyValuePair<int, TileRenderJob> item in pendingJobs) {
				if (item.Value.TileBitmap.tile.PageIndex != pageIndex) {
					continue;
				}
				item.Value.Cancel ();
			}
		}

		internal void CancelAllJobs ()
		{
			foreach (KeyValuePair<int, TileRenderJob> item in pendingJobs) {
				item.Value.Cancel ();
			}
		}

		internal void RemoveBitmap (PageTile tile)
		{
			bitmapCache.Remove (tile);
		}

		internal void ClearBitmaps ()
		{
			bitmapCache.Clear ();
		}
	}
	/// <summary>
	/// One tile render on a pool thread. It writes into the TileBitmap's pixel array and posts
	/// itself back through the given synchronization context when done.
	/// </summary>
	internal class TileRenderJob
	{
		private Dictionary<Object, Object> resourceCache;

		private Dictionary<Object, Object> sharedResources;

		private MivaFen.Rendering.PdfTileRenderer renderer;

		private double renderScale;

		/// <summary>
		/// Volatile because Cancel runs on the UI side while Render reads the flag on a worker
		/// thread.
		/// </summary>
		internal volatile bool isCancelled;

		private SynchronizationContext syncContext;

		private TileBitmap tileBitmap;

		internal SendOrPostCallback completed;

		private MivaFen.Rendering.Core.IGraphicRenderer graphicRenderer;

		private MivaFen.Rendering.PdfRenderList renderList;

		private MivaFen.Rendering.PdfRendererSettings settings;

		internal TileBitmap TileBitmap {
			get {
				return tileBitmap;
			}
			set {
				tileBitmap = value;
			}
		}

		internal MivaFen.Rendering.Core.IGraphicRenderer GraphicRenderer {
			get {
				return graphicRenderer;
			}
			set {
				graphicRenderer = value;
			}
		}

		internal MivaFen.Rendering.PdfRenderList RenderList {
			get {
				return renderList;
			}
			set {
				renderList = value;
			}
		}

		internal MivaFen.Rendering.PdfRendererSettings Settings {
			get {
				return settings;
			}
			set {
				settings = value;
			}
		}

		internal TileRenderJob (TileBitmap tileBitmap, double scale, SynchronizationContext syncContext, Dictionary<Object, Object> sharedResources)
		{
			this.renderScale = scale / 100;
			this.tileBitmap = tileBitmap;
			this.syncContext = syncContext;
			this.sharedResources = sharedResources;
			this.resourceCache = new Dictionary<Object, Object> ();
			this.settings = new MivaFen.Rendering.PdfRendererSettings ();
		}

		/// <summary>
		/// Works before or after Render starts; if no renderer exists yet, only the flag is set,
		/// and completion still discards the result.
		/// </summary>
		internal void Cancel ()
		{
			isCancelled = true;
			if (renderer != null) {
				renderer.CancelRendering ();
			}
		}

		/// <summary>
		/// All exceptions are swallowed so the completion post always happens. Without it the job
		/// would stay in pendingJobs and the queue would never drain.
		/// </summary>
		internal void Render (Object state)
		{
			MivaFen.Rendering.PdfRenderList pdfRenderList = (MivaFen.Rendering.PdfRenderList)state;
			PageTile tile = tileBitmap.tile;
			renderer = new MivaFen.Rendering.PdfTileRenderer (0, 1);
			renderer.GraphicRenderer = graphicRenderer;
			try {
				renderer.RenderTile (tileBitmap.tile.Key, tileBitmap.Pixels, new MivaFen.Rendering.Core.BoundingBox (tile.renderBounds [0], tile.renderBounds [1], tile.renderBounds [0] + tile.renderBounds [2], tile.renderBounds [1] + tile.renderBounds [3]), tile.pageBox, tile.rotation, tile.tileBox, tile.left, tile.top, tile.right - tile.left, tile.bottom - tile.top, renderScale, pdfRenderList, this.resourceCache, settings);
			} catch {
			}
			syncContext.Post (completed, this);
		}

		/// <summary>
		/// Renders the list held in RenderList and ignores the state argument.
		/// </summary>
		internal void RenderStoredList (Object state)
		{
			Render (renderList);
		}
	}
}
