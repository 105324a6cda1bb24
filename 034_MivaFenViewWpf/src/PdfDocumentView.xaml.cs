/*
 * Supplies the WPF pieces of a PDF viewer: a shape that draws a text selection or a text markup
 * over page glyphs, a canvas that hosts page thumbnails, a bitmap source over a pixel buffer for
 * rendered tiles, an image that carries its tile, two converters for outline item styles, and GIF
 * block readers. TextMarkupShape rebuilds its geometry from glyph and fragment corners and takes
 * its brushes from the owning PdfDocumentView. ThumbnailsCanvas turns keyboard and mouse input
 * into scrolling, page selection and page click events, and passes each event to the thumbnails
 * view's active interaction handler. The GIF types parse a stream one block at a time. GifBlock
 * reads a block type byte and hands off to an extension, an image block or the trailer.
 * GifExtension then reads a label byte and picks the extension reader, and errors come from
 * GifBlockReader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Graphics;
namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Shape whose only geometry is one PathGeometry that ShowMarkup and Clear edit in place. The
    /// Nonzero fill rule makes overlapping quadrilaterals of one selection fill as a single area
    /// instead of cancelling out where they overlap.
    /// </summary>
    internal class TextMarkupShape : Shape
    {
        /// <summary>
        /// Used both to map page-unit corners to canvas points and to reach the PdfDocumentView
        /// through Item.Viewer.
        /// </summary>
        private PageView pageView;
        private PathGeometry geometry;
        /// <summary>
        /// Holds the type from the last ShowMarkup call, which Appearance and CreateFigure both
        /// read. The value -1 cast to the enum is treated by CreateFigure like Highlight, and
        /// Appearance gives it the plain selection look.
        /// </summary>
        private PdfTextMarkupAnnotationType markupType;
        internal TextMarkupShape(PageView pageView)
        {
            this.pageView = pageView;
            geometry = new PathGeometry();
            geometry.FillRule = FillRule.Nonzero;
        }
        /// <summary>
        /// Starts from TextSelectionAppearance and replaces it with the default annotation
        /// appearance for Highlight, Underline, Squiggly or StrikeOut, so any other type keeps the
        /// selection look. It returns null when the viewer is not a PdfDocumentView, and ShowMarkup
        /// then reads Fill from it directly, so ShowMarkup needs a PdfDocumentView viewer.
        /// </summary>
        private PathVisualAppearance Appearance
        {
            get
            {
                PathVisualAppearance appearance = null;
                PdfDocumentView documentView = pageView.Item.Viewer as PdfDocumentView;
                if (documentView != null)
                {
                    appearance = documentView.TextSelectionAppearance;
                    switch (markupType)
                    {
                        case PdfTextMarkupAnnotationType.Highlight:
                            appearance = documentView.DefaultHighlightAnnotationAppearance;
                            break;
                        case PdfTextMarkupAnnotationType.Underline:
                            appearance = documentView.DefaultUnderlineAnnotationAppearance;
                            break;
                        case PdfTextMarkupAnnotationType.Squiggly:
                            appearance = documentView.DefaultSquigglyAnnotationAppearance;
                            break;
                        case PdfTextMarkupAnnotationType.StrikeOut:
                            appearance = documentView.DefaultStrikeoutAnnotationAppearance;
                            break;
                    }
                }
                return appearance;
            }
        }
        /// <summary>
        /// Returns the same PathGeometry instance every time, the one that Clear and the
        /// Figures.Add calls in ShowMarkup change.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                return geometry;
            }
        }
        /// <summary>
        /// Passes the click position twice, once relative to PagesView and once relative to the
        /// page canvas of the handler's current page container, which may differ from the page
        /// under this shape.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            PdfDocumentView documentView = pageView.Item.Viewer as PdfDocumentView;
            if (documentView != null)
            {
                ContentSelectionAssistant handler = documentView.ActiveInteractionHandler as ContentSelectionAssistant;
                // Under another interaction handler, such as a text markup mode, the right click
                // opens no menu.
                if (handler != null)
                {
                    handler.RaiseTextSelect(e.GetPosition(documentView.PagesView), e.GetPosition((handler.PageContainer.View as PageView).PageCanvas));
                }
            }
        }
        /// <summary>
        /// Fragment and glyph indices of -1 mean nothing to draw. The brushes are still updated,
        /// but Clear is skipped, so earlier figures stay on screen. Corners 0 and 3 lie on the
        /// start side of a glyph or fragment and corners 1 and 2 on the end side.
        /// </summary>
        internal void ShowMarkup(PdfTextMarkupAnnotationType markupType, PdfTextFragmentCollection fragments, int startFragment, int startGlyph, int endFragment, int endGlyph)
        {
            this.markupType = markupType;
            PathVisualAppearance appearance = Appearance;
            // The stroke is only replaced when the appearance has an outline, so an appearance
            // without one keeps the Stroke, StrokeThickness and StrokeDashArray set by an earlier
            // call.
            Fill = appearance.Fill;
            if (appearance.Outline != null)
            {
                Stroke = appearance.Outline.Brush;
                StrokeThickness = appearance.Outline.Thickness;
                StrokeDashArray = appearance.Outline.DashStyle.Dashes;
            }
            if (startFragment != -1 && startGlyph != -1 && endFragment != -1 && endGlyph != -1)
            {
                Clear();
                PathFigure figure;
                // A selection inside one fragment becomes one quadrilateral, from the start
                // glyph's corners 0 and 3 to the end glyph's corners 1 and 2. The early return
                // skips the per-fragment pieces below.
                if (startFragment == endFragment)
                {
                    figure = CreateFigure(fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2], fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
                    geometry.Figures.Add(figure);
                    return;
                }
                // The first fragment runs from the start glyph to the fragment's last glyph. For
                // example, startFragment 2 and endFragment 5 give a partial figure on fragment 2,
                // whole-fragment figures on 3 and 4, and a partial figure on 5.
                PathFigure firstFigure = CreateFigure(fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[0], fragments[startFragment].Glyphs[fragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[1], fragments[startFragment].Glyphs[fragments[startFragment].Glyphs.Count - 1].TypographicGlyphCorners[2], fragments[startFragment].Glyphs[startGlyph].TypographicGlyphCorners[3]);
                geometry.Figures.Add(firstFigure);
                PathFigure lastFigure;
                // When endFragment is startFragment + 1 this loop runs zero times, and only the
                // first and last figures are drawn.
                for (int i = startFragment + 1; i < endFragment; i++)
                {
                    PathFigure middleFigure = CreateFigure(fragments[i].TypographicFragmentCorners[0], fragments[i].TypographicFragmentCorners[1], fragments[i].TypographicFragmentCorners[2], fragments[i].TypographicFragmentCorners[3]);
                    geometry.Figures.Add(middleFigure);
                }
                // The last fragment is covered from its glyph 0 up to endGlyph.
                lastFigure = CreateFigure(fragments[endFragment].Glyphs[0].TypographicGlyphCorners[0], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[1], fragments[endFragment].Glyphs[endGlyph].TypographicGlyphCorners[2], fragments[endFragment].Glyphs[0].TypographicGlyphCorners[3]);
                geometry.Figures.Add(lastFigure);
            }
        }
        internal void Clear()
        {
            geometry.Clear();
        }
        /// <summary>
        /// Converts four page-unit corners to canvas points with FromPageUnits, then builds a
        /// figure whose shape depends on markupType. A type outside the cases below yields a figure
        /// at the default start point with no segments.
        /// </summary>
        private PathFigure CreateFigure(PdfPoint corner0, PdfPoint corner1, PdfPoint corner2, PdfPoint corner3)
        {
            Point point0 = pageView.FromPageUnits(corner0.X, corner0.Y);
            Point point1 = pageView.FromPageUnits(corner1.X, corner1.Y);
            Point point2 = pageView.FromPageUnits(corner2.X, corner2.Y);
            Point point3 = pageView.FromPageUnits(corner3.X, corner3.Y);
            PathFigure figure = new PathFigure();
            // Selection (-1) and Highlight produce a closed quadrilateral. Its segments pass false
            // for isStroked, so the area is only filled and the outline brush does not draw its
            // edges.
            if (markupType == (PdfTextMarkupAnnotationType)(-1) || markupType == PdfTextMarkupAnnotationType.Highlight)
            {
                figure.StartPoint = point0;
                figure.IsClosed = true;
                figure.Segments.Add(new LineSegment(point1, false));
                figure.Segments.Add(new LineSegment(point2, false));
                figure.Segments.Add(new LineSegment(point3, false));
            }
            else
            {
                Point startPoint, endPoint;
                switch (markupType)
                {
                    case PdfTextMarkupAnnotationType.Underline:
                    // Squiggly shares the Underline path: an open stroked line from corner 0 to
                    // corner 1, with no wave.
                    case PdfTextMarkupAnnotationType.Squiggly:
                        figure.StartPoint = point0;
                        figure.IsClosed = false;
                        figure.Segments.Add(new LineSegment(point1, true));
                        break;
                    case PdfTextMarkupAnnotationType.StrikeOut:
                        // The strikeout runs from the midpoint of edge 0–3 to the midpoint of edge
                        // 1–2. For example, point0 (10, 20) and point3 (10, 30) give a start point
                        // of (10, 25).
                        startPoint = new Point((point0.X + point3.X) / 2d, (point0.Y + point3.Y) / 2d);
                        endPoint = new Point((point1.X + point2.X) / 2d, (point1.Y + point2.Y) / 2d);
                        figure.StartPoint = startPoint;
                        figure.IsClosed = false;
                        figure.Segments.Add(new LineSegment(endPoint, true));
                        break;
                }
            }
            return figure;
        }
    }
    /// <summary>
    /// Canvas placed inside a PdfThumbnailsView. It is focusable so it receives key events. A
    /// Transparent background, unlike a null one, makes the empty areas between thumbnails
    /// hit-testable, so clicks off any page still arrive here.
    /// </summary>
    internal class ThumbnailsCanvas : Canvas
    {
        private System.Windows.Shapes.Path insertionMarker;
        private PdfThumbnailsView thumbnailsView;
        /// <summary>
        /// Set in OnMouseDown when ClickCount is above 1 and read by the following OnMouseUp to
        /// choose the double-click events. It is cleared there or by ResetDoubleClick.
        /// </summary>
        private bool isDoubleClick;
        internal ThumbnailsCanvas(PdfThumbnailsView thumbnailsView)
        {
            this.thumbnailsView = thumbnailsView;
            ClipToBounds = true;
            Background = Brushes.Transparent;
            SnapsToDevicePixels = true;
            isDoubleClick = false;
            Focusable = true;
        }
        internal bool AllowPagesReorder
        {
            get
            {
                return thumbnailsView.AllowPagesReorder;
            }
        }
        internal void CreateInsertionMarker()
        {
            // CreateInsertionMarker must run before ShowInsertionMarker or HideInsertionMarker, which use the marker.
            insertionMarker = new System.Windows.Shapes.Path();
            insertionMarker.Fill = new SolidColorBrush(SystemColors.HighlightColor);
            insertionMarker.Visibility = Visibility.Collapsed;
            Children.Add(insertionMarker);
        }
        internal void ResetDoubleClick()
        {
            isDoubleClick = false;
        }
        /// <summary>
        /// Truncates the point to ints and returns the first page in VisiblePages whose bounds
        /// contain it, in the set's enumeration order. It returns null for points in gaps or
        /// outside all visible pages.
        /// </summary>
        private PageContainer GetPageAt(double x, double y)
        {
            PageContainer result = null;
            // The cast requires VisiblePages to be a HashSet<PageContainer>; any other type throws
            // InvalidCastException here.
            foreach (PageContainer page in (HashSet<PageContainer>)thumbnailsView.VisiblePages)
            {
                if (page.Contains((int)x, (int)y))
                {
                    result = page;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Default scrolling only happens when the active handler's OnKeyDown returns true. Home
        /// and End jump to the ends. Prior and Up pass positive offsets, and Next and Down negative
        /// ones, of a full client height and a tenth of it. Left and Right use a tenth of the
        /// width. For a client height of 600, Up scrolls by 60. Keys not listed stay unhandled.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (((InteractionAssistant)thumbnailsView.ActiveInteractionHandler).OnKeyDown(e))
            {
                switch (e.Key)
                {
                    case Key.Home:
                        thumbnailsView.ScrollToStart();
                        e.Handled = true;
                        break;
                    case Key.End:
                        thumbnailsView.ScrollToEnd();
                        e.Handled = true;
                        break;
                    case Key.Prior:
                        thumbnailsView.ScrollBy(0d, thumbnailsView.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    case Key.Next:
                        thumbnailsView.ScrollBy(0d, -thumbnailsView.AvailableClientSize.Height);
                        e.Handled = true;
                        break;
                    case Key.Up:
                        thumbnailsView.ScrollBy(0d, thumbnailsView.AvailableClientSize.Height / 10d);
                        e.Handled = true;
                        break;
                    case Key.Down:
                        thumbnailsView.ScrollBy(0d, -thumbnailsView.AvailableClientSize.Height / 10d);
                        e.Handled = true;
                        break;
                    case Key.Left:
                        thumbnailsView.ScrollBy(thumbnailsView.AvailableClientSize.Width / 10d, 0d);
                        e.Handled = true;
                        break;
                    case Key.Right:
                        thumbnailsView.ScrollBy(-thumbnailsView.AvailableClientSize.Width / 10d, 0d);
                        e.Handled = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Positions are taken relative to thumbnailsView rather than this canvas. A page point is
        /// found by going through screen coordinates into the page canvas. Pressing on a page that
        /// is not yet selected calls SelectAll with a null array.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (!thumbnailsView.IsDocumentAvailable)
            {
                return;
            }
            Point pagePoint;
            pagePoint = default(Point);
            Point position = e.GetPosition(thumbnailsView);
            PageContainer page = GetPageAt(position.X, position.Y);
            if (page != null)
            {
                Point screenPoint = thumbnailsView.PointToScreen(position);
                pagePoint = (page.View as PageView).PageCanvas.PointFromScreen(screenPoint);
                if (!thumbnailsView.SelectionManager.PageIsSelected(page))
                {
                    thumbnailsView.SelectionManager.SelectAll((int[])null);
                }
            }
            // A multi-click only records the flag here, and the matching OnMouseUp raises the
            // double-click events. A single press off every page calls SelectAll with null again.
            // When page reordering is allowed, that press is the only case in which the handler's
            // OnMouseDown is called, and it receives a null page.
            if (e.ClickCount > 1)
            {
                isDoubleClick = true;
            }
            else if (page == null)
            {
                thumbnailsView.SelectionManager.SelectAll((int[])null);
                if (AllowPagesReorder)
                {
                    ((InteractionAssistant)thumbnailsView.ActiveInteractionHandler).OnMouseDown(page, position, pagePoint, e.ChangedButton);
                }
            }
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
        }
        /// <summary>
        /// The page point is computed against the handler's current page container, not the page
        /// under the cursor. It stays (0, 0) when that container has no view. Every move is
        /// reported as MouseButton.Left, whatever button is held.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!thumbnailsView.IsDocumentAvailable)
            {
                return;
            }
            Point pagePoint;
            pagePoint = default(Point);
            Point position = e.GetPosition(thumbnailsView);
            PageContainer page = GetPageAt(position.X, position.Y);
            InteractionAssistant handler = (InteractionAssistant)thumbnailsView.ActiveInteractionHandler;
            if (handler.PageContainer != null)
            {
                if (handler.PageContainer.View != null)
                {
                    Point screenPoint = thumbnailsView.PointToScreen(position);
                    pagePoint = (handler.PageContainer.View as PageView).PageCanvas.PointFromScreen(screenPoint);
                }
            }
            handler.OnMouseMove(page, position, pagePoint, MouseButton.Left);
        }
        /// <summary>
        /// The order is fixed: page click events come first, then the handler hears of the release,
        /// then the selection rectangle is reset. Work on the page under the cursor is skipped
        /// entirely when the release is off every page.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (!thumbnailsView.IsDocumentAvailable)
            {
                return;
            }
            Point position = e.GetPosition(thumbnailsView);
            PageContainer page = GetPageAt(position.X, position.Y);
            InteractionAssistant handler = (InteractionAssistant)thumbnailsView.ActiveInteractionHandler;
            Point pagePoint;
            if (page != null)
            {
                // Page clicks, navigation and context menus are skipped when the selection
                // manager's SelectionActive flag is set.
                if (!thumbnailsView.SelectionManager.SelectionActive)
                {
                    // The page index is the position of the visual page in Document.Pages. A left
                    // click sets it as the page number of both this view and, when linked, the
                    // document view.
                    int pageIndex = thumbnailsView.Document.Pages.IndexOf(page.VisualPage);
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        thumbnailsView.PageNumber = pageIndex;
                        if (thumbnailsView.DocumentView != null)
                        {
                            thumbnailsView.DocumentView.PageNumber = pageIndex;
                        }
                    }
                    PdfPage pdfPage = page.VisualPage.Page;
                    // The thumbnail position is first adjusted for screen DPI, then mapped to a
                    // visual page point and converted to a standard page point. All three forms go
                    // into the event args.
                    PdfPoint visualPoint = page.ToPagePoint(thumbnailsView.AdjustSizeWithScreenDpi(position.X), thumbnailsView.AdjustSizeWithScreenDpi(position.Y));
                    PdfPoint standardPoint = pdfPage.ConvertVisualPointToStandardPoint(visualPoint);
                    PdfVisualPageClickEventArgs args = new PdfVisualPageClickEventArgs(page.VisualPage, pageIndex, position, visualPoint, standardPoint, e.ChangedButton);
                    if (isDoubleClick)
                    {
                        thumbnailsView.RaisePageDoubleClick(args);
                    }
                    else
                    {
                        thumbnailsView.RaisePageClick(args);
                    }
                    // A right click shows the built-in context menu only when
                    // ShowDefaultPageContextMenu is set, but RaisePageContextMenu fires either
                    // way.
                    if (e.ChangedButton == MouseButton.Right)
                    {
                        if (thumbnailsView.ShowDefaultPageContextMenu)
                        {
                            thumbnailsView.ShowPageContextMenu(page.VisualPage);
                        }
                        thumbnailsView.RaisePageContextMenu(args);
                    }
                }
            }
            // As in OnMouseMove, the page point is relative to the handler's current page
            // container and stays (0, 0) without one.
            pagePoint = default(Point);
            if (handler.PageContainer != null)
            {
                if (handler.PageContainer.View != null)
                {
                    Point screenPoint = thumbnailsView.PointToScreen(position);
                    pagePoint = (handler.PageContainer.View as PageView).PageCanvas.PointFromScreen(screenPoint);
                }
            }
            // Clearing the flag here makes the next click a single click again. The double-click
            // path also skips the SelectAll() call that follows a normal release.
            if (isDoubleClick)
            {
                isDoubleClick = false;
                handler.OnMouseDoubleClick(page, position, pagePoint, e.ChangedButton);
            }
            else
            {
                handler.OnMouseUp(page, position, pagePoint, e.ChangedButton);
                thumbnailsView.SelectionManager.SelectAll();
            }
            thumbnailsView.SelectionManager.InitializeSelectionRectangle();
        }
        internal PageContainer GetDropTarget(double x, double y, out string location)
        {
            return thumbnailsView.GetDropTarget(x, y, out location);
        }
        /// <summary>
        /// When CreateInsertionMarkerGeometry returns null the marker is left as it was, neither
        /// shown nor hidden. Otherwise it is pinned at (0, 0), so the geometry itself carries the
        /// canvas coordinates.
        /// </summary>
        internal void ShowInsertionMarker(PageContainer page, string location)
        {
            PathGeometry markerGeometry = thumbnailsView.CreateInsertionMarkerGeometry(page, location);
            if (markerGeometry != null)
            {
                insertionMarker.Visibility = Visibility.Visible;
                insertionMarker.Data = markerGeometry;
                Canvas.SetLeft(insertionMarker, 0d);
                Canvas.SetTop(insertionMarker, 0d);
            }
        }
        internal void HideInsertionMarker()
        {
            insertionMarker.Visibility = Visibility.Collapsed;
        }
        internal void MovePages(PageContainer sourcePage, PageContainer targetPage, string location)
        {
            thumbnailsView.MovePages(sourcePage, targetPage, location);
        }
    }
    /// <summary>
    /// BitmapSource over an int array with one Bgra32 pixel per int, rows of width ints with no
    /// padding, the same DPI on both axes and no palette. CreateInstanceCore returns this instance
    /// instead of a new one.
    /// </summary>
    internal class TileBitmapSource : BitmapSource
    {
        private int[] buffer;
        private int width;
        private int height;
        private double dpi;
        /// <summary>
        /// Allocates one int per pixel, so a 256 by 256 tile gets 65536 ints, or 262144 bytes.
        /// </summary>
        internal TileBitmapSource(int width, int height, double dpi) : this(width, height, dpi, new int[width * height])
        {
        }
        /// <summary>
        /// The buffer is kept as given, so writes through Pixels change what later CopyPixels
        /// calls return; it must hold at least width * height ints.
        /// </summary>
        internal TileBitmapSource(int width, int height, double dpi, int[] buffer)
        {
            this.width = width;
            this.height = height;
            this.dpi = dpi;
            this.buffer = buffer;
        }
        internal int[] Pixels
        {
            get
            {
                return buffer;
            }
        }
        public override int PixelWidth
        {
            get
            {
                return width;
            }
        }
        public override int PixelHeight
        {
            get
            {
                return height;
            }
        }
        public override double DpiX
        {
            get
            {
                return dpi;
            }
        }
        public override double DpiY
        {
            get
            {
                return dpi;
            }
        }
        public override PixelFormat Format
        {
            get
            {
                return PixelFormats.Bgra32;
            }
        }
        public override BitmapPalette Palette
        {
            get
            {
                return null;
            }
        }
        public override event EventHandler<ExceptionEventArgs> DecodeFailed;
        protected override Freezable CreateInstanceCore()
        {
            return this;
        }
        public override void CopyPixels(Int32Rect sourceRect, Array pixels, int stride, int offset)
        {
            // Copies the requested rectangle row by row at four bytes per int, each row written
            // stride bytes after the previous one, starting at offset; an empty rectangle means
            // the whole image.
            if (sourceRect.IsEmpty)
            {
                sourceRect = new Int32Rect(0, 0, width, height);
            }
            for (int row = 0; row < sourceRect.Height; row++)
            {
                // Source and target offsets are byte offsets, hence the factor 4. For width 100
                // and a rectangle at X 10, Y 5, row 2 starts at ((5 + 2) * 100 + 10) * 4 = 2840
                // bytes into the buffer.
                System.Buffer.BlockCopy(buffer, ((sourceRect.Y + row) * width + sourceRect.X) * 4, pixels, offset + row * stride, sourceRect.Width * 4);
            }
        }
    }
    /// <summary>
    /// Image sized to the tile's image dimensions that keeps a reference to its Tile, so code
    /// holding the element can get back to the tile it shows.
    /// </summary>
    internal class TileImage : Image
    {
        private Tile tile;
        internal TileImage(Tile tile)
        {
            this.tile = tile;
            Width = tile.ImageWidth;
            Height = tile.ImageHeight;
        }
        internal Tile Tile
        {
            get
            {
                return tile;
            }
        }
    }
    /// <summary>
    /// One-way converter from the outline item's Italic flag to a FontStyle. The value must be a
    /// boxed PdfOutlineItemVisualStyle; a null value throws when unboxed. Because ConvertBack
    /// throws NotSupportedException, only OneWay bindings can use it.
    /// </summary>
    internal class OutlineItemItalicConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PdfOutlineItemVisualStyle style = (PdfOutlineItemVisualStyle)value;
            return style.HasFlag(PdfOutlineItemVisualStyle.Italic) ? FontStyles.Italic : FontStyles.Normal;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    /// <summary>
    /// Same contract as the italic converter, mapping the Bold flag to FontWeights.Bold and
    /// anything else to Normal.
    /// </summary>
    internal class OutlineItemBoldConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            PdfOutlineItemVisualStyle style = (PdfOutlineItemVisualStyle)value;
            return style.HasFlag(PdfOutlineItemVisualStyle.Bold) ? FontWeights.Bold : FontWeights.Normal;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    /// <summary>
    /// Application extension block under label 255. The private constructor means instances only
    /// come from SelectFunction, which reads them from a stream already past the introducer and
    /// label bytes.
    /// </summary>
    internal class GifApplicationExtension : GifExtension
    {
        internal const int Label = 255;
        private int blockSize;
        private string applicationIdentifier;
        private byte[] authenticationCode;
        private byte[] data;
        private GifApplicationExtension()
        {
        }
        public int BlockSize
        {
            get
            {
                return blockSize;
            }
            private set
            {
                blockSize = value;
            }
        }
        public string ApplicationIdentifier
        {
            get
            {
                return applicationIdentifier;
            }
            private set
            {
                applicationIdentifier = value;
            }
        }
        public byte[] AuthenticationCode
        {
            get
            {
                return authenticationCode;
            }
            private set
            {
                authenticationCode = value;
            }
        }
        public byte[] Data
        {
            get
            {
                return data;
            }
            private set
            {
                data = value;
            }
        }
        internal override GifBlockCategory BlockCategory
        {
            get
            {
                return GifBlockCategory.SpecialPurpose;
            }
        }
        internal static GifApplicationExtension SelectFunction(Stream stream)
        {
            GifApplicationExtension token = new GifApplicationExtension();
            token.Read(stream);
            return token;
        }
        /// <summary>
        /// Reads a fixed 12-byte header. Byte 0 is the block size and must be 11, bytes 1 to 8 hold
        /// an ASCII identifier, and bytes 9 to 11 hold a three-byte authentication code. The data
        /// sub-blocks that follow become Data.
        /// </summary>
        private void Read(Stream stream)
        {
            byte[] header = new byte[12];
            GifBlockReader.ReadExactly(stream, header, 0, header.Length);
            BlockSize = header[0];
            if (BlockSize != 11)
            {
                throw GifBlockReader.InvalidBlockSize(DockingPaneScope.BatchBuildMethod(8975), 11, BlockSize);
            }
            ApplicationIdentifier = System.Text.Encoding.ASCII.GetString(header, 1, 8);
            byte[] code = new byte[3];
            Array.Copy(header, 9, code, 0, 3);
            AuthenticationCode = code;
            Data = GifBlockReader.ReadSubBlocks(stream, false);
        }
    }
    /// <summary>
    /// Base of every parsed GIF block. The extensions collection and the flag are only passed
    /// through to the extension and image block readers.
    /// </summary>
    internal abstract class GifBlock
    {
        internal abstract GifBlockCategory BlockCategory
        {
            get;
        }
        protected GifBlock()
        {
        }
        /// <summary>
        /// Reads one block type byte. A return of -1 from ReadByte means the stream ended, which is
        /// reported as an unexpected end. Any byte other than the three handled below throws an
        /// unknown block type error.
        /// </summary>
        internal static GifBlock UncheckDirectory(Stream stream, IEnumerable<GifExtension> extensions, bool flag)
        {
            int blockType = stream.ReadByte();
            if (blockType < 0)
            {
                throw GifBlockReader.UnexpectedEndOfStream();
            }
            switch (blockType)
            {
                // '!', ',' and ';' are the bytes 33, 44 and 59; 33 matches GifExtension.Introducer, the
                // introducer for extension blocks.
                case '!':
                    return GifExtension.EditCommand(stream, extensions, flag);
                case ',':
                    return GifImageBlock.AddBookmark(stream, extensions, flag);
                case ';':
                    return GifTrailer.ListActivator();
                default:
                    throw GifBlockReader.UnknownBlockType(blockType);
            }
        }
    }
    /// <summary>
    /// Immutable red, green and blue byte triple. It has no alpha channel, and the fields are set
    /// only by the constructor.
    /// </summary>
    internal struct GifColor
    {
        private readonly byte red;
        private readonly byte green;
        private readonly byte blue;
        internal GifColor(byte red, byte green, byte blue)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
        }
        public byte Red
        {
            get
            {
                return red;
            }
        }
        public byte Green
        {
            get
            {
                return green;
            }
        }
        public byte Blue
        {
            get
            {
                return blue;
            }
        }
        public override string ToString()
        {
            return string.Format(DockingPaneScope.BatchBuildMethod(9018), red, green, blue);
        }
    }
    /// <summary>
    /// Comment extension block under label 254. Its text is the sub-block bytes decoded as ASCII,
    /// and it stays null when ReadSubBlocks returns null.
    /// </summary>
    internal class GifCommentExtension : GifExtension
    {
        internal const int Label = 254;
        private string text;
        private GifCommentExtension()
        {
        }
        public string Text
        {
            get
            {
                return text;
            }
            private set
            {
                text = value;
            }
        }
        internal override GifBlockCategory BlockCategory
        {
            get
            {
                return GifBlockCategory.SpecialPurpose;
            }
        }
        internal static GifCommentExtension DisconnectNetwork(Stream stream)
        {
            GifCommentExtension comment = new GifCommentExtension();
            comment.Read(stream);
            return comment;
        }
        private void Read(Stream stream)
        {
            byte[] bytes = GifBlockReader.ReadSubBlocks(stream, false);
            if (bytes != null)
            {
                Text = System.Text.Encoding.ASCII.GetString(bytes);
            }
        }
    }
    /// <summary>
    /// Exception type for GIF parse errors. It provides the usual constructor set, including the
    /// serialization constructor that Exception subclasses use.
    /// </summary>
    internal class GifFormatException : Exception
    {
        internal GifFormatException() : base()
        {
        }
        internal GifFormatException(string message) : base(message)
        {
        }
        internal GifFormatException(string message, Exception innerException) : base(message, innerException)
        {
        }
        protected GifFormatException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
    /// <summary>
    /// Base for extension blocks. EditCommand is entered after the introducer byte has been
    /// consumed.
    /// </summary>
    internal abstract class GifExtension : GifBlock
    {
        internal const int Introducer = 33;
        protected GifExtension()
        {
        }
        /// <summary>
        /// Reads the label byte, with -1 meaning the stream ended, and dispatches to one of four
        /// extension readers. Only the plain text reader receives the extensions collection and
        /// flag. Any other label throws an unknown extension label error.
        /// </summary>
        internal static GifExtension EditCommand(Stream stream, IEnumerable<GifExtension> extensions, bool flag)
        {
            int label = stream.ReadByte();
            if (label < 0)
            {
                throw GifBlockReader.UnexpectedEndOfStream();
            }
            switch (label)
            {
                case  GifGraphicControlExtension.Label:
                    return GifGraphicControlExtension.SortCommand(stream);
                case  GifCommentExtension.Label:
                    return GifCommentExtension.DisconnectNetwork(stream);
                case  GifPlainTextExtension.Label:
                    return GifPlainTextExtension.SortConnection(stream, extensions, flag);
                case  GifApplicationExtension.Label:
                    return GifApplicationExtension.SelectFunction(stream);
                default:
                    throw GifBlockReader.UnknownExtensionLabel(label);
            }
        }
    }
}
