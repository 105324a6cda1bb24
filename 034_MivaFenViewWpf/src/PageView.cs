/*
 * Shows one page as a white canvas with a black border. An inner page canvas holds the rendered
 * tile images first and the annotation views after them, and text-markup and search-hit shapes sit
 * on top. Size and position come from the page's coordinates run through the viewer's DPI
 * adjustment, plus one pixel on each side for the border. Tile operations from the tiled base are
 * redirected to the inner canvas and repeated on every annotation view, so both stay in step. If
 * dragging is allowed and the parent thumbnails canvas permits reordering, a press followed by
 * movement past the system drag distance starts a drag. The drag shows an adorner and an insertion
 * marker and, on release, asks the container to move the pages.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.View.Content;
using W = System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    internal class PageView : TiledView
    {
        /// <summary>
        /// Page under the cursor during a drag. It is null when the drop would land on the dragged
        /// page or a selected page, and EndDrag reads it to decide whether to move.
        /// </summary>
        private PageContainer dropTarget;
        /// <summary>
        /// Side of dropTarget reported by the container; a null or empty value blocks the move in
        /// EndDrag.
        /// </summary>
        private string dropLocation;
        /// <summary>
        /// Set once in the constructor; when false, no press starts a drag.
        /// </summary>
        private bool canDrag;
        private Border border;
        private TextMarkupShape markupLayer;
        private SearchResultsShape searchResults;
        private PageCanvas pageCanvas;
        /// <summary>
        /// True between a press and its release; dragging becomes true only after the threshold is
        /// passed, and both are reset on release or in EndDrag.
        /// </summary>
        private bool mouseDown;
        private bool dragging;
        private double dragStartLeft;
        private double dragStartTop;
        private PageDragAdorner dragAdorner;
        /// <summary>
        /// Press point in this view's coordinates; both the drag threshold and the adorner offset
        /// are measured from it.
        /// </summary>
        private Point dragStart;

        internal PageView(PageContainer page, bool allowDrag)
            : base(page)
        {
            border = new Border();
            // The border goes in first, so the markup and search-result shapes added later draw
            // over it, as WPF draws later children on top.
            Children.Add(border);
            pageCanvas = new PageCanvas(page);
            border.Child = pageCanvas;
            canDrag = allowDrag;
            // Annotation views go onto the still-empty canvas; tiles inserted later at index 0
            // land before them and so draw underneath.
            for (int i = 0; i < page.Overlays.Count; i++)
            {
                AnnotationView layer = page.Overlays[i].CreateView();
                pageCanvas.Children.Add(layer);
            }
            markupLayer = new TextMarkupShape(this);
            Children.Add(markupLayer);
            searchResults = new SearchResultsShape(this);
            Children.Add(searchResults);
        }
        internal PageCanvas PageCanvas => pageCanvas;

        /// <summary>
        /// Tiles are kept at the front of the canvas children. So the number of consecutive
        /// TileImage entries from index 0 is both the tile count and the index where annotation
        /// views start; for example, [tile, tile, annotation] gives 2.
        /// </summary>
        internal int TileCount
        {
            get
            {
                int index = 0;
                while (index < pageCanvas.Children.Count)
                {
                    if (!(pageCanvas.Children[index] is TileImage))
                    {
                        break;
                    }
                    index++;
                }
                return index;
            }
        }

        internal override void UpdatePlacement()
        {
            PageContainer page = item as PageContainer;
            IPdfView view = page.Viewer;
            // Example: a page of 200 by 300 after DPI adjustment gives a view of 202 by 302,
            // placed one pixel up and left of the page origin to leave room for the one-pixel
            // border.
            pageCanvas.Width = (double)view.AdjustSizeWithScreenDpi(page.Width);
            pageCanvas.Height = (double)view.AdjustSizeWithScreenDpi(page.Height);
            SetLeft(this, (double)(view.AdjustSizeWithScreenDpi(page.Left) - 1));
            SetTop(this, (double)(view.AdjustSizeWithScreenDpi(page.Top) - 1));
            Width = 2d + pageCanvas.Width;
            Height = 2d + pageCanvas.Height;
            Background = (System.Windows.Media.Brush)System.Windows.Media.Brushes.White;
            border.Width = Width;
            border.Height = Height;
            border.BorderBrush = (System.Windows.Media.Brush)System.Windows.Media.Brushes.Black;
            border.BorderThickness = new Thickness(1);
            SetLeft(pageCanvas, 1);
            SetTop(pageCanvas, 1);
            int i = 0;
            while (i < pageCanvas.Children.Count)
            {
                // Only annotation views are repositioned here; tile images keep their own grid
                // positions.
                AnnotationView layer = pageCanvas.Children[i] as AnnotationView;
                if (layer != null)
                {
                    layer.UpdatePlacement();
                }
                i++;
            }
            // Highlights are rebuilt because their corners are scaled by the new Width and Height.
            ShowSearchResults((item as PageContainer).SearchResults);
        }

        /// <summary>
        /// Resizes without moving the view; annotation views get UpdateBounds(true) instead of a
        /// full placement update.
        /// </summary>
        internal void UpdateSize()
        {
            PageContainer page = item as PageContainer;
            pageCanvas.Width = (double)page.Viewer.AdjustSizeWithScreenDpi(page.Width);
            pageCanvas.Height = (double)page.Viewer.AdjustSizeWithScreenDpi(page.Height);
            Width = 2d + pageCanvas.Width;
            Height = 2d + pageCanvas.Height;
            border.Width = Width;
            border.Height = Height;
            for (int i = 0; i < pageCanvas.Children.Count; i++)
            {
                AnnotationView layer = pageCanvas.Children[i] as AnnotationView;
                if (layer != null)
                {
                    layer.UpdateBounds(true);
                }
            }
            ShowSearchResults((item as PageContainer).SearchResults);
        }

        internal override Point ToPageUnits(double x, double y)
        {
            // Scales by the full view size, border included, against the page size: with Width 102
            // and a page width of 612, x = 51 maps to 306.
            x = x / Width * (item as PageContainer).VisualPage.Page.Width;
            y = y / Height * (item as PageContainer).VisualPage.Page.Height;
            return new Point(x, y);
        }

        /// <summary>
        /// Inverse of ToPageUnits: page units to preview units. Search-hit corners use this
        /// mapping.
        /// </summary>
        internal Point FromPageUnits(double x, double y)
        {
            // The same example in reverse: 306 / 612 * 102 gives 51.
            x = x / (item as PageContainer).VisualPage.Page.Width * Width;
            y = y / (item as PageContainer).VisualPage.Page.Height * Height;
            return new Point(x, y);
        }

        internal override void OnItemChanged()
        {
            PageContainer page = item as PageContainer;
            // Old annotation views are dropped and the new item's views are inserted right after
            // the tiles, so tiles stay at the front and draw beneath them.
            RemoveAnnotationViews();
            int insertIndex = TileCount;
            int i = 0;
            while (i < page.Overlays.Count)
            {
                AnnotationView layer = page.Overlays[i].CreateView();
                pageCanvas.Children.Insert(insertIndex, layer);
                insertIndex++;
                i++;
            }
        }

        internal void ShowTextMarkup(PdfTextMarkupAnnotationType markupType, PdfTextFragmentCollection fragments, int startFragment, int startGlyph, int endFragment, int endGlyph)
        {
            markupLayer.ShowMarkup(markupType, fragments, startFragment, startGlyph, endFragment, endGlyph);
        }

        internal void ClearTextMarkup()
        {
            markupLayer.Clear();
        }

        internal void ShowSearchResults(List<PdfVisualTextSearchResult> results)
        {
            searchResults.ShowResults(results);
            searchResults.InvalidateVisual();
        }

        internal void ClearSearchResults()
        {
            searchResults.Clear();
        }

        internal void RequestTiles(int zoom, int clipWidth, int clipHeight)
        {
            // Always asks for layer 0, the only tile layer the base creates.
            item.RequestTiles(0, zoom, clipWidth, clipHeight);
        }

        internal override void ShowTiles(IEnumerable<Tile> tiles)
        {
            // Tiles go onto the inner canvas starting at index 0, which keeps them ahead of the
            // annotation views.
            ShowTiles(pageCanvas, tiles, 0);
        }

        internal override void RemoveStaleTiles(Dictionary<long, Tile> tiles)
        {
            RemoveStaleTiles(pageCanvas, tiles);
        }

        internal override void ScaleOldTiles()
        {
            // Each annotation view then rescales its own old-zoom tiles as well.
            ScaleOldTiles(pageCanvas);
            int i = 0;
            while (i < pageCanvas.Children.Count)
            {
                AnnotationView layer = pageCanvas.Children[i] as AnnotationView;
                if (layer != null)
                {
                    layer.ScaleOldTiles();
                }
                i++;
            }
        }

        internal override void ReleaseOldTiles()
        {
            ReleaseOldTiles(pageCanvas);
        }

        internal override void ReleaseTiles()
        {
            // Hands the page's tiles to the cache, and then each annotation view does the same for
            // its own.
            ReleaseTiles(pageCanvas);
            int i = 0;
            while (i < pageCanvas.Children.Count)
            {
                AnnotationView layer = pageCanvas.Children[i] as AnnotationView;
                if (layer != null)
                {
                    layer.ReleaseTiles();
                }
                i++;
            }
        }

        internal override void RemoveShownTiles(Dictionary<long, Tile> tiles)
        {
            RemoveShownTiles(pageCanvas, tiles);
        }

        internal override void CopyEmulator()
        {
            CopyEmulator(pageCanvas);
            int i = 0;
            while (i < pageCanvas.Children.Count)
            {
                AnnotationView layer = pageCanvas.Children[i] as AnnotationView;
                if (layer != null)
                {
                    layer.CopyEmulator();
                }
                i++;
            }
        }

        internal override void ClearTiles()
        {
            ClearTiles(pageCanvas);
            int i = 0;
            while (i < pageCanvas.Children.Count)
            {
                AnnotationView layer = pageCanvas.Children[i] as AnnotationView;
                if (layer != null)
                {
                    layer.ClearTiles();
                }
                i++;
            }
        }

        internal override void Reset()
        {
            // Each annotation view is reset while still on the canvas. Then all children and the
            // tile map are cleared together, so no map entry refers to a removed image.
            int i = 0;
            while (i < pageCanvas.Children.Count)
            {
                AnnotationView layer = pageCanvas.Children[i] as AnnotationView;
                if (layer != null)
                {
                    layer.Reset();
                }
                i++;
            }
            pageCanvas.Children.Clear();
            tileImages.Clear();
        }

        internal void RemoveAnnotationViews()
        {
            // Walks backwards so that RemoveAt does not shift the indexes still to be visited.
            for (int i = pageCanvas.Children.Count - 1; i >= 0; i--)
            {
                if (pageCanvas.Children[i] is AnnotationView)
                {
                    pageCanvas.Children.RemoveAt(i);
                }
            }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // The press is recorded only when dragging was allowed at construction; reorder
            // permission is checked later, on move.
            if (canDrag)
            {
                mouseDown = true;
                dragStart = e.GetPosition(this);
            }
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            bool dragEnabled = false;
            // Reordering needs a ThumbnailsCanvas parent with AllowPagesReorder set; any other
            // parent disables dragging.
            ThumbnailsCanvas container = Parent as ThumbnailsCanvas;
            if (container != null)
            {
                dragEnabled = container.AllowPagesReorder;
            }
            if ((mouseDown && canDrag) & dragEnabled)
            {
                if (!dragging)
                {
                    // The drag starts only once the pointer has moved past the system minimum drag
                    // distance on either axis. Capturing the mouse keeps move and release events
                    // coming here after the pointer leaves the view.
                    if (Math.Abs(e.GetPosition(this).X - dragStart.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(e.GetPosition(this).Y - dragStart.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        StartDrag();
                        CaptureMouse();
                        e.Handled = true;
                    }
                }
                // Checked again so that the move which started the drag also updates the adorner.
                if (dragging)
                {
                    UpdateDrag();
                }
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            // The release is marked handled only when a drag ends, so a plain click keeps routing
            // to other handlers.
            if (mouseDown)
            {
                if (dragging)
                {
                    EndDrag();
                    e.Handled = true;
                }
            }
            mouseDown = false;
            dragging = false;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Escape cancels: EndDrag(true) removes the adorner and marker but skips the move. The
            // later button release then finds dragging false and does nothing more.
            if (e.Key == Key.Escape && dragging)
            {
                EndDrag(true);
            }
        }

        private void StartDrag()
        {
            dragging = true;
            dragStartLeft = GetLeft(this);
            dragStartTop = GetTop(this);
            // The direct cast throws unless the viewer is a PdfThumbnailsView; the adorner is told
            // whether more than one page is selected.
            PdfThumbnailsView thumbnailsView = (PdfThumbnailsView)(object)item.Viewer;
            dragAdorner = new PageDragAdorner(this, (thumbnailsView.SelectionManager.SelectedPagesCount > 1));
            AdornerLayer.GetAdornerLayer(this).Add(dragAdorner);
        }

        private void UpdateDrag()
        {
            // The adorner offset is measured in this view's coordinates from dragStart, while the
            // drop target is found in the container's coordinates.
            Point position = Mouse.GetPosition(this);
            ThumbnailsCanvas container = Parent as ThumbnailsCanvas;
            if (container != null)
            {
                PdfThumbnailsView thumbnailsView = (PdfThumbnailsView)(object)item.Viewer;
                Point containerPosition = Mouse.GetPosition(container);
                dropTarget = container.GetDropTarget(containerPosition.X, containerPosition.Y, out dropLocation);
                // Dropping onto the dragged page or any selected page is refused by clearing the
                // target, so the marker is hidden and EndDrag will not move anything.
                if ((object)dropTarget == (object)item || thumbnailsView.SelectionManager.PageIsSelected(dropTarget))
                {
                    dropTarget = null;
                }
                dragAdorner.UpdatePosition(position.X - dragStart.X, position.Y - dragStart.Y, dropTarget, dropLocation);
                if (dropTarget != null)
                {
                    // Returning here skips the HideInsertionMarker call below.
                    container.ShowInsertionMarker(dropTarget, dropLocation);
                    return;
                }
                container.HideInsertionMarker();
            }
        }

        private void EndDrag(bool cancel = false)
        {
            // Capture is released first, even when no drag was active.
            Mouse.Capture(null);
            if (dragging)
            {
                AdornerLayer.GetAdornerLayer(dragAdorner.AdornedElement).Remove(dragAdorner);
                dragAdorner = null;
                ThumbnailsCanvas container = Parent as ThumbnailsCanvas;
                if (container != null)
                {
                    container.HideInsertionMarker();
                    // Pages move only on a normal release that has a target and a non-empty
                    // location.
                    if (dropTarget != null && !cancel && !string.IsNullOrEmpty(dropLocation))
                    {
                        container.MovePages(item as PageContainer, dropTarget, dropLocation);
                    }
                }
            }
            dragging = false;
            mouseDown = false;
        }
    }
}
