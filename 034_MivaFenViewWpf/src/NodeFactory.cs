/*
 * Represents one PDF page in the WPF view, extending MethodToken with page geometry, tiling,
 * annotations, loading state and text selection. UpdateScale sizes the page from its visible box,
 * rotation and scale, and bumps LayoutVersion. RequestRender then splits the page into 512-pixel
 * tiles, asks the document view's TileManager for those in view and hands the ready ones to the
 * visual element. OnTilesRendered shows later results only if they match the current dpi and
 * layout version. BeginLoading, CompleteTiles and CancelLoading track loading and report it to the
 * document view by page index, while the annotation views receive the same scale, render and reset
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Content;

namespace MivaFen.View.Wpf
{
    internal class NodeFactory : MethodToken
    {
        /// <summary>
        /// Set by UpdateScale when the dpi changes on an already loaded page; cleared when loading
        /// completes or is cancelled.
        /// </summary>
        private bool _needsReload;
        private bool _isLoaded;
        /// <summary>
        /// True from BeginLoading until CompleteTiles sees the queue finish or CancelLoading runs.
        /// </summary>
        private bool _isLoading;
        private List<PdfVisualTextSearchResult> _selectedTexts;
        private List<EditorSet> _annotationViews;
        private PdfVisualPage _visualPage;
        private int _selectedTextRangeStartPosition;
        private int _selectedTextRangeEndPosition;

        /// <summary>
        /// Pages start opaque. One annotation view is created per visual annotation, in the page's
        /// order, with this page passed as its owner.
        /// </summary>
        internal NodeFactory(PdfVisualPage visualPage, PdfDocumentView pdfDocumentView)
        {
            _visualPage = visualPage;
            _documentView = pdfDocumentView;
            _isLoading = false;
            _isOpaque = true;
            _needsReload = false;
            _isLoaded = false;
            _selectedTexts = new List<PdfVisualTextSearchResult>();
            _annotationViews = new List<EditorSet>();
            for (var index = 0; index < visualPage.VisualAnnotations.Count; ++index)
            {
                var annotationView = EditorSet.DisposeConfig(visualPage.VisualAnnotations[index], this);
                annotationView.DocumentView = pdfDocumentView;
                _annotationViews.Add(annotationView);
            }
        }

        internal List<PdfVisualTextSearchResult> SelectedTexts => _selectedTexts;

        internal List<EditorSet> AnnotationViews => _annotationViews;

        internal PdfVisualPage VisualPage => _visualPage;

        internal int SelectedTextRangeStart
        {
            get { return _selectedTextRangeStartPosition; }
            set { _selectedTextRangeStartPosition = value; }
        }

        internal int SelectedTextRangeEnd
        {
            get { return _selectedTextRangeEndPosition; }
            set { _selectedTextRangeEndPosition = value; }
        }

        internal int BorderedWidth => _width + 2;

        internal int BorderedHeight => _height + 2;

        internal override PdfStandardRectangle VisibleBox => _visualPage.Page.VisibleBox;

        internal override int Rotation => _visualPage.Page.Rotation;

        /// <summary>
        /// TestPackage runs on each tile first. The tiles reach the visual element only when every
        /// one carries the current dpi in DeleteBookmark and the current LayoutVersion in OpenMenu,
        /// so tiles from an earlier scale are not shown. Completion still runs whenever isCompleted
        /// is set.
        /// </summary>
        internal override void OnTilesRendered(IEnumerable<ConfigEventArgs> tiles, bool isCompleted, int tag, object state)
        {
            var allCurrent = true;
            foreach (var tile in tiles)
            {
                tile.TestPackage();
                if (tile.DeleteBookmark == _dpi && tile.OpenMenu == LayoutVersion)
                    continue;
                allCurrent = false;
            }

            if (_visualElement != null && allCurrent)
                _visualElement.BuildBuilder(tiles);

            if (isCompleted)
                CompleteTiles(tiles, true, tag);
        }

        /// <summary>
        /// Incrementing LayoutVersion makes tiles requested before this call fail the check in
        /// OnTilesRendered, and _needsReload stays true once set. For example, an image box {10,
        /// 20, 622, 812} gives width 612, height 792 and origin (10, 20). Annotation views are
        /// rescaled with the same values.
        /// </summary>
        internal override void UpdateScale(int dpi, double scale)
        {
            LayoutVersion++;
            _needsReload = _needsReload || (_dpi != dpi && _isLoaded);
            _dpi = dpi;
            var page = _visualPage.Page;
            var imageBoxForVisual = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * scale, page.UserUnit * scale);
            _width = imageBoxForVisual[2] - imageBoxForVisual[0];
            _height = imageBoxForVisual[3] - imageBoxForVisual[1];
            _imageBoxX = imageBoxForVisual[0];
            _imageBoxY = imageBoxForVisual[1];
            for (var index = 0; index < _annotationViews.Count; ++index)
                _annotationViews[index].UpdateScale(dpi, scale);
        }

        /// <summary>
        /// Counts use ceiling division by 512. A 1100 x 600 page gives 3 columns and 2 rows, with
        /// the last column 76 wide and the last row 88 high. Only tiles intersecting the area are
        /// created, keyed by HideServer.
        /// </summary>
        internal override void RequestRender(int layer, int requestId, int areaWidth, int areaHeight)
        {
            var requestedTiles = new Dictionary<long, ConfigEventArgs>();
            var rowCount = (_height + 512 - 1) / 512;
            var columnCount = (_width + 512 - 1) / 512;
            for (var row = 0; row < rowCount; ++row)
            {
                for (var column = 0; column < columnCount; ++column)
                {
                    var tileX = column * 512;
                    var tileY = row * 512;
                    var width = Math.Min(_width - tileX, 512);
                    var height = Math.Min(_height - tileY, 512);
                    if (Intersects(tileX + _x, tileY + _y, width, height, 0, 0, areaWidth, areaHeight))
                    {
                        var tile = new ConfigEventArgs(this, layer, requestId, row, column, width, height);
                        requestedTiles.Add(tile.HideServer, tile);
                    }
                }
            }
            if (_visualElement != null)
            {
                _visualElement.InsertAction(requestedTiles);
                _visualElement.DeployTreeNode(requestedTiles);
            }
            // Divides Zoom by 100 and uses 72 units per inch. For example, zoom 150 at 96 dpi
            // gives 1.5 × 96 / 72 = 2.0.
            var scale = _documentView.Zoom / 100.0 * _documentView.ActiveDpi / 72.0;
            var managedTiles = _documentView.TileManager.ProcessBuilder(requestedTiles, _tileQueue, 0, scale, scale);
            // Tiles whose EditSolution is false count as ready; when every requested tile is
            // ready, SortTextFile runs too.
            var readyTiles = new List<ConfigEventArgs>();
            foreach (var keyValuePair in managedTiles)
                if (!keyValuePair.Value.EditSolution)
                    readyTiles.Add(keyValuePair.Value);
            if (_visualElement != null)
            {
                _visualElement.BuildBuilder(readyTiles);
                if (readyTiles.Count == requestedTiles.Count)
                    _visualElement.SortTextFile();
            }
            // Each annotation view is asked once per layer that its LayerCount reports.
            for (var index = 0; index < _annotationViews.Count; ++index)
            {
                for (var annotationLayer = 0; annotationLayer < _annotationViews[index].LayerCount; ++annotationLayer)
                    _annotationViews[index].RequestRender(annotationLayer, requestId, areaWidth, areaHeight);
            }
        }

        /// <summary>
        /// Resets the page's own tile queue first, then each annotation view's.
        /// </summary>
        internal override void ResetTiles(int value)
        {
            base.ResetTiles(value);
            for (var index = 0; index < _annotationViews.Count; ++index)
                _annotationViews[index].ResetTiles(value);
        }

        /// <summary>
        /// Clips the page rectangle to the visible area and divides the clipped area by the full
        /// area. For example, _x -100, width 400, _y 0, height 200 in an 800 x 600 area clips to
        /// 300 x 200, a ratio of 0.75.
        /// </summary>
        internal double GetVisibleRatio(System.Windows.Size visibleAreaSize)
        {
            var left = Math.Max(_x, 0);
            var top = Math.Max(_y, 0);
            var right = Math.Min(_x + _width, (int)visibleAreaSize.Width);
            var bottom = Math.Min(_y + _height, (int)visibleAreaSize.Height);
            return (double)((right - left) * (bottom - top)) / (double)(_width * _height);
        }

        /// <summary>
        /// Sizes are scaled from page units to pixels and rounded half up by adding 0.5 and
        /// truncating. The origin comes from ToViewPoint, so the rect is relative to the page's
        /// top-left, not the visible area.
        /// </summary>
        internal System.Windows.Rect ToViewRect(PdfVisualRectangle cropRect)
        {
            System.Windows.Point viewPoint = ToViewPoint(cropRect.Left, cropRect.Top);
            int width = (int)(_width * cropRect.Width / _visualPage.Page.Width + 0.5);
            int height = (int)(_height * cropRect.Height / _visualPage.Page.Height + 0.5);
            return new System.Windows.Rect(viewPoint.X, viewPoint.Y, width, height);
        }

        /// <summary>
        /// For example, a page 612 units wide shown 1224 pixels wide maps x 100 to 200.
        /// </summary>
        internal System.Windows.Point ToViewPoint(double x, double y)
        {
            var x1 = (int)(_width * x / _visualPage.Page.Width + 0.5);
            var y1 = (int)(_height * y / _visualPage.Page.Height + 0.5);
            return new System.Windows.Point(x1, y1);
        }

        /// <summary>
        /// The reverse mapping, but its input is in visible-area coordinates: _x/_y are subtracted
        /// before scaling, and nothing is rounded.
        /// </summary>
        internal PdfPoint ToPagePoint(double x, double y)
        {
            var x1 = _visualPage.Page.Width * (x - _x) / _width;
            var y1 = _visualPage.Page.Height * (y - _y) / _height;
            return new PdfPoint(x1, y1);
        }

        /// <summary>
        /// Both corners are converted, so width and height come out in page units.
        /// </summary>
        internal PdfVisualRectangle ToPageRect(System.Windows.Rect bounds)
        {
            var pdfPoint1 = ToPagePoint(bounds.X, bounds.Y);
            var pdfPoint2 = ToPagePoint(bounds.X + bounds.Width, bounds.Y + bounds.Height);
            return new PdfVisualRectangle(pdfPoint1.X, pdfPoint1.Y, pdfPoint2.X - pdfPoint1.X, pdfPoint2.Y - pdfPoint1.Y);
        }

        /// <summary>
        /// While the queue's CloneMenu is positive, the finished tiles go to FindView. Once it is
        /// 0, a rendered completion during loading marks the page loaded and reports its index
        /// through ConnectLine. Completions outside loading, or from CancelTiles, change no loading
        /// state.
        /// </summary>
        protected override void CompleteTiles(IEnumerable<ConfigEventArgs> tiles, bool isRendered, int tag)
        {
            if (_tileQueue.CloneMenu > 0)
                _tileQueue.FindView(tiles);
            if (_tileQueue.CloneMenu == 0 && isRendered && _documentView != null && _isLoading)
            {
                _isLoaded = true;
                _isLoading = false;
                _needsReload = false;
                _documentView.ConnectLine(_documentView.Pages.IndexOf(this));
                if (_visualElement != null)
                    _visualElement.SortTextFile();
            }
        }

        /// <summary>
        /// Clears the loaded flag and reports this page's index to the document view through
        /// CloseSolution.
        /// </summary>
        internal void BeginLoading()
        {
            _isLoaded = false;
            _isLoading = true;
            if (_documentView != null)
                _documentView.CloseSolution(_documentView.Pages.IndexOf(this));
        }

        /// <summary>
        /// Does nothing unless a load is in progress.
        /// </summary>
        internal void CancelLoading()
        {
            if (_documentView != null && _isLoading)
            {
                _isLoaded = false;
                _needsReload = false;
                _isLoading = false;
                _documentView.CloneMemory(_documentView.Pages.IndexOf(this));
            }
        }

        /// <summary>
        /// Searches from the end of the list, so the last containing view wins. The visibility
        /// filter applies after the pick: if that view is hidden by ShowFormFields
        /// (PartitionFactory) or ShowAnnotations (others), null is returned rather than a view
        /// beneath it.
        /// </summary>
        internal EditorSet GetAnnotationViewAt(int x, int y)
        {
            EditorSet editorSet = null;
            for (var index = _annotationViews.Count - 1; index >= 0; --index)
            {
                if (_annotationViews[index].Contains(x, y))
                {
                    editorSet = _annotationViews[index];
                    break;
                }
            }
            if (editorSet != null)
            {
                if (editorSet is PartitionFactory)
                {
                    if (!_documentView.ShowFormFields)
                        editorSet = null;
                }
                else if (!_documentView.ShowAnnotations)
                    editorSet = null;
            }
            return editorSet;
        }

        /// <summary>
        /// Uses the same visibility filter as GetAnnotationViewAt, but returns every view for which
        /// QuoteBitmap(area) holds, in list order.
        /// </summary>
        internal List<EditorSet> GetAnnotationViewsInArea(System.Windows.Rect area)
        {
            var annotationViewList = new List<EditorSet>();
            for (var index = 0; index < _annotationViews.Count; ++index)
            {
                if (_annotationViews[index].QuoteBitmap(area) && (_annotationViews[index] is PartitionFactory && _documentView.ShowFormFields || !(_annotationViews[index] is PartitionFactory) && _documentView.ShowAnnotations))
                    annotationViewList.Add(_annotationViews[index]);
            }
            return annotationViewList;
        }

        /// <summary>
        /// Returns the union of the views' bounds; the ±999999 starting values are replaced by the
        /// first view's edges.
        /// </summary>
        internal System.Windows.Rect GetBounds(IEnumerable<EditorSet> annotationViewList)
        {
            var x1 = 999999;
            var num1 = -999999;
            var y1 = 999999;
            var num2 = -999999;
            foreach (var annotationView in annotationViewList)
            {
                if (annotationView.X < x1)
                    x1 = annotationView.X;
                if (annotationView.Y < y1)
                    y1 = annotationView.Y;
                if (annotationView.X + annotationView.Width > num1)
                    num1 = annotationView.X + annotationView.Width;
                if (annotationView.Y + annotationView.Height > num2)
                    num2 = annotationView.Y + annotationView.Height;
            }
            return new System.Windows.Rect(x1, y1, num1 - x1, num2 - y1);
        }

        /// <summary>
        /// ToggleConnection is cleared before the view leaves the list.
        /// </summary>
        internal void RemoveAnnotationView(EditorSet annotationView)
        {
            annotationView.ToggleConnection = null;
            _annotationViews.Remove(annotationView);
        }

        internal void ClearAnnotationViews()
        {
            for (var index = 0; index < _annotationViews.Count; ++index)
                _annotationViews[index].ToggleConnection = null;
            _annotationViews.Clear();
        }

        /// <summary>
        /// Uses Hidden, not Collapsed, so the elements keep their layout space. PartitionFactory
        /// views are left to ShowFormFields.
        /// </summary>
        internal void ShowAnnotations(bool visible)
        {
            for (var index = 0; index < _annotationViews.Count; ++index)
            {
                if (!(_annotationViews[index] is PartitionFactory) && _annotationViews[index].VisualElement != null)
                    _annotationViews[index].VisualElement.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            }
        }

        internal void ShowFormFields(bool visible)
        {
            for (var index = 0; index < _annotationViews.Count; ++index)
            {
                if (_annotationViews[index] is PartitionFactory && _annotationViews[index].VisualElement != null)
                    _annotationViews[index].VisualElement.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Replaces any selection with this single result; the return value is always false.
        /// </summary>
        internal bool SelectText(PdfVisualTextSearchResult selectedText)
        {
            _selectedTexts.Clear();
            _selectedTexts.Add(selectedText);
            if (_visualElement != null)
                (_visualElement as DockingPaneOptions).BatchBuildConnection(_selectedTexts);
            return false;
        }

        internal void SelectTexts(List<PdfVisualTextSearchResult> selection)
        {
            _selectedTexts.Clear();
            _selectedTexts.AddRange(selection);
            if (_visualElement != null)
                (_visualElement as DockingPaneOptions).BatchBuildConnection(_selectedTexts);
        }

        internal void ClearSelection()
        {
            _selectedTexts.Clear();
            if (_visualElement != null)
                (_visualElement as DockingPaneOptions).ExitVector();
        }

        /// <summary>
        /// Each annotation view needs a VisualElement here, unlike ShowAnnotations, which skips
        /// null ones.
        /// </summary>
        internal void UpdateCursors(bool mouseOver)
        {
            for (var index = 0; index < _annotationViews.Count; ++index)
            {
                if (_annotationViews[index].QuoteContext.Annotation.Type == PdfAnnotationType.Link && mouseOver)
                    _annotationViews[index].VisualElement.Cursor = Cursors.Hand;
                else
                    _annotationViews[index].VisualElement.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Orders pages by their index in the document view's Pages list; IndexOf results are
        /// small, so the subtraction cannot overflow.
        /// </summary>
        internal class PageOrderComparer : IComparer<NodeFactory>
        {
            public PageOrderComparer()
            {
            }

            public int Compare(NodeFactory x, NodeFactory y)
            {
                var num1 = x.DocumentView.Pages.IndexOf(x);
                var num2 = y.DocumentView.Pages.IndexOf(y);
                return num1 - num2;
            }
        }
    }
}
