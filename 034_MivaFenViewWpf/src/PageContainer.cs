/*
 * Represents one page in the tiled viewer. It holds the page's visual model, its annotation
 * overlays and search results, and the grid position that the layout writes into it. SetZoom fixes
 * the page's pixel size and starts a new pass, and RequestTiles then asks the rendering engine for
 * the tiles that fall inside the clip area. Arriving tiles are shown only if they belong to the
 * current pass. Rendering state moves from BeginRendering to completion in CompleteTiles, or ends
 * in CancelRendering, and each step is reported to the viewer by page index. Helper methods
 * convert between page units and pixels, and pick overlays while respecting the viewer's
 * annotation and form-field visibility switches.
 */
namespace MivaFen.View.Wpf
{
    using global::MivaFen.Graphics;
    using global::MivaFen.Rendering;
    using global::MivaFen.View.Content;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security;
    using System.Windows;
    using System.Windows.Documents;

    internal class PageContainer : TiledItem
    {
        #region  Class FunctionService 

        internal class PageIndexComparer
            : IComparer<PageContainer>
        {
            public PageIndexComparer()
            {
            }

            /// <summary>
            /// Orders pages by their index in the viewer, so each page must be registered with
            /// Viewer. Subtraction is safe because page indices are non-negative and small.
            /// </summary>
            public int Compare(PageContainer x, PageContainer y)
            {
                int result = x.Viewer.GetPageIndex(x);
                int num = y.Viewer.GetPageIndex(y);
                return result - num;
            }
        }

        #endregion Class FunctionService 

        #region Internal variables
        private PageHighlightAdorner highlightAdorner;
        /// <summary>
        /// isRendering is set by BeginRendering and cleared on completion or cancel. isInvalidated
        /// marks a page whose finished render was left behind by a zoom change.
        /// </summary>
        private bool isInvalidated;
        private bool isRenderingCompleted;
        private bool isRendering;
        private List<PdfVisualTextSearchResult> searchResults;
        private List<AnnotationElement> overlays;
        private PdfVisualPage visualPage;
        /// <summary>
        /// Written by the page layout's ArrangePages.
        /// </summary>
        private int pageX;
        private int pageY;
        private int row;
        private int column;
        #endregion Internal variables

        #region Construction
        /// <summary>
        /// Creates one overlay per visual annotation, in the same order. GetOverlayAt relies on
        /// that order, because it scans from the end so later overlays win.
        /// </summary>
        internal PageContainer(PdfVisualPage visualPage, IPdfView viewer)
        {
            this.visualPage = visualPage;
            this.viewer = viewer;
            this.isRendering = false;
            this.isPage = true;
            this.isInvalidated = false;
            this.isRenderingCompleted = false;
            this.searchResults = new List<PdfVisualTextSearchResult>();
            this.overlays = new List<AnnotationElement>();

            int num = 0;
            while (num < visualPage.VisualAnnotations.Count)
            {
                AnnotationElement overlay = AnnotationElement.Create(visualPage.VisualAnnotations[num], this);
                overlay.Viewer = viewer;
                this.overlays.Add(overlay);
                num++;
            }
        }
        #endregion Construction

        #region Public properties
        internal List<PdfVisualTextSearchResult> SearchResults
        {
            get
            {
                return this.searchResults;
            }
        }

        internal List<AnnotationElement> Overlays
        {
            get
            {
                return this.overlays;
            }
        }

        internal PdfVisualPage VisualPage
        {
            get
            {
                return this.visualPage;
            }
        }

        internal int PageX
        {
            get
            {
                return this.pageX;
            }
            set
            {
                this.pageX = value;
            }
        }

        internal int PageY
        {
            get
            {
                return this.pageY;
            }
            set
            {
                this.pageY = value;
            }
        }

        /// <summary>
        /// Pixel width plus 2 for a one-pixel border on each side. The layout adds 1 to PageX to
        /// step over that border.
        /// </summary>
        internal int LayoutWidth
        {
            get
            {
                return base.width + 2;
            }
        }

        /// <summary>
        /// Page pixel height plus 2, for the same border as LayoutWidth.
        /// </summary>
        internal int LayoutHeight
        {
            get
            {
                return base.height + 2;
            }
        }

        internal int Row
        {
            get
            {
                return this.row;
            }
            set
            {
                this.row = value;
            }
        }

