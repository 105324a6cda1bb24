/*
 * Displays a PDF document as a scrollable, zoomable Android view that lays its pages out on a grid
 * and draws them as bitmap tiles of 512 pixels. Setting Document builds one MenuItemTable per
 * page, sized by the page renderer at zoom times dpi over 100. The display layout then gives a
 * page range and a grid of page indexes, from which column widths, row heights, content size and
 * page positions are derived in that order. OnDraw picks the pages crossing the viewport, frames
 * them and asks the AddinDesigner render manager for each tile's bitmap. Gestures and public
 * properties move contentPosition and change zoom, and two 150 ms timers clear the scrolling and
 * pending-render flags and post a redraw to the captured SynchronizationContext.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Threading;
using System.Timers;
using MivaFen.View.Xamarin.Android;
using PointF = System.Drawing.PointF;

namespace MivaFen.View
{
	/// <summary>
	/// The Register attribute fixes the Java-side class name, so Android layouts and the Java
	/// runtime refer to this view by that name rather than by a generated one.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute("mivoza.pdf.view.PdfCoreView")]
	public class PdfCoreView : global::Android.Views.View, global::Android.Views.GestureDetector.IOnGestureListener, global::Android.Views.GestureDetector.IOnDoubleTapListener, global::Android.Views.ScaleGestureDetector.IOnScaleGestureListener
	{
		#region Fields
		//
		//fields
		//
		private const int TileSize = 512;
		/// <summary>
		/// When the current page's optionsMap exceeds this value, FindMostVisiblePage keeps it as
		/// the current page without looking at its neighbours.
		/// </summary>
		private const double VisibleRatioThreshold = 0.99;
		/// <summary>
		/// Starting dpi; at the starting zoom of 100 the renderer scale is 100 * 96 / 100 = 96.
		/// </summary>
		private const double DefaultDpi = 96;

		/// <summary>
		/// One entry per document page, kept in page order so that a list index is also the page
		/// index used by pageGrid, visibleRange and pageNumber.
		/// </summary>
		private List<MenuItemTable> pageInfos;
		/// <summary>
		/// Its versionCache and rootContainer fields serve as the first and last page index
		/// (inclusive) that GetVisiblePages scans; (0, -1) scans nothing.
		/// </summary>
		private VectorEventArgs visibleRange;
		/// <summary>
		/// Maps [row, column] to an index into pageInfos, with -1 marking an empty cell.
		/// </summary>
		private int[,] pageGrid;
		/// <summary>
		/// Widest page per grid column, rebuilt by UpdateGridSizes.
		/// </summary>
		private int[] columnWidths;
		/// <summary>
		/// Tallest page per grid row, rebuilt by UpdateGridSizes.
		/// </summary>
		private int[] rowHeights;
		/// <summary>
		/// Working copy of the layout actually used; it falls back to 0 rows and 1 column when
		/// PageDisplayLayout is null.
		/// </summary>
		private PdfPageDisplayLayout displayLayout;
		/// <summary>
		/// Tiles requested in the last full draw, keyed by AttachAspect; RebuildDatabase treats the
		/// upper 16 bits of a key as a page index.
		/// </summary>
		private Dictionary<int, OutlineScope> tileStates;
		/// <summary>
		/// Pages crossing the viewport, keyed by pathEnabled.QuoteSolution and refreshed by each
		/// draw, scale start and zoom change.
		/// </summary>
		private Dictionary<int, MenuItemTable> visiblePages;
		private AddinDesigner renderManager;
		/// <summary>
		/// Shared dictionary handed out unchanged through IncreaseIcon.
		/// </summary>
		private Dictionary<object, object> sharedCache;
		/// <summary>
		/// Captured at construction; timer callbacks post their redraws through it.
		/// </summary>
		private SynchronizationContext syncContext;
		private PdfVisualDocument document;
		private double dpi;
		private int verticalPageSpacing;
		private int horizontalPageSpacing;
		/// <summary>
		/// The caller's layout as assigned; drawing uses displayLayout instead.
		/// </summary>
		private PdfPageDisplayLayout pageDisplayLayout;
		/// <summary>
		/// Set by the ContentPosition setter and cleared by the scroll timer; while set, tiles are
		/// requested without the default size flag.
		/// </summary>
		private bool isScrolling;
		private bool isRenderPending;
		/// <summary>
		/// True between the first OnScale call and OnScaleEnd; DrawTiles then only stretches the
		/// tiles captured in scaledTiles.
		/// </summary>
		private bool isScaling;
		/// <summary>
		/// Started by ApplyZoom outside a pinch; its Elapsed handler stops it again, so it fires
		/// once per start.
		/// </summary>
		private System.Timers.Timer zoomTimer;
		private System.Timers.Timer scrollTimer;
		private Paint pageBackgroundPaint;
		private Paint pageBorderPaint;
		private GestureDetector gestureDetector;
		private ScaleGestureDetector scaleGestureDetector;
		private Scroller scroller;
		private int logCounter;
		/// <summary>
		/// Tiles grouped by page, captured at scale start or on the first ApplyZoom, and drawn
		/// stretched until a full draw clears them.
		/// </summary>
		private Dictionary<MenuItemTable, List<OutlineScope>> scaledTiles;
		/// <summary>
		/// Top-left corner of the viewport in content pixels.
		/// </summary>
		private System.Drawing.Point contentPosition;
		/// <summary>
		/// Total size of the laid-out grid, including spacing before, between and after pages.
		/// </summary>
		private System.Drawing.Size contentSize;
		private int pageNumber;
		/// <summary>
		/// Zoom as a percentage, where 100 renders at exactly dpi.
		/// </summary>
		private double zoom;
		private PdfZoomMode zoomMode;
		private bool fitWidthOnDoubleTap;
		#endregion

		#region Constructors
		//
		//constructors
		//
		public PdfCoreView(Context context)
			:base(context) 
		{
			// Every constructor runs the same initialisation, so the view works whether created
			// from code or inflated from a layout.
			InitializeView();
		}

		public PdfCoreView(Context context, IAttributeSet attrs) 
			: base(context, attrs)
		{
			InitializeView();
		}

		public PdfCoreView(Context context, IAttributeSet attrs, int defStyle) 
			: base(context, attrs, defStyle)
		{
			InitializeView();
		}
		#endregion

		#region Context services
		//
		//internal services from context class
		// 
		internal Dictionary<object, object> IncreaseIcon
		{
			// Returns the dictionary instance itself, so callers share and change the same
			// entries.
			get { return sharedCache; }
		}

		internal SynchronizationContext ConnectRegistry
		{
			get { return syncContext; }
		}
		#endregion

		#region Document property
		//
		//document
		//
		public PdfVisualDocument Document
		{
			get { return document; }
			set
			{
				// Re-assigning the current document does nothing; otherwise the view leaves the
				// old document's Viewers list before joining the new one.
				if (document != value)
				{
					if (document != null)
					{
						document.Viewers.Remove(this);
					}

					document = value;

					if (document != null)
					{
						document.Viewers.Add(this);
					}

					// A document with a loaded Document is laid out at once; null clears all page
					// state through EditView.
					if (document != null)
					{
						if (document.Document != null)
						{
							EnableImage();
						}
					}
					else
					{
						EditView();
					}
				}
			}
		}
		#endregion

		#region CacheSize property
		//
		//cache size
		//
		public int CacheSize
		{
			// Delegates to the render manager's NavigateMenuItem; the setter clamps negative
			// values to 0.
			get { return renderManager.QuoteSolution.NavigateMenuItem; }
			set
			{
				if (value < 0)
				{
					value = 0;
				}

				renderManager.QuoteSolution.NavigateMenuItem = value;
			}
		}
		#endregion
		#region Dpi property
		//
		//dpi
		//
		public double Dpi
		{
			get { return dpi; }
			set 
			{
				// Only stores the value; page sizes pick it up at the next EnableImage,
				// CheckOutline or ApplyZoom.
				dpi = value;
			}
		}
		#endregion

		#region VerticalPageSpacing property
		//
		//vertical page spacing
		//
		public int VerticalPageSpacing
		{
			get { return verticalPageSpacing; }
			// Takes effect at the next layout pass; no redraw is triggered here.
			set { verticalPageSpacing = value; }
		}
		#endregion

		#region HorizontalPageSpacing property
		//
		//horizontal page spacing 
		//
		public int HorizontalPageSpacing
		{
			get { return horizontalPageSpacing; }
			set { horizontalPageSpacing = value; }
		}
		#endregion

		#region GraphicRendererFactory property
		//
		//graphic renderer factory
		//
		public MivaFen.Rendering.Core.IGraphicRendererFactory GraphicRendererFactory
		{
			get { return renderManager.ExtractDisk; }
			set
			{
				renderManager.ExtractDisk = value;
			}
		}
		#endregion

		#region PageDisplayLayout property
		//
		//page display configuration
		//
		public PdfPageDisplayLayout PageDisplayLayout
		{
			get
			{
				return pageDisplayLayout;
			}
			set
			{
				pageDisplayLayout = value;
				// A new layout object is built from the caller's Rows and Columns, so
				// displayLayout is a separate instance from the assigned one.
				displayLayout = pageDisplayLayout == null ? new PdfPageDisplayLayout(0, 1) : new PdfPageDisplayLayout(pageDisplayLayout.Rows, pageDisplayLayout.Columns);
				// Rebuilds the grid for the new layout and scrolls back to the top-left.
				ApplyDisplayLayout();
			}
		}
		#endregion

		#region Internal rendering machinery
		//
		//internal pdf rendering machinary
		//
		internal void ResolveOutline(PdfPage page, Rendering.PdfRenderList renderList)
		{
			// Locates the page's index, and only if that page is visible forwards the render list
			// to the render manager for each of its tiles.
			int pageNumber = document.Document.Pages.IndexOf(page);
			if (visiblePages.ContainsKey(document.Pages[pageNumber].QuoteSolution))
			{
				foreach (KeyValuePair<int, OutlineScope> item in tileStates)
				{
					if (item.Value.SearchView.pathEnabled.Page == page)
					{
						renderManager.NavigateRegistry(item.Value, renderList);
					}
				}
			}
		}
		#endregion

		#region ZoomChanged event
		//
        //zoom changed event
		//
		public event EventHandler<EventArgs> ZoomChanged;
		#endregion

		#region ZoomModeChanged event
		//
		//zoom mode changed event
		//
		public event EventHandler<EventArgs> ZoomModeChanged;
		#endregion

		#region PageNumberChanged event
		//
		//page number changed event
		//
		public event EventHandler<EventArgs> PageNumberChanged;
		#endregion

		#region Private services
		//
		//private services
		//
		private void UpdatePageSizes()
		{
			if (document != null)
			{ 
				// Renderer scale for page boxes; for example zoom 150 at 96 dpi gives 150 * 96 /
				// 100 = 144.
				double dpiZoom = ReplaceTreeNode * dpi / 100.0;
				int[] bounds = null;
				for (int i = 0; i < pageInfos.Count; i++)
				{
					// Page boxes give width as bounds[2] - bounds[0] and height as bounds[3] -
					// bounds[1]; bounds[0] and bounds[1] are kept as offsets for tile coordinates.
					bounds = new Rendering.PdfPageRenderer(pageInfos[i].pathEnabled.Page).GetPageImageBox(dpiZoom, dpiZoom);

					pageInfos[i].containerCache = bounds[2] - bounds[0];
					pageInfos[i].cancelEnabled = bounds[3] - bounds[1];
					pageInfos[i].outputList = bounds[0];
					pageInfos[i].activeCancel = bounds[1];

				}
			}
		}

		private void UpdateContentSize()
		{
			// hMax collects the total width from the columns and wMax the total height from the
			// rows.
			double hMax = 0;
			double wMax = 0;
			if (document != null)
			{
				// Column widths and row heights must be current before summing them.
				UpdateGridSizes();

				for (int i = 0; i < columnWidths.Length; i++)
				{
					hMax += columnWidths[i];
				}

				for (int j = 0; j < rowHeights.Length; j++)
				{
					wMax += rowHeights[j];
				}

				// Spacing appears once more than there are cells; two 600-pixel columns with
				// spacing 5 give 1200 + 3 * 5 = 1215.
				hMax += horizontalPageSpacing * (columnWidths.Length + 1);
				wMax += verticalPageSpacing * (rowHeights.Length + 1);
			}

			contentSize = new System.Drawing.Size((int)hMax, (int)wMax);
		}

		private void UpdatePagePositions()
		{
			if (document != null)
			{
				if (document.Document != null)
				{
					int top = 0;
					int left = 0;
					// Content smaller than the view is centred; a view 1000 high showing 800 of
					// content starts at top 100.
					if (contentSize.Height < UpdateDisk)
					{
						top = (UpdateDisk - contentSize.Height) / 2;
					}

					if (contentSize.Width < DeleteBuilder)
					{
						left = (DeleteBuilder - contentSize.Width) / 2;
					}

					top += verticalPageSpacing;
					left += horizontalPageSpacing;

					int rowNb = 0;
					int colNb = 0;
					if (pageGrid != null)
					{
						// GetUpperBound plus one yields the row and column counts; a null grid
						// lays out nothing.
						rowNb = pageGrid.GetUpperBound(0) + 1;
						colNb = pageGrid.GetUpperBound(1) + 1;
					}

					int cacheIndex = 0;
					for (int row = 0; row < rowNb; row++)
					{
						int x = left;
						for (int col = 0; col < colNb; col++)
						{
							cacheIndex = pageGrid[row, col];
							if (cacheIndex != -1)
							{
								if (cacheIndex < pageInfos.Count)
								{
									// Each page is centred in its column cell; x advances only for
									// occupied cells that have a page entry.
									pageInfos[cacheIndex].versionCache = x + (columnWidths[col] - pageInfos[cacheIndex].containerCache) / 2;
									x += columnWidths[col] + horizontalPageSpacing;
									// Pages are centred vertically in their row; a 900-high page
									// in a 1000-high row sits 50 pixels lower.
									pageInfos[cacheIndex].rootContainer = top + (rowHeights[row] - pageInfos[cacheIndex].cancelEnabled) / 2;
								}
							}
						}

						// Each row advances by its tallest page plus the vertical spacing.
						top += rowHeights[row] + verticalPageSpacing;
					}
				}
			}
		}

		/// <summary>
		/// Clamps a requested scroll position to the content; if content fits in the view along an
		/// axis, that axis keeps its current value.
		/// </summary>
		private void ScrollTo(double areaMinX, double areaMinY)
		{
			if (contentSize.Width <= DeleteBuilder)
			{
				areaMinX = contentPosition.X;
			}
			else
			{
				// With content 2000 wide and a view 800 wide, a request of 1500 becomes 1200, the
				// last position that still fills the view.
				areaMinX = Math.Min(areaMinX, contentSize.Width - DeleteBuilder);

				if (areaMinX < 0)
				{
					areaMinX = 0;
				}
			}

			if (contentSize.Height <= UpdateDisk)
			{
				areaMinY = contentPosition.Y;
			}
			else
			{
				areaMinY = Math.Min(areaMinY, contentSize.Height - UpdateDisk);

				if (areaMinY < 0)
				{
					areaMinY = 0;
				}
			}

			// Rounds to the nearest pixel and goes through the ContentPosition setter, which
			// starts the scroll timer, updates the current page and raises ContentPositionChanged.
			ContentPosition = new System.Drawing.Point((int)(areaMinX + 0.5), (int)(areaMinY + 0.5));
		}

		/// <summary>
		/// Scans only the pages in visibleRange and keeps those whose rectangle overlaps the clip
		/// area, with strict comparisons so a page touching only an edge is left out.
		/// </summary>
		private Dictionary<int, MenuItemTable> GetVisiblePages(double areaMinX, double areaMinY, double clipWidth, double clipHeight)
		{
			Dictionary<int, MenuItemTable> dc = new Dictionary<int, MenuItemTable>();
			for (int index = visibleRange.versionCache; index <= visibleRange.rootContainer; index++)
			{
				if (pageInfos[index].versionCache < (areaMinX + clipWidth) &&
					(pageInfos[index].versionCache + pageInfos[index].containerCache) > areaMinX &&
					pageInfos[index].rootContainer < (areaMinY + clipHeight) &&
					(pageInfos[index].rootContainer + pageInfos[index].cancelEnabled) > areaMinY)
				{
					dc[pageInfos[index].pathEnabled.QuoteSolution] = pageInfos[index];
					// Visible pages record their index and are told the clip area; pages outside
					// get lastName cleared.
					pageInfos[index].reasonHeader = index;
					pageInfos[index].AttachDatabase(areaMinX, areaMinY, clipWidth, clipHeight);
				}
				else
				{
					pageInfos[index].lastName = null;
				}
			}
			return dc;
		}

		/// <summary>
		/// Splits the part of one page that lies inside the window into 512-pixel tiles, skipping
		/// whole tile rows and columns above or left of the viewport.
		/// </summary>
		private List<OutlineScope> CreateTileStates(double areaMinX, double areaMinY, double windowWidth, double windowHeight, MenuItemTable pageInfo)
		{
			List<OutlineScope> states = new List<OutlineScope>();
			int width = 0, posX = 0, width2 = 0, posY, height2;
			byte row = 0, height = 0, index;
			// width and width2 are the page's left and top relative to the viewport; height2 and
			// posY are its bottom and right clipped to the window.
			width = pageInfo.versionCache - (int)areaMinX;
			width2 = pageInfo.rootContainer - (int)areaMinY;
			height2 = width2 + pageInfo.cancelEnabled;
			if (height2 > windowHeight)
			{
				height2 = (int)windowHeight;
			}
			posY = width + pageInfo.containerCache;
			if (posY > windowWidth)
			{
				posY = (int)windowWidth;
			}
			// A page top at -1200 skips two rows (-1200 to -688 to -176), so tiling starts at row
			// 2 with a tile that reaches 336 pixels into the view.
			while (width2 + TileSize < 0)
			{
				row++;
				width2 += TileSize;
			}
			while (width + TileSize < 0)
			{
				height++;
				width += TileSize;
			}
			int pageIndex = pageInfo.pathEnabled.Page.Document.Pages.IndexOf(pageInfo.pathEnabled.Page);
			int[] im = new int[] { pageInfo.outputList, pageInfo.activeCancel, pageInfo.containerCache, pageInfo.cancelEnabled };
			while (width2 < height2)
			{
				index = height;
				posX = width;
				while (posX < posY)
				{
					OutlineScope state = new OutlineScope(pageInfo, row, index);
					// Without a factory, tile coordinates start at 0 on the page and are clipped
					// to the page size; reasonHeader marks these tiles as borderless.
					if (GraphicRendererFactory == null)
					{
						state.pathEnabled = index * TileSize;
						state.lastName = row * TileSize;
						state.parentValues = Math.Min(state.pathEnabled + TileSize, pageInfo.containerCache);
						state.nextOptions = Math.Min(state.lastName + TileSize, pageInfo.cancelEnabled);
						state.reasonHeader = true;
					}
					else
					{
						// With a factory, coordinates add the page offsets and one extra pixel on
						// each side; tile column 1 with offset 0 runs from 511 to min(1024, page
						// width) + 1.
						state.pathEnabled = pageInfo.outputList + index * TileSize - 1;
						state.lastName = pageInfo.activeCancel + row * TileSize - 1;
						state.parentValues = Math.Min(state.pathEnabled + 1 + TileSize, pageInfo.outputList + pageInfo.containerCache) + 1;
						state.nextOptions = Math.Min(state.lastName + 1 + TileSize, pageInfo.activeCancel + pageInfo.cancelEnabled) + 1;
					}

					state.nextManager = im;
					// CropBox is preferred and MediaBox is used when the page has none.
					state.messageCount = document.Document.Pages[pageIndex].CropBox;
					if (state.messageCount == null)
					{
						state.messageCount = document.Document.Pages[pageIndex].MediaBox;
					}
					state.lastGenerator = document.Document.Pages[pageIndex].Rotation;
					// Each tile receives the page's rotation through EditFunction as well as
					// storing it.
					state.EditFunction(document.Document.Pages[pageIndex].Rotation);
					states.Add(state);
					index = (byte)(index + 1);
					posX += TileSize;
				}
				row = (byte)(row + 1);
				width2 += TileSize;
			}
			return states;
		}

		/// <summary>
		/// Tests view coordinates against each visible page by subtracting the content position,
		/// and returns the first page that contains the point, or null.
		/// </summary>
		private MenuItemTable FindPageAt(double x, double y)
		{
			MenuItemTable pageInfo = null;
			double lmLeft = FormatForm;
			double lmTop = AttachTemplate;
			foreach (KeyValuePair<int, MenuItemTable> item in visiblePages)
			{
				switch (zoomMode)
				{
					case PdfZoomMode.Custom:
					default:
						if ((item.Value.versionCache - lmLeft) <= x && (item.Value.versionCache + item.Value.containerCache - lmLeft) >= x && (item.Value.rootContainer - lmTop) <= y && (item.Value.rootContainer + item.Value.cancelEnabled - lmTop) >= y)
						{
							pageInfo = item.Value;
						}
						break;

				}
				if (pageInfo != null)
				{
					break;
				}
			}
			return pageInfo;
		}

		private bool HasPages()
		{
			if (document != null)
			{
				if (document.Document != null)
				{
					// The page count is read from the visual document, while null checks look at
					// both it and its Document.
					return document.Pages.Count > 0;
				}
			}

			return false;
		}

		/// <summary>
		/// Sizes each column to its widest page and each row to its tallest, ignoring -1 cells, so
		/// mixed page sizes line up in a grid.
		/// </summary>
		private void UpdateGridSizes()
		{
			int rowNb = 0;
			int colNb = 0;
			if (pageGrid != null)
			{
				rowNb = pageGrid.GetUpperBound(0) + 1;
				colNb = pageGrid.GetUpperBound(1) + 1;
			}

			int cacheIndex = 0;
			rowHeights = new int[rowNb];
			columnWidths = new int[colNb];
			for (int row = 0; row < rowNb; row++)
			{
				for (int col = 0; col < colNb; col++)
				{
					cacheIndex = pageGrid[row, col];
					if (cacheIndex != -1)
					{
						if (pageInfos[cacheIndex].containerCache > columnWidths[col])
						{
							columnWidths[col] = pageInfos[cacheIndex].containerCache;
						}

						if (pageInfos[cacheIndex].cancelEnabled > rowHeights[row])
						{
							rowHeights[row] = pageInfos[cacheIndex].cancelEnabled;
						}
					}
				}
			}
		}

		/// <summary>
		/// Keeps pnInitial when its optionsMap exceeds the threshold; otherwise returns the first
		/// later page, then the nearest earlier page, whose optionsMap beats that of pnInitial.
		/// </summary>
		private int FindMostVisiblePage(int pnInitial)
		{
			List<MenuItemTable> beforeList = new List<MenuItemTable>();
			List<MenuItemTable> afterList = new List<MenuItemTable>();
			double maxRatio = 0;
			foreach (KeyValuePair<int, MenuItemTable> item in visiblePages)
			{
				if (item.Value.reasonHeader == pnInitial)
				{
					if (item.Value.optionsMap > VisibleRatioThreshold)
					{
						switch (zoomMode)
						{
							case PdfZoomMode.Custom:
							default:
								return pnInitial;

						}

					}

					// If pnInitial is not visible, maxRatio stays 0 and any neighbour with a
					// positive optionsMap wins.
					maxRatio = item.Value.optionsMap;
				}
				else if (item.Value.reasonHeader < pnInitial)
				{
					beforeList.Add(item.Value);
				}
				else
				{
					afterList.Add(item.Value);
				}
			}

			// Later pages are sorted with MenuSerializer and scanned forward, so the earliest
			// match in that order wins.
			afterList.Sort(new MenuSerializer());
			for (int index = 0; index < afterList.Count; index++)
			{
				if (afterList[index].optionsMap > maxRatio)
				{
					return afterList[index].reasonHeader;
				}
			}

			beforeList.Sort(new MenuSerializer());
			// Earlier pages are scanned from the end of the sorted list, preferring those closest
			// to pnInitial.
			for (int index = beforeList.Count - 1; index >= 0; index--)
			{
				if (beforeList[index].optionsMap > maxRatio)
				{
					return beforeList[index].reasonHeader;
				}
			}
			return pnInitial;
		}
		#endregion

		#region ContentPositionChanged event
		//
		//window position changed event
		//
		public event EventHandler<EventArgs> ContentPositionChanged;
		#endregion

		#region Internal methods and properties for pdfdisplayview
		//
        //internal methods and properties for pdfdisplayview
		//
		internal double ReplaceTreeNode
		{
			// These internal properties expose zoom, content position and view size under the
			// names the rest of the code uses.
			get { return Zoom; }
		}

		internal int FormatForm
		{
			get { return contentPosition.X; }
		}

		internal int AttachTemplate
		{
			get { return contentPosition.Y; }
		}

		internal int DeleteBuilder
		{
			get { return Width; }
		}

		internal int UpdateDisk
		{
			get { return Height; }
		}

		/// <summary>
		/// Rebuilds all page state from the loaded document: clears, keeps pageNumber in range,
		/// computes zoom, measures every page, then lays out from the top-left.
		/// </summary>
		internal void EnableImage()
		{
			EditView();

			int count = document.Document.Pages.Count;
			if (pageNumber >= count)
			{
				pageNumber = 0;
			}
			// ComputeZoom runs before measuring so that fit-width pages come out at the final
			// size.
			zoom = ComputeZoom();
			double dpiZoom = zoom * dpi / 100.0;
			int[] bounds = null;
			for (int i = 0; i < count; i++)
			{
				bounds = new Rendering.PdfPageRenderer(document.Document.Pages[i]).GetPageImageBox(dpiZoom, dpiZoom);
				MenuItemTable pageInfo = new MenuItemTable(document.Pages[i], 0, 0, bounds[2] - bounds[0], bounds[3] - bounds[1]);
				pageInfo.outputList = bounds[0];
				pageInfo.activeCancel = bounds[1];
				pageInfos.Add(pageInfo);
			}

			if (pageNumber >= pageInfos.Count)
			{
				pageNumber = 0;
			}

			// The layout chooses the page range around pageNumber and then arranges that range
			// into the grid.
			visibleRange = displayLayout.NavigateMenuItem(pageNumber, count);
			pageGrid = displayLayout.OrderMenuItem(visibleRange);

			//reset content position
			contentPosition.X = contentPosition.Y = 0;

			// Order matters: positions centre on contentSize, which depends on the grid sizes
			// computed from page sizes.
			UpdatePageSizes();
			UpdateContentSize();
			UpdatePagePositions();
			Redraw();
		}

		//reset page info.
		internal void EditView()
		{
			// Clears pages and the render manager's state, and resets the range to empty and the
			// content size to zero.
			pageInfos.Clear();
			renderManager.OpenTreeNode();
			visibleRange = new VectorEventArgs(0, -1);
			contentSize = new System.Drawing.Size(0, 0);
			Redraw();
		}

		/// <summary>
		/// Measures the newly inserted page at the current zoom and inserts it at the same index as
		/// in the document.
		/// </summary>
		internal void CheckOutline(int index, PdfVisualPage visualPage)
		{
			double dpiZoom = zoom * dpi / 100.0;
			int[] bounds = new Rendering.PdfPageRenderer(visualPage.Page).GetPageImageBox(dpiZoom, dpiZoom);
			MenuItemTable pageInfo = new MenuItemTable(visualPage, 0, 0, bounds[2] - bounds[0], bounds[3] - bounds[1]);
			pageInfo.outputList = bounds[0];
			pageInfo.activeCancel = bounds[1];
			pageInfos.Insert(index, pageInfo);

			// Only an insertion inside the shown range changes the grid; otherwise the page is
			// just recorded.
			if (index >= visibleRange.versionCache && index <= visibleRange.rootContainer)
			{
				visibleRange = displayLayout.NavigateMenuItem(pageNumber, pageInfos.Count);
				pageGrid = displayLayout.OrderMenuItem(visibleRange);

				UpdateContentSize();
				UpdatePagePositions();
				Redraw();
			}
		}

		/// <summary>
		/// Drops the render manager's data for the removed page, then the tile states whose key's
		/// upper 16 bits match documentIndex; key 0x30002 belongs to index 3.
		/// </summary>
		internal void RebuildDatabase(int index, int documentIndex)
		{
			renderManager.SplitTextFile(documentIndex);
			// Keys are copied to an array first because a Dictionary cannot be changed while it is
			// being enumerated.
			int[] map = new int[tileStates.Count];
			tileStates.Keys.CopyTo(map, 0);
			for (int i = 0; i < map.Length; i++)
			{
				int indexCacheKey = map[i] >> 16;
				if (indexCacheKey == documentIndex)
				{
					tileStates.Remove(map[i]);
				}
			}

			pageInfos.RemoveAt(index);
			if (index >= visibleRange.versionCache && index <= visibleRange.rootContainer)
			{
				bool shouldNotifyPageNumber = false;
				// Removing the last page while it is current moves pageNumber to the new last page
				// and raises PageNumberChanged after the redraw.
				if (pageNumber >= pageInfos.Count)
				{
					pageNumber = pageInfos.Count - 1;
					shouldNotifyPageNumber = true;
				}
				visibleRange = displayLayout.NavigateMenuItem(pageNumber, pageInfos.Count);
				pageGrid = displayLayout.OrderMenuItem(visibleRange);

				UpdateContentSize();
				UpdatePagePositions();

				// Pulls the viewport back when the content shrank past the current position.
				if (contentPosition.X > contentSize.Width)
				{
					contentPosition.X = contentSize.Width - DeleteBuilder;
				}
				if (contentPosition.Y > contentSize.Height)
				{
					contentPosition.Y = contentSize.Height - UpdateDisk;
				}

				Redraw();

				if (shouldNotifyPageNumber)
				{
					NotifyPageNumberChanged(false);
				}
			}
		}
		#endregion

		//help methods 
		#region Helper methods
		//
		//helper methods
		//
		private void InitializeView()
		{
			// Sets defaults: spacing 5, empty range, one-column layout, zoom 100 and 96 dpi.
			verticalPageSpacing = 5;
			horizontalPageSpacing = 5;
			visibleRange = new VectorEventArgs(0, -1);
			displayLayout = new PdfPageDisplayLayout(0, 1);
			pageInfos = new List<MenuItemTable>();
			tileStates = new Dictionary<int, OutlineScope>();
			visiblePages = new Dictionary<int, MenuItemTable>();
			sharedCache = new Dictionary<object, object>();
			renderManager = new AddinDesigner(this);
			contentPosition = new System.Drawing.Point();
			zoom = 100.0d;
			isScrolling = false;
			dpi = DefaultDpi;

			// Captures the constructing thread's context, normally the UI thread, so timer
			// callbacks can post back to it.
			syncContext = SynchronizationContext.Current;

			// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why both
			// handlers post their redraws rather than invalidate directly.
			zoomTimer = new System.Timers.Timer();
			zoomTimer.Elapsed += new ElapsedEventHandler(ZoomTimerElapsed);
			zoomTimer.Interval = 150;

			scrollTimer = new System.Timers.Timer();
			scrollTimer.Elapsed += new ElapsedEventHandler(ScrollTimerElapsed);
			scrollTimer.Interval = 150;
			// This view acts as the listener for both detectors, which OnTouchEvent feeds with
			// every event.
			gestureDetector = new GestureDetector(this.Context, this);

			scaleGestureDetector = new ScaleGestureDetector(this.Context, this); 

			scroller = new Scroller(this.Context);
			scaledTiles = new Dictionary<MenuItemTable, List<OutlineScope>>();
			// White fill for page backgrounds and a one-pixel black stroke for page borders.
			pageBackgroundPaint = new Paint();
			pageBackgroundPaint.Color = Color.White;
			pageBackgroundPaint.SetStyle(Paint.Style.Fill);

			pageBorderPaint = new Paint();
			pageBorderPaint.Color = Color.Black;
			pageBorderPaint.SetStyle(Paint.Style.Stroke);
			pageBorderPaint.StrokeWidth = 1;
		}
		#endregion

		#region OnDraw override
		//
		//on draw rendering method
		//
		protected override void OnDraw(Canvas canvas)
		{
			DrawView(canvas);
		}

		private void Redraw()
		{
			// Invalidate only schedules OnDraw; every layout change ends here.
			Invalidate(); 
		}

		private void DrawView(Canvas canvas)
		{
			canvas.DrawColor(Color.DarkGray);
			DrawPages(canvas);
		}

		private void DrawPages(Canvas canvas)
		{
			//reduce and get rendering area
			visiblePages = GetVisiblePages(contentPosition.X, contentPosition.Y, DeleteBuilder, UpdateDisk);

			//first draw page border
			foreach (KeyValuePair<int, MenuItemTable> item in visiblePages)
			{
				DrawPageFrame(canvas, item.Value.reasonHeader, pageBackgroundPaint, pageBorderPaint);
			}

			//then draw bitmap
			DrawTiles(canvas);
		}

		/// <summary>
		/// While scaling or with a render pending, stretches the captured tiles; otherwise rebuilds
		/// tile states for the viewport and draws each bitmap the render manager returns.
		/// </summary>
		private void DrawTiles(Canvas canvas)
		{
			//complete the bit map even if bitmap is zoomed
			ToolbarCollection ts = null;
			MenuItemTable pageInfo = null;
			// Tiles are requested at default size only when no scroll, render or pinch is in
			// progress.
			bool useDefaultSize = !isScrolling && !isRenderPending && !isScaling;
			if (isScaling || isRenderPending)
			{
				foreach (KeyValuePair<int, MenuItemTable> item in visiblePages)
				{
					DrawPageFrame(canvas, item.Value.reasonHeader, pageBackgroundPaint, pageBorderPaint);

					if (scaledTiles.ContainsKey(item.Value))
					{
						List<OutlineScope> states = scaledTiles[item.Value];
						for (int i = 0; i < states.Count; i++)
						{
							ts = renderManager.RebuildToolbar(states[i], zoom, false, true);
							if (ts != null)
							{
								DrawScaledTile(canvas, ts);
							}
						}
					}
				}
			}
			else
			{
				if (scaledTiles.Count > 0)
				{
					scaledTiles.Clear();
				}
				// Tile states are rebuilt on each full draw, so ResolveBitmap redraws only for
				// tiles from the latest draw.
				tileStates.Clear();

				foreach (KeyValuePair<int, MenuItemTable> item in visiblePages)
				{
					pageInfo = item.Value;
					List<OutlineScope> states = CreateTileStates(contentPosition.X, contentPosition.Y, DeleteBuilder, UpdateDisk, pageInfo);
					for (int i = 0; i < states.Count; i++)
					{
						tileStates[states[i].AttachAspect] = states[i];
						ts = renderManager.RebuildToolbar(states[i], zoom, useDefaultSize, true);
						if (ts != null)
						{
							// A bitmap rendered at the current zoom is drawn one to one; a bitmap
							// from another zoom is stretched to fit.
							if (ts.outputList == zoom)
							{
								DrawTile(canvas, ts);
							}
							else
							{
								DrawScaledTile(canvas, ts);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Redraws only when the finished bitmap belongs to a current tile and was rendered at the
		/// current zoom.
		/// </summary>
		internal void ResolveBitmap(ToolbarCollection ts)
		{
			if (tileStates.ContainsKey(ts.containerCache.AttachAspect) && ts.outputList == zoom)
			{
				Redraw();
			}
		}

		private void DrawTile(Canvas canvas, ToolbarCollection cb)
		{
			OutlineScope state = cb.containerCache;
			// Screen position is the page origin minus the scroll plus the tile offset; a page at
			// x 300 scrolled by 100, tile column 2, gives 300 - 100 + 1024 = 1224.
			int left = state.SearchView.versionCache - contentPosition.X + state.SortCommand * TileSize;
			int top = state.SearchView.rootContainer - contentPosition.Y + state.PrintCommand * TileSize;
			Rect bitmapRect;
			Rect rect;
			// Borderless tiles use the whole bitmap; others drop the one-pixel border added when a
			// factory is set.
			if (cb.containerCache.reasonHeader)
			{
				bitmapRect = new Rect(0, 0, state.parentValues - state.pathEnabled, state.nextOptions - state.lastName);
				rect = new Rect(left, top, left + state.parentValues - state.pathEnabled, top + state.nextOptions - state.lastName);
			}
			else
			{
				bitmapRect = new Rect(1, 1, state.parentValues - state.pathEnabled - 1, state.nextOptions - state.lastName - 1);
				rect = new Rect(left, top, left + state.parentValues - state.pathEnabled - 1, top + state.nextOptions - state.lastName - 1);
			}

			canvas.DrawBitmap(cb.ExtractDisk, bitmapRect, rect, null);
		}

		private void DrawScaledTile(Canvas canvas, ToolbarCollection cb)
		{
			OutlineScope state = cb.containerCache;
			// Tile offsets are scaled by zoom over the bitmap's zoom; tile column 1 rendered at
			// 100 and shown at 150 lands 512 * 1.5 = 768 pixels into the page.
			int left = (int)(state.SearchView.versionCache - contentPosition.X + state.SortCommand * TileSize * (double)zoom / cb.outputList + 0.5);
			int top = (int)(state.SearchView.rootContainer - contentPosition.Y + state.PrintCommand * TileSize * (double)zoom / cb.outputList + 0.5);
			Rect bitmapRect;
			Rect rect;
			if (cb.containerCache.reasonHeader)
			{
				bitmapRect = new Rect(0, 0, state.parentValues - state.pathEnabled, state.nextOptions - state.lastName);
				rect = new Rect(left, top,
							left + (int)((state.parentValues - state.pathEnabled) * (double)zoom / cb.outputList + 0.5),
							top + (int)((state.nextOptions - state.lastName) * (double)zoom / cb.outputList + 0.5));
			}
			else
			{
				bitmapRect = new Rect(1, 1, state.parentValues - state.pathEnabled - 1, state.nextOptions - state.lastName - 1);
				rect = new Rect(left, top,
							left + (int)((state.parentValues - state.pathEnabled - 1) * (double)zoom / cb.outputList + 0.5),
							top + (int)((state.nextOptions - state.lastName - 1) * (double)zoom / cb.outputList + 0.5));
			}

			canvas.DrawBitmap(cb.ExtractDisk, bitmapRect, rect, null);
		}

		/// <summary>
		/// Fills the tile's screen rectangle with the page background paint.
		/// </summary>
		private void DrawEmptyTile(Canvas canvas, OutlineScope state)
		{
			int left = state.SearchView.versionCache - contentPosition.X + state.SortCommand * TileSize;
			int top = state.SearchView.rootContainer - contentPosition.Y + state.PrintCommand * TileSize;
			canvas.DrawRect(left, top, left + state.parentValues - state.pathEnabled - 1, top + state.nextOptions - state.lastName - 1, pageBackgroundPaint);
		}

		/// <summary>
		/// pageIndex indexes pageInfos; the border rectangle sits one pixel outside the page on
		/// every side.
		/// </summary>
		private void DrawPageFrame(Canvas canvas, int pageIndex, Paint borderGround, Paint border)
		{
			int x = pageInfos[pageIndex].versionCache - contentPosition.X;
			int y = pageInfos[pageIndex].rootContainer - contentPosition.Y;
			if (borderGround != null)
			{
				canvas.DrawRect(x, y, x + pageInfos[pageIndex].containerCache, y + pageInfos[pageIndex].cancelEnabled, borderGround);
			}

			canvas.DrawRect(x - 1, y - 1, x - 1 + pageInfos[pageIndex].containerCache + 2, y - 1 + pageInfos[pageIndex].cancelEnabled + 2, border);
		}
		#endregion

		internal void NavigateControl()
		{
		}

		#region PageTap event
		//
		//page tap event
		//
		public event EventHandler<PdfPageTapEventArgs> PageTap;
		#endregion

		#region PageDoubleTap event
		//
		//page double tap event
		//
		public event EventHandler<PdfPageTapEventArgs> PageDoubleTap;
		#endregion

		#region Touch screen feature support
		//
		//touch screen feature support
		//
		public override bool OnTouchEvent(MotionEvent e)
		{
			// Both detectors see every event; the base handler runs only when neither consumed it.
			bool scaled = scaleGestureDetector.OnTouchEvent(e);
			if (!gestureDetector.OnTouchEvent(e))
			{ 
				if (!scaled)
				{
					return base.OnTouchEvent(e);
				}
			}

			return true;
		}

		/// <summary>
		/// Returning true here is needed for the gesture detector to go on reporting scrolls and
		/// flings for this touch.
		/// </summary>
		public bool OnDown(MotionEvent e)
		{
			return true;
		}

		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// Velocities are negated because content moves opposite to the finger; the bounds keep
			// the fling inside the content, and ComputeScroll then drives it frame by frame.
			scroller.Fling(contentPosition.X, contentPosition.Y, (int)-velocityX, (int)-velocityY, (int)0, (int)(contentSize.Width - DeleteBuilder), (int)0, (int)(contentSize.Height - UpdateDisk));
			return true;
		}

		public void OnLongPress(MotionEvent e)
		{
		}

		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			// A new drag stops any running fling before applying the drag distance to the
			// position.
			scroller.ForceFinished(true);
			ScrollTo(this.contentPosition.X + distanceX, this.contentPosition.Y + distanceY);
			return true;
		}

		public void OnShowPress(MotionEvent e)
		{
		}

		public bool OnSingleTapUp(MotionEvent e)
		{
			HandleTap(e, this.PageTap, false);
			return false;
		}

		public override void ComputeScroll()
		{
			base.ComputeScroll();
			// While the scroller animates, ScrollTo moves the content, which invalidates the view,
			// and the next draw calls ComputeScroll again.
			if (scroller.ComputeScrollOffset())
			{
				ScrollTo(scroller.CurrX, scroller.CurrY);
			}
		}

		/// <summary>
		/// Accepts the pinch only when pages exist, and snapshots the current tiles per page so
		/// they can be stretched during the gesture.
		/// </summary>
		public bool OnScaleBegin(ScaleGestureDetector detector)
		{
			bool validZoom = Document != null && Document.Document != null && Document.Pages.Count > 0;
			if (validZoom)
			{
				visiblePages = GetVisiblePages(contentPosition.X, contentPosition.Y, DeleteBuilder, UpdateDisk);
				MenuItemTable pageInfo = null;
				scaledTiles.Clear();
				List<OutlineScope> states = null;
				foreach (KeyValuePair<int, OutlineScope> item in tileStates)
				{
					pageInfo = item.Value.SearchView;
					if (scaledTiles.ContainsKey(pageInfo))
					{
						states = scaledTiles[pageInfo];
					}
					else
					{
						states = new List<OutlineScope>();
						scaledTiles[pageInfo] = states;
					}

					states.Add(item.Value);
				}
			}
			return validZoom;
		}

		public bool OnScale(ScaleGestureDetector detector)
		{
			Log.Info(NetworkOptions.OpenNode(1) + (logCounter++).ToString(NetworkOptions.OpenNode(26)), string.Format(NetworkOptions.OpenNode(35), detector.ScaleFactor));
			if (zoomMode != PdfZoomMode.Custom)
			{
				zoomMode = PdfZoomMode.Custom;
				NotifyZoomModeChanged();
			}

			isScaling = true;
			// Zoom is multiplied by the pinch factor, so 100 pinched by 1.1 becomes 110.
			zoom *= detector.ScaleFactor;
			ApplyZoom(false);
			return true;
		}

		/// <summary>
		/// Steps the zoom by a fixed 5 points in the direction of the factor; zoom 100 with factor
		/// 0.9 becomes 95.
		/// </summary>
		public bool OnScale(double scaleFactor)
		{
			Log.Info(NetworkOptions.OpenNode(1) + (logCounter++).ToString(NetworkOptions.OpenNode(26)), string.Format(NetworkOptions.OpenNode(74), scaleFactor));

			if (zoomMode != PdfZoomMode.Custom)
			{
				zoomMode = PdfZoomMode.Custom;
				NotifyZoomModeChanged();
			}

			isScaling = true;
			if (scaleFactor < 1)
			{
				zoom -= 5;
			}
			else
			{
				zoom += 5;
			}

			ApplyZoom(false);
			return true;
		}

		public void OnScaleEnd(ScaleGestureDetector detector)
		{
			Log.Info(NetworkOptions.OpenNode(1) + (logCounter++).ToString(NetworkOptions.OpenNode(26)), NetworkOptions.OpenNode(109));
			// Ending the pinch allows full tile rendering on the next draw.
			isScaling = false;
			Redraw();
		}

		public bool OnDoubleTap(MotionEvent e)
		{
			HandleTap(e, PageDoubleTap, true);
			return false;
		}

		public bool OnDoubleTapEvent(MotionEvent e)
		{
			return false;
		}

		public bool OnSingleTapConfirmed(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Finds the tapped page, makes it current, may apply fit-width zoom, and raises the
		/// handler with view, visual and page coordinates.
		/// </summary>
		private void HandleTap(MotionEvent e, EventHandler<PdfPageTapEventArgs> handler, bool isDoubleTap)
		{
			float x = e.GetX();
			float y = e.GetY();
			MenuItemTable pageInfo = FindPageAt(x, y);
			if (pageInfo != null)
			{
				int pageIndex = pageInfos.IndexOf(pageInfo);
				if (pageIndex != pageNumber)
				{
					pageNumber = pageIndex;
					NotifyPageNumberChanged(false);
				}

				// With fit-width on double tap enabled, the zoom is recomputed for the page width
				// and ApplyZoom(true) scrolls to that page's top.
				if (isDoubleTap && fitWidthOnDoubleTap)
				{
					if (zoomMode != PdfZoomMode.FitWidth)
					{
						zoomMode = PdfZoomMode.FitWidth;
						if (ZoomModeChanged != null)
						{
							ZoomModeChanged(this, new System.EventArgs());
						}
					}

					zoom = ComputeZoom();
					ApplyZoom(true);
				}

				if (handler != null)
				{
					// The visual point is computed from content coordinates and then converted to
					// page coordinates by the page itself.
					MivaFen.Graphics.PdfPoint visualPoint = pageInfo.SplitTextFile(x + contentPosition.X, y + contentPosition.Y);
					MivaFen.Graphics.PdfPoint pagePoint = pageInfo.pathEnabled.Page.ConvertVisualPointToStandardPoint(visualPoint);

					PdfPageTapEventArgs args = new PdfPageTapEventArgs(pageNumber, x, y, visualPoint, pagePoint);
					handler(this, args);
				}
			}
		}
		#endregion

		#region OnSizeChanged override
		//
		//on size changed
		//
		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);

			if (document != null)
			{
				if (document.Document != null)
				{
					switch (zoomMode)
					{
						case PdfZoomMode.Custom:
							// In custom zoom, the viewport is pulled back so it does not run past
							// the content's right or bottom edge after a resize.
							if ((contentSize.Width - contentPosition.X) < DeleteBuilder)
							{
								if (contentSize.Width > DeleteBuilder)
								{
									contentPosition.X = contentSize.Width - DeleteBuilder;
								}
							}

							if ((contentSize.Height - contentPosition.Y) < UpdateDisk)
							{
								if (contentSize.Height > UpdateDisk)
								{
									contentPosition.Y = contentSize.Height - UpdateDisk;
								}
							}

							UpdatePagePositions();
							ScrollTo(contentPosition.X, contentPosition.Y);
							break;

						case PdfZoomMode.FitWidth:
							// Fit-width zoom depends on the view width, so it is recomputed after
							// every resize.
							zoom = ComputeZoom();
							ApplyZoom(false);
							break;

					}

				}
			}
		}
		#endregion

		#region UpdateCurrentPage, ApplyZoom 
		//
		//UpdateCurrentPage, ApplyZoom
		//
		private void UpdateCurrentPage()
		{
			// May move the current page to a more visible neighbour after scrolling, raising
			// PageNumberChanged without moving the view.
			int pageIndex = FindMostVisiblePage(pageNumber);
			if (pageIndex != pageNumber)
			{
				pageNumber = pageIndex;
				NotifyPageNumberChanged(false);
			}
		}

		/// <summary>
		/// Remeasures and relays out pages at the new zoom while keeping the scroll position at the
		/// same fraction of the content size.
		/// </summary>
		private void ApplyZoom(bool updateLocation)
		{
			//keep position ratios
			double xRatio = (double)contentPosition.X / contentSize.Width;
			// x 500 within a content width of 2000 is 0.25, which maps to 750 when the width grows
			// to 3000.
			double yRatio = (double)contentPosition.Y / contentSize.Height;

			UpdatePageSizes();
			UpdateContentSize();
			UpdatePagePositions();

			contentPosition.X = contentSize.Width > DeleteBuilder ? (int)(xRatio * contentSize.Width) : 0;
			if (updateLocation)
			{
				// With updateLocation the view jumps to the current page's top, clamped to the
				// last full view.
				contentPosition.Y = pageInfos[pageNumber].rootContainer;
				if (contentPosition.Y > contentSize.Height - UpdateDisk)
				{
					contentPosition.Y = contentSize.Height - UpdateDisk;
				}
			}
			else
			{
				contentPosition.Y = contentSize.Height > UpdateDisk ? (int)(yRatio * contentSize.Height) : 0;
			}

			if ((contentSize.Width - contentPosition.X) < DeleteBuilder)
			{
				if (contentSize.Width > DeleteBuilder)
				{
					contentPosition.X = contentSize.Width - DeleteBuilder;
				}
			}

			if ((contentSize.Height - contentPosition.Y) < UpdateDisk)
			{
				if (contentSize.Height > UpdateDisk)
				{
					contentPosition.Y = contentSize.Height - UpdateDisk;
				}
			}

			visiblePages = GetVisiblePages(contentPosition.X, contentPosition.Y, DeleteBuilder, UpdateDisk);

			// Captures the last tiles per page if none are captured yet, so the next draws can
			// stretch them.
			if (scaledTiles.Count == 0)
			{
				MenuItemTable pageInfo = null;
				List<OutlineScope> states = null;
				foreach (KeyValuePair<int, OutlineScope> item in tileStates)
				{
					pageInfo = item.Value.SearchView;
					if (scaledTiles.ContainsKey(pageInfo))
					{
						states = scaledTiles[pageInfo];
					}
					else
					{
						states = new List<OutlineScope>();
						scaledTiles[pageInfo] = states;
					}

					states.Add(item.Value);
				}
			}

			if (ZoomChanged != null)
			{
				ZoomChanged(this, new System.EventArgs());
			}

			Redraw();

			// During a pinch no timer is started; OnScaleEnd redraws instead.
			if (!isScaling)
			{
				zoomTimer.Start();
			}
		}
		#endregion

		#region RedrawAfterZoom 
		//
		//RedrawAfterZoom
		//
		private void RedrawAfterZoom(object state)
		{
			Redraw();
		}

		private void ZoomTimerElapsed(object source, ElapsedEventArgs e)
		{
			// Stopping first makes each start fire once.
			zoomTimer.Stop();
			isRenderPending = false;

			syncContext.Post(new SendOrPostCallback(RedrawAfterZoom), null);
		}
		#endregion

		#region RedrawAfterScroll 
		//
		//RedrawAfterScroll
		//
		private void RedrawAfterScroll(object state)
		{
			Redraw();
		}

		private void ScrollTimerElapsed(object sender, ElapsedEventArgs e)
		{
			scrollTimer.Stop();
			isScrolling = false;
			syncContext.Post(new SendOrPostCallback(RedrawAfterScroll), null);
		}
		#endregion

		#region Internal event specific methods 
		//
		//internal and event specific methods
		//
		private void NotifyPageNumberChanged(bool updatePosition)
		{
			// With updatePosition, scrolls so the page's top-left corner sits one pixel inside the
			// view along each axis whose content exceeds the view.
			if (updatePosition)
			{
				if (contentSize.Width > DeleteBuilder)
				{
					contentPosition.X = pageInfos[pageNumber].versionCache - 1;
				}
				if (contentSize.Height > UpdateDisk)
				{
					contentPosition.Y = pageInfos[pageNumber].rootContainer - 1;
				}
				Invalidate();
			}

			if (PageNumberChanged != null)
			{
				PageNumberChanged(this, new System.EventArgs());
			}
		}

		private void NotifyZoomModeChanged()
		{
			if (ZoomModeChanged != null)
			{
				ZoomModeChanged(this, new System.EventArgs());
			}
		}

		private void ApplyDisplayLayout()
		{
			// Rebuilds the range and grid for the current page count and resets the scroll to the
			// top-left.
			visibleRange = displayLayout.NavigateMenuItem(pageNumber, pageInfos.Count);
			pageGrid = displayLayout.OrderMenuItem(visibleRange);
			contentPosition.X = contentPosition.Y = 0;
			UpdateContentSize();
			UpdatePagePositions();
			Redraw();
		}

		/// <summary>
		/// Only FitWidth computes a zoom; other modes keep the current value.
		/// </summary>
		private double ComputeZoom()
		{
			double result = zoom;
			if (HasPages())
			{
				switch (zoomMode)
				{
					case PdfZoomMode.FitWidth:
						int[] bounds = new Rendering.PdfPageRenderer(document.Document.Pages[pageNumber]).GetPageImageBox(dpi, dpi);
						double width = bounds[2] - bounds[0];
						// Page width is measured at plain dpi; a 1080-pixel view with spacing 5
						// and an 816-pixel page gives (1080 - 10) / 816 * 100, about 131.
						result = ((DeleteBuilder) - 2 * verticalPageSpacing) / width * 100;
						break;

				}
			}
			return result;
		}
		#endregion

		#region Public properties
		//
		//public properties available for external developer
		//
		public System.Drawing.Point ContentPosition
		{
			get { return contentPosition; }
			set
			{
				// No clamping happens here; ScrollTo clamps before calling this setter.
				if (contentPosition.X != value.X || contentPosition.Y != value.Y)
				{
					contentPosition = value;
					isScrolling = true;
					scrollTimer.Start();
					UpdateCurrentPage();
					Invalidate();
					if (ContentPositionChanged != null)
						ContentPositionChanged(this, new EventArgs());
				}
			}
		}

		public System.Drawing.Size ContentSize
		{
			get { return contentSize; }
		}

		public int PageNumber
		{
			get { return pageNumber; }
			set
			{
				// Clamps the page to the document range and rebuilds the grid when the page lies
				// outside the shown range, then scrolls to it.
				if (pageNumber != value)
				{
					pageNumber = value;

					if (pageNumber < 0)
					{
						pageNumber = 0;
					}

					if (document == null || document.Document == null)
					{
						pageNumber = 0;
						return;
					}

					if (pageNumber >= document.Document.Pages.Count)
					{
						pageNumber = document.Document.Pages.Count - 1;
					}

					if (pageNumber < visibleRange.versionCache || pageNumber > visibleRange.rootContainer)
					{
						visibleRange = displayLayout.NavigateMenuItem(pageNumber, pageInfos.Count);
						pageGrid = displayLayout.OrderMenuItem(visibleRange);
						contentPosition.X = contentPosition.Y = 0;
						UpdateContentSize();
						UpdatePagePositions();
					}

					NotifyPageNumberChanged(true);
				}
			}
		}

		public double Zoom
		{
			get { return zoom; }
			set
			{
				// Any assignment switches to custom zoom, even when the value is unchanged.
				if (zoomMode != PdfZoomMode.Custom)
				{
					zoomMode = PdfZoomMode.Custom;
					NotifyZoomModeChanged();
				}

				if (zoom != value)
				{
					zoom = value;
					ApplyZoom(false);
				}
			}
		}

		public PdfZoomMode ZoomMode
		{
			get { return zoomMode; }
			set
			{
				// Even when the mode is unchanged, the zoom is recomputed and applied.
				bool changed = !(zoomMode == value);
				zoomMode = value;
				if (changed)
				{
					NotifyZoomModeChanged();
				}

				zoom = ComputeZoom();
				ApplyZoom(false);
			}
		}

		public bool FitWidthOnDoubleTap
		{
			get { return fitWidthOnDoubleTap; }
			set { fitWidthOnDoubleTap = value; }
		}
		#endregion
	}
}
