/*
 * Renders PDF page tiles in the background and caches the results for a viewer. GroupToken
 * converts one page to a render list on a worker thread and posts itself back through a
 * synchronization context, and EditorDesigner caches those lists per page, evicting the least
 * recently used. VectorDesigner places a page in view coordinates, and OutlineProvider splits the
 * page into 512-unit tiles with a packed integer key. ReferenceList wraps a pinned pixel array as
 * a bitmap, MenuItemTable caches those tiles and releases what it evicts, and MemorySite queues
 * GroupDesigner jobs and stores their output when each completes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Holds version strings as compile-time constants; only the two internal ones can be read from
	/// other classes.
	/// </summary>
	class DatabaseSite
	{
		const string productVersion = "14.0.1";

		internal const string currentNames = "14.0.1.0";

		internal const string firstLock = "14.0.1";
	}

	/// <summary>
	/// Pairs two integers, stored in constructor argument order.
	/// </summary>
	class SolutionSite
	{
		internal int nextPropStore;

		internal int currentNames;

		internal SolutionSite(int first, int second)
		{
			this.nextPropStore = first;
			this.currentNames = second;
		}
	}

	/// <summary>
	/// Carries one page render request between the calling thread and a worker thread.
	/// propStoreAvailable must be assigned before ExtractTeltanex runs, because that callback is
	/// posted on every run.
	/// </summary>
	class GroupToken
	{
		PdfPage page;

		SynchronizationContext syncContext;

		MivaFen.Rendering.PdfPageRenderer renderer;

		volatile bool cancelled;

		/// <summary>
		/// Stays null if the request was cancelled before rendering or the conversion threw, so the
		/// posted handler has to accept a null list.
		/// </summary>
		MivaFen.Rendering.PdfRenderList renderList;

		/// <summary>
		/// Posted to syncContext with this token as its state once ExtractTeltanex ends, whether
		/// rendering succeeded or not.
		/// </summary>
		internal SendOrPostCallback propStoreAvailable;

		internal GroupToken(PdfPage page, SynchronizationContext syncContext, MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory)
		{
			this.page = page;
			this.syncContext = syncContext;
			this.renderer = new MivaFen.Rendering.PdfPageRenderer(page);

			// Without a factory the page renderer keeps its default graphic renderer.
			if (rendererFactory != null)
			{
				this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
			}
		}

		internal PdfPage PublishDialog
		{
			get
			{
				return page;
			}
		}

		internal bool ClearCommand
		{
			get
			{
				return cancelled;
			}
		}

		internal MivaFen.Rendering.PdfRenderList InsertMenuItem
		{
			get
			{
				return renderList;
			}
		}

		/// <summary>
		/// Shaped like a thread-pool callback; its state argument is never read.
		/// </summary>
		internal void ExtractTeltanex(object state)
		{
			if (!cancelled)
			{
				try
				{
					var settings = new MivaFen.Rendering.PdfRendererSettings();

					settings.IsViewerContext = true;

					renderList = renderer.ConvertPageToRenderList();
				}
				catch (Exception)
				{
					//Rendering failed for some reason. There is no need to break external code.
				}
			}

			// Posted rather than called directly, so the handler runs on the captured context, and
			// reached after cancellation or failure too, so each run yields exactly one
			// notification.
			syncContext.Post(propStoreAvailable, this);
		}

		internal void PrintControl()
		{
			// Set before stopping the renderer, so an ExtractTeltanex that has not started yet
			// skips rendering. It is volatile so the worker thread sees it.
			cancelled = true;
			renderer.StopPageToRenderListConversion();
		}
	}

	/// <summary>
	/// Caches render lists keyed by PdfPage reference and evicts the least recently touched entry
	/// once more than AllocateVector entries are held (32 by default).
	/// </summary>
	class EditorDesigner
	{
		int capacity;

		Dictionary<PdfPage, CacheEntry> entries;

		internal EditorDesigner()
		{
			capacity = 32;
			entries = new Dictionary<PdfPage, CacheEntry>();
		}

		internal int AllocateVector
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
		/// Updating a page that is already cached refreshes its list and timestamp and never
		/// evicts; only a new key can push the count past capacity.
		/// </summary>
		internal void ViewConfig(PdfPage page, MivaFen.Rendering.PdfRenderList renderList)
		{
			DateTime now;
			if (this.entries.ContainsKey(page))
			{

				CacheEntry existing = this.entries[page];
				existing.renderList = renderList;
				now = System.DateTime.Now;
				existing.lastAccess = now.Ticks;

			}
			else
			{
				CacheEntry entry = new CacheEntry(renderList);
				CacheEntry added = entry;
				now = System.DateTime.Now;
				added.lastAccess = now.Ticks;
				this.entries[page] = entry;

				// One entry is removed per insertion. With capacity 32, adding a 33rd page makes
				// the count 33, and the oldest entry is dropped to return to 32. After
				// AllocateVector is lowered, the cache therefore shrinks by one entry per later
				// insertion.
				if (this.entries.Count > this.capacity)
				{
					long oldestTicks = long.MaxValue;
					PdfPage oldestPage = null;
					using (Dictionary<PdfPage, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							KeyValuePair<PdfPage, CacheEntry> pair = enumerator.Current;
							if (pair.Value.lastAccess < oldestTicks)
							{
								oldestTicks = pair.Value.lastAccess;
								oldestPage = pair.Key;
							}
						}
					}
					if (oldestPage != null)
					{
						this.entries.Remove(oldestPage);
					}
				}
			}
		}

		/// <summary>
		/// Returns null on a miss. A hit counts as a use: its timestamp is refreshed, which shields
		/// the page from the next eviction.
		/// </summary>
		internal MivaFen.Rendering.PdfRenderList RegisterServer(PdfPage page)
		{
			MivaFen.Rendering.PdfRenderList result = null;

			if (entries.ContainsKey(page))
			{
				CacheEntry entry = entries[page];
				DateTime now = System.DateTime.Now;
				entry.lastAccess = now.Ticks;
				result = entry.renderList;
			}

			return result;
		}

		/// <summary>
		/// A page that is not cached is a no-op.
		/// </summary>
		internal void RebuildDevice(PdfPage page)
		{
			if (entries.ContainsKey(page))
			{
				bool removed = entries.Remove(page);
			}
		}

		/// <summary>
		/// Drops every render list without disposing any of them.
		/// </summary>
		internal void PublishDialog()
		{
			entries.Clear();
		}

		class CacheEntry
		{
			internal MivaFen.Rendering.PdfRenderList renderList;

			internal long lastAccess;

			internal CacheEntry(MivaFen.Rendering.PdfRenderList renderList)
			{
				this.renderList = renderList;
			}
		}
	}

	/// <summary>
	/// Orders VectorDesigner instances ascending by generatorDisposed; equal values compare as 0,
	/// so a sort with it leaves ties unordered.
	/// </summary>
	class ConnectionInvoker : IComparer<VectorDesigner>
	{
		public ConnectionInvoker()
		{
		}

		public int Compare(VectorDesigner x, VectorDesigner y)
		{
			if (x.generatorDisposed < y.generatorDisposed)
			{
				return -1;
			}
			else if (x.generatorDisposed > y.generatorDisposed)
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
	/// A page's rectangle in view coordinates: nextPropStore and currentNames are left and top,
	/// firstLock and sessionCache are width and height, and ConnectAssembly stores the visible
	/// fraction in optionsID.
	/// </summary>
	class VectorDesigner
	{
		internal int nextPropStore;

		internal int currentNames;

		internal int firstLock;

		internal int sessionCache;

		internal int userDataCache;

		internal int propStoreAvailable;

		internal double optionsID;

		internal int generatorDisposed;

		internal PdfVisualPage nodeEnabled;

		internal object captionDisposed;

		internal VectorDesigner(PdfVisualPage visualPage, int left, int top, int width, int height)
		{
			this.nodeEnabled = visualPage;
			this.nextPropStore = left;
			this.currentNames = top;
			this.firstLock = width;
			this.sessionCache = height;
			this.userDataCache = 0;
			this.propStoreAvailable = 0;
		}

		/// <summary>
		/// Takes the point's offset from the page's top-left corner as a fraction of its on-screen
		/// size and scales it by the page size. Example: left 100, width 200, page width 612, x 200
		/// gives 100/200*612 = 306. Y is measured down from the top and is not flipped.
		/// </summary>
		internal MivaFen.Graphics.PdfPoint PrintControl(double x, double y)
		{
			return new MivaFen.Graphics.PdfPoint
			{
				X = (x - this.nextPropStore) / this.firstLock * this.nodeEnabled.Page.Width,
				Y = (y - this.currentNames) / this.sessionCache * this.nodeEnabled.Page.Height
			};
		}

		/// <summary>
		/// Clips each axis of the page rectangle to the view separately, then divides the visible
		/// area by the full area. Example: page left 50 and width 200, view left 100 and width 400,
		/// gives a visible width of 50+200-100 = 150, so that axis contributes 0.75. Because the
		/// division is done in double, a zero page size gives NaN or infinity rather than throwing.
		/// </summary>
		internal void ConnectAssembly(double viewLeft, double viewTop, double viewWidth, double viewHeight)
		{
			double visibleWidth;
			double visibleHeight;
			if (this.nextPropStore < viewLeft)
			{
				visibleWidth = this.nextPropStore + this.firstLock - viewLeft;

				if (visibleWidth > viewWidth)
				{
					visibleWidth = viewWidth;
				}
			}
			else
			{
				visibleWidth = this.firstLock;

				if (((this.nextPropStore - viewLeft) + visibleWidth) > viewWidth)
				{
					visibleWidth = viewWidth - (this.nextPropStore - viewLeft);
				}
			}

			if (this.currentNames < viewTop)
			{
				visibleHeight = this.currentNames + this.sessionCache - viewTop;

				if (visibleHeight > viewHeight)
				{
					visibleHeight = viewHeight;
				}
			}
			else
			{
				visibleHeight = this.sessionCache;

				if (((this.currentNames - viewTop) + visibleHeight) > viewHeight)
				{
					visibleHeight = viewHeight - (this.currentNames - viewTop);
				}
			}

			this.optionsID = (visibleWidth * visibleHeight) / (this.firstLock * this.sessionCache);
		}
	}

	/// <summary>
	/// Loads a byte table once, in the static constructor, from an embedded resource, and reads
	/// length-prefixed strings out of it by offset.
	/// </summary>
	class CommandContext
	{
		internal static readonly byte[] nextPropStore;
		static CommandContext()
		{
			if (nextPropStore == null)
			{
				// The manifest resource name is stored as Base64 and decoded to UTF-8 text before
				// the lookup.
				var resourceName = "WGZpbml1bS5QZGYuVmlldy5XaW4k";

				var bytes = Convert.FromBase64String(resourceName);

				resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);

				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

				nextPropStore = MethoselneNoer.ExtractTeltanex(97, stream);
			}
		}

		/// <summary>
		/// The length prefix is big-endian and takes 1, 2 or 4 bytes, chosen by the top bits of the
		/// first byte: 0xxxxxxx holds up to 127, 10xxxxxx plus one byte up to 16383, and 11xxxxxx
		/// plus three bytes up to 30 bits. Example: bytes 0x81 0x02 give (0x01 &lt;&lt; 8) | 0x02 =
		/// 258 bytes, which is 129 UTF-16 characters.
		/// </summary>
		internal static string ShowSelection(int offset)
		{
			Int32 length = 0;

			if ((CommandContext.nextPropStore[offset] & 0x80) == 0)
			{
				length = CommandContext.nextPropStore[offset];
				offset += 1;
			}
			else if ((CommandContext.nextPropStore[offset] & 0x40) == 0)
			{
				length = (CommandContext.nextPropStore[offset] & ~0x80) << 8;
				length |= CommandContext.nextPropStore[offset + 1];
				offset += 2;
			}
			else
			{
				length = (CommandContext.nextPropStore[offset] & ~0xC0) << 24;
				length |= CommandContext.nextPropStore[offset + 1] << 16;
				length |= CommandContext.nextPropStore[offset + 2] << 8;
				length |= CommandContext.nextPropStore[offset + 3];
				offset += 4;
			}

			// A zero length returns the empty string without decoding anything.
			if (length < 1)
			{
				return string.Empty;
			}

			String value = Encoding.Unicode.GetString(CommandContext.nextPropStore, offset, length);

			// Interned, so repeated reads of the same offset share one string instance.
			return string.Intern(value);
		}
	}

	/// <summary>
	/// One rendered tile. InsertMenuItem must be given the pixel array before PublishDialog pins it
	/// and wraps it in a 32-bit ARGB bitmap that shares its memory; ClearCommand then releases
	/// both. userDataCache holds the zoom the tile was made at.
	/// </summary>
	class ReferenceList
	{
		GCHandle pinHandle;

		System.Drawing.Bitmap bitmap;

		internal OutlineProvider firstLock;

		Int32[] pixels;

		internal double userDataCache;

		internal ReferenceList(OutlineProvider provider)
		{
			this.firstLock = provider;
		}

		internal System.Drawing.Bitmap RebuildDevice
		{
			get
			{
				return bitmap;
			}
		}

		[System.Security.SecuritySafeCritical]
		internal void PublishDialog(object[] args)
		{
			// Pinned so the array cannot move while the bitmap reads pixels through scan0.
			this.pinHandle = GCHandle.Alloc(pixels, GCHandleType.Pinned);

			IntPtr scan0 = Marshal.UnsafeAddrOfPinnedArrayElement(pixels, 0);

			// Width and height come from the provider's pixel bounds. The stride of width*4 bytes
			// means one Int32 per pixel, so the array must hold width*height elements.
			int width = firstLock.windowHeader - firstLock.nodeEnabled;

			bitmap = new System.Drawing.Bitmap(
								  width,
								  firstLock.keywordsMap - firstLock.captionDisposed,
								  width * 4,
								  System.Drawing.Imaging.PixelFormat.Format32bppArgb,
								  scan0);
		}

		/// <summary>
		/// The bitmap is disposed before the array is unpinned, because it still points into that
		/// array.
		/// </summary>
		[System.Security.SecuritySafeCritical]
		internal void ClearCommand()
		{
			bitmap.Dispose();
			pinHandle.Free();
		}

		internal Int32[] InsertMenuItem
		{
			get
			{
				return pixels;
			}
			set
			{
				pixels = value;
			}
		}
	}

	/// <summary>
	/// Caches tiles by their OutlineProvider key with the same least-recently-used eviction as the
	/// page cache, but owns the bitmaps: each tile it replaces, evicts or drops has ClearCommand
	/// called on it.
	/// </summary>
	class MenuItemTable
	{
		int capacity;

		Dictionary<int, MenuItemTable.TileEntry> entries;

		internal MenuItemTable()
		{
			capacity = 32;
			entries = new Dictionary<int, MenuItemTable.TileEntry>();
		}

		internal int AllocateVector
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
		/// A tile already cached under the same key is released before the new one takes its place.
		/// </summary>
		internal void ViewConfig(ReferenceList tile)
		{
			DateTime now;
			if (entries.ContainsKey(tile.firstLock.DisposeReference))
			{
				TileEntry existing = entries[tile.firstLock.DisposeReference];
				existing.tile.ClearCommand();
				existing.tile = tile;
				now = System.DateTime.Now;
				existing.lastAccess = now.Ticks;
			}
			else
			{
				TileEntry entry = new TileEntry(tile);
				TileEntry added = entry;
				now = System.DateTime.Now;
				added.lastAccess = now.Ticks;
				entries[tile.firstLock.DisposeReference] = entry;

				if (entries.Count > this.capacity)
				{
					long oldestTicks = long.MaxValue;
					Int32 oldestKey = 0;
					using (Dictionary<Int32, MenuItemTable.TileEntry>.Enumerator enumerator = entries.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							KeyValuePair<Int32, MenuItemTable.TileEntry> pair = enumerator.Current;
							if (pair.Value.lastAccess < oldestTicks)
							{
								oldestTicks = pair.Value.lastAccess;
								oldestKey = pair.Key;
							}
						}
					}
					// The count exceeds capacity here, so the map is not empty and the scan
					// replaces oldestKey's initial 0 with a real key, provided some timestamp is
					// below long.MaxValue.
					entries[oldestKey].tile.ClearCommand();
					bool removed = entries.Remove(oldestKey);
				}
			}
		}

		/// <summary>
		/// A hit made at a different zoom is stale: unless ignoreZoom is set, the tile is released,
		/// removed and null is returned. The zoom check is exact equality on doubles.
		/// </summary>
		internal ReferenceList RegisterServer(Int32 key, double zoom, bool ignoreZoom)
		{
			ReferenceList result = null;
			if (this.entries.ContainsKey(key))
			{
				TileEntry entry = this.entries[key];

				// The non-short-circuit | evaluates both sides but yields the same result as ||.
				if (entry.tile.userDataCache == zoom | ignoreZoom)
				{
					entry.lastAccess = System.DateTime.Now.Ticks;
					result = entry.tile;
				}
				else
				{

					entry.tile.ClearCommand();
					bool removed = this.entries.Remove(key);
				}
			}

			return result;
		}

		internal void RebuildDevice(OutlineProvider provider)
		{
			if (entries.ContainsKey(provider.DisposeReference))
			{
				entries[provider.DisposeReference].tile.ClearCommand();
				bool removed = entries.Remove(provider.DisposeReference);
			}
		}

		internal void PublishDialog()
		{
			using (Dictionary<int, MenuItemTable.TileEntry>.Enumerator enumerator = entries.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					enumerator.Current.Value.tile.ClearCommand();
				}
			}

			entries.Clear();
		}

		/// <summary>
		/// Keys are copied first because removing from a Dictionary while enumerating it throws.
		/// Every tile whose zoom differs from the argument is released and removed.
		/// </summary>
		internal void ClearCommand(double zoom)
		{
			int[] keys = new int[entries.Count];
			entries.Keys.CopyTo(keys, 0);
			for (int i = 0; i < keys.Length; i++)
			{
				MenuItemTable.TileEntry entry = entries[keys[i]];
				if (entry.tile.userDataCache != zoom)
				{
					entry.tile.ClearCommand();
					bool removed = entries.Remove(keys[i]);
				}
			}
		}

		class TileEntry
		{
			internal ReferenceList tile;

			internal long lastAccess;

			internal TileEntry(ReferenceList tile)
			{
				this.tile = tile;
			}
		}
	}

	/// <summary>
	/// Describes one 512-unit tile of a page by page index, row and column. The key is pageIndex
	/// &lt;&lt; 16 plus row &lt;&lt; 8 plus column, and the byte-sized row and column fit in the
	/// low 16 bits. Example: page 2, row 1, column 3 gives 131072 + 256 + 3 = 131331.
	/// </summary>
	class OutlineProvider
	{
		internal const int nextPropStore = 512;

		internal const int currentNames = 16;

		VectorDesigner layout;

		int key;

		int pageIndex;

		int row;

		int column;

		internal bool generatorDisposed;

		/// <summary>
		/// nodeEnabled and windowHeader bound the tile horizontally and captionDisposed and
		/// keywordsMap bound it vertically, in pixels; their differences are used as width and
		/// height.
		/// </summary>
		internal int nodeEnabled;

		internal int captionDisposed;

		internal int windowHeader;

		internal int keywordsMap;

		/// <summary>
		/// NavigateTreeNode reads elements 2 and 3 as the full extent that columns and rows of 512
		/// divide, so the array needs at least four elements.
		/// </summary>
		internal int[] cancelAvailable;

		/// <summary>
		/// The page rectangle in PDF units; NavigateTreeNode writes the tile's part of it to
		/// namesEnabled.
		/// </summary>
		internal MivaFen.Graphics.PdfStandardRectangle urlAvailable;

		internal int idPosition;

		internal MivaFen.Graphics.PdfStandardRectangle namesEnabled;

		internal OutlineProvider(VectorDesigner layout, byte row, byte column)
		{
			this.layout = layout;
			pageIndex = layout.nodeEnabled.RegisterServer;
			this.row = row;
			this.column = column;
			key = (pageIndex << OutlineProvider.currentNames) + (row << 8) + column;
		}

		internal VectorDesigner ClearQueue
		{
			get
			{
				return layout;
			}
			set
			{
				layout = value;
			}
		}

		internal int DisposeReference
		{
			get
			{
				return key;
			}
		}

		internal int AddProcess
		{
			get
			{
				return pageIndex;
			}
		}

		internal int ResolveDevice
		{
			get
			{
				return row;
			}
		}

		internal int OpenAspect
		{
			get
			{
				return column;
			}
		}

		/// <summary>
		/// Maps row and column to the part of the page rectangle the tile covers for the given
		/// rotation, clamping each edge so a last partial tile does not overhang. Example at
		/// rotation 0 with cancelAvailable[2] = 1024 and width 612: column 1 gives llx = LLX + 306
		/// and urx = LLX + 612. Any rotation not listed leaves the full page rectangle.
		/// </summary>
		internal void NavigateTreeNode(int rotation)
		{
			double llx = urlAvailable.LLX;
			double lly = urlAvailable.LLY;
			double urx = urlAvailable.URX;
			double ury = urlAvailable.URY;

			switch (rotation)
			{
				case 0:
				case 360:
					llx = urlAvailable.LLX + (column * OutlineProvider.nextPropStore) / (double)cancelAvailable[2] * urlAvailable.Width;
					urx = llx + (OutlineProvider.nextPropStore / (double)cancelAvailable[2]) * urlAvailable.Width;

					if (urx > urlAvailable.URX)
					{
						urx = urlAvailable.URX;
					}

					// At rotation 0, rows count down from the top edge because PDF y grows upward.
					ury = urlAvailable.URY - (row * OutlineProvider.nextPropStore) / (double)cancelAvailable[3] * urlAvailable.Height;
					lly = ury - (OutlineProvider.nextPropStore / (double)cancelAvailable[3]) * urlAvailable.Height;

					if (lly < urlAvailable.LLY)
					{
						lly = urlAvailable.LLY;
					}

					break;
				// At 90 degrees, rows run along x and columns run up y, so the extents swap roles.
				case 90:
				case -270:
					llx = urlAvailable.LLX + (row * OutlineProvider.nextPropStore) / (double)cancelAvailable[3] * urlAvailable.Width;
					urx = llx + (OutlineProvider.nextPropStore / (double)cancelAvailable[3]) * urlAvailable.Width;

					if (urx > urlAvailable.URX)
					{
						urx = urlAvailable.URX;
					}

					lly = urlAvailable.LLY + (column * OutlineProvider.nextPropStore) / (double)cancelAvailable[2] * urlAvailable.Height;
					ury = lly + (OutlineProvider.nextPropStore / (double)cancelAvailable[2]) * urlAvailable.Height;

					if (ury > urlAvailable.URY)
					{
						ury = urlAvailable.URY;
					}
					break;
				case 180:
				case -180:
					urx = urlAvailable.URX - (column * OutlineProvider.nextPropStore) / (double)cancelAvailable[2] * urlAvailable.Width;
					llx = urx - (OutlineProvider.nextPropStore / (double)cancelAvailable[2]) * urlAvailable.Width;

					if (llx < urlAvailable.LLX)
					{
						llx = urlAvailable.LLX;
					}

					lly = urlAvailable.LLY + (row * OutlineProvider.nextPropStore) / (double)cancelAvailable[3] * urlAvailable.Height;
					ury = lly + (OutlineProvider.nextPropStore / (double)cancelAvailable[3]) * urlAvailable.Height;

					if (ury > urlAvailable.URY)
					{
						ury = urlAvailable.URY;
					}
					break;
				case 270:
				case -90:
					ury = urlAvailable.URY - (column * OutlineProvider.nextPropStore) / (double)cancelAvailable[2] * urlAvailable.Height;
					lly = ury - (OutlineProvider.nextPropStore / (double)cancelAvailable[2]) * urlAvailable.Height;

					if (lly < urlAvailable.LLY)
					{
						lly = urlAvailable.LLY;
					}

					urx = urlAvailable.URX - (row * OutlineProvider.nextPropStore) / (double)cancelAvailable[3] * urlAvailable.Width;
					llx = urx - (OutlineProvider.nextPropStore / (double)cancelAvailable[3]) * urlAvailable.Width;

					if (llx < urlAvailable.LLX)
					{
						llx = urlAvailable.LLX;
					}
					break;
			}

			namesEnabled = new MivaFen.Graphics.PdfStandardRectangle(llx, lly, urx, ury);
		}

		/// <summary>
		/// Formats page index, row and column with a format string read from the CommandContext
		/// table at offset 301.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CommandContext.ShowSelection(301), pageIndex, row, column);
		}
	}

	/// <summary>
	/// Owns the tile cache and a map of in-flight render jobs keyed like the cache, with at most
	/// one job per tile.
	/// </summary>
	class MemorySite
	{
		PdfCoreView view;

		MenuItemTable tileCache;

		Dictionary<int, GroupDesigner> pendingJobs;

		MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory;

		internal MemorySite(PdfCoreView view)
		{
			this.view = view;
			tileCache = new MenuItemTable();
			pendingJobs = new Dictionary<int, GroupDesigner>();
		}

		internal MenuItemTable RegisterServer
		{
			get
			{
				return tileCache;
			}
		}

		internal MivaFen.Rendering.Core.IGraphicRendererFactory RebuildDevice
		{
			get
			{
				return rendererFactory;
			}
			set
			{
				rendererFactory = value;
			}
		}

		/// <summary>
		/// Cancels jobs for tiles that are no longer visible. It does not remove them from
		/// pendingJobs; OnRenderCompleted does that.
		/// </summary>
		internal void PublishDialog(Dictionary<int, OutlineProvider> visibleTiles)
		{
			using (Dictionary<Int32, GroupDesigner>.Enumerator enumerator = pendingJobs.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<Int32, GroupDesigner> pair = enumerator.Current;
					if (!visibleTiles.ContainsKey(pair.Key))
					{
						pair.Value.InsertSolution();
					}
				}
			}
		}

		internal ReferenceList ClearCommand(OutlineProvider tile, double zoom)
		{
			return ClearCommand(tile, zoom, true, true);
		}

		/// <summary>
		/// Returns what the cache held on entry, even when a new render was just queued, so callers
		/// keep the old tile or null until the job completes. A render is queued only when render
		/// is set and the cached tile is missing or was made at a zoom other than the view's.
		/// </summary>
		internal ReferenceList ClearCommand(OutlineProvider tile, double zoom, bool render, bool ignoreZoom)
		{
			ReferenceList cached = this.tileCache.RegisterServer(tile.DisposeReference, zoom, ignoreZoom);

			if (render)
			{
				if (cached == null || cached.userDataCache != this.view.OpenProcess)
				{
					// A null render list from the document means nothing is queued.
					MivaFen.Rendering.PdfRenderList renderList = this.view.Document.PublishDialog(
						this.view,
						tile.ClearQueue.nodeEnabled.Page
					);

					if (renderList != null)
					{
						InsertMenuItem(tile, renderList);
					}
				}
			}

			return cached;
		}

		/// <summary>
		/// An existing job at the current zoom is kept; a job at another zoom is cancelled and
		/// replaced.
		/// </summary>
		internal void InsertMenuItem(OutlineProvider tile, MivaFen.Rendering.PdfRenderList renderList)
		{
			double zoom = this.view.OpenProcess;

			ReferenceList cached = this.tileCache.RegisterServer(tile.DisposeReference, zoom, true);

			if (cached == null || cached.userDataCache != zoom)
			{
				if (pendingJobs.ContainsKey(tile.DisposeReference))
				{
					GroupDesigner pending = pendingJobs[tile.DisposeReference];

					if (pending.ConnectAssembly.userDataCache != zoom)
					{
						pending.InsertSolution();
						bool removed = pendingJobs.Remove(tile.DisposeReference);
					}
				}

				if (!pendingJobs.ContainsKey(tile.DisposeReference))
				{
					object[] args = new object[] { rendererFactory };

					cached = new ReferenceList(tile);
					// Sized width*height from the tile bounds, for ReferenceList.PublishDialog to
					// pin.
					cached.InsertMenuItem = new int[(tile.windowHeader - tile.nodeEnabled) * (tile.keywordsMap - tile.captionDisposed)];
					cached.userDataCache = zoom;
					cached.PublishDialog(args);

					// Converts zoom to device scale; PDF units are 1/72 inch, so zoom 1 at 96 dpi
					// gives 96/72 ≈ 1.333.
					GroupDesigner job = new GroupDesigner(cached, zoom * this.view.Dpi / 72.0, this.view.NavigateWindow, this.view.CopyAddin);

					if (rendererFactory != null)
					{
						job.ExtractAction = rendererFactory.CreateRenderer();
					}

					pendingJobs[tile.DisposeReference] = job;

					job.generatorDisposed += OnRenderCompleted;

					// The worker receives the page's render list as its state.
					bool queued = ThreadPool.QueueUserWorkItem(job.ClearQueue, renderList);
				}
			}
		}

		/// <summary>
		/// The job is removed only if the map still points to it, so a newer job queued for the
		/// same key after a cancel is kept. When userDataCache is false the tile is cached and
		/// passed to view.DisposeDrive; otherwise its bitmap is released.
		/// </summary>
		void OnRenderCompleted(object state)
		{
			GroupDesigner job = (GroupDesigner)state;
			job.generatorDisposed -= OnRenderCompleted;
			GroupDesigner current;
			bool removed = pendingJobs.TryGetValue(job.ConnectAssembly.firstLock.DisposeReference, out current) && current == job && pendingJobs.Remove(job.ConnectAssembly.firstLock.DisposeReference);

			if (!job.userDataCache)
			{
				tileCache.ViewConfig(job.ConnectAssembly);
				this.view.DisposeDrive(job.ConnectAssembly);
			}
			else
			{
				job.ConnectAssembly.ClearCommand();
			}

			// The tile is now held by the cache or already released, so the job lets go of it.
			job.ConnectAssembly = null;

			// Once no jobs remain, the view's FreeDevice runs and tiles made at any zoom other
			// than the current one are released.
			if (pendingJobs.Count == 0)
			{
				this.view.FreeDevice();
				tileCache.ClearCommand(this.view.OpenProcess);
			}
		}

		/// <summary>
		/// Cancels every pending job whose tile lies on the given page.
		/// </summary>
		internal void PrintControl(int pageIndex)
		{
			using (Dictionary<Int32, GroupDesigner>.Enumerator enumerator = pendingJobs.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<Int32, GroupDesigner> pair = enumerator.Current;
					if (pair.Value.ConnectAssembly.firstLock.AddProcess == pageIndex)
					{
						pair.Value.InsertSolution();
					}
				}
			}
		}

		internal void ConnectAssembly()
		{
			using (Dictionary<Int32, GroupDesigner>.Enumerator enumerator = pendingJobs.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					enumerator.Current.Value.InsertSolution();
				}
			}
		}

		/// <summary>
		/// Releases one tile's cached bitmap; a tile that is not cached is ignored.
		/// </summary>
		internal void ExtractAction(OutlineProvider tile)
		{
			tileCache.RebuildDevice(tile);
		}

		internal void DeployForm()
		{
			tileCache.PublishDialog();
		}
	}
}