        internal int Column
        {
            get
            {
                return this.column;
            }
            set
            {
                this.column = value;
            }
        }
        #endregion Public properties

        #region Private properties
        internal override PdfStandardRectangle PageBox
        {
            get
            {
                return this.visualPage.Page.VisibleBox;
            }
        }

        internal override int PageRotation
        {
            get
            {
                return this.visualPage.Page.Rotation;
            }
        }
        #endregion Private properties

        #region Public methods
        /// <summary>
        /// Raises the ready notification only when every region belongs to the current pass. A
        /// region belongs when its zoom matches zoom and its pass token equals Pass. An
        /// empty region list counts as all current.
        /// </summary>
        internal override void OnTilesRendered(IEnumerable<Tile> regions, bool isFinalPass, int layer, object source)
        {
            bool flag = true;
            foreach (Tile regionProcessingInfo in regions)
            {
                // Every tile's image is freed whether or not it is current. The currency check
                // then decides only whether the batch is shown.
                regionProcessingInfo.FreeImage();
                if (regionProcessingInfo.Zoom == this.zoom)
                {
                    if (regionProcessingInfo.Pass == Pass)
                    {
                        continue;
                    }
                }

                flag = false;
            }

            if (this.view != null & flag)
            {
                this.view.ShowTiles(regions);
            }

            // A final pass is always passed to CompleteTiles, even when the batch was stale and
            // not shown.
            if (isFinalPass)
            {
                CompleteTiles(regions, true, layer);
            }
        }

        /// <summary>
        /// Starts a new pass by bumping Pass, so tiles from older passes stop matching. It
        /// then recomputes pixel size and origin at the given zoom.
        /// </summary>
        internal override void SetZoom(int zoom, double zoomFactor)
        {
            int passCount = this.Pass;
            this.Pass = passCount + 1;
            bool flag;
            // Once set, isInvalidated stays true. Otherwise it becomes true only when the zoom
            // changes after a completed render. Example: done at 100, then SetZoom(150) gives
            // true; SetZoom(100) at the same zoom gives false.
            if (!this.isInvalidated)
            {
                if (base.zoom != zoom)
                {
                    flag = isRenderingCompleted;
                }
                else
                {
                    flag = false;
                }
            }
            else
            {
                flag = true;
            }

            this.isInvalidated = flag;
            this.zoom = zoom;
            PdfPage page = this.visualPage.Page;
            // The returned box is read as left, top, right, bottom. Width and height are the
            // differences, and left and top become the image origin.
            int[] array = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * zoomFactor, page.UserUnit * zoomFactor);
            this.width = array[2] - array[0];
            this.height = array[3] - array[1];
            this.imageLeft = array[0];
            this.imageTop = array[1];
            int num = 0;
            while (num < this.overlays.Count)
            {
                // Overlays are rescaled with the page so their pixel bounds stay in step.
                this.overlays[num].SetZoom(zoom, zoomFactor);
                num++;
            }
        }

