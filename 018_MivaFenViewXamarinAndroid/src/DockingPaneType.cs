/*
 * Renders PDF page tiles into Android bitmaps on the thread pool and caches the results.
 * ProcessTree.GetTiledPage looks in the SelectionSettings cache. When the tile is missing or was
 * rendered at another zoom, GenerateTiledPage queues an ActionSet that renders into the pixel
 * buffer of a BuilderSettings. The ActionSet posts back through the view's synchronization
 * context. There, OnConversionCompleted caches the tile and notifies the view, and once no
 * conversions remain it drops tiles rendered at other zoom levels. DockingPaneType maps display
 * coordinates to page units and measures how much of a canvas lies on screen.
 */
using System;
using System.Collections.Generic;

using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Views;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	class DockingPaneType
	{
		internal int canvasX;

		internal int canvasY;

		internal int canvasWidth;

		internal int canvasHeight;

		internal int bitmapWidth;

		internal int bitmapHeight;

		/// <summary>
		/// Fraction of the canvas area inside the display rectangle, written by UpdateVisibleArea.
		/// </summary>
		internal double visibleArea;

		/// <summary>
		/// Sort key used by NodeHelper, where lower values order first.
		/// </summary>
		internal int zOrder;

		internal PdfVisualPage visualPage;

		internal object lockObj;

		internal DockingPaneType(PdfVisualPage visualPage, int canvasX, int canvasY, int canvasWidth, int canvasHeight)
		{
			this.visualPage = visualPage;

			this.canvasX = canvasX;

			this.canvasY = canvasY;

			this.canvasWidth = canvasWidth;

			this.canvasHeight = canvasHeight;

			this.bitmapWidth = 0;

			this.bitmapHeight = 0;
		}

		/// <summary>
		/// Maps a display point to page units by scaling linearly inside the canvas rectangle.
		/// Example: canvasX 100, canvasWidth 200, page width 612, x 200 gives (100 / 200) * 612 =
		/// 306. Points outside the canvas give values outside 0..page size. The division is in
		/// double, so a zero canvas size yields infinity or NaN rather than an exception.
		/// </summary>
		internal PdfPoint GetUserLocation(double x, double y)
		{
			PdfPoint userPoint = new PdfPoint();

			userPoint.X = ((x - this.canvasX) / this.canvasWidth) * this.visualPage.Page.Width;

			userPoint.Y = ((y - this.canvasY) / this.canvasHeight) * this.visualPage.Page.Height;

			return userPoint;
		}

		/// <summary>
		/// Clips each axis on its own and stores the visible share of the canvas. Example: canvasX
		/// 50, canvasWidth 200, displayX 0, displayWidth 150. The canvas starts inside the display,
		/// and 50 + 200 exceeds 150, so width becomes 150 - 50 = 100. With full height visible,
		/// visibleArea is 0.5.
		/// </summary>
		internal void UpdateVisibleArea(double displayX, double displayY, double displayWidth, double displayHeight)
		{
			double width = 0;

			double height = 0;

			// A canvas that starts left of the display keeps only the part past displayX, capped
			// at the display width.
			if (this.canvasX < displayX)
			{
				width = this.canvasX + this.canvasWidth - displayX;

				if (width > displayWidth)
				{
					width = displayWidth; 
				}
			}
			else
			{
				width = this.canvasWidth;

				if (this.canvasX - displayX + width > displayWidth)
				{
					width = displayWidth - (this.canvasX - displayX);
				}
			}

			if (this.canvasY < displayY)
			{
				height = this.canvasY + this.canvasHeight - displayY;

				if (height > displayHeight)
				{
					height = displayHeight;
				}
			}
			else
			{
				height = this.canvasHeight;

				if (this.canvasY - displayY + height > displayHeight)
				{
					height = displayHeight - (this.canvasY - displayY);
				}
			}

			// Divides by the whole canvas area, so the result is a ratio and not a pixel count.
			this.visibleArea = ((width * height) / (this.canvasWidth * this.canvasHeight));
		}
	}

	/// <summary>
	/// Holds one tile's pixels. The renderer writes ints into PageBitmapBytes, and PageBitmap later
	/// turns them into an Android Bitmap once.
	/// </summary>
	class BuilderSettings
	{
		private bool reverseBitmapBytes;

		private Bitmap pageBitmap;

		/// <summary>
		/// Tile description (id, bounds and render options) used both for rendering and for sizing
		/// the bitmap.
		/// </summary>
		internal PartitionInvoker renderTilePageClass;
		
		/// <summary>
		/// Allocated by GenerateTiledPage with one int per tile pixel, and set to null once the
		/// bitmap exists.
		/// </summary>
		private System.Int32[] pageBitmapBytes;

		/// <summary>
		/// Zoom the tile was rendered at. It is compared with the view's CurrentZoom to decide
		/// whether a cached tile is stale.
		/// </summary>
		internal double dpi;

		internal BuilderSettings(PartitionInvoker renderTilePageClass)
		{
			this.renderTilePageClass = renderTilePageClass;
		}

		/// <summary>
		/// Built lazily on first access. Afterwards pageBitmapBytes is null, so the bitmap is the
		/// only copy of the pixels.
		/// </summary>
		internal Bitmap PageBitmap
		{
			get
			{
				if (this.pageBitmap == null)
				{
					System.Int32[] bytes = this.pageBitmapBytes;

					// Swaps the lowest and third bytes of each pixel and keeps the other two,
					// writing into a new array. Example: 0xFF112233 becomes 0xFF332211. The mask
					// on the right shift removes sign-extended bits.
					if (this.reverseBitmapBytes == true)
					{
						bytes = new int[this.pageBitmapBytes.Length];
						
						for (int i = 0; i < this.pageBitmapBytes.Length; i++)
						{
							bytes[i] = (Int32)(this.pageBitmapBytes[i] & 0xFF00FF00L)  | 

							  (this.pageBitmapBytes[i] >> 16 & 0x000000FF) | 

							  (this.pageBitmapBytes[i] << 16 & 0x00FF0000);
						}
					}

					// Size is end minus start on each axis, matching the buffer GenerateTiledPage
					// allocated, so CreateBitmap receives exactly width * height ints.
					int width = this.renderTilePageClass.tileWidth - this.renderTilePageClass.tileX;

					int height = this.renderTilePageClass.tileHeight - this.renderTilePageClass.tileY;
					
					this.pageBitmap = Bitmap.CreateBitmap(bytes, width, height, Bitmap.Config.Argb8888);

					this.pageBitmapBytes = null;
				}

				return this.pageBitmap;
			}
		}
		
		/// <summary>
		/// Swapping is on whenever args[0] is non-null. GenerateTiledPage puts the renderer factory
		/// there, so swapping follows whether a factory was set.
		/// </summary>
		internal void Initialize(object[] args)
		{
			this.reverseBitmapBytes = (args[0] != null); 
		}

		/// <summary>
		/// Disposes the bitmap if one was built. A tile that never reached PageBitmap has nothing
		/// to dispose.
		/// </summary>
		internal void Cleanup()
		{
			if (this.pageBitmap != null)
				this.pageBitmap.Dispose();
		}

		internal Int32[] PageBitmapBytes
		{
			get { return this.pageBitmapBytes; }
			set { this.pageBitmapBytes = value; }
		}
	}

	/// <summary>
	/// Least-recently-used cache of rendered tiles keyed by uniqueId, holding at most Capacity
	/// entries (32 by default). It calls Cleanup when it replaces or evicts a tile, drops one at
	/// the wrong dpi, or clears.
	/// </summary>
	class SelectionSettings
	{
		/// <summary>
		/// Cache slot pairing a tile with the tick count of its last use.
		/// </summary>
		class EditorTree
		{
			internal BuilderSettings renderTiledPage;

			internal long timestamp;

			internal EditorTree(BuilderSettings renderTiledPage)
			{
				this.renderTiledPage = renderTiledPage;
			}
		}

		private int capacity;

		private Dictionary<int, EditorTree> pageCache;

		internal SelectionSettings()
		{
			this.capacity = 32;

			this.pageCache = new Dictionary<int, EditorTree>();
		}

		internal int Capacity
		{
			get { return this.capacity; }

			set { this.capacity = value; }
		}
		
		/// <summary>
		/// For an id already present, the old tile is cleaned up and replaced in the same slot with
		/// a fresh timestamp. For a new id, Count may pass capacity, and then the single oldest
		/// entry is cleaned up and removed.
		/// </summary>
		internal void AddToCache(BuilderSettings renderTiledPage)
		{
			EditorTree p;

			if (this.pageCache.ContainsKey(renderTiledPage.renderTilePageClass.uniqueId))
			{
				p = this.pageCache[renderTiledPage.renderTilePageClass.uniqueId];

				p.renderTiledPage.Cleanup();

				p.renderTiledPage = renderTiledPage;

				p.timestamp = DateTime.Now.Ticks;
			}
			else
			{
				p = new EditorTree(renderTiledPage);

				p.timestamp = DateTime.Now.Ticks;

				this.pageCache[renderTiledPage.renderTilePageClass.uniqueId] = p;

				if (this.pageCache.Count > this.capacity)
				{
					long oldestTimestamp = Int64.MaxValue;

					// The scan always overwrites this, because every tick count is below
					// Int64.MaxValue.
					int oldestPage = 0;

					foreach (KeyValuePair<int, EditorTree> pair in this.pageCache)
					{
						if (pair.Value.timestamp < oldestTimestamp)
						{
							oldestTimestamp = pair.Value.timestamp;

							oldestPage = pair.Key;
						}
					}

					this.pageCache[oldestPage].renderTiledPage.Cleanup();

					this.pageCache.Remove(oldestPage);
				}
			}
		}

		/// <summary>
		/// Returns the tile only when its dpi matches or isPrinting is true, refreshing its
		/// timestamp. On a dpi mismatch the tile is cleaned up and evicted, and the call returns
		/// null.
		/// </summary>
		internal BuilderSettings GetFromCache(int uniqueId, double dpi, bool isPrinting)
		{
			BuilderSettings a = null;

			if (this.pageCache.ContainsKey(uniqueId))
			{
				EditorTree p = this.pageCache[uniqueId];

				if (p.renderTiledPage.dpi == dpi || isPrinting == true)
				{
					p.timestamp = DateTime.Now.Ticks;

					a = p.renderTiledPage;
				}
				else
				{
					p.renderTiledPage.Cleanup();

					this.pageCache.Remove(uniqueId);
				}
			}

			return a;
		}

		/// <summary>
		/// Removes the entry without calling Cleanup, so the bitmap stays with whoever holds the
		/// tile.
		/// </summary>
		internal void RemoveFromCache(PartitionInvoker renderTilePageClass)
		{
			if (this.pageCache.ContainsKey(renderTilePageClass.uniqueId))
			{
				bool s = this.pageCache.Remove(renderTilePageClass.uniqueId);
			}
		}

		internal void ClearCache()

		{
			foreach (KeyValuePair<int, EditorTree> p in this.pageCache)
			{
				p.Value.renderTiledPage.Cleanup();
			}

			this.pageCache.Clear();
		}

		/// <summary>
		/// Keys are copied to an array first, because removing from a Dictionary while enumerating
		/// it throws InvalidOperationException.
		/// </summary>
		internal void RemoveTiledPages(double dpi)
		{
			int[] k = new int[pageCache.Count];

			this.pageCache.Keys.CopyTo(k, 0);

			for (int i = 0; i < k.Length; i++)
			{
				EditorTree p = this.pageCache[k[i]];

				if (p.renderTiledPage.dpi != dpi)
				{
					p.renderTiledPage.Cleanup();

					this.pageCache.Remove(k[i]);
				}
			}
		}
	}

	/// <summary>
	/// Coordinates tile rendering for one PdfCoreView. It owns the tile cache and a map from tile
	/// id to the in-flight ActionSet, so one conversion per id is tracked.
	/// </summary>
	class ProcessTree
	{
		private PdfCoreView view;

		private SelectionSettings pageCache;

		/// <summary>
		/// Entries are added by GenerateTiledPage and removed in OnConversionCompleted, which runs
		/// on the view's synchronization context.
		/// </summary>
		private Dictionary<int, ActionSet> pageToBitmapConverters;

		private MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory;

		internal ProcessTree(PdfCoreView view)
		{
			this.view = view;

			this.pageCache = new SelectionSettings();

			this.pageToBitmapConverters = new Dictionary<int, ActionSet>();
		}

		internal SelectionSettings PageCache
		{
			get { return this.pageCache; }
		}

		internal MivaFen.Rendering.Core.IGraphicRendererFactory RendererFactory
		{
			get { return this.rendererFactory; }
			set { this.rendererFactory = value; }
		}

		/// <summary>
		/// Cancels the conversions for ids missing from activePages but leaves them in the map.
		/// They leave it when their completion callback arrives.
		/// </summary>
		internal void StopAllPageToBitmapConversions(Dictionary<int, PartitionInvoker> activePages)
		{
			foreach (KeyValuePair<int,ActionSet> pair in this.pageToBitmapConverters)
			{
				if (activePages.ContainsKey(pair.Key) == false)
				{
					pair.Value.StopConversion();
				}
			}
		}

		internal BuilderSettings GetTiledPage(PartitionInvoker renderTilePageClass, double dpi)
		{
			return this.GetTiledPage(renderTilePageClass, dpi, true, true);
		}

		/// <summary>
		/// The cache lookup passes reverseBitmapBytes as isPrinting, so the two-argument overload
		/// returns any cached tile whatever its dpi. A new render is still queued when that tile's
		/// dpi differs from CurrentZoom. The caller gets the cached tile, possibly null, at once,
		/// and fresh tiles arrive later through RenderTiledPageCompleted.
		/// </summary>
		internal BuilderSettings GetTiledPage(PartitionInvoker renderTilePageClass, double dpi, bool beginConversion, bool reverseBitmapBytes)
		{
			BuilderSettings cachedRenderTiledPage = this.pageCache.GetFromCache(renderTilePageClass.uniqueId, dpi, reverseBitmapBytes);

			if (beginConversion == true)
			{
				if (cachedRenderTiledPage == null || cachedRenderTiledPage.dpi != this.view.CurrentZoom)
				{
					PdfRenderList sourceRenderList = this.view.Document.GetRenderList(this.view, renderTilePageClass.PageLayout.visualPage.Page);

					// When the document yields no render list, no conversion is queued.
					if (sourceRenderList != null)
					{
						GenerateTiledPage(renderTilePageClass, sourceRenderList);
					}
				}
			}

			return cachedRenderTiledPage;
		}

		/// <summary>
		/// Uses CurrentZoom as the dpi. A running conversion for this id at the same dpi is left to
		/// finish, and one at another dpi is stopped and replaced.
		/// </summary>
		internal void GenerateTiledPage(PartitionInvoker renderTilePageClass, PdfRenderList sourceRenderList)
		{
			double dpi = this.view.CurrentZoom;

			BuilderSettings t = this.pageCache.GetFromCache(renderTilePageClass.uniqueId, dpi , true);

			if (t == null || t.dpi != dpi)
			{
				ActionSet p = null;

				if (this.pageToBitmapConverters.ContainsKey(renderTilePageClass.uniqueId))
				{
					p = this.pageToBitmapConverters[renderTilePageClass.uniqueId];

					if (p.RenderTiledPage.dpi != dpi)
					{
						p.StopConversion();

						bool o = this.pageToBitmapConverters.Remove(renderTilePageClass.uniqueId);
					}
				}

				if (this.pageToBitmapConverters.ContainsKey(renderTilePageClass.uniqueId) == false)
				{
					object[] args = new object[1];

					args[0] = this.rendererFactory;

					t = new BuilderSettings(renderTilePageClass);

					// One int per tile pixel. Example: tileX 0, tileWidth 256, tileY 0, tileHeight
					// 256 gives 65536 ints.
					t.PageBitmapBytes = new int[(renderTilePageClass.tileWidth - renderTilePageClass.tileX) * (renderTilePageClass.tileHeight - renderTilePageClass.tileY)];

					t.dpi = dpi;

					t.Initialize(args);

					// The value passed is zoom times the device dpi over 72, and ActionSet divides
					// it by 100 to get its scale. Example: CurrentZoom 100 and Dpi 72 give 100, so
					// the scale is 1.0.
					p = new ActionSet(t, dpi * this.view.Dpi / 72.0, this.view.SynchronizationContext, this.view.CancellationRequestions);

					if (this.rendererFactory != null)
					{
						p.Renderer = this.rendererFactory.CreateRenderer();
					}

					// Registered, and the handler attached, before the work item is queued,
					// because the worker posts conversionCompletedCallback when it finishes.
					this.pageToBitmapConverters[renderTilePageClass.uniqueId] = p;

					p.conversionCompletedCallback += new System.Threading.SendOrPostCallback(OnConversionCompleted);

					bool o = System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(p.ConvertPageToBitmap), sourceRenderList);
				}
			}
		}

		/// <summary>
		/// Removes the map entry only if it still points to this converter. The late callback of a
		/// stopped converter therefore cannot drop the replacement queued at a newer dpi.
		/// </summary>
		private void OnConversionCompleted(object state)
		{
			ActionSet converter = (ActionSet)state;

			converter.conversionCompletedCallback -= new System.Threading.SendOrPostCallback(OnConversionCompleted);

			ActionSet current;

			bool r = this.pageToBitmapConverters.TryGetValue(converter.RenderTiledPage.renderTilePageClass.uniqueId, out current) && current == converter && this.pageToBitmapConverters.Remove(converter.RenderTiledPage.renderTilePageClass.uniqueId);

			// A finished tile goes into the cache, which cleans up any tile it replaces, and then
			// to the view. A cancelled tile only releases its bitmap.
			if (converter.cancelled == false)
			{
				this.pageCache.AddToCache(converter.RenderTiledPage);

				this.view.RenderTiledPageCompleted(converter.RenderTiledPage);
			}
			else
			{
				converter.RenderTiledPage.Cleanup();
			}

			// Detaches the tile once the cache or Cleanup owns it.
			converter.RenderTiledPage = null;

			// When no conversions remain, the view learns that the batch is done, and tiles at
			// other zoom levels are purged.
			if (this.pageToBitmapConverters.Count == 0)
			{
				this.view.RenderTiledPagesCompleted();
				
				this.pageCache.RemoveTiledPages(this.view.CurrentZoom);
			}
		}

		/// <summary>
		/// Stops every conversion whose tile belongs to the page index. Entries stay in the map
		/// until their callbacks run.
		/// </summary>
		internal void CancelConversion(int pageIndex)
		{
			foreach (KeyValuePair<int, ActionSet> p in this.pageToBitmapConverters)
			{
				if (p.Value.RenderTiledPage.renderTilePageClass.pageIndex == pageIndex)
				{
					p.Value.StopConversion();
				}
			}
		}
		
		internal void StopTiledPageConversions()
		{
			foreach (KeyValuePair<int, ActionSet> p in this.pageToBitmapConverters)
			{
				p.Value.StopConversion();
			}
		}

		internal void RemoveTiledPage(PartitionInvoker renderTilePageClass)
		{
			this.pageCache.RemoveFromCache(renderTilePageClass);
		}

		/// <summary>
		/// Cleans up and drops cached tiles only. In-flight conversions keep running.
		/// </summary>
		internal void ClearState()
		{
			this.pageCache.ClearCache();
		}
	}

	/// <summary>
	/// One background render of a tile into its BuilderSettings buffer. ConvertPageToBitmap runs on
	/// a worker thread while StopConversion can be called from another, hence the volatile flag.
	/// </summary>
	class ActionSet
	{
		private Dictionary<object, object> renderSettings;

		private Dictionary<object, object> cancelRequestions;

		private PdfTileRenderer renderer;

		private double scale;

		internal volatile bool cancelled;

		private System.Threading.SynchronizationContext synchronizationContext;

		private BuilderSettings renderTiledPage;

		internal System.Threading.SendOrPostCallback conversionCompletedCallback;

		private MivaFen.Rendering.Core.IGraphicRenderer graphicRenderer;

		private PdfRenderList renderList;

		private PdfRendererSettings backgroundSettings;
		
		internal ActionSet(BuilderSettings renderTiledPage, double dpi, System.Threading.SynchronizationContext synchronizationContext, Dictionary<object, object> cancelRequestions)
		{
			// The scale is dpi / 100, so a dpi of 100 renders at 1:1.
			this.scale = dpi / 100.0;

			this.renderTiledPage = renderTiledPage;

			this.synchronizationContext = synchronizationContext;

			this.cancelRequestions = cancelRequestions;

			this.renderSettings = new Dictionary<object, object>();

			this.backgroundSettings = new PdfRendererSettings();
		}

		internal BuilderSettings RenderTiledPage
		{
			get { return this.renderTiledPage; }
			set { this.renderTiledPage = value; }
		}

		internal MivaFen.Rendering.Core.IGraphicRenderer Renderer
		{
			get { return this.graphicRenderer; }
			set { this.graphicRenderer = value; }
		}

		internal PdfRenderList RenderList
		{
			get { return this.renderList; }
			set { this.renderList = value; }
		}

		internal PdfRendererSettings BackgroundSettings
		{
			get { return this.backgroundSettings; }
			set { this.backgroundSettings = value; }
		}

		/// <summary>
		/// The flag is set first, so the completion handler discards the result even if the
		/// renderer has not been created yet. A renderer that exists is also asked to cancel.
		/// </summary>
		internal void StopConversion()
		{
			this.cancelled = true; 

			if (this.renderer != null)
			{
				this.renderer.CancelRendering();
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread and writes pixels straight into the tile's int array.
		/// Whatever happens in RenderTile, the completion callback is posted afterwards with this
		/// converter as its state.
		/// </summary>
		internal void ConvertPageToBitmap(object state)
		{
			PdfRenderList renderList = (PdfRenderList)state;

			PartitionInvoker renderTilePageClass = this.renderTiledPage.renderTilePageClass;

			DateTime t = DateTime.Now;

			this.renderer = new PdfTileRenderer(0, 1);

			this.renderer.GraphicRenderer = this.graphicRenderer;

			try
			{
				this.backgroundSettings.BackgroundColor = -1;

				// drawableCoords is read as x, y, width and height and becomes a box from (x, y)
				// to (x + width, y + height). The tile size is passed as end minus start, as
				// elsewhere.
				this.renderer.RenderTile(this.renderTiledPage.renderTilePageClass.uniqueId,
					this.renderTiledPage.PageBitmapBytes, new MivaFen.Rendering.Core.BoundingBox(
					renderTilePageClass.drawableCoords[0], renderTilePageClass.drawableCoords[1],
					renderTilePageClass.drawableCoords[0] + renderTilePageClass.drawableCoords[2],
					renderTilePageClass.drawableCoords[1] + renderTilePageClass.drawableCoords[3]), 
					renderTilePageClass.renderMode, renderTilePageClass.use32BitColorMode, renderTilePageClass.tileX, renderTilePageClass.tileY,
					renderTilePageClass.tileWidth - renderTilePageClass.tileX, renderTilePageClass.tileHeight - renderTilePageClass.tileY,
					this.scale, this.scale, renderList, this.backgroundSettings);
			}
			catch
			{
                
			}

			TimeSpan d = DateTime.Now.Subtract(t);
			
			this.synchronizationContext.Post(this.conversionCompletedCallback, this);
		}

		/// <summary>
		/// Ignores state and renders whatever the RenderList property holds.
		/// </summary>
		internal void ConvertStoredRenderList(object state)
		{
			this.ConvertPageToBitmap(this.renderList);
		}
	}
}
