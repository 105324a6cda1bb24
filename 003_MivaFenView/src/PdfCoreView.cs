/*
 * Shows a PDF document's pages on a Canvas. The pages are laid out in a grid of rows and columns,
 * and each visible page is drawn as a child Canvas filled with 512-pixel tile images. Page pixel
 * sizes come from PdfPageRenderer at zoomFactor times dpi. ComputeLayoutWidthsAndHeights,
 * ComputeContentSize and ArrangePagesInView then turn those sizes into per-cell extents, a total
 * content size and page positions. The viewport comes from an attached ScrollViewer or from touch
 * manipulation, and a viewport change mostly just sets isInvalidDisplay; a later ContentRendering
 * call rebuilds the visible pages and tiles. A zoom change first rescales the existing tile
 * images, then a timer commits the zoom so tiles are rebuilt at the new resolution.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using MivaFen.Rendering;
using System.Linq;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Data;
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using Windows.UI;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Input;
using Windows.System.Threading;
using System.Threading;
using Windows.UI.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;


namespace MivaFen.View
{
    /// <summary>
    /// Each direct child Canvas stands for one visible page and keeps that page's
    /// PdfViewerVisualPage in its Tag; tile Images keep their TileData in their own Tag, and the
    /// cleanup passes below depend on both links.
    /// </summary>
    public class PdfCoreView : Canvas
    {
        /// <summary>
        /// Holds one entry per document page, in document order, so a list index is also the page
        /// index. Each entry holds the pixel size, the image-box origin (X1, Y1) and the Left/Top
        /// position in content pixels.
        /// </summary>
        List<PdfViewerVisualPage> visualPages;
        /// <summary>
        /// Inclusive range of page indices the current layout shows; ClearDocument sets it to (0,
        /// -1) so loops from Start to End run zero times.
        /// </summary>
        PageDisplayRange pageRange;
        /// <summary>
        /// Grid of page indices addressed as [row, column]; a cell holding -1 is empty and is
        /// skipped by every layout pass.
        /// </summary>
        int[,] pageLayout;
        /// <summary>
        /// Rebuilt by ComputeLayoutWidthsAndHeights: each column's width is the widest page in it
        /// and each row's height is the tallest page in it.
        /// </summary>
        int[] pageLayoutColumnWidths;
        int[] pageLayoutRowHeights;
        /// <summary>
        /// Working copy built in the PageDisplayLayout setter; a null assignment falls back to a
        /// layout created with (0, 1).
        /// </summary>
        PdfPageDisplayLayout actualPageDisplayLayout;

        // Tile manager
        Dictionary<int, TileDefinition> visibleTiles;
        /// <summary>
        /// Pages currently intersecting the viewport, keyed by PageID; ContentRendering,
        /// GetPageAtPoint and ComputeNewCurrentPage all read this set.
        /// </summary>
        Dictionary<int, PdfViewerVisualPage> visiblePages;

        TileManager tileManager;
        Dictionary<object, object> renderingCache;

        SynchronizationContext uiSyncContext;
        internal Dictionary<object, object> RenderingCache
        {
            get
            {
                return renderingCache;
            }
        }
        internal SynchronizationContext UISyncContext
        {
            get
            {
                return uiSyncContext;
            }
        }

        /// <summary>
        /// A negative value is stored as 0 before it reaches the tile cache, so setting -5 gives a
        /// cache size of 0.
        /// </summary>
        public int CacheSize
        {
            get 
            {
                return tileManager.TileCache.Size;
            }
            set
            {
                if (value < 0)
                    value = 0;
                tileManager.TileCache.Size = value;
            }
        }

        /// <summary>
        /// Chooses the tile coordinate scheme in ComputeVisiblePageTiles: with no factory, tiles
        /// use page-relative bounds and are marked IsAuroraTile; with a factory, they use image-box
        /// coordinates with a one-pixel margin.
        /// </summary>
        public IGraphicRendererFactory GraphicRendererFactory
        {
            get
            {
                return tileManager.GraphicRendererFactory;
            }
            set
            {
                tileManager.GraphicRendererFactory = value;
            }
        }

        /// <summary>
        /// Hands a render list for one page to the tile manager once for each visible tile of that
        /// page, and does nothing when the page is not visible.
        /// </summary>
        internal void ProcessRenderList(PdfPage page, MivaFen.Rendering.PdfRenderList renderList)
        {
            // The PdfPage's index in the underlying document is reused to index document.Pages to
            // reach its PageID, so the two page lists are taken to be parallel.
            int pageIndex = document.Document.Pages.IndexOf(page);

            if (visiblePages.ContainsKey(document.Pages[pageIndex].PageID))
            {
                foreach (var itemPair in visibleTiles)
                {
                    if (itemPair.Value.ViewerPage.VisualPage.Page == page)
                        tileManager.RenderTile(itemPair.Value, renderList);
                }
            }
        }

        public event EventHandler<System.EventArgs> ZoomChanged;
        public event EventHandler<System.EventArgs> ZoomModeChanged;
        public event EventHandler<System.EventArgs> PageNumberChanged;

        /// <summary>
        /// Recomputes only sizes and image-box origins, not positions. ActualZoom is a percentage,
        /// so ActualZoom * dpi / 100 equals zoomFactor * dpi; for example, zoom 150 at dpi 72
        /// passes 108 as both scales.
        /// </summary>
        void ComputePageSizes()
        {
            if (document != null)
            {
                double actualZoom = ActualZoom * dpi / 100;
                int[] pageImageBox = null;

                for (int i = 0; i < visualPages.Count; i++)
                {
                    pageImageBox = new PdfPageRenderer(visualPages[i].VisualPage.Page).GetPageImageBox(actualZoom, actualZoom);
                    // The image box is read as [x1, y1, x2, y2], so width is x2 - x1 and height is
                    // y2 - y1, truncated to whole pixels.
                    visualPages[i].Width = (int)(pageImageBox[2] - pageImageBox[0]);
                    visualPages[i].Height = (int)(pageImageBox[3] - pageImageBox[1]);
                    visualPages[i].X1 = pageImageBox[0];
                    visualPages[i].Y1 = pageImageBox[1];
                }
            }
        }

        /// <summary>
        /// Without a document the size becomes 0 x 0. Otherwise the cell extents are summed and one
        /// spacing gap is added before, between and after the cells.
        /// </summary>
        void ComputeContentSize()
        {
            double width = 0;
            double height = 0;
            
            if (document != null)
            {
                ComputeLayoutWidthsAndHeights();
                for (int i = 0; i < pageLayoutColumnWidths.Length; i++)
                    width += (pageLayoutColumnWidths[i]);
                for (int i = 0; i < pageLayoutRowHeights.Length; i++)
                    height += (pageLayoutRowHeights[i]);
                // For example, two columns of 600 and 500 pixels with spacing 4 give 1100 + 4 * 3
                // = 1112 pixels of width.
                width += horizontalPageSpacing * (pageLayoutColumnWidths.Length + 1);
                height += verticalPageSpacing * (pageLayoutRowHeights.Length + 1);
            }

            this.contentSize = new Size((int)width, (int)height);
        }

        /// <summary>
        /// Assigns Left/Top to each page in the layout, and needs current page sizes and cell
        /// extents from ComputeContentSize. When the content is smaller than the viewport on an
        /// axis, it is centred on that axis.
        /// </summary>
        void ArrangePagesInView()
        {
            if (document != null && document.Document != null)
            {
                int top = 0;
                int left = 0;

                if (this.contentSize.Height < ControlHeight)
                {
                    // For example, a viewport 800 high and content 600 high start the first row at
                    // 100, plus the spacing added below.
                    top = (int)((ControlHeight - contentSize.Height) / 2);
                }
                if (this.contentSize.Width < ControlWidth)
                {
                    left = (int)((ControlWidth - contentSize.Width) / 2);
                }

                top += verticalPageSpacing;
                left += horizontalPageSpacing;

                int rowCount = 0;
                int columnCount = 0;
                if (pageLayout != null)
                {
                    rowCount = pageLayout.GetUpperBound(0) + 1;
                    columnCount = pageLayout.GetUpperBound(1) + 1;
                }
                int pageNumber = 0;
                int start = 0;
                int ix, iy;

                // ix walks rows and iy walks columns; each row starts again at the left edge and
                // advances top by the row height plus the spacing.
                for (ix = 0; ix < rowCount; ix++)
                {
                    start = left;
                    for (iy = 0; iy < columnCount; iy++)
                    {
                        pageNumber = pageLayout[ix, iy];
                        // Empty cells and indices beyond the page list are skipped, but their
                        // column width still advances start, which keeps the columns aligned.
                        if (pageNumber != -1 && pageNumber < visualPages.Count)
                        {
                            // Centres the page inside its cell; for example, a 500-wide page in a
                            // 600-wide cell is placed 50 pixels in from the cell's left edge.
                            visualPages[pageNumber].Left = start + (pageLayoutColumnWidths[iy] - visualPages[pageNumber].Width) / 2;
                            visualPages[pageNumber].Top = top + (pageLayoutRowHeights[ix] - visualPages[pageNumber].Height) / 2;
                        }
                        start += pageLayoutColumnWidths[iy] + horizontalPageSpacing;
                    }
                    top += pageLayoutRowHeights[ix] + verticalPageSpacing;
                }
            }
        }

        /// <summary>
        /// Tests only the pages inside pageRange. A page counts as visible when its rectangle
        /// overlaps the viewport, and the strict comparisons exclude a page that merely touches an
        /// edge.
        /// </summary>
        Dictionary<int, PdfViewerVisualPage> ComputeVisiblePages(double left, double top, double width, double height)
        {
            Dictionary<int, PdfViewerVisualPage> newVisiblePages = new Dictionary<int, PdfViewerVisualPage>();

            // Optimization let's check only the pages within the pageRange
            for (int pageNumber = pageRange.Start; pageNumber <= pageRange.End; pageNumber++)
            {
                if ((visualPages[pageNumber].Left < left + width &&
                    visualPages[pageNumber].Left + visualPages[pageNumber].Width > left &&
                    visualPages[pageNumber].Top < top + height &&
                    visualPages[pageNumber].Top + visualPages[pageNumber].Height > top))
                {
                    newVisiblePages[visualPages[pageNumber].VisualPage.PageID] = visualPages[pageNumber];
                    // Side effects on a visible page: its PageNumber is stamped and its visible
                    // area is computed, and ComputeNewCurrentPage later reads both.
                    visualPages[pageNumber].PageNumber = pageNumber;
                    visualPages[pageNumber].ComputeVisibleArea(left, top, width, height);
                }
                else
                {
                    // A page outside the viewport loses its canvas reference here; the canvas
                    // itself is taken off the control by the Tag sweep in ContentRendering.
                    visualPages[pageNumber].Context = null;
                }
            }

            return newVisiblePages;
        }

        /// <summary>
        /// Splits the part of one page inside the viewport into 512-pixel tiles. The row and column
        /// indices are bytes, so they span 0 to 255 per page.
        /// </summary>
        private List<TileDefinition> ComputeVisiblePageTiles(double left, double top, double width, double height, PdfViewerVisualPage viewerPage)
        {
            List<TileDefinition> resultTiles = new List<TileDefinition>();
            int row = 0;
            int column = 0;
            int firstTile = 0;

            byte firstColumn = 0;
            byte lastRow = 0;
            byte lastColumn = 0;

            // firstTile and row hold the page's left and top edges in viewport coordinates;
            // despite its name, firstTile is a pixel offset, not a tile index.
            firstTile = viewerPage.Left - (int)left;
            row = viewerPage.Top - (int)top;
            // The loop limits are clipped to the viewport extent, so tiles below or to the right
            // of the viewport are never created.
            int maxRow = row + viewerPage.Height;
            if (maxRow > height)
                maxRow = (int)height;
            int maxColumn = firstTile + viewerPage.Width;
            if (maxColumn > width)
                maxColumn = (int)width;

            // Skips whole tiles lying above the viewport and counts them in lastRow. For example,
            // a page Top of 0 with a viewport top of 1300 gives row -1300, then -788, then -276,
            // so the first tile row is 2 and covers page pixels 1024 to 1536.
            while (row + 512 < 0)
            {
                lastRow++;
                row += 512;
            }
            while (firstTile + 512 < 0)
            {
                firstColumn++;
                firstTile += 512;
            }

            int pageIndex = viewerPage.VisualPage.Page.Document.Pages.IndexOf(viewerPage.VisualPage.Page);
            // Holds origin plus size (X1, Y1, Width, Height), not two corners.
            int[] renderBox = new int[] { viewerPage.X1, viewerPage.Y1, viewerPage.Width, viewerPage.Height };

            for (; row < maxRow; row += 512)
            {
                column = firstTile;
                lastColumn = firstColumn;
                for (; column < maxColumn; column += 512)
                {
                    TileDefinition tileDefinition = new TileDefinition(viewerPage, lastRow, lastColumn);
                    // Without a factory, bounds start at 0 and are clipped to the page; for
                    // example, a 1200-wide page at column 2 gives X1 1024 and X2 1200.
                    if(GraphicRendererFactory == null)
                    {
                        tileDefinition.X1 = lastColumn * 512;
                        tileDefinition.Y1 = lastRow * 512;
                        tileDefinition.X2 = Math.Min(tileDefinition.X1 + 512, viewerPage.Width);
                        tileDefinition.Y2 = Math.Min(tileDefinition.Y1 + 512, viewerPage.Height);
                        tileDefinition.IsAuroraTile = true;
                    }
                    else
                    {
                        // With a factory, bounds are in image-box coordinates and widened by one
                        // pixel on each side; for origin 0, column 0 gives X1 -1 and X2 513, a
                        // 514-pixel span that GetImageForRegularTile shrinks back to 512.
                        tileDefinition.X1 = viewerPage.X1 + lastColumn * 512 - 1;
                        tileDefinition.Y1 = viewerPage.Y1 + lastRow * 512 - 1;
                        tileDefinition.X2 = Math.Min(tileDefinition.X1 + 1 + 512, viewerPage.X1 + viewerPage.Width) + 1;
                        tileDefinition.Y2 = Math.Min(tileDefinition.Y1 + 1 + 512, viewerPage.Y1 + viewerPage.Height) + 1;                        
                    }
                    tileDefinition.PageImageBounds = renderBox;
                    // The CropBox is preferred; when a page has none, the MediaBox is used.
                    tileDefinition.PageBox = document.Document.Pages[pageIndex].CropBox;
                    if (tileDefinition.PageBox == null)
                        tileDefinition.PageBox = document.Document.Pages[pageIndex].MediaBox;
                    tileDefinition.PageRotation = document.Document.Pages[pageIndex].Rotation;
                    // The tile box is derived after the page box, the image bounds and the
                    // rotation are set, since all three feed it.
                    tileDefinition.ComputeTileBox(document.Document.Pages[pageIndex].Rotation);

                    resultTiles.Add(tileDefinition);

                    lastColumn++;
                }
                lastRow = (byte)(lastRow + 1);
            }
            return resultTiles;
        }

        /// <summary>
        /// Takes x and y in viewport coordinates and shifts each visible page's rectangle by the
        /// content offset before testing. The bounds are inclusive, and the first match in
        /// dictionary order wins.
        /// </summary>
        PdfViewerVisualPage GetPageAtPoint(double x, double y)
        {
            PdfViewerVisualPage result = null;
            double displayX = ContentOffsetX;
            double displayY = ContentOffsetY;

            foreach (var item in visiblePages)
            {
                if ((item.Value.Left - displayX <= x) && 
                    (item.Value.Left + item.Value.Width - displayX >= x) &&
                    (item.Value.Top - displayY <= y) &&
                    (item.Value.Top + item.Value.Height - displayY >= y))
                {
                    result = item.Value;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Also requires at least one page, so an empty document counts as unavailable.
        /// </summary>
        bool IsDocumentAvailable()
        {
            return document != null && document.Document != null && document.Pages.Count > 0;
        }

        /// <summary>
        /// Sizes one array entry per grid row and column, then takes maxima over the non-empty
        /// cells. For example, a row holding 600x800 and 500x900 pages gets height 900; a null
        /// layout yields empty arrays.
        /// </summary>
        void ComputeLayoutWidthsAndHeights()
        {
            int rowCount = 0;
            int columnCount = 0;
            if(pageLayout != null)
            {
                rowCount = pageLayout.GetUpperBound(0) + 1;
                columnCount = pageLayout.GetUpperBound(1) + 1;
            }
            int spaceIndex = 0;
            pageLayoutRowHeights = new int[rowCount];
            pageLayoutColumnWidths = new int[columnCount];
            for(int i = 0; i < rowCount; i ++)
            {
                for(int j = 0; j < columnCount; j ++)
                {
                    spaceIndex = pageLayout[i, j];
                    if(spaceIndex != -1)
                    {
                        if (visualPages[spaceIndex].Width > pageLayoutColumnWidths[j])
                            pageLayoutColumnWidths[j] = visualPages[spaceIndex].Width;
                        if (visualPages[spaceIndex].Height > pageLayoutRowHeights[i])
                            pageLayoutRowHeights[i] = visualPages[spaceIndex].Height;
                    }
                }
            }
        }

        /// <summary>
        /// Decides which page counts as current after the view moves. A visible area above 0.99
        /// keeps the current page. Otherwise later pages are tried in ascending order, then earlier
        /// pages from the nearest down, and the first with a larger visible area wins; a current
        /// page that is not visible counts as area 0.
        /// </summary>
        int ComputeNewCurrentPage(int currentPageNumber)
        {
            List<PdfViewerVisualPage> revList = new List<PdfViewerVisualPage>();
            List<PdfViewerVisualPage> fwList = new List<PdfViewerVisualPage>();
            double visiblePageArea = 0;

            foreach (var item in visiblePages)
            {
                if (item.Value.PageNumber == currentPageNumber)
                {
                    if (item.Value.VisibleArea > 0.99)
                        return currentPageNumber;
                    else
                        visiblePageArea = item.Value.VisibleArea;
                }
                else if (item.Value.PageNumber < currentPageNumber)
                    revList.Add(item.Value);
                else
                    fwList.Add(item.Value);
            }

            fwList.Sort(new PdfViewerVisualPagePageNumberComparer());

            for (int i = 0; i < fwList.Count; i++)
            {
                // For example, current page 3 showing 0.4 and page 4 showing 0.6 make page 4
                // current, even when an earlier page also shows more than 0.4.
                if (fwList[i].VisibleArea > visiblePageArea)
                    return fwList[i].PageNumber;
            }

            revList.Sort(new PdfViewerVisualPagePageNumberComparer());

            for (int i = revList.Count - 1; i >= 0; i--)
            {
                if (revList[i].VisibleArea > visiblePageArea)
                    return revList[i].PageNumber;
            }

            return currentPageNumber;
        }

        /// <summary>
        /// Without a ScrollViewer, page canvases must be shifted up by the vertical offset
        /// themselves; with one, the ScrollViewer moves the content and no shift is needed.
        /// </summary>
        double ViewOffsetY
        {
            get
            {
                if (scroller == null)
                    return viewRectangleLocation.Y;
                else
                    return 0;
            }
        }

        ScrollViewer scroller;
        /// <summary>
        /// Every registered change, of either offset or either viewport size, goes to
        /// ScrollInfoPropertyChanged and from there to SetContentViewport.
        /// </summary>
        public ScrollViewer Scroller
        {
            get
            {
                return scroller;
            }
            set
            {
                scroller = value;
                if (scroller != null)
                {
                    scroller.RegisterPropertyChangedCallback(ScrollViewer.VerticalOffsetProperty, ScrollInfoPropertyChanged);
                    scroller.RegisterPropertyChangedCallback(ScrollViewer.HorizontalOffsetProperty, ScrollInfoPropertyChanged);
                    scroller.RegisterPropertyChangedCallback(ScrollViewer.ViewportWidthProperty, ScrollInfoPropertyChanged);
                    scroller.RegisterPropertyChangedCallback(ScrollViewer.ViewportHeightProperty, ScrollInfoPropertyChanged);
                }
            }
        }

        PdfVisualDocument document;
        /// <summary>
        /// Moves this view from the old document's Viewers list to the new one's. Pages load only
        /// when the new document wraps a loaded Document, and assigning the same instance again
        /// does nothing.
        /// </summary>
        public PdfVisualDocument Document
        {
            get
            {
                return document;
            }
            set
            {
                if (document != value)
                {
                    if (document != null)
                        document.Viewers.Remove(this);

                    document = value;

                    if (document != null)
                        document.Viewers.Add(this);

                    if (document != null && document.Document != null)
                        LoadNewDocument();
                }
            }
        }

        /// <summary>
        /// Base resolution; the renderer scale is zoomFactor * dpi. A change takes effect at the
        /// next page-size computation.
        /// </summary>
        private double dpi = 72;
        public double Dpi
        {
            get
            {
                return dpi;
            }
            set
            {
                dpi = value;
            }
        }

        /// <summary>
        /// Gap in pixels between rows and around the grid; ComputeCurrentZoomFactor and
        /// SetZoomFactor also use it as a horizontal margin.
        /// </summary>
        private int verticalPageSpacing = 4;
        public int VerticalPageSpacing
        {
            get
            {
                return verticalPageSpacing;
            }
            set
            {
                verticalPageSpacing = value;
            }
        }

        /// <summary>
        /// Gap in pixels between columns and at the left and right of the grid.
        /// </summary>
        private int horizontalPageSpacing = 4;
        public int HorizontalPageSpacing
        {
            get
            {
                return horizontalPageSpacing;
            }
            set
            {
                horizontalPageSpacing = value;
            }
        }

        PdfPageDisplayLayout pageDisplayLayout = new PdfPageDisplayLayout(0, 1);
        public PdfPageDisplayLayout PageDisplayLayout
        {
            get
            {
                return pageDisplayLayout;
            }
            set
            {
                // The caller's object is kept as given while a copy drives the layout.
                // OnPageDisplayLayoutChanged then rebuilds the grid and resets the view to the
                // origin.
                pageDisplayLayout = value;
                actualPageDisplayLayout = pageDisplayLayout != null ? new PdfPageDisplayLayout(pageDisplayLayout.Rows, pageDisplayLayout.Columns) : new PdfPageDisplayLayout(0, 1);
                OnPageDisplayLayoutChanged();
            }
        }

        /// <summary>
        /// Viewport origin and size in content pixels; contentSize is the full grid extent, and
        /// zoomFactor is a scale where 1.0 is 100 percent.
        /// </summary>
        Point viewRectangleLocation;
        Size viewRectangleSize;
        Size contentSize;
        double zoomFactor;

        /// <summary>
        /// Converts zoomFactor to a percentage, for example 1.25 to 125; tiles record this value so
        /// stale-zoom images can be recognised.
        /// </summary>
        internal double ActualZoom
        {
            get
            {
                double actualZoom = zoomFactor * 100;

                if (ZoomMode == PdfZoomMode.FitWidth)
                    actualZoom = zoomFactor * 100;

                return actualZoom;
            }
        }

        /// <summary>
        /// Truncated to whole pixels, so page hit tests work on integer offsets.
        /// </summary>
        internal double ContentOffsetX
        {
            get
            {
                return (int)viewRectangleLocation.X;
            }
        }

        internal double ContentOffsetY
        {
            get
            {
                return (int)viewRectangleLocation.Y;
            }
        }

        internal int ControlWidth
        {
            get
            {
                return (int)viewRectangleSize.Width;
            }
        }

        internal int ControlHeight
        {
            get
            {
                return (int)viewRectangleSize.Height;
            }
        }

        /// <summary>
        /// Both flags are cleared or set around internal property changes; scrollOnPageNumberChange
        /// is cleared while the view itself picks a new page, so OnPageNumberChanged does not
        /// scroll the view back to it.
        /// </summary>
        bool scrollOnPageNumberChange = true;
        bool scrollOnZoomModeChange = true;

        /// <summary>
        /// isInvalidDisplay asks ContentRendering to rebuild, and isZoomInProgress holds that
        /// rebuild off until the zoom is committed. isZoomManipulation marks a pinch, and
        /// isScrollInProgress turns off tile rendering requests while panning.
        /// </summary>
        bool isInvalidDisplay = false;
        bool isZoomInProgress = false;
        bool isZoomManipulation = false;
        bool isScrollInProgress = false;

        /// <summary>
        /// zoomTimer is started after a zoom and stopped in ZoomTimer_Tick; scrollTimer is started
        /// on viewport moves and stopped in ScrollTimer_Tick.
        /// </summary>
        DispatcherTimer zoomTimer;
        DispatcherTimer scrollTimer;

        /// <summary>
        /// Needs a document with a loaded Document. The order matters: the current page is brought
        /// into range first, because the FitWidth zoom factor reads that page's size.
        /// </summary>
        internal void LoadNewDocument()
        {
            ClearDocument();

            int visualPageCount = document.Document.Pages.Count;

            if (PageNumber >= visualPageCount)
                PageNumber = 0;

            zoomFactor = ComputeCurrentZoomFactor();

            int[] pageImageBounds = null;

            for (int i = 0; i < visualPageCount; i++)
            {
                // Each page gets its pixel size at the current scale; Left and Top stay 0 until
                // ArrangePagesInView places it.
                pageImageBounds = new PdfPageRenderer(document.Document.Pages[i]).GetPageImageBox(zoomFactor * dpi, zoomFactor * dpi);

                PdfViewerVisualPage viewerPage = new PdfViewerVisualPage(document.Pages[i], 0, 0, pageImageBounds[2] - pageImageBounds[0], pageImageBounds[3] - pageImageBounds[1]);
                viewerPage.X1 = pageImageBounds[0];
                viewerPage.Y1 = pageImageBounds[1];
                visualPages.Add(viewerPage);
            }

            // The display range depends on the current page, and the grid is built only from pages
            // inside it.
            pageRange = actualPageDisplayLayout.GetRangeForDisplay(this.PageNumber, visualPageCount);
            pageLayout = actualPageDisplayLayout.GetLayout(pageRange);

            ComputePageSizes();
            ComputeContentSize();
            ArrangePagesInView();

            InvalidateMeasure();
            isInvalidDisplay = true;
        }

        /// <summary>
        /// Empties the page list and the tile cache and resets the range, content size and scroll
        /// origin. The page canvases disappear on the next ContentRendering pass, since no page can
        /// be visible.
        /// </summary>
        internal void ClearDocument()
        {
            visualPages.Clear();
            tileManager.ClearCache();
            pageRange = new PageDisplayRange(0, -1);
            contentSize = new Size(0, 0);
            viewRectangleLocation = new Point(0, 0);

            InvalidateMeasure();
            isInvalidDisplay = true;
        }

        /// <summary>
        /// Inserts a page at its document index, sized at the current scale; the layout is rebuilt
        /// only when the index falls inside the displayed range.
        /// </summary>
        internal void AddPage(int index, PdfVisualPage visualPage)
        {
            int[] pageImageBounds = new PdfPageRenderer(visualPage.Page).GetPageImageBox(dpi * zoomFactor, dpi * zoomFactor);

            PdfViewerVisualPage viewerPage = new PdfViewerVisualPage(visualPage, 0, 0, pageImageBounds[2] - pageImageBounds[0], pageImageBounds[3] - pageImageBounds[1]);
            viewerPage.X1 = pageImageBounds[0];
            viewerPage.Y1 = pageImageBounds[1];
            visualPages.Insert(index, viewerPage);

            if (index >= pageRange.Start && index <= pageRange.End)
            {
                pageRange = actualPageDisplayLayout.GetRangeForDisplay(PageNumber, visualPages.Count);
                pageLayout = actualPageDisplayLayout.GetLayout(pageRange);

                ComputeContentSize();
                ArrangePagesInView();

                isInvalidDisplay = true;
            }
        }

        /// <summary>
        /// Stops rendering for the page and drops its visible tiles, then removes its entry and
        /// rebuilds the layout when it was displayed.
        /// </summary>
        internal void RemovePage(int index, int pageID)
        {
            tileManager.StopTileRenderingForPage(pageID);

            // iterate clone of collection
            int[] tilesHashes = new int[visibleTiles.Count];
            // Keys are copied first, because removing entries while enumerating a Dictionary
            // throws InvalidOperationException.
            visibleTiles.Keys.CopyTo(tilesHashes, 0);

            for (int i = 0; i < tilesHashes.Length; i++)
            {
                // A tile key whose value shifted right by 16 bits equals the page ID is treated as
                // belonging to this page.
                if ((tilesHashes[i] >> 16) == pageID)
                {
                    visibleTiles.Remove(tilesHashes[i]);
                }
            }

            visualPages.RemoveAt(index);

            if (index >= pageRange.Start && index <= pageRange.End)
            {
                int currentPage = this.PageNumber;
                // When the removed page was at the end, the current page moves to the new last
                // index; an empty list gives -1.
                if (currentPage >= visualPages.Count)
                    currentPage = visualPages.Count - 1;

                pageRange = actualPageDisplayLayout.GetRangeForDisplay(currentPage, visualPages.Count);
                pageLayout = actualPageDisplayLayout.GetLayout(pageRange);
                ComputeContentSize();
                ArrangePagesInView();

                // Pulls the viewport back when it lies past the shrunken content. For example,
                // content 3000 high with viewport Y 3200 and height 800 moves Y to 2200 and jumps
                // the scroller without animation.
                if (viewRectangleLocation.X > contentSize.Width)
                {
                    viewRectangleLocation.X = contentSize.Width - ControlWidth;
                    this.scroller.ChangeView(this.viewRectangleLocation.X, null, null, true);
                }
                if (viewRectangleLocation.Y > contentSize.Height)
                {
                    viewRectangleLocation.Y = contentSize.Height - ControlHeight;
                    this.scroller.ChangeView(null, this.viewRectangleLocation.Y, null, true);
                }

                isInvalidDisplay = true;

                // PageNumber is set only after the layout, so any scroll it triggers uses the new
                // positions.
                if (this.PageNumber != currentPage)
                    this.PageNumber = currentPage;
            }
        }

        /// <summary>
        /// Rotation changes the page's image box, so tiles are purged and the size and origin are
        /// recomputed. Left and Top are zeroed until the layout places the page again.
        /// </summary>
        internal void RotatePage(int index, PdfVisualPage visualPage)
        {
            tileManager.StopTileRenderingForPage(visualPage.PageID);

            // iterate clone of collection
            int[] tilesHashes = new int[visibleTiles.Count];
            visibleTiles.Keys.CopyTo(tilesHashes, 0);

            for (int i = 0; i < tilesHashes.Length; i++)
            {
                if ((tilesHashes[i] >> 16) == visualPage.PageID)
                {
                    visibleTiles.Remove(tilesHashes[i]);
                }
            }


            int[] pageImageBounds = new PdfPageRenderer(visualPage.Page).GetPageImageBox(dpi * zoomFactor, dpi * zoomFactor);

            PdfViewerVisualPage viewerPage = visualPages[index];
            viewerPage.Left = 0;
            viewerPage.Top = 0;
            viewerPage.Width = pageImageBounds[2] - pageImageBounds[0];
            viewerPage.Height = pageImageBounds[3] - pageImageBounds[1];
            viewerPage.X1 = pageImageBounds[0];
            viewerPage.Y1 = pageImageBounds[1];

            if (index >= pageRange.Start && index <= pageRange.End)
            {
                pageRange = actualPageDisplayLayout.GetRangeForDisplay(PageNumber, visualPages.Count);
                pageLayout = actualPageDisplayLayout.GetLayout(pageRange);
                ComputeContentSize();
                ArrangePagesInView();

                isInvalidDisplay = true;
            }
        }

        /// <summary>
        /// Zero-based index into the page list; setting it runs OnPageNumberChanged.
        /// </summary>
        public int PageNumber
        {
            get { return (int)GetValue(PageNumberProperty); }
            set { SetValue(PageNumberProperty, value); }
        }

        public static readonly DependencyProperty PageNumberProperty =
            DependencyProperty.Register("PageNumber", typeof(int), typeof(PdfCoreView),
            new PropertyMetadata(0, OnPageNumberChanged));

        /// <summary>
        /// Rebuilds the visible content when marked invalid, but not during an uncommitted zoom, so
        /// the scaled preview from OnZoomChanged stays on screen. It computes the visible pages,
        /// detaches pages that left the view, computes all tiles before requesting any, then fills
        /// each page canvas from the tile manager.
        /// </summary>
        void ContentRendering(object sender, object e)
        {
            if (isInvalidDisplay && !isZoomInProgress)
            {
                if (document != null && document.Document != null)
                {
                    Dictionary<int, PdfViewerVisualPage> newVisiblePages = ComputeVisiblePages(viewRectangleLocation.X, viewRectangleLocation.Y,
                        viewRectangleSize.Width, viewRectangleSize.Height);

                    foreach (var item in visiblePages)
                    {
                        if (!newVisiblePages.ContainsKey(item.Key))
                        {
                            Canvas pageCanvas = item.Value.Context as Canvas;
                            if (pageCanvas != null)
                            {
                                pageCanvas.Tag = null;
                                Children.Remove(pageCanvas);
                            }
                            item.Value.Context = null;
                            // Pages leaving the view also get their processing stopped on the
                            // document, not just their canvas removed.
                            document.StopPageProcessing(this, item.Value.VisualPage.Page);
                        }
                    }
                    visiblePages = newVisiblePages;

                    // A second sweep by Tag is needed because ComputeVisiblePages already cleared
                    // Context on hidden pages, so the pass above cannot find their canvases.
                    for (int i = Children.Count - 1; i >= 0; i--)
                    {
                        Canvas pageCanvas = Children[i] as Canvas;
                        if (pageCanvas != null)
                        {
                            PdfViewerVisualPage viewerPage = pageCanvas.Tag as PdfViewerVisualPage;
                            if (!visiblePages.ContainsValue(viewerPage))
                            {
                                pageCanvas.Children.Clear();
                                Children.Remove(pageCanvas);
                            }
                        }
                    }


                    PdfViewerVisualPage visiblePage = null;
                    double actualZoom = zoomFactor * 100;
                    // While a pan is in progress, GetTile is called with render false;
                    // ScrollTimer_Tick or ManipulationCompleted ends the pan and triggers a pass
                    // with render true.
                    bool render = !isScrollInProgress;

                    //clear all visible tiles.
                    visibleTiles.Clear();

                    //Compute visible tiles for all pages
                    //  Important optimization: Do this part first. Maybe some pages will be dismissed while computing visible tiles of the others.
                    // If so let them stop! It will free up a lot of cpu power for visible pages tile rendering.
                    Dictionary<PdfViewerVisualPage, List<TileDefinition>> pagesTiles = new Dictionary<PdfViewerVisualPage, List<TileDefinition>>();

                    foreach (var itemPair in visiblePages)
                    {
                        visiblePage = itemPair.Value;
                        List<TileDefinition> tiles = ComputeVisiblePageTiles(viewRectangleLocation.X, viewRectangleLocation.Y,
                            viewRectangleSize.Width, viewRectangleSize.Height, visiblePage);

                        pagesTiles[visiblePage] = tiles;

                        for (int j = 0; j < tiles.Count; j++)
                            visibleTiles[tiles[j].ID] = tiles[j]; //storing visible tiles to stop them later
                    }

                    //stop non visible tiles
                    tileManager.StopInvisibleTiles(visibleTiles);

                    //and start the render of visible
                    foreach (var itemPair in visiblePages)
                    {
                        visiblePage = itemPair.Value;
                        bool createBorder = false;
                        Canvas pageCanvas = visiblePage.Context as Canvas;

                        if (pageCanvas == null)
                        {
                            pageCanvas = new Canvas();
                            this.Children.Add(pageCanvas);
                            createBorder = true;
                        }

                        //reset page canvas look
                        pageCanvas.Background = new SolidColorBrush(Colors.White);
                        pageCanvas.Width = visiblePage.Width;
                        pageCanvas.Height = visiblePage.Height;
                        Canvas.SetLeft(pageCanvas, visiblePage.Left);
                        // The vertical position subtracts ViewOffsetY, which is nonzero only when
                        // no ScrollViewer moves the content.
                        Canvas.SetTop(pageCanvas, visiblePage.Top - this.ViewOffsetY);

                        visiblePage.Context = pageCanvas;

                        //stores visiblePage refference on pageCanvas visual for future reuse.
                        pageCanvas.Tag = visiblePage;
                        List<TileDefinition> pageTiles = pagesTiles[visiblePage];
                        for (int i = 0; i < pageTiles.Count; i++)
                        {
                            this.visibleTiles[pageTiles[i].ID] = pageTiles[i]; //storing visible tiles to stop them later

                                //try to get a rendered the tiles
                            TileData tileData = tileManager.GetTile(pageTiles[i], actualZoom, render, false);
                            // A null result leaves that area blank on the white background;
                            // PaintRenderedTile is the path that adds a tile once it is ready.
                            if (tileData != null)
                            {
                                Image image = GetImageForRegularTile(tileData);
                                // GetImageForRegularTile returns the tile's cached Image, which
                                // may already be on this canvas, and a XAML element cannot be
                                // added to the same panel twice.
                                if (!pageCanvas.Children.Contains(image))
                                    pageCanvas.Children.Add(image);
                            }
                        }

                        if (createBorder)
                        {
                            // Only newly created canvases get a border, so reused canvases do not
                            // collect duplicate rectangles.
                            CreateBorderForPage(pageCanvas);
                        }
                    }

                    var ts = TimeSpan.FromMilliseconds(5);

                    // After 5 ms a thread-pool timer goes back to the UI dispatcher, because
                    // PageNumber is a dependency property. The page is updated with scrolling
                    // suppressed so the view does not jump.
                    ThreadPoolTimer timer = ThreadPoolTimer.CreateTimer(async (source) =>
             {
                 await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                 {
                     int currentPageNumber = this.PageNumber;
                     int newCurrentPageNumber = ComputeNewCurrentPage(currentPageNumber);
                     if (currentPageNumber != newCurrentPageNumber)
                     {
                         scrollOnPageNumberChange = false;
                         this.PageNumber = newCurrentPageNumber;
                         scrollOnPageNumberChange = true;
                     }
                 });

             }, ts);
                }
                else
                {
                    // No document means no pages, so every child is removed.
                    Children.Clear();
                }

                isInvalidDisplay = false;
                isZoomInProgress = false;
            }
        }

        /// <summary>
        /// Adds a finished tile only when it was rendered at the current zoom (an exact double
        /// comparison) and its page still has a canvas.
        /// </summary>
        internal void PaintRenderedTile(TileData tile)
        {
            if (tile.Zoom == ActualZoom)
            {
                Canvas pageCanvas = tile.Definition.ViewerPage.Context as Canvas;
                if (pageCanvas != null)
                {
                    Image image = GetImageForRegularTile(tile);
                    pageCanvas.Children.Add(image);
                }
            }
        }

        /// <summary>
        /// Removes every tile image whose Tag is not TileData or whose zoom differs from the
        /// current one. It walks backwards so removals don't shift unvisited indices, and it leaves
        /// border rectangles in place.
        /// </summary>
        internal void ClearDirtyTiles()
        {
            double actualZoom = ActualZoom;

            for (int i = Children.Count - 1; i >= 0; i--)
            {
                Canvas pageCanvas = Children[i] as Canvas;
                if (pageCanvas != null)
                {
                    for (int j = pageCanvas.Children.Count - 1; j >= 0; j--)
                    {
                        Image image = pageCanvas.Children[j] as Image;
                        if (image != null)
                        {
                            TileData tileData = image.Tag as TileData;
                            if (tileData == null || tileData.Zoom != actualZoom)
                            {
                                pageCanvas.Children.Remove(image);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates at most one Image per TileData and caches it in Container, so repeated calls
        /// return the same element.
        /// </summary>
        Image GetImageForRegularTile(TileData tileData)
        {
            Image image = tileData.Container;
            if (image == null)
            {
                image = new Image();

                image.Source = tileData.Image;
                if (tileData.Definition.IsAuroraTile)
                {
                    image.Width = (tileData.Definition.X2 - tileData.Definition.X1);
                    image.Height = (tileData.Definition.Y2 - tileData.Definition.Y1);
                }
                else
                {
                    // Tiles from a graphic renderer carry a one-pixel margin on each side, so 2 is
                    // subtracted; for example, a 514-pixel span shows as 512.
                    image.Width = tileData.Definition.X2 - tileData.Definition.X1 - 2;
                    image.Height = tileData.Definition.Y2 - tileData.Definition.Y1 - 2;
                }

                image.Tag = tileData;
                tileData.Container = image;
            }
            else
            {
                // Clears any scale left by the OnZoomChanged preview, since a reused image is
                // shown at its own resolution.
                image.RenderTransform = null;
            }
            // Placed by tile index within the page canvas, for example column 2 at x 1024.
            Canvas.SetLeft(image, tileData.Definition.Column * 512);
            Canvas.SetTop(image, tileData.Definition.Row * 512);

            return image;
        }

        /// <summary>
        /// Draws a one-pixel black frame starting at (-1, -1) and 2 pixels larger than the page, so
        /// it sits just outside the page area; the canvas Tag must already hold the page.
        /// </summary>
        private void CreateBorderForPage(Canvas pageCanvas)
        {
            PdfViewerVisualPage viewerPage = pageCanvas.Tag as PdfViewerVisualPage;
            Rectangle pageBox = new Rectangle();
            pageBox.Stroke = new SolidColorBrush(Colors.Black);
            pageBox.StrokeThickness = 1;
            pageCanvas.Children.Add(pageBox);
            Canvas.SetLeft(pageBox, -1);
            Canvas.SetTop(pageBox, -1);
            pageBox.Width = viewerPage.Width + 2;
            pageBox.Height = viewerPage.Height + 2;
        }

        public bool FitWidthOnDoubleClick
        {
            get { return (bool)GetValue(FitWidthOnDoubleClickProperty); }
            set { SetValue(FitWidthOnDoubleClickProperty, value); }
        }

        public static DependencyProperty FitWidthOnDoubleClickProperty =
            DependencyProperty.Register("FitWidthOnDoubleClick", typeof(bool), typeof(PdfCoreView),
            null);

        /// <summary>
        /// Zoom is a percentage with a default of 100; a change calls SetZoomFactor with value /
        /// 100, so 150 gives factor 1.5.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register("Zoom", typeof(double), typeof(PdfCoreView),
            new PropertyMetadata(100.0, OnZoomPropChanged));

        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        /// <summary>
        /// Custom keeps the factor set through Zoom; FitWidth derives the factor from the viewport
        /// width.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty =
            DependencyProperty.Register("ZoomMode", typeof(PdfZoomMode), typeof(PdfCoreView),
            new PropertyMetadata(PdfZoomMode.Custom, OnZoomModeChanged));

        public PdfZoomMode ZoomMode
        {
            get { return (PdfZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }

        /// <summary>
        /// Without a ScrollViewer, the control is its own viewport: its actual size becomes the
        /// viewport, drawing is clipped to it and pages are rearranged. With one, contentSize is
        /// returned so the scroll extent matches the grid, and the viewport is seeded from the
        /// scroller only while it is still 0 x 0.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size result = contentSize;
            if (scroller == null)
            {
                viewRectangleSize.Width = this.ActualWidth;
                viewRectangleSize.Height = this.ActualHeight;
                result = new Size(viewRectangleSize.Width, viewRectangleSize.Height);
                RectangleGeometry clip = new RectangleGeometry();
                clip.Rect = new Windows.Foundation.Rect(0, 0, result.Width, result.Height);
                this.Clip = clip;
                ArrangePagesInView();
            }
            else if (viewRectangleSize.Width == 0 && viewRectangleSize.Height == 0)
            {
                viewRectangleLocation.X = scroller.HorizontalOffset;
                viewRectangleLocation.Y = scroller.VerticalOffset;
                viewRectangleSize.Width = scroller.ViewportWidth;
                viewRectangleSize.Height = scroller.ViewportHeight;
            }

            return result;
        }


        /// <summary>
        /// Stores the new viewport. In Custom mode, and in FitWidth when the width is unchanged, it
        /// re-centres the pages, starts the scroll timer and marks the display invalid. In
        /// FitWidth, a width change instead recomputes the zoom; modes other than these two only
        /// store the viewport.
        /// </summary>
        internal void SetContentViewport(double left, double top, double width, double height)
        {
            bool renderWidthChanged = viewRectangleSize.Width != width;
            viewRectangleLocation.X = left;
            viewRectangleLocation.Y = top;
            viewRectangleSize.Width = width;
            viewRectangleSize.Height = height;
            if (document != null && document.Document != null)
            {
                if (visualPages.Count > 0)
                {
                    switch (ZoomMode)
                    {
                        case PdfZoomMode.Custom:
                            {
                                ArrangePagesInView();
                                scrollTimer.Start();
                                isScrollInProgress = true;
                                isInvalidDisplay = true;
                                break;
                            }
                        case PdfZoomMode.FitWidth:
                            {
                                if (renderWidthChanged)
                                {
                                    SetZoomFactor(ComputeCurrentZoomFactor(), false);
                                }
                                else
                                {
                                    ArrangePagesInView();
                                    scrollTimer.Start();
                                    isScrollInProgress = true;
                                    isInvalidDisplay = true;
                                }

                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// After 100 ms, on the UI dispatcher, scrolls so the current page's left edge meets the
        /// viewport and its top sits one pixel below it, leaving the border visible; it does
        /// nothing without a ScrollViewer.
        /// </summary>
        internal void ScrollToCurrentPage()
        {
            if (PageNumber >= 0 && PageNumber < visualPages.Count && scroller != null)
            {
                var ts = TimeSpan.FromMilliseconds(100);
                ThreadPoolTimer timer = ThreadPoolTimer.CreateTimer(async (source) =>
                {
                    await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                    {
                        scroller.ChangeView(visualPages[PageNumber].Left, visualPages[PageNumber].Top - 1, null, true);
                    });
                }, ts);
            }
        }

        /// <summary>
        /// Applies a new scale while keeping the relative scroll position. For example, content
        /// 2000 high, viewport 800 and Y 600 give ratio 0.5; new content 3200 high then puts Y at
        /// 0.5 * 2400 = 1200. It marks the zoom in progress and ends with the OnZoomChanged
        /// preview.
        /// </summary>
        internal void SetZoomFactor(double zoom, bool scrollToCurrentPage)
        {
            zoomFactor = zoom;
            if (document != null)
            {
                isZoomInProgress = true;
                // When the content equals the viewport the ratio is 0, which avoids dividing by
                // zero.
                double scrollRatioX = (contentSize.Width == ControlWidth ? 0 : viewRectangleLocation.X / (contentSize.Width - ControlWidth));
                double scrollRatioY = (contentSize.Height == ControlHeight ? 0 : viewRectangleLocation.Y / (contentSize.Height - ControlHeight));
                ComputePageSizes();
                ComputeContentSize();
                ArrangePagesInView();
                InvalidateMeasure();
                viewRectangleLocation.X = contentSize.Width > ControlWidth ? scrollRatioX * (contentSize.Width - ControlWidth) : 0;

                if (scrollToCurrentPage)
                {
                    // Jumps to the current page's top-left corner minus the spacing; the
                    // horizontal offset also uses the vertical spacing.
                    viewRectangleLocation.X = visualPages[PageNumber].Left - verticalPageSpacing;
                    viewRectangleLocation.Y = visualPages[PageNumber].Top - verticalPageSpacing;
                }
                else
                {
                    viewRectangleLocation.Y = contentSize.Height > ControlHeight ? scrollRatioY * (contentSize.Height - ControlHeight) : 0;
                }

                // Safety checks just in case
                if (viewRectangleLocation.X > (contentSize.Width - ControlWidth) && contentSize.Width - ControlWidth > 0)
                {
                    viewRectangleLocation.X = contentSize.Width - ControlWidth;
                }
                if (viewRectangleLocation.Y > (contentSize.Height - ControlHeight) && contentSize.Height - ControlHeight > 0)
                {
                    viewRectangleLocation.Y = contentSize.Height - ControlHeight;
                }

                if (scroller != null)
                {
                    // The scroller update is deferred 100 ms and run on the dispatcher, after the
                    // InvalidateMeasure above has had a chance to apply the new extent.
                    var ts = TimeSpan.FromMilliseconds(100);
                    ThreadPoolTimer timer = ThreadPoolTimer.CreateTimer(async (source) =>
                    {
                        await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                        {
                            scroller.ChangeView(viewRectangleLocation.X, viewRectangleLocation.Y, null, true);
                        });
                    }, ts);
                }

                OnZoomChanged();
            }
        }

        static void OnZoomPropChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PdfCoreView).SetZoomFactor(((double)e.NewValue) / 100, false);

        }

        /// <summary>
        /// Gives immediate feedback before re-rendering. It recomputes the visible pages, adds
        /// blank bordered canvases for new ones, then resizes every page canvas and scales its
        /// existing tiles by the ratio of the current zoom to each tile's zoom.
        /// </summary>
        void OnZoomChanged()
        {
            visiblePages = ComputeVisiblePages(viewRectangleLocation.X, viewRectangleLocation.Y,
                viewRectangleSize.Width, viewRectangleSize.Height);

            foreach (var itemPair in visiblePages)
            {
                if (itemPair.Value.Context == null)
                {
                    Canvas pageCanvas = new Canvas();
                    pageCanvas.Background = new SolidColorBrush(Colors.White);
                    this.Children.Add(pageCanvas);

                    itemPair.Value.Context = pageCanvas;

                    pageCanvas.Tag = itemPair.Value;
                    CreateBorderForPage(pageCanvas);
                }
            }

            foreach (var child in this.Children)
            {
                Canvas pageCanvas = child as Canvas;
                if (pageCanvas != null)
                {
                    PdfViewerVisualPage viewerPage = pageCanvas.Tag as PdfViewerVisualPage;
                    //reset page canvas look
                    pageCanvas.Width = viewerPage.Width;
                    pageCanvas.Height = viewerPage.Height;
                    Canvas.SetLeft(pageCanvas, viewerPage.Left);
                    Canvas.SetTop(pageCanvas, viewerPage.Top);

                    for (int i = 0; i < pageCanvas.Children.Count; i++)
                    {
                        Image image = pageCanvas.Children[i] as Image;
                        if (image != null)
                        {
                            TileData tileData = image.Tag as TileData;
                            // Here actualZoom is a ratio; a tile rendered at 100 shown at 150 is
                            // scaled by 1.5 and moved to 1.5 * column * 512.
                            double actualZoom = ActualZoom / tileData.Zoom;

                            ScaleTransform transform = new ScaleTransform();
                            transform.ScaleX = actualZoom;
                            transform.ScaleY = actualZoom;

                            image.RenderTransform = transform;

                            Canvas.SetLeft(image, actualZoom * tileData.Definition.Column * 512);
                            Canvas.SetTop(image, actualZoom * tileData.Definition.Row * 512);
                        }
                        else
                        {
                            Rectangle border = pageCanvas.Children[i] as Rectangle;
                            if(border != null)
                            {
                                border.Width = viewerPage.Width + 2;
                                border.Height = viewerPage.Height + 2;
                                Canvas.SetLeft(border, -1);
                                Canvas.SetTop(border, -1);                              
                            }
                        }
                    }
                }
            }

            // During a pinch the timer is not started; ManipulationCompleted commits the zoom
            // directly.
            if (!isZoomManipulation)
            {
                zoomTimer.Start();
            }
            if (ZoomChanged != null)
                ZoomChanged(this, new System.EventArgs());
        }

        /// <summary>
        /// Raises ZoomModeChanged first. Custom keeps the current factor, while any other mode
        /// recomputes it and scrolls to the current page according to scrollOnZoomModeChange.
        /// </summary>
        static void OnZoomModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PdfCoreView viewer = d as PdfCoreView;

            if (viewer.ZoomModeChanged != null)
                viewer.ZoomModeChanged(viewer, new System.EventArgs());

            PdfZoomMode mode = (PdfZoomMode)e.NewValue;

            if (mode != PdfZoomMode.Custom)
            {
                if (viewer.Document != null && viewer.Document.Document != null)
                    viewer.SetZoomFactor(viewer.ComputeCurrentZoomFactor(), viewer.scrollOnZoomModeChange);
            }
        }

        /// <summary>
        /// Commits a zoom: it clears isZoomInProgress so ContentRendering can rebuild tiles at the
        /// new zoom. The scroller is updated only when one is set.
        /// </summary>
        private void ZoomTimer_Tick(object sender, object e)
        {
            isInvalidDisplay = true;
            isZoomInProgress = false;
            zoomTimer.Stop();
            // Sizes, content and positions are recomputed at the committed factor, and measure is
            // invalidated before the vertical offset is reapplied to the scroller.
            ComputePageSizes();
            ComputeContentSize();
            ArrangePagesInView();


            InvalidateMeasure();
            if (scroller != null)
                scroller.ChangeView(null, viewRectangleLocation.Y, null, true);
        }
        /// <summary>
        /// Ends a pan, so the next ContentRendering pass requests tile rendering again.
        /// </summary>
        private void ScrollTimer_Tick(object sender, object e)
        {
            scrollTimer.Stop();
            isScrollInProgress = false;
            isInvalidDisplay = true;
        }

        /// <summary>
        /// Scrolls to the new page unless the change came from inside the view, then raises
        /// PageNumberChanged.
        /// </summary>
        static void OnPageNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PdfCoreView viewer = d as PdfCoreView;

            if (viewer.scrollOnPageNumberChange)
            {
                viewer.ScrollToCurrentPage();
            }

            if (viewer.PageNumberChanged != null)
                viewer.PageNumberChanged(viewer, new EventArgs());
        }

        /// <summary>
        /// Rebuilds the range and grid around the current page and returns the view to the origin;
        /// page sizes stay as they are.
        /// </summary>
        void OnPageDisplayLayoutChanged()
        {
            pageRange = actualPageDisplayLayout.GetRangeForDisplay(PageNumber, visualPages.Count);
            pageLayout = actualPageDisplayLayout.GetLayout(pageRange);

            viewRectangleLocation.X = viewRectangleLocation.Y = 0;
            ComputeContentSize();
            ArrangePagesInView();

            isInvalidDisplay = true;
        }

        /// <summary>
        /// In FitWidth, measures the current page at zoom 1 and fits it to the viewport minus a
        /// margin on both sides; other modes return the current factor. For example, width 1000,
        /// spacing 4 and a 612-pixel page give 992 / 612, about 1.62.
        /// </summary>
        double ComputeCurrentZoomFactor()
        {
            double newZoomFactor = zoomFactor;

            if (ZoomMode == PdfZoomMode.FitWidth)
            {
                int[] pageImageBox = new PdfPageRenderer(document.Document.Pages[PageNumber]).GetPageImageBox(dpi, dpi);
                double bitmapWidth = (double)(pageImageBox[2] - pageImageBox[0]);
                newZoomFactor = (double)(ControlWidth - 2 * verticalPageSpacing) / (double)bitmapWidth;
            }

            return newZoomFactor;
        }

        private void ScrollInfoPropertyChanged(DependencyObject o, DependencyProperty e)
        {
            // Passes all four scroller values together, whichever one changed.
            this.SetContentViewport(scroller.HorizontalOffset, scroller.VerticalOffset, scroller.ViewportWidth, scroller.ViewportHeight);
        }

        private void DocumentCanvas_ManipulationStarted(object sender, ManipulationStartedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// With no expansion the gesture is a pan: the viewport moves against the finger, is
        /// clamped at 0 on both axes and is mirrored to the scroller with animation. Otherwise it
        /// is a pinch and scales Zoom, for example 100 * 1.1 gives 110.
        /// </summary>
        private void DocumentCanvas_ManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            if (e.Delta.Expansion == 0)
            {
                isScrollInProgress = true;
                double yDelta = e.Delta.Translation.Y;
                double xDelta = e.Delta.Translation.X;
                viewRectangleLocation.X -= xDelta;
                viewRectangleLocation.Y -= yDelta;
                if (viewRectangleLocation.X < 0)
                    viewRectangleLocation.X = 0;
                if (viewRectangleLocation.Y < 0)
                    viewRectangleLocation.Y = 0;

                if (this.scroller != null)
                {
                    scroller.ChangeView(this.viewRectangleLocation.X, this.viewRectangleLocation.Y, null, false);
                }
            }
            else
            {
                isZoomManipulation = true;
                Zoom *= e.Delta.Scale;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Commits a pinch at once through ZoomTimer_Tick and ends a pan by requesting a full
        /// redraw.
        /// </summary>
        private void DocumentCanvas_ManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
        {
            if (isZoomManipulation)
            {
                isZoomManipulation = false;
                ZoomTimer_Tick(zoomTimer, null);
            }

            if (isScrollInProgress)
            {
                isScrollInProgress = false;
                isInvalidDisplay = true;
            }
        }

        /// <summary>
        /// Makes the tapped page current without scrolling, then raises PageClick with
        /// viewport-relative coordinates plus the point converted to the page's visual and standard
        /// coordinates.
        /// </summary>
        private void DocumentCanvas_Tapped(object sender, TappedRoutedEventArgs e)
        {
            Point point = e.GetPosition(this);

            PdfViewerVisualPage clickedPage = GetPageAtPoint(point.X - viewRectangleLocation.X, point.Y - viewRectangleLocation.Y);
            if (clickedPage != null)
            {
                int pageNumber = visualPages.IndexOf(clickedPage);
                if (pageNumber != this.PageNumber)
                {
                    this.scrollOnPageNumberChange = false;
                    this.PageNumber = pageNumber;
                    this.scrollOnPageNumberChange = true;
                }

                if (PageClick != null)
                {
                    PdfPoint visualPoint = clickedPage.ConvertViewerPointToPdfVisualPoint(point.X, point.Y);
                    PdfPoint standardPoint = clickedPage.VisualPage.Page.ConvertVisualPointToStandardPoint(visualPoint);

                    PdfPageClickEventArgs args = new PdfPageClickEventArgs(this.PageNumber,
                        (float)(point.X - viewRectangleLocation.X),
                        (float)(point.Y - viewRectangleLocation.Y),
                        visualPoint,
                        standardPoint);

                    PageClick(this, args);
                }
            }
        }

        /// <summary>
        /// Works like a tap, and can also switch to FitWidth with scrolling enabled so the view
        /// lands on the tapped page; the scroll flag is left false afterwards.
        /// </summary>
        private void DocumentCanvas_DoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            Point point = e.GetPosition(this);

            PdfViewerVisualPage clickedPage = GetPageAtPoint(point.X - viewRectangleLocation.X, point.Y - viewRectangleLocation.Y);
            if (clickedPage != null)
            {
                int pageNumber = visualPages.IndexOf(clickedPage);
                if (pageNumber != this.PageNumber)
                {
                    this.scrollOnPageNumberChange = false;
                    this.PageNumber = pageNumber;
                    this.scrollOnPageNumberChange = true;
                }

                if (FitWidthOnDoubleClick && ZoomMode != PdfZoomMode.FitWidth)
                {
                    scrollOnZoomModeChange = true;
                    this.ZoomMode = PdfZoomMode.FitWidth;
                    scrollOnZoomModeChange = false;
                }

                if (PageDoubleClick != null)
                {
                    PdfPoint visualPoint = clickedPage.ConvertViewerPointToPdfVisualPoint(point.X, point.Y);
                    PdfPoint standardPoint = clickedPage.VisualPage.Page.ConvertVisualPointToStandardPoint(visualPoint);

                    PdfPageClickEventArgs args = new PdfPageClickEventArgs(this.PageNumber,
                        (float)(point.X - viewRectangleLocation.X),
                        (float)(point.Y - viewRectangleLocation.Y),
                        visualPoint,
                        standardPoint);

                    PageDoubleClick(this, args);
                }
            }
        }

        /// <summary>
        /// Raised only when a tap or double tap lands on a visible page.
        /// </summary>
        public event EventHandler<PdfPageClickEventArgs> PageClick;
        public event EventHandler<PdfPageClickEventArgs> PageDoubleClick;
    }
}