        internal override void RequestTiles(int layer, int zoom, int clipWidth, int clipHeight)
        {
            Dictionary<long, Tile> tiles = new Dictionary<long, Tile>();
            // Tile counts use ceiling division. Example: width 600 with a 256-pixel tile size
            // gives 3 columns, the last one 600-512=88 pixels wide.
            int rowCount = (this.height + Tile.TileSize - 1) / Tile.TileSize;
            int columnCount = (this.width + Tile.TileSize - 1) / Tile.TileSize;
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < columnCount; j++)
                {
                    int tileLeft = j * Tile.TileSize;
                    int tileTop = i * Tile.TileSize;
                    int tileWidth = Math.Min(this.width - tileLeft, Tile.TileSize);
                    int tileHeight = Math.Min(this.height - tileTop, Tile.TileSize);
                    // The tile is moved by the page's screen offset and kept only if it overlaps
                    // the clip rectangle starting at (0, 0).
                    if (base.Intersects(tileLeft + this.left, tileTop + this.top, tileWidth, tileHeight, 0, 0, clipWidth, clipHeight))
                    {
                        Tile tile = new Tile(this, layer, zoom, i, j, tileWidth, tileHeight);
                        tiles.Add(tile.Key, tile);
                    }
                }
            }

            // The view trims the new set against the tiles it already holds before the request
            // goes to the engine.
            if (this.view != null)
            {
                this.view.RemoveStaleTiles(tiles);
                this.view.RemoveShownTiles(tiles);
            }

            // Converts PDF points to device pixels. Example: UserUnit 1, scaled zoom 150 and 96
            // DPI give 1.5*96/72=2.0.
            double tileScale = this.visualPage.Page.UserUnit * this.viewer.ScaledZoom / 100.0 * this.viewer.ActiveDpi / 72.0;
            // The tile manager returns the tiles it handled. Those without NeedsRendering set still
            // need rendering and go to the visual.
            Dictionary<long, Tile> resolvedTiles = ((PdfVisualDocumentRenderingEngine)this.viewer.TileManager).RequestTiles(this, tiles, this.pendingTiles, 0, tileScale, tileScale);
            List<Tile> unresolvedTiles = new List<Tile>();
            foreach (KeyValuePair<long, Tile> current in resolvedTiles)
            {
                if (!current.Value.NeedsRendering)
                {
                    unresolvedTiles.Add(current.Value);
                }
            }

            if (this.view != null)
            {
                this.view.ShowTiles(unresolvedTiles);
                // When every requested tile came back ready, the older tiles can be released
                // straight away.
                if (unresolvedTiles.Count == tiles.Count)
                {
                    this.view.ReleaseOldTiles();
                }
            }

            // Each layer of every overlay requests its own tiles with the same zoom and clip.
            int k = 0;
            while (k < this.overlays.Count)
            {
                int j = 0;
                while (j < this.overlays[k].LayerCount)
                {
                    this.overlays[k].RequestTiles(j, zoom, clipWidth, clipHeight);
                    j++;
                }

                k++;
            }
        }

        /// <summary>
        /// Pending tiles are cleared on the page and on all of its overlays for the same layer.
        /// </summary>
        internal override void ClearPendingTiles(int layer)
        {
            base.ClearPendingTiles(layer);
            int num = 0;
            while (num < this.overlays.Count)
            {
                this.overlays[num].ClearPendingTiles(layer);
                num++;
            }
        }

        /// <summary>
        /// The page rectangle is clipped to a viewport starting at (0, 0), and the overlap area is
        /// divided by the page area. Example: left -100, width 400, height 500 in an 800x300
        /// viewport gives 300*300/200000=0.45.
        /// </summary>
        internal double GetVisibleFraction(Size viewportSize)
        {
            int num = Math.Max(this.left, 0);
            int num2 = Math.Max(this.top, 0);
            int num3 = Math.Min(this.left + this.width, (int)viewportSize.Width);
            int num4 = Math.Min(this.top + this.height, (int)viewportSize.Height);
            return (double)((num3 - num) * (num4 - num2)) / (double)(this.width * this.height);
        }

        /// <summary>
        /// The result is relative to the page's own top-left corner, because ToPixelPoint adds no
        /// screen origin. Sizes are scaled the same way and rounded half up.
        /// </summary>
        internal Rect ToPixelRect(PdfVisualRectangle rectangle)
        {
            Point point = ToPixelPoint(rectangle.Left, rectangle.Top);
            int num = (int)((double)this.width * rectangle.Width / this.visualPage.Page.Width + 0.5);
            int num2 = (int)((double)this.height * rectangle.Height / this.visualPage.Page.Height + 0.5);
            return new Rect(point.X, point.Y, num, num2);
        }

        /// <summary>
        /// Scales page units to pixels with half-up rounding. Example: 1200 pixels for a 600-unit
        /// page maps x 100.3 to (int)(200.6+0.5)=201.
        /// </summary>
        internal Point ToPixelPoint(double location_x, double location_y)
        {
            int num = (int)((double)this.width * location_x / this.visualPage.Page.Width + 0.5);
            int y = (int)((double)this.height * location_y / this.visualPage.Page.Height + 0.5);
            return new Point(num, y);
        }

        /// <summary>
        /// Reverse of ToPixelPoint. It subtracts the page's screen origin first, so it takes
        /// viewport pixels. Results are not rounded.
        /// </summary>
        internal PdfPoint ToPagePoint(double page_x, double page_y)
        {
            double x = (double)this.visualPage.Page.Width * (page_x - (double)base.Left) / (double)this.width;
            double y = (double)this.visualPage.Page.Height * (page_y - (double)base.Top) / (double)this.height;
            return new PdfPoint(x, y);
        }

        /// <summary>
        /// Both corners are converted separately, so the width and height come from their
        /// difference in page units.
        /// </summary>
        internal PdfVisualRectangle ToPageRectangle(Rect pixelBounds)
        {
            PdfPoint pdfPoint = ToPagePoint(pixelBounds.X, pixelBounds.Y);
            PdfPoint pdfPoint2 = ToPagePoint(pixelBounds.X + pixelBounds.Width, pixelBounds.Y + pixelBounds.Height);
            return new PdfVisualRectangle(pdfPoint.X, pdfPoint.Y, pdfPoint2.X - pdfPoint.X, pdfPoint2.Y - pdfPoint.Y);
        }
        #endregion Public methods

        #region Protected methods
        /// <summary>
        /// Completion needs all of these: no pending tiles left, a final pass, an attached viewer,
        /// and a prior BeginRendering.
        /// </summary>
        protected override void CompleteTiles(IEnumerable<Tile> regions, bool isFinalPass, int layer)
        {
            if (this.pendingTiles.Count > 0)
            {
                this.pendingTiles.Remove(regions);
            }

            if (this.pendingTiles.Count == 0 & isFinalPass && this.viewer != null && this.isRendering)
            {
                this.isRenderingCompleted = true;
                this.isRendering = false;
                this.isInvalidated = false;
                this.viewer.OnPageRenderingCompleted(this.viewer.GetPageIndex(this));
                if (this.view != null)
                {
                    this.view.ReleaseOldTiles();
                }
            }
        }
        #endregion Protected methods

        #region Internal methods
        /// <summary>
        /// Marks rendering as started. It must come before CompleteTiles can report completion,
        /// because that step checks isRendering.
        /// </summary>
        internal void BeginRendering()
        {
            this.isRenderingCompleted = false;
            this.isRendering = true;
            if (this.viewer != null)
            {
                this.viewer.OnPageRenderingStarted(this.viewer.GetPageIndex(this));
            }
        }

        /// <summary>
        /// Does nothing unless a viewer is attached and rendering is in progress, so only a started
        /// render sends a cancel notification.
        /// </summary>
        internal void CancelRendering()
        {
            if (this.viewer != null)
            {
                if (this.isRendering)
                {
                    this.isRenderingCompleted = false;
                    this.isInvalidated = false;
                    this.isRendering = false;
                    this.viewer.OnPageRenderingCancelled(this.viewer.GetPageIndex(this));
                }
            }
        }

        /// <summary>
        /// Scans from the last overlay to the first, so the latest added wins. Hidden overlays and
        /// replies are skipped. The visibility switches are checked only after the pick, so a hit
        /// on a switched-off kind returns null rather than an overlay lying beneath it.
        /// </summary>
        internal AnnotationElement GetOverlayAt(int location_x, int location_y)
        {
            AnnotationElement result = null;
            for (int i = this.overlays.Count - 1; i >= 0; i--)
            {
                if (this.overlays[i].IsShown)
                {
                    if (!this.overlays[i].IsReply)
                    {
                        if (this.overlays[i].Contains(location_x, location_y))
                        {
                            result = this.overlays[i];
                            break;
                        }
                    }
                }
            }

            if (result != null)
            {
                if (result is WidgetAnnotationElement)
                {
                    if (!this.viewer.ShowFormFields)
                    {
                        result = null;
                    }
                }
                else if (!this.viewer.ShowAnnotations)
                {
                    result = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same widget and annotation switches as GetOverlayAt, but does not check IsShown
        /// or IsReply.
        /// </summary>
        internal List<AnnotationElement> GetOverlaysIn(Rect pixelRect)
        {
            List<AnnotationElement> list = new List<AnnotationElement>();
            int i = 0;
            while (i < this.overlays.Count)
            {
                if (this.overlays[i].Intersects(pixelRect))
                {
                    if (this.overlays[i] is WidgetAnnotationElement && this.viewer.ShowFormFields || !(this.overlays[i] is WidgetAnnotationElement) && this.viewer.ShowAnnotations)
                    {
                        list.Add(this.overlays[i]);
                    }
                }

                i++;
            }

            return list;
        }

        /// <summary>
        /// Returns the union of the overlays' pixel rectangles. It expects at least one overlay,
        /// because the ±999999 start values are replaced only inside the loop.
        /// </summary>
        internal Rect GetPixelBounds(IEnumerable<AnnotationElement> overlays)
        {
            int num = 999999;
            int num2 = -999999;
            int num3 = 999999;
            int num4 = -999999;
            foreach (AnnotationElement customOverlay in overlays)
            {
                if (customOverlay.Left < num)
                {
                    num = customOverlay.Left;
                }

                if (customOverlay.Top < num3)
                {
                    num3 = customOverlay.Top;
                }

                if (customOverlay.Left + customOverlay.Width > num2)
                {
                    num2 = customOverlay.Left + customOverlay.Width;
                }

                if (customOverlay.Top + customOverlay.Height > num4)
                {
                    num4 = customOverlay.Top + customOverlay.Height;
                }
            }

            return new Rect(num, num3, num2 - num, num4 - num3);
        }

        internal void RemoveOverlay(AnnotationElement overlay)
        {
            // The overlay is detached from this page before it leaves the list.
            overlay.Page = null;
            this.overlays.Remove(overlay);
        }

        internal void ClearOverlays()
        {
            int i = 0;
            while (i < this.overlays.Count)
            {
                this.overlays[i].Page = null;
                i++;
            }

            this.overlays.Clear();
        }

        /// <summary>
        /// Only non-widget overlays with a view are affected. Hidden keeps their layout space,
        /// unlike Collapsed.
        /// </summary>
        internal void SetAnnotationsVisible(bool visible)
        {
            int num = 0;
            while (num < this.overlays.Count)
            {
                if (!(this.overlays[num] is WidgetAnnotationElement))
                {
                    if (this.overlays[num].View != null)
                    {
                        this.overlays[num].View.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
                    }
                }

                num++;
            }
        }

        internal void SetFieldsVisible(bool visible)
        {
            for (int i = 0; i < this.overlays.Count; i++)
            {
                if (this.overlays[i] is WidgetAnnotationElement)
                {
                    if (this.overlays[i].View != null)
                    {
                        this.overlays[i].View.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces any earlier results with this single one. It always returns false.
        /// </summary>
        internal bool SetSearchResult(PdfVisualTextSearchResult searchResult)
        {
            this.searchResults.Clear();
            this.searchResults.Add(searchResult);
            if (this.view != null)
            {
                (this.view as PageView).ShowSearchResults(this.searchResults);
            }

            return false;
        }

        internal void SetSearchResults(List<PdfVisualTextSearchResult> searchResults)
        {
            this.searchResults.Clear();
            this.searchResults.AddRange(searchResults);
            if (this.view != null)
            {
                (this.view as PageView).ShowSearchResults(this.searchResults);
            }
        }

        internal void ClearSearchResults()
        {
            this.searchResults.Clear();
            if (this.view != null)
            {
                (this.view as PageView).ClearSearchResults();
            }
        }

        internal void ShowLinkCursors(bool value)
        {
            int i = 0;
            while (i < this.overlays.Count)
            {
                // Only link annotations get the hand cursor, and only when value is true; every
                // other overlay is set back to the arrow.
                if (this.overlays[i].VisualAnnotation.Annotation.Type == global::MivaFen.Annotations.PdfAnnotationType.Link & value)
                {
                    this.overlays[i].View.Cursor = System.Windows.Input.Cursors.Hand;
                }
                else
                {
                    this.overlays[i].View.Cursor = System.Windows.Input.Cursors.Arrow;
                }

                i++;
            }
        }

        /// <summary>
        /// Needs an attached view that has an adorner layer. The adorner is stored so
        /// RemoveHighlightAdorner can take it off again.
        /// </summary>
        internal void AddHighlightAdorner(PathVisualAppearance kind)
        {
            if (this.view != null)
            {
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this.view);
                if (adornerLayer != null)
                {
                    this.highlightAdorner = new PageHighlightAdorner(this.view as PageView, kind);
                    adornerLayer.Add(this.highlightAdorner);
                }
            }
        }

        internal void RemoveHighlightAdorner()
        {
            if (this.highlightAdorner != null)
            {
                if (this.view != null)
                {
                    AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this.view);
                    if (adornerLayer != null)
                    {
                        adornerLayer.Remove(this.highlightAdorner);
                    }
                }

                // The field is cleared even when no view or layer was found, so a later call does
                // nothing.
                this.highlightAdorner = null;
            }
        }
        #endregion Internal methods
    }
}
