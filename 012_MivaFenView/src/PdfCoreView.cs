/*
 * Shows the pages of a PDF visual document inside a UIKit scroll view, drawn as 512-pixel tile
 * subviews that a TileManager renders. Loading a document builds one viewer page per PDF page,
 * sized from zoom and dpi. The display layout then picks a range of pages and a row/column grid
 * for them; column widths and row heights follow from it, and pages are centred and placed in
 * device-pixel content coordinates. Each draw pass fills page backgrounds and borders, finds the
 * visible pages and tiles, and asks the tile manager for images; renders that finish later come
 * back through ProcessRenderList and PaintRenderedTile. Scrolling and zooming set flags that hold
 * back tile rebuilding, and two 150 ms timers clear those flags and post a repaint through the UI
 * synchronization context captured at construction. Internal positions and sizes are device
 * pixels; dividing by the screen scale gives UIKit points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Foundation;
using UIKit;
using CoreGraphics;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Threading;
using System.ComponentModel;
using System.Timers;

namespace MivaFen.View
{
	[Register("PdfCoreView")]
	[DesignTimeVisible(true)]
	public class PdfCoreView : UIScrollView, IUIScrollViewDelegate
	{
		#region private fields
		#region layout fields
		/// <summary>
		/// One entry per document page, in document order, so a list index equals a page index;
		/// each entry holds the page's pixel size, image-box origin (X1, Y1) and placed Left/Top in
		/// content coordinates.
		/// </summary>
		private List<PdfViewerVisualPage> visualPages;
		/// <summary>
		/// Indices of the pages currently laid out; the empty range (0, -1) makes every Start..End
		/// loop run zero times.
		/// </summary>
		private PageDisplayRange pageRange;
		/// <summary>
		/// Grid of page indices addressed as [row, column]; a cell holding -1 is empty and is
		/// skipped by sizing and arranging.
		/// </summary>
		private int[,] pageLayout;
		/// <summary>
		/// Widest page per layout column and tallest page per layout row, rebuilt by
		/// ComputeLayoutWidthsAndHeights whenever content size is computed.
		/// </summary>
		private int[] pageLayoutColumnWidths;
		private int[] pageLayoutRowHeights;
		/// <summary>
		/// Working layout used for range and grid queries; the PageDisplayLayout setter builds it
		/// from the public layout's rows and columns, falling back to (0, 1) when that is null.
		/// </summary>
		private PdfPageDisplayLayout actualPageDisplayLayout;
		#endregion layout fields

		#region tile fields
		/// <summary>
		/// Tiles found visible in the last non-zoom paint, keyed by tile ID; renders that arrive
		/// for keys not in here are ignored, and tile subviews whose key is missing are removed.
		/// </summary>
		Dictionary<int, TileDefinition> visibleTiles;
		/// <summary>
		/// Pages that intersect the viewport at the last paint, keyed by the visual page's PageID;
		/// used for hit testing, current-page tracking and filtering render lists.
		/// </summary>
		Dictionary<int, PdfViewerVisualPage> visiblePages;
		TileManager tileManager;
		private Dictionary<object, object> renderingCache;
		internal Dictionary<object, object> RenderingCache
		{
			get { return renderingCache; }
		}
		#endregion tile fields

		#region cross-thread fields
		/// <summary>
		/// Captured in InitView from the constructing thread; timer callbacks run off that thread
		/// and post their repaint through it.
		/// </summary>
		SynchronizationContext uiSyncContext;
		internal SynchronizationContext UISyncContext
		{
			get { return uiSyncContext; }
		}
		#endregion cross-thread fields

		#region state fields
		/// <summary>
		/// Screen scale: multiplying points by it gives device pixels, and dividing pixels by it
		/// gives points for UIKit frames.
		/// </summary>
		nfloat systemScaleFactor;
		/// <summary>
		/// Zoom at which tiles are requested and against which pinch scaling is measured; PaintView
		/// refreshes it only when no zoom or pinch is in progress.
		/// </summary>
		double referenceZoom;
		/// <summary>
		/// Set by scroll-driven position changes and cleared by either timer; while set, tiles are
		/// requested with the rendered flag off.
		/// </summary>
		bool isScrollInProgress;
		/// <summary>
		/// Set by OnZoomChanged when the zoom timer is started; while set or while pinching,
		/// PaintTiles keeps the existing tile views instead of rebuilding them.
		/// </summary>
		bool isZoomInProgress;
		bool isPinchToZoomInProgress;
		UIDeviceOrientation deviceOrientation;
		UIPinchGestureRecognizer pinchGesture;
		UITapGestureRecognizer singleTapGesture;
		UITapGestureRecognizer doubleTapGesture;
		System.Timers.Timer zoomTimer;
		System.Timers.Timer scrollTimer;
		CGColor pageBkgndColor;
		CGColor pageBorderColor;
		/// <summary>
		/// Scroll position of the viewport's top-left corner in device pixels; the base
		/// ContentOffset holds the same point in UIKit points.
		/// </summary>
		CGPoint contentPosition;
		/// <summary>
		/// Total content extent in device pixels, spacing included; the base ContentSize is this
		/// value divided by the screen scale.
		/// </summary>
		CGSize contentSize;
		/// <summary>
		/// Zero-based index of the current page in visualPages.
		/// </summary>
		int pageNumber;
		/// <summary>
		/// Zoom as a percentage: at 100 a page is rendered at the dpi resolution unchanged.
		/// </summary>
		double zoom;
		PdfZoomMode zoomMode;
		#endregion state fields

		#region settings fields
		PdfVisualDocument document;
		public PdfVisualDocument Document
		{
			get
			{
				return document;
			}
			set
			{
				// Moves this viewer's registration from the old document's Viewers list to the new
				// one; a reload happens only when the new wrapper already holds a parsed document.
				if (document != value)
				{
					if (document != null) document.Viewers.Remove(this);
					document = value;
					if (document != null) document.Viewers.Add(this);
					if (document != null && document.Document != null)//change document after the viewer has been initialized
					{
						LoadNewDocument();
					}
				}
			}
		}

		public int CacheSize
		{
			get { return tileManager.TileCache.Size; }
			set
			{
				// Negative sizes are clamped to zero before reaching the tile cache.
				if (value < 0) value = 0;
				tileManager.TileCache.Size = value;
			}
		}
        
		double dpi;
		/// <summary>
		/// Only stores the value; page sizes pick it up the next time a document is loaded, a page
		/// is added or the zoom changes.
		/// </summary>
		public double Dpi
		{
			get { return dpi; }
			set { dpi = value; }
		}

		int verticalPageSpacing;
		/// <summary>
		/// Pixels placed above the first row, between rows and below the last row; the value is
		/// only stored and takes effect on the next layout pass.
		/// </summary>
		public int VerticalPageSpacing
		{
			get { return verticalPageSpacing; }
			set { verticalPageSpacing = value; }
		}

		int horizontalPageSpacing;
		public int HorizontalPageSpacing
		{
			get { return horizontalPageSpacing; }
			set { horizontalPageSpacing = value; }
		}

		public IGraphicRendererFactory GraphicRendererFactory
		{
			get { return tileManager.GraphicRendererFactory; }
			set { tileManager.GraphicRendererFactory = value; }
		}

		PdfPageDisplayLayout pageDisplayLayout;
		public PdfPageDisplayLayout PageDisplayLayout
		{
			get
			{
				return pageDisplayLayout;
			}
			set
			{
				// Rebuilds the working layout from the new value, then recomputes the range, grid
				// and content size and scrolls back to the origin.
				pageDisplayLayout = value;
				if (pageDisplayLayout != null)
				{
					actualPageDisplayLayout = new PdfPageDisplayLayout(pageDisplayLayout.Rows, pageDisplayLayout.Columns);
				}
				else
				{
					actualPageDisplayLayout = new PdfPageDisplayLayout(0, 1);
				}
				OnPageDisplayLayoutChanged();
			}
		}
		#endregion

		#region internal rendering event handlers
		/// <summary>
		/// Called with a finished render list for a PDF page: the page is mapped to its index, and
		/// if its visual page is visible, every visible tile belonging to that page is rendered
		/// from the list through the tile manager.
		/// </summary>
		internal void ProcessRenderList(PdfPage page, PdfRenderList renderList)
		{
			int index = document.Document.Pages.IndexOf(page);
			if (visiblePages.ContainsKey(document.Pages[index].PageID) == true)
			{
				foreach (KeyValuePair<int, TileDefinition> pair in visibleTiles)
				{	
					if (pair.Value.ViewerPage.VisualPage.Page == page)
					{
						tileManager.RenderTile(pair.Value, renderList);
					}
				}
			}
		}
		#endregion internal rendering event handlers

		#region events and event handlers
		public event EventHandler<EventArgs> ZoomChanged;
		public event EventHandler<EventArgs> ZoomModeChanged;
		public event EventHandler<EventArgs> PageNumberChanged;
		#endregion events and event handlers
		#endregion private fields

		#region private methods
		void ComputePageSizes()
		{
			if (document != null)
			{
				// Zoom and dpi combine into one resolution for both axes; for example zoom 150 at
				// 96 dpi gives 144.
				double zoomScale = ActualZoom * dpi / 100;
				int[] pageImageRect = null;
				//compute pages sizes taking into account zoom level
				for (int i = 0; i < visualPages.Count; i++)
				{
					// The image box comes back as [x1, y1, x2, y2]; width and height are the
					// differences, and the origin is kept because padded tile bounds are offset by
					// it.
					pageImageRect = new PdfPageRenderer(visualPages[i].VisualPage.Page).GetPageImageBox(zoomScale, zoomScale);
					visualPages[i].Width = pageImageRect[2] - pageImageRect[0];
					visualPages[i].Height = pageImageRect[3] - pageImageRect[1];
					visualPages[i].X1 = pageImageRect[0];
					visualPages[i].Y1 = pageImageRect[1];
				}
			}
		}

		/// <summary>
		/// Sums the column widths and row heights of the layout and adds one spacing more than
		/// there are columns or rows, for the outer margins; two 600-pixel columns with spacing 5
		/// give 1200 + 5 * 3 = 1215. Without a document the size is zero.
		/// </summary>
		void ComputeContentSize()
		{
			double width = 0;
			double height = 0;

			if (document != null)
			{
				ComputeLayoutWidthsAndHeights();

				for (int i = 0; i < pageLayoutColumnWidths.Length; i++)
				{
					width += pageLayoutColumnWidths[i];
				}

				for (int i = 0; i < pageLayoutRowHeights.Length; i++)
				{
					height += pageLayoutRowHeights[i];
				}

				width += horizontalPageSpacing * (pageLayoutColumnWidths.Length + 1);
				height += verticalPageSpacing * (pageLayoutRowHeights.Length + 1);
			}

			contentSize = new CGSize((int)width, (int)height);
		}

		/// <summary>
		/// Places each laid-out page: when the content is smaller than the view on an axis it is
		/// centred on that axis, and each page is centred inside the cell formed by its column
		/// width and row height.
		/// </summary>
		void ArrangePagesInView()
		{
			if (document != null && document.Document != null)
			{
				int top = 0;
				int left = 0;
				
				if (contentSize.Height < ControlHeight)
				{
					// For example, content 1000 pixels high in a 1400-pixel view starts at (1400 -
					// 1000) / 2 = 200 before the spacing is added.
					top = (int)((ControlHeight - contentSize.Height) / 2);
				}

				if (contentSize.Width < ControlWidth)
				{
					left = (int)((ControlWidth - contentSize.Width) / 2);
				}

				top = top + verticalPageSpacing;
				left = left + horizontalPageSpacing;

				int rows = 0;
				int columns = 0;

				if (pageLayout != null)
				{
					rows = pageLayout.GetUpperBound(0) + 1;
					columns = pageLayout.GetUpperBound(1) + 1;
				}

				int pageID = 0;
				for (int rowCounter = 0; rowCounter < rows; rowCounter++)
				{
					int tempLeft = left;
					for (int columnCounter = 0; columnCounter < columns; columnCounter++)
					{
						pageID = pageLayout[rowCounter, columnCounter];
						if (pageID != -1 && pageID < visualPages.Count)
						{
							visualPages[pageID].Left = tempLeft + (pageLayoutColumnWidths[columnCounter] - visualPages[pageID].Width) / 2;
							tempLeft = tempLeft + pageLayoutColumnWidths[columnCounter] + horizontalPageSpacing;
							// A page 780 pixels high in an 800-pixel row sits 10 pixels below the
							// row top.
							visualPages[pageID].Top = top + (pageLayoutRowHeights[rowCounter] - visualPages[pageID].Height) / 2;
						}
					}
					top = top + pageLayoutRowHeights[rowCounter] + verticalPageSpacing;
				}
			}
		}

		/// <summary>
		/// Clamps a requested scroll point to 0 .. content - view on each axis, keeps the current
		/// coordinate on an axis where the content fits, and rounds to whole pixels by adding 0.5
		/// and truncating, so 12.6 becomes 13.
		/// </summary>
		void UpdateContentPosition(double x, double y)
		{
			if (contentSize.Width <= ControlWidth)
			{
				x = contentPosition.X;
			}
			else
			{
				x = Math.Min(x, contentSize.Width - ControlWidth);
				if (x < 0) x = 0;
			}

			if (contentSize.Height <= ControlHeight)
			{
				y = contentPosition.Y;
			}
			else
			{
				y = Math.Min(y, contentSize.Height - ControlHeight);
				if (y < 0) y = 0;
			}
			ContentPosition = new CGPoint((float)(int)(x + 0.5), (float)(int)(y + 0.5));
		}

		/// <summary>
		/// Tests each laid-out page's rectangle against the viewport with strict comparisons, so a
		/// page that only touches an edge is not visible; visible pages get their index and visible
		/// area updated, and the others lose their Context.
		/// </summary>
		Dictionary<int, PdfViewerVisualPage> ComputeVisiblePages(double left, double top, double width, double height)
		{
			Dictionary<int, PdfViewerVisualPage> computedVisiblePages = new Dictionary<int, PdfViewerVisualPage>();
			for (int i = pageRange.Start; i <= pageRange.End; i++)
			{
				if ((visualPages[i].Left < left + width) && (visualPages[i].Left + visualPages[i].Width > left) && (visualPages[i].Top < top + height) && (visualPages[i].Top + visualPages[i].Height > top))
				{
					computedVisiblePages[visualPages[i].VisualPage.PageID] = visualPages[i];
					visualPages[i].PageNumber = i;
					visualPages[i].ComputeVisibleArea(left, top, width, height);
				}
				else
				{
					visualPages[i].Context = null;
				}
			}
			return computedVisiblePages;
		}

		/// <summary>
		/// Splits the visible part of one page into 512-pixel tiles indexed by row and column from
		/// the page's top-left corner, covering only tiles that overlap the viewport.
		/// </summary>
		List<TileDefinition> ComputeVisiblePageTiles(double left, double top, double width, double height, PdfViewerVisualPage viewerPage)
		{
			List<TileDefinition> computedVisibleTiles = new List<TileDefinition>();
			int x1 = 0;
			int x2 = 0;
			int y1 = 0;
			int y2 = 0;

			int column = 0;

			byte pageRow = 0;
			byte pageColumn = 0;
			byte counter = 0;

			// Page origin relative to the viewport; the right and bottom limits are then clipped
			// to the viewport size, so tiles past the visible edge are not produced.
			x1 = viewerPage.Left - (int)left;
			y1 = viewerPage.Top - (int)top;
			y2 = y1 + viewerPage.Height;
			if (y2 > height) y2 = (int)height;
			x2 = x1 + viewerPage.Width;
			if (x2 > width) x2 = (int)width;

			// Skips whole tile rows and columns that lie above or left of the viewport; with the
			// page top at -1300, two rows are skipped and y1 ends at -276, so the first tile is
			// row 2, covering -276 to 236.
			while (y1 + 512 < 0)
			{
				pageRow++;
				y1 += 512;
			}
			while (x1 + 512 < 0)
			{
				pageColumn++;
				x1 += 512;
			}

			int pageID = viewerPage.VisualPage.Page.Document.Pages.IndexOf(viewerPage.VisualPage.Page);
			int[] pageImageRect = new int[4] { viewerPage.X1, viewerPage.Y1, viewerPage.Width, viewerPage.Height };

			for (; y1 < y2; y1 += 512)
			{
				counter = pageColumn;
				column = x1;
				for (; column < x2; column += 512)
				{
					TileDefinition tile = new TileDefinition(viewerPage, pageRow, counter);
                    // Without a renderer factory, tile bounds are page-relative pixels starting at
                    // zero. Otherwise they are offset by the page image origin and padded by one
                    // pixel on every side: column 0 of a 600-pixel-wide page with origin 0 spans
                    // -1 to 513, which is 514 pixels, and the painters take the 2 padding pixels
                    // off again.
                    if (GraphicRendererFactory == null)
                    {
                        tile.X1 = counter * 512;
                        tile.Y1 = pageRow * 512;
                        tile.X2 = Math.Min(tile.X1 + 512, viewerPage.Width);
                        tile.Y2 = Math.Min(tile.Y1 + 512, viewerPage.Height);
                        tile.IsAuroraTile = true;
                    }
                    else
                    {
                        tile.X1 = viewerPage.X1 + counter * 512 - 1;
                        tile.Y1 = viewerPage.Y1 + pageRow * 512 - 1;
                        tile.X2 = Math.Min(tile.X1 + 1 + 512, viewerPage.X1 + viewerPage.Width) + 1;
                        tile.Y2 = Math.Min(tile.Y1 + 1 + 512, viewerPage.Y1 + viewerPage.Height) + 1;
                    }
					tile.PageImageBounds = pageImageRect;

					// The crop box is used when present, otherwise the media box; the page
					// rotation is passed so the tile can compute its box in page space.
					tile.PageBox = this.document.Document.Pages[pageID].CropBox;
					if (tile.PageBox == null) tile.PageBox = this.document.Document.Pages[pageID].MediaBox;
					tile.PageRotation = this.document.Document.Pages[pageID].Rotation;
					tile.ComputeTileBox(this.document.Document.Pages[pageID].Rotation);

					computedVisibleTiles.Add(tile);
					counter++;
				}
				pageRow++;
			}
			return computedVisibleTiles;
		}

		/// <summary>
		/// Returns the first visible page whose rectangle, shifted by the scroll offset, contains
		/// the viewport point, with edges counting as inside; null when none does.
		/// </summary>
		PdfViewerVisualPage GetPageAtPoint(double x, double y)
		{
			PdfViewerVisualPage viewerPage = null;
			double offsetX = ContentOffsetX;
			double offsetY = ContentOffsetY;
			foreach (KeyValuePair<int, PdfViewerVisualPage> pair in visiblePages)
			{
				if ((pair.Value.Left - offsetX <= x) && (pair.Value.Left + pair.Value.Width - offsetX >= x) && (pair.Value.Top - offsetY <= y) && (pair.Value.Top + pair.Value.Height - offsetY >= y))
				{
					viewerPage = pair.Value;
					break;
				}
			}
			return viewerPage;
		}

		/// <summary>
		/// True only when a wrapper with a parsed document and at least one page is attached.
		/// </summary>
		bool IsDocumentAvailable()
		{
			return (document != null && document.Document != null && document.Pages.Count > 0);
		}

		/// <summary>
		/// Reallocates both arrays, which start at zero, and raises each entry to the largest page
		/// width in its column and the largest page height in its row; with no grid both arrays are
		/// empty.
		/// </summary>
		void ComputeLayoutWidthsAndHeights()
		{
			int rows = 0;
			int columns = 0;

			if (pageLayout != null)
			{
				rows = pageLayout.GetUpperBound(0) + 1;
				columns = pageLayout.GetUpperBound(1) + 1;
			}

			int pageID = 0;
			pageLayoutRowHeights = new int[rows];
			pageLayoutColumnWidths = new int[columns];

			for (int rowCounter = 0; rowCounter < rows; rowCounter++)
			{
				for (int columnCounter = 0; columnCounter < columns; columnCounter++)
				{
					pageID = pageLayout[rowCounter, columnCounter];
					if (pageID != -1)
					{
						if (visualPages[pageID].Width > pageLayoutColumnWidths[columnCounter])
						{
							pageLayoutColumnWidths[columnCounter] = visualPages[pageID].Width;
						}
						if (visualPages[pageID].Height > pageLayoutRowHeights[rowCounter])
						{
							pageLayoutRowHeights[rowCounter] = visualPages[pageID].Height;
						}
					}
				}
			}
		}

		/// <summary>
		/// Keeps the current page while more than 99% of it is visible. Otherwise it picks the
		/// nearest following page, then the nearest preceding page, whose visible area exceeds the
		/// current page's. If the current page is not visible at all, its area counts as 0, so any
		/// visible page wins. Example: current page 3 at 0.4 and page 4 at 0.6 gives 4.
		/// </summary>
		int ComputeNewCurrentPage(int currentPageNumber)
		{
            List<PdfViewerVisualPage> leftPages = new List<PdfViewerVisualPage>();
            List<PdfViewerVisualPage> rightPages = new List<PdfViewerVisualPage>();

            double fullPageVisibleArea = 0;

            foreach (KeyValuePair<int, PdfViewerVisualPage> pair in visiblePages)
			{
				if (pair.Value.PageNumber == currentPageNumber)
				{
					if (pair.Value.VisibleArea > 0.99)
					{
						return currentPageNumber;
					}
					else
					{
                        fullPageVisibleArea = pair.Value.VisibleArea;
					}
				}
				else if (pair.Value.PageNumber < currentPageNumber)
                {
                    leftPages.Add(pair.Value);
				}
				else
                {
                    rightPages.Add(pair.Value);
				}
			}

            rightPages.Sort(new PdfViewerVisualPagePageNumberComparer());
            for (int i = 0; i < rightPages.Count; i++)
            {
                if (rightPages[i].VisibleArea > fullPageVisibleArea)
                {
                    return rightPages[i].PageNumber;
                }
            }

            leftPages.Sort(new PdfViewerVisualPagePageNumberComparer());
            for (int i = leftPages.Count - 1; i >= 0; i--)
            {
                if (leftPages[i].VisibleArea > fullPageVisibleArea)
                {
                    return leftPages[i].PageNumber;
                }
            }
            return currentPageNumber;
		}
        #endregion private methods

        #region public methods
        /// <summary>
        /// Each constructor, including the native-handle and initWithFrame: ones, runs InitView.
        /// </summary>
        public PdfCoreView()
		{
			InitView();
		}

		public PdfCoreView(IntPtr p) : base(p)
		{
			InitView();
		}

		[Export("initWithFrame:")]
		public PdfCoreView(CoreGraphics.CGRect frameRect) : base(frameRect)
		{
			InitView();
		}

		public event EventHandler<EventArgs> ContentPositionChanged;

		internal double ActualZoom
		{
			get { return Zoom; }
		}

		internal int ContentOffsetX
		{
			get { return (int)contentPosition.X; }
		}

		internal int ContentOffsetY
		{
			get { return (int)contentPosition.Y; }
		}

		/// <summary>
		/// Frame width converted to device pixels; 375 points at scale 3 gives 1125.
		/// </summary>
		internal int ControlWidth
		{
			get { return (int)(systemScaleFactor * this.Frame.Width); }
		}

		internal int ControlHeight
		{
			get { return (int)(systemScaleFactor * this.Frame.Height); }
		}

		/// <summary>
		/// Rebuilds everything for the attached document: existing tiles are cleared, the current
		/// page is reset to 0 if it is past the end, and zoom is computed before the pages are
		/// sized, because fit-width zoom reads the current page.
		/// </summary>
		internal void LoadNewDocument()
		{
			ClearDocument();
			this.ContentScaleFactor = 1;
			int pagesCount = document.Document.Pages.Count;
			if (pageNumber >= pagesCount)
			{
				pageNumber = 0;
			}
			int[] pageImageRect = null;
			zoom = ComputeCurrentZoom();

			for (int i = 0; i < pagesCount; i++)
			{
				pageImageRect = new PdfPageRenderer(document.Document.Pages[i]).GetPageImageBox(zoom * dpi / 100, zoom * dpi / 100);
				PdfViewerVisualPage tempViewerPage = new PdfViewerVisualPage(document.Pages[i], 0, 0, pageImageRect[2] - pageImageRect[0], pageImageRect[3] - pageImageRect[1]);
				tempViewerPage.X1 = pageImageRect[0];
				tempViewerPage.Y1 = pageImageRect[1];
				visualPages.Add(tempViewerPage);
			}

			// The range and grid are chosen around the current page; the content size is then
			// derived from them and converted to points for the base scroll view.
			pageRange = actualPageDisplayLayout.GetRangeForDisplay(pageNumber, pagesCount);
			pageLayout = actualPageDisplayLayout.GetLayout(pageRange);
			contentPosition.X = contentPosition.Y = 0;

			ComputePageSizes();
			ComputeContentSize();
			ArrangePagesInView();

			ContentSize = new CoreGraphics.CGSize(contentSize.Width / systemScaleFactor, contentSize.Height / systemScaleFactor);
			ContentOffset = new CGPoint(0, 0);
			PaintView();
		}

		/// <summary>
		/// Detaches and releases every tile view, walking subviews backwards because each is
		/// removed from the array being walked, then empties the page and tile collections and the
		/// tile cache and sets the empty range.
		/// </summary>
		internal void ClearDocument()
		{
			for (int i = this.Subviews.Length - 1; i >= 0; i--)
			{
				PdfTileView view = this.Subviews[i] as PdfTileView;
				if (view != null)
				{
					view.Tile.TileView = null;
					view.Tile.Release();
					view.Tile = null;
					view.RemoveFromSuperview();
				}
			}
			visualPages.Clear();
			visibleTiles.Clear();
			tileManager.ClearCache();

			pageRange = new PageDisplayRange(0, -1);
			ContentSize = new CGSize(0, 0);
			ContentOffset = new CGPoint(0, 0);
			PaintView();
		}

		/// <summary>
		/// Sizes the new page at the current zoom and inserts it at its document index; layout and
		/// repaint are redone only when that index falls inside the displayed range.
		/// </summary>
		internal void AddPage(int index, PdfVisualPage visualPage)
		{
			int[] pageImageRect = new PdfPageRenderer(visualPage.Page).GetPageImageBox(zoom * dpi / 100, zoom * dpi / 100);
			PdfViewerVisualPage tempViewerPage = new PdfViewerVisualPage(visualPage, 0, 0, pageImageRect[2] - pageImageRect[0], pageImageRect[3] - pageImageRect[1]);
			tempViewerPage.X1 = pageImageRect[0];
			tempViewerPage.Y1 = pageImageRect[1];
            visualPages.Insert(index, tempViewerPage);

			if (index >= pageRange.Start && index <= pageRange.End)
			{
				pageRange = actualPageDisplayLayout.GetRangeForDisplay(pageNumber, visualPages.Count);
				pageLayout = actualPageDisplayLayout.GetLayout(pageRange);

				ComputeContentSize();
				ArrangePagesInView();
				ContentSize = new CGSize(contentSize.Width / systemScaleFactor, contentSize.Height / systemScaleFactor);

				PaintView();
			}
		}

        /// <summary>
        /// Stops pending renders for the page, drops visible tile entries whose key shifted right
        /// by 16 equals pageID, then removes the viewer page. The keys are copied first because a
        /// dictionary cannot be changed while it is enumerated.
        /// </summary>
        internal void RemovePage(int index, int pageID)
		{
			tileManager.StopTileRenderingForPage(pageID);

            int[] tileIDs = new int[visibleTiles.Count];
            visibleTiles.Keys.CopyTo(tileIDs, 0);
            for (int i = 0; i < tileIDs.Length; i++)
            {
                if (tileIDs[i] >> 16 == pageID)
                {
                    visibleTiles.Remove(tileIDs[i]);
                }
            }

            visualPages.RemoveAt(index);

            if (index >= pageRange.Start && index <= pageRange.End)
            {
                bool pageNumberChanged = false;
                // Keeps the current page inside the shortened list, and remembers the change so
                // the event is raised after the repaint.
                if (pageNumber >= visualPages.Count)
                {
                    pageNumber = visualPages.Count - 1;
                    pageNumberChanged = true;
                }
                pageRange = actualPageDisplayLayout.GetRangeForDisplay(pageNumber, visualPages.Count);
                pageLayout = actualPageDisplayLayout.GetLayout(pageRange);

                ComputeContentSize();
                ArrangePagesInView();
                ContentSize = new CGSize(contentSize.Width / systemScaleFactor, contentSize.Height / systemScaleFactor);

                // When the content now fits the view on an axis, pages are re-centred at once; the
                // scroll position is then pulled back so the viewport does not extend past the new
                // end.
                if (contentSize.Height <= ControlHeight || contentSize.Width <= ControlWidth)
                {
                    LayoutSubviews();
                }

                if (contentPosition.Y > contentSize.Height - ControlHeight && contentSize.Height > ControlHeight)
                {
                    contentPosition.Y = contentSize.Height - ControlHeight;
                }

                if (contentPosition.X > contentSize.Width - ControlWidth && contentSize.Width > ControlWidth)

                {
                    contentPosition.X = contentSize.Width - ControlWidth;
                }

                ContentOffset = new CGPoint(contentPosition.X / systemScaleFactor, contentPosition.Y / systemScaleFactor);

                PaintView();

                if (pageNumberChanged)
                {
                    OnPageNumberChanged(false);
                }
            }
        }

		//this function is called when the view is initialized
		void InitView()
        {
			//used for UIScrollView callback functions
			this.Delegate = this;
			// The view acts as its own scroll delegate. Minimum and maximum zoom scale of 1 turn
			// off UIScrollView's built-in zooming, since zoom is handled by the pinch recognizer
			// and page re-rendering.
			DecelerationRate = UIScrollView.DecelerationRateFast;
			this.BackgroundColor = UIColor.LightGray;
			MaximumZoomScale = 1f;
			MinimumZoomScale = 1f;

			systemScaleFactor = UIScreen.MainScreen.Scale;

			//With standard resolution UIScrollView.ContentScaleFactor is not set to 1 by the framework
			//we need it, otherwise there are several mistakes in the displaying of our plugin
			this.ContentScaleFactor = 1;
			verticalPageSpacing = 5;
			horizontalPageSpacing = 5;
			// Starts with the empty range and a one-column layout until a document and layout are
			// set.
			pageRange = new PageDisplayRange(0, -1);
			actualPageDisplayLayout = new PdfPageDisplayLayout(0, 1);
			visualPages = new List<PdfViewerVisualPage>();

			visibleTiles = new Dictionary<int, TileDefinition>();
			visiblePages = new Dictionary<int, PdfViewerVisualPage>();
			renderingCache = new Dictionary<object, object>();
			tileManager = new TileManager(this);
			contentPosition = new CGPoint(0, 0);
			zoom = 100;
			referenceZoom = zoom;
			isScrollInProgress = false;
			dpi = 96d;
			// Must run on the UI thread, because the timers post their repaints to this context.
			uiSyncContext = SynchronizationContext.Current;

			// Each Elapsed handler stops its timer, so each Start yields one callback about 150 ms
			// later.
			zoomTimer = new System.Timers.Timer();
			zoomTimer.Elapsed += new ElapsedEventHandler(ZoomTimer_Elapsed);
			zoomTimer.Interval = 150;

			scrollTimer = new System.Timers.Timer();
			scrollTimer.Elapsed += new ElapsedEventHandler(ScrollTimer_Elapsed);
			scrollTimer.Interval = 150;

			pageBkgndColor = new CGColor(1, 1, 1);
			pageBorderColor = new CGColor(0, 0, 0);

			// Stored so LayoutSubviews can tell a rotation apart from other layout passes.
			deviceOrientation = UIDevice.CurrentDevice.Orientation;

			//zoom gesture
			pinchGesture = new UIPinchGestureRecognizer(OnPinchZooming);
			this.AddGestureRecognizer(pinchGesture);
			//page tap gesture
			singleTapGesture = new UITapGestureRecognizer(OnSingleTap);
			this.AddGestureRecognizer(singleTapGesture);
			doubleTapGesture = new UITapGestureRecognizer(OnDoubleTap);
			doubleTapGesture.NumberOfTapsRequired = 2;
			this.AddGestureRecognizer(doubleTapGesture);
		}

		#region drawing code
		/// <summary>
		/// UIKit calls this after SetNeedsDisplay; it draws page backgrounds and borders into the
		/// view's context and updates tile subviews.
		/// </summary>
		public override void Draw(CGRect rect)
		{
			using (CGContext context = UIGraphics.GetCurrentContext())
			{
				this.PaintView(context);
			}
		}

		void PaintView()
		{
			this.SetNeedsDisplay();
		}

		void PaintView(CGContext context)
		{
			// The reference zoom follows the zoom only when no zoom or pinch is in progress, so
			// tiles rendered before a pinch stay tied to the zoom they were made at.
			if (!isZoomInProgress && !isPinchToZoomInProgress) referenceZoom = zoom;
			PaintPages(context);
		}

		void PaintPages(CGContext context)
		{
			// Visible pages are recomputed from the current position before anything is drawn;
			// tiles are then derived from them.
			visiblePages = ComputeVisiblePages(contentPosition.X, contentPosition.Y, ControlWidth, ControlHeight);
			foreach (KeyValuePair<int, PdfViewerVisualPage> pair in visiblePages)
			{
				PaintPage(context, pair.Value, pageBkgndColor, pageBorderColor);
			}
			PaintTiles(context);
		}

		void PaintTiles(CGContext context)
        {
			TileData tileData = null;
			PdfViewerVisualPage viewerPage = null;
			// True only when no scroll, zoom or pinch is in progress; passed to the tile manager
			// with every tile request.
			bool rendered = (!isScrollInProgress && !isZoomInProgress && !isPinchToZoomInProgress);

			// During a pinch or before the zoom timer fires, existing tile views are kept as they
			// are and nothing is rebuilt.
			if (!(isPinchToZoomInProgress || isZoomInProgress))
			{
                visibleTiles.Clear();
				foreach (KeyValuePair<int, PdfViewerVisualPage> pair in visiblePages)
				{
					viewerPage = pair.Value;
					List<TileDefinition> tiles = ComputeVisiblePageTiles(contentPosition.X, contentPosition.Y, ControlWidth, ControlHeight, viewerPage);
					for (int i = 0; i < tiles.Count; i++)
					{
						visibleTiles[tiles[i].ID] = tiles[i];
                        tileData = tileManager.GetTile(tiles[i], referenceZoom, rendered, false);
						if (tileData != null)
						{
							// A tile made at the current zoom is shown at its own size; one cached
							// at another zoom is stretched by the zoom ratio until a fresh render
							// arrives.
							if (tileData.Zoom == zoom)
							{
                                PaintNormalTile(context, tileData);
							}
							else
							{
                                PaintScaledTile(context, tileData);
							}
						}
					}
				}

				// Removes tile views for tiles that are no longer visible, releasing each tile and
				// breaking its link to the view.
				for (int i = this.Subviews.Length - 1; i >= 0; i--)
				{
					PdfTileView view = this.Subviews[i] as PdfTileView;
					if (view != null && !visibleTiles.ContainsKey(view.Tile.Definition.ID))
					{
						view.Tile.TileView = null;
						view.Tile.Release();
						view.Tile = null;
						view.RemoveFromSuperview();
					}
				}
			}
        }

		/// <summary>
		/// Called when a tile render finishes; it is shown only if the tile is still visible and
		/// was made at the current zoom, so late renders for old zooms are dropped.
		/// </summary>
		internal void PaintRenderedTile(TileData tile)
		{
			if (visibleTiles.ContainsKey(tile.Definition.ID) == true && tile.Zoom == zoom)
			{
                PaintNormalTile(null, tile);
			}
		}

		/// <summary>
		/// Removes and releases tile views whose tiles were rendered at a zoom other than the
		/// current one.
		/// </summary>
		internal void ClearDirtyTiles()
		{
			for (int i = this.Subviews.Length - 1; i >= 0; i--)
			{
				PdfTileView view = this.Subviews[i] as PdfTileView;
				if (view != null && view.Tile.Zoom != zoom)
				{
					view.Tile.TileView = null;
					view.Tile.Release();
					view.Tile = null;
					view.RemoveFromSuperview();
				}
			}
		}

		void PaintNormalTile(CGContext context, TileData tileData)
		{
			// A tile that already has a view is not added twice.
			if (tileData.TileView != null) return;
			PdfViewerVisualPage viewerPage = tileData.Definition.ViewerPage;
			int left = viewerPage.Left + tileData.Definition.Column * 512;
			int top = viewerPage.Top + tileData.Definition.Row * 512;

            CGRect rect;
            if (tileData.Definition.IsAuroraTile)
            {
                rect = new CGRect((double)left / systemScaleFactor, (double)top / systemScaleFactor, (double)(tileData.Definition.X2 - tileData.Definition.X1) / systemScaleFactor, (double)(tileData.Definition.Y2 - tileData.Definition.Y1) / systemScaleFactor);
            }
            else
            {
                // Padded tiles carry one extra pixel on each side, so 2 pixels come off the size;
                // a 514-pixel padded tile is shown as 512 pixels, which is 256 points at scale 2.
                rect = new CGRect((double)left / systemScaleFactor, (double)top / systemScaleFactor, (double)(tileData.Definition.X2 - tileData.Definition.X1 - 2) / systemScaleFactor, (double)(tileData.Definition.Y2 - tileData.Definition.Y1 - 2) / systemScaleFactor);
            }

			PdfTileView tileView = new PdfTileView(rect, tileData.Image);
			tileView.Tile = tileData;
			tileData.TileView = tileView;
			this.AddSubview(tileView);
		}

		//This code is used in cases when references to the rendered tiles exist 
		//to support zooming
		void PaintScaledTile(CGContext context, TileData tileData)
        {
			if (tileData.TileView != null) return;
			PdfViewerVisualPage viewerPage = tileData.Definition.ViewerPage;
			TileDefinition tileDefinition = tileData.Definition;

            // Ratio of current zoom to the zoom the tile was made at; with zoom 200 and a tile
            // from zoom 100 it is 2, so column 1 starts 1024 pixels into the page and the tile
            // frame doubles.
            double currentScaleFactor = this.zoom / tileData.Zoom;

			//adjust tile position to scaled size, based on it's reference tile.
			int left = viewerPage.Left + (int)((tileDefinition.Column * 512) * currentScaleFactor + 0.5);
			int top = viewerPage.Top + (int)((tileDefinition.Row * 512) * currentScaleFactor + 0.5);

			CGRect rect;
			if (tileDefinition.IsAuroraTile)
			{
				rect = new CGRect((double)left / systemScaleFactor, (double)top / systemScaleFactor,
					currentScaleFactor * (tileDefinition.X2 - tileDefinition.X1) / (double)systemScaleFactor, currentScaleFactor * (tileDefinition.Y2 - tileDefinition.Y1) / (double)systemScaleFactor);
			}
			else
			{
                rect = new CGRect((double)left / systemScaleFactor, (double)top / systemScaleFactor,
                    currentScaleFactor * (tileDefinition.X2 - tileDefinition.X1 - 2) / (double)systemScaleFactor, currentScaleFactor * (tileDefinition.Y2 - tileDefinition.Y1 - 2) / (double)systemScaleFactor);
			}

			PdfTileView tileView = new PdfTileView(rect, tileData.Image);
			tileView.Tile = tileData;
			tileData.TileView = tileView;
			this.AddSubview(tileView);
		}
        
		/// <summary>
		/// Fills the page area with the background colour and strokes a border one pixel outside
		/// it, with all values converted from pixels to points.
		/// </summary>
		void PaintPage(CGContext context, PdfViewerVisualPage viewerPage, CGColor pageBkgndColor, CGColor pageBorderColor)
        {
			int left = viewerPage.Left;
			int top = viewerPage.Top;

			if (pageBkgndColor != null)
			{
				context.SetFillColor(pageBkgndColor);
				CGRect fillRect = new CGRect((double)left / systemScaleFactor, (double)top / systemScaleFactor, (float)viewerPage.Width / systemScaleFactor, (float)viewerPage.Height / systemScaleFactor);
				context.FillRect(fillRect);
			}

			context.SetStrokeColor(pageBorderColor);
			CGRect rect = new CGRect((double)(left - 1) / systemScaleFactor, (double)(top - 1) / systemScaleFactor, (float)(viewerPage.Width + 2) / systemScaleFactor, (float)(viewerPage.Height + 2) / systemScaleFactor);
			context.StrokeRect(rect);
		}
		#endregion drawing code

		#region tap and double tap implementation
		/// <summary>
		/// Acts only when the gesture has ended, so a tap is handled once.
		/// </summary>
		internal void OnSingleTap()
		{
			if (singleTapGesture.State == UIGestureRecognizerState.Ended)
			{
				CGPoint location = singleTapGesture.LocationInView(this);
				HandleTap(location, PageTap, false);
			}
		}

		internal void OnDoubleTap()
		{
			if (doubleTapGesture.State == UIGestureRecognizerState.Ended)
			{
				CGPoint location = doubleTapGesture.LocationInView(this);
				HandleTap(location, PageDoubleTap, true);
			}
		}

		/// <summary>
		/// The tap location is in the scroll view's bounds, which include the content offset;
		/// converted to pixels and reduced by the position, it becomes a viewport point that
		/// GetPageAtPoint compares against page rectangles shifted by the same offset.
		/// </summary>
		void HandleTap(CGPoint tapLocation, EventHandler<PdfPageTapEventArgs> pageEvent, bool doubleTap)
		{
			PdfViewerVisualPage viewerPage = GetPageAtPoint(tapLocation.X * systemScaleFactor - contentPosition.X, tapLocation.Y * systemScaleFactor - contentPosition.Y);
			if (viewerPage != null)
			{
				int visiblePageNumber = visualPages.IndexOf(viewerPage);
				// The tapped page becomes the current page before any zoom change, so fit-width
				// zoom and scroll-to-top use that page.
				if (visiblePageNumber != pageNumber)
				{
					this.pageNumber = visiblePageNumber;
					OnPageNumberChanged(false);
				}

				// A double tap with FitWidthOnDoubleTap set switches to fit-width mode, recomputes
				// the zoom for the tapped page and scrolls that page to the top-left.
				if (doubleTap && fitWidthOnDoubleTap)
				{
					if(zoomMode != PdfZoomMode.FitWidth) 
					{
						zoomMode = PdfZoomMode.FitWidth;
						if (ZoomModeChanged != null) ZoomModeChanged.Invoke(this, new EventArgs());
					}
					
					zoom = ComputeCurrentZoom();
					OnZoomChanged(zoom, false, true);
				}

				if (pageEvent != null)
				{
					// The tap is converted to the page's visual coordinates and then to standard
					// PDF page coordinates, and both are passed in the event along with the raw
					// location in points.
					PdfPoint visualPoint = viewerPage.ConvertViewerPointToPdfVisualPoint(tapLocation.X * systemScaleFactor, tapLocation.Y * systemScaleFactor);
					PdfPoint point = viewerPage.VisualPage.Page.ConvertVisualPointToStandardPoint(visualPoint);
					PdfPageTapEventArgs eventArgs = new PdfPageTapEventArgs(this.pageNumber, (float)tapLocation.X, (float)tapLocation.Y, visualPoint, point);
					if (pageEvent != null) pageEvent(this, eventArgs);
				}
			}
		}
		#endregion tap and double tap implementation

		/// <summary>
		/// Re-centres pages on every layout pass; after a rotation it resyncs the position and,
		/// unless the zoom mode is Custom, recomputes the zoom, which rebuilds the tiles, and
		/// returns early.
		/// </summary>
		public override void LayoutSubviews()
		{
			base.LayoutSubviews();
			if (document != null && document.Document != null)
			{
				ArrangePagesInView();

				//do not relayout on the orientation change while zooming
				if(isPinchToZoomInProgress) return; 

				//priority is to validate orientation change
				var tempOrientation = UIDevice.CurrentDevice.Orientation;
				if (deviceOrientation != tempOrientation)
				{
					deviceOrientation = tempOrientation;
					OnContentPositionChanged((float)contentPosition.X, (float)contentPosition.Y, false);
					if (zoomMode != PdfZoomMode.Custom)
					{
						zoom = ComputeCurrentZoom();
						OnZoomChanged(zoom, true, false);
						return;
					}
				}

				//change the sizes/positions of all tiles
				TileDefinition tileDefinition = null;
				CGRect tileRect;
				int tileLeft;
				int tileTop;
				// Without a rotation zoom, each tile view is moved back to its unscaled place on
				// its page, with the padding of padded tiles taken off its size.
				for (int i = this.Subviews.Length - 1; i >= 0; i--)
				{
					PdfTileView view = this.Subviews[i] as PdfTileView;

					if (view != null)
					{
						tileDefinition = view.Tile.Definition;
						tileLeft = tileDefinition.ViewerPage.Left + tileDefinition.Column * 512;
						tileTop = tileDefinition.ViewerPage.Top + tileDefinition.Row * 512;
						// The 2-pixel padding is subtracted only for padded (non-Aurora) tiles.
						int padding = tileDefinition.IsAuroraTile ? 0 : 2;
						tileRect = new CGRect((double)tileLeft / systemScaleFactor, (double)tileTop / systemScaleFactor, (double)(tileDefinition.X2 - tileDefinition.X1 - padding )/ systemScaleFactor, (double)(tileDefinition.Y2 - tileDefinition.Y1 - padding)/ systemScaleFactor);
						view.Frame = tileRect;
					}
				}
			}
		}

        #region On... event handlers
        /// <summary>
        /// Any pinch switches the mode to Custom. The recognizer's scale is reset to 1 after each
        /// step, so each callback applies only the change since the last: scales 1.1 then 1.05 take
        /// zoom 100 to 110 and then 115.5.
        /// </summary>
        internal void OnPinchZooming()
        {
            ZoomMode = PdfZoomMode.Custom;
            switch (this.pinchGesture.State)
			{
				case UIGestureRecognizerState.Began:
					this.isPinchToZoomInProgress = true;
                    OnZoomChanged(zoom * pinchGesture.Scale, false, false);
					pinchGesture.Scale = 1;
				break;
				case UIGestureRecognizerState.Changed:
                    OnZoomChanged(zoom * pinchGesture.Scale, false, false);
					pinchGesture.Scale = 1;
				break;
				case UIGestureRecognizerState.Cancelled:
				// The end of a pinch clears the pinch flag and starts the zoom timer, so the tile
				// views are dropped and rebuilt at the final zoom.
				case UIGestureRecognizerState.Ended:
					this.isPinchToZoomInProgress = false;
                    OnZoomChanged(zoom * pinchGesture.Scale, true, false);
					pinchGesture.Scale = 1;
				break;
			}
		}

		/// <summary>
		/// Reruns current-page detection and raises PageNumberChanged only when the result differs.
		/// </summary>
		void UpdateCurrentPage()
		{
			int newPageNumber = ComputeNewCurrentPage(pageNumber);
			if (newPageNumber != pageNumber)
			{
                pageNumber = newPageNumber;
				OnPageNumberChanged(false);
			}
		}

		/// <summary>
		/// Stores the new position and marks a scroll in progress when it comes from scrolling; the
		/// scroll timer is not started during a zoom because the zoom timer repaints when it fires.
		/// </summary>
		void OnContentPositionChanged(float x, float y, bool delayedZoom)
		{
			if (document == null || document.Document == null)
			{
				return;
			}
			contentPosition = new CGPoint(x, y);
			isScrollInProgress = delayedZoom;
			if (isScrollInProgress == true && !(isPinchToZoomInProgress || isZoomInProgress))
			{
				//as zoom timer takes care about repainting after stopping
				scrollTimer.Start();
			}
			UpdateCurrentPage();
			this.SetNeedsDisplay();
			if (ContentPositionChanged != null) ContentPositionChanged(this, new EventArgs());
		}

		/// <summary>
		/// Applies a new zoom: pages are resized and rearranged, and the scroll position is kept at
		/// the same relative place. Outside a pinch, every tile view is dropped so the next paint
		/// rebuilds the tiles; during a pinch, the existing tile frames are scaled instead.
		/// </summary>
		internal void OnZoomChanged(double newZoom, bool startZoomTimer, bool scrollCurrentPageToTop)
		{
			// Scale relative to the zoom the current tiles were made at; a pinch from reference
			// 100 to 150 scales tile frames by 1.5.
			nfloat actualScaleFactor = (nfloat)(newZoom / referenceZoom);
			zoom = newZoom;
			isZoomInProgress = startZoomTimer;

			// Relative position taken before resizing: X as a fraction of content width, Y as a
			// fraction of the scrollable height. Y 500 of a scrollable 1000 gives 0.5 and becomes
			// 1000 once the scrollable height doubles to 2000.
			double numberPercent = contentPosition.X / contentSize.Width;
			double chPercent = contentPosition.Y / (contentSize.Height - Frame.Height * systemScaleFactor);

			ComputePageSizes();
			ComputeContentSize();
			ArrangePagesInView();

			ContentSize = new CoreGraphics.CGSize(contentSize.Width / systemScaleFactor, contentSize.Height / systemScaleFactor);
			if (contentSize.Height > ControlHeight || contentSize.Width > ControlWidth)
			{
				if (!scrollCurrentPageToTop)
				{
					contentPosition.X = (int)(numberPercent * contentSize.Width);
					contentPosition.Y = (int)(chPercent * (contentSize.Height - Frame.Height * systemScaleFactor));
				}
				else
				{
					// Puts the current page at the top-left, backed off by the screen scale in
					// pixels and clamped so the viewport stays inside the content.
					contentPosition.Y = visualPages[pageNumber].Top - systemScaleFactor;
					if (contentPosition.Y > contentSize.Height - ControlHeight && contentSize.Height > ControlHeight)
					{
						contentPosition.Y = contentSize.Height - ControlHeight;
					}

					contentPosition.X = visualPages[pageNumber].Left - systemScaleFactor;
					if (contentPosition.X > contentSize.Width - ControlWidth && contentSize.Width > ControlWidth)
					{
						contentPosition.X = contentSize.Width - ControlWidth;
					}
				}
				// Setting the base offset routes back through the ContentPosition setter, which
				// updates the current page and redraws.
				ContentOffset = new CoreGraphics.CGPoint(contentPosition.X / systemScaleFactor, contentPosition.Y / systemScaleFactor);
			}

			int count = this.Subviews.Length;
			// Outside a pinch, all tile views are removed and released and are rebuilt at the
			// new zoom on the next paint.
			if (isPinchToZoomInProgress == false)
			{
				for (int i = count - 1; i >= 0; i--)
				{
					PdfTileView view = this.Subviews[i] as PdfTileView;
					if (view != null)
					{
						view.Tile.TileView = null;
						view.Tile.Release();
						view.Tile = null;
						view.RemoveFromSuperview();
					}
				}
			}
			else
			{
				for (int i = count - 1; i >= 0; i--)
				{
					PdfTileView view = this.Subviews[i] as PdfTileView;
					if (view != null)
					{
						TileDefinition tileDefinition = view.Tile.Definition;
						CGRect frame = view.Frame;
						frame.X = (nfloat)tileDefinition.ViewerPage.Left / systemScaleFactor + actualScaleFactor * tileDefinition.Column * 512 / systemScaleFactor;
						frame.Y = (nfloat)tileDefinition.ViewerPage.Top / systemScaleFactor + actualScaleFactor * tileDefinition.Row * 512 / systemScaleFactor;
						// The 2-pixel padding is subtracted only for padded (non-Aurora) tiles.
						int padding = tileDefinition.IsAuroraTile ? 0 : 2;
						frame.Width = (nfloat)(tileDefinition.X2 - tileDefinition.X1 - padding) * actualScaleFactor / systemScaleFactor;
						frame.Height = (nfloat)(tileDefinition.Y2 - tileDefinition.Y1 - padding) * actualScaleFactor / systemScaleFactor;
						view.Frame = frame;
					}
				}
			}
			if (ZoomChanged != null) ZoomChanged(this, new EventArgs());

			PaintView();
			if (startZoomTimer == true) zoomTimer.Start();
		}

		void ZoomTimerCompleted(object state)
		{
			PaintView();
		}

		/// <summary>
		/// System.Timers callbacks run on a thread-pool thread, so the flags are cleared here and
		/// the repaint is posted to the UI context.
		/// </summary>
		void ZoomTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			zoomTimer.Stop();
			isZoomInProgress = false;
			isScrollInProgress = false;
			uiSyncContext.Post(new SendOrPostCallback(ZoomTimerCompleted), null);
		}

		void ScrollTimerCompleted(object state)
		{
			PaintView();
		}

		/// <summary>
		/// Ends the scroll state and schedules one full repaint on the UI thread, at which point
		/// tiles are requested with the rendered flag on.
		/// </summary>
		void ScrollTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			scrollTimer.Stop();
			isScrollInProgress = false;
			uiSyncContext.Post(new SendOrPostCallback(ScrollTimerCompleted), null);
		}

		/// <summary>
		/// When asked to, scrolls so the current page sits one pixel inside the top-left corner,
		/// only on axes where the content overflows the view; PageNumberChanged is raised either
		/// way.
		/// </summary>
		void OnPageNumberChanged(bool updateContentPosition)
		{
			if (updateContentPosition == true)
			{
				if (contentSize.Width > ControlWidth)
				{
					contentPosition.X = visualPages[pageNumber].Left - 1;
				}

				if (contentSize.Height > ControlHeight)
				{
					contentPosition.Y = visualPages[pageNumber].Top - 1;
				}
				this.SetNeedsDisplay();
			}
            if (this.PageNumberChanged != null) this.PageNumberChanged(this, new EventArgs());
		}

		void OnZoomModeChanged()
		{
			if (ZoomModeChanged != null) ZoomModeChanged(this, new EventArgs());
		}

		/// <summary>
		/// Recomputes the range and grid around the current page, scrolls back to the origin, and
		/// resizes and redraws the content.
		/// </summary>
		void OnPageDisplayLayoutChanged()
		{
			pageRange = actualPageDisplayLayout.GetRangeForDisplay(pageNumber, visualPages.Count);
			pageLayout = actualPageDisplayLayout.GetLayout(pageRange);
			contentPosition.X = contentPosition.Y = 0;

			ComputeContentSize();
			ArrangePagesInView();
			ContentSize = new CGSize(contentSize.Width / systemScaleFactor, contentSize.Height / systemScaleFactor);

			PaintView();
		}
        #endregion

        /// <summary>
        /// Keeps the current zoom except in fit-width mode, where the current page's width at zoom
        /// 100 is fitted into the view minus two spacings: width 816 in a 1125-pixel view with
        /// spacing 5 gives (1125 - 10) / 816 * 100 ≈ 136.6.
        /// </summary>
        double ComputeCurrentZoom()
        {
            double tempZoom = zoom;
            if (zoomMode == PdfZoomMode.FitWidth)
            {
                int[] pageImageRect = new PdfPageRenderer(document.Document.Pages[pageNumber]).GetPageImageBox(dpi, dpi);

                double width = pageImageRect[2] - pageImageRect[0];
                tempZoom = (ControlWidth - 2 * verticalPageSpacing) / width * 100;
            }
            return tempZoom;
        }
        #endregion public methods

        #region public properties
        public CGPoint ContentPosition
		{
			get { return contentPosition; }
			set
			{
				// Only a real change is applied, and it counts as scrolling, so the scroll timer
				// defers the rendered repaint.
				if (contentPosition.X != value.X || contentPosition.Y != value.Y)
				{
					OnContentPositionChanged((float)value.X, (float)value.Y, true);
				}
			}
		}

		public int PageNumber
        {
			get { return pageNumber; }
			set
            {
				// Clamps the requested page to 0 .. page count - 1; without a document it stays 0.
				// A page outside the displayed range brings in a new range and grid first, and the
				// view then scrolls to the page.
				if (pageNumber != value)
                {
					this.pageNumber = value;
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

					if (pageNumber < pageRange.Start || pageNumber > pageRange.End)
                    {
						pageRange = actualPageDisplayLayout.GetRangeForDisplay(pageNumber, visualPages.Count);
						pageLayout = actualPageDisplayLayout.GetLayout(pageRange);
						contentPosition.X = contentPosition.Y = 0;

						ComputeContentSize();
						ArrangePagesInView();
					}
					OnPageNumberChanged(true);
				}
			}
		}

		public double Zoom
        {
			get { return zoom; }
			set
            {
				// Setting the zoom directly switches the mode to Custom, raising ZoomModeChanged
				// if the mode was different, and starts the zoom timer.
				if (zoom != value)
				{
					this.zoom = value;
					ZoomMode = PdfZoomMode.Custom;
					OnZoomChanged(value, true, false);
				}
			}
		}

		public PdfZoomMode ZoomMode
		{
			get { return this.zoomMode; }
			set
			{
				// ZoomModeChanged is raised before the zoom is recomputed; a non-Custom mode with
				// a document then recomputes the zoom and applies it only if the value differs.
				bool zoomModeChange = zoomMode != value;
				this.zoomMode = value;
				if (zoomModeChange) OnZoomModeChanged();
				if (zoomMode != PdfZoomMode.Custom && document != null && document.Document != null)
				{
					double zoomValue = ComputeCurrentZoom();
					if (zoomValue != zoom)
					{
						zoom = zoomValue;
						OnZoomChanged(zoom, true, false);
					}
				}
			}
		}

		bool fitWidthOnDoubleTap;

		public bool FitWidthOnDoubleTap
		{
			get { return fitWidthOnDoubleTap; }
			set { fitWidthOnDoubleTap = value; }
		}

		public override CGPoint ContentOffset
		{
			get
			{
				return base.ContentOffset;
			}
			// UIKit scrolling sets this property; the offset is converted from points to pixels
			// and passed through ContentPosition so that scroll state, the current page and the
			// redraw follow the user's scrolling.
			set
			{
				base.ContentOffset = value;
				if (document != null && document.Document != null) ContentPosition = new CGPoint(ContentOffset.X * systemScaleFactor, ContentOffset.Y * systemScaleFactor);
			}
		}

		public event EventHandler<PdfPageTapEventArgs> PageTap;

		public event EventHandler<PdfPageTapEventArgs> PageDoubleTap;
		#endregion public properties
	}
}
