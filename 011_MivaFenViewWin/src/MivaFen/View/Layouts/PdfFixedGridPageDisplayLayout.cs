/*
 * Lays pages out in a fixed grid of rows by columns, one screen of rows*columns pages at a time.
 * ReduceGroup picks the screen that holds a given page index, sizes each column to its widest page
 * and each row to its tallest, centres each page in its cell and returns the total size. It also
 * stores the chosen screen in _startPage, which BatchBuildDatabase, OpenRegistry and
 * DisconnectFile read, so ReduceGroup has to run before them. FindComponent works on its own and
 * returns a value scaled by 100 from the viewport size and the widths of a run of pages.
 */
using MivaFen.Rendering;
using MivaFen.View.Win;
using System;
using System.Collections.Generic;

namespace MivaFen.View.Layouts
{
    /// <summary>
    /// Represents the page display layout that uses a fixed size grid to display pdf pages.
    /// </summary>
    public class PdfFixedGridPageDisplayLayout : PdfPageDisplayLayout
    {
        /// <summary>
        /// Grid dimensions, clamped to at least 1 by the constructor, so the rows*columns products
        /// used below as divisors and range sizes are never zero.
        /// </summary>
        private int _rowCount;
        private int _columnCount;

        /// <summary>
        /// Widest RebuildResource per column and tallest ResolveTextFile per row of the screen laid
        /// out last; rebuilt by each ReduceGroup call that gets a non-empty list.
        /// </summary>
        private int[] _width;
        private int[] _height;

        /// <summary>
        /// Zero-based number of the screen last chosen by ReduceGroup; stays 0 until that first
        /// runs.
        /// </summary>
        private int _startPage;

        /// <summary>
        /// Initializes a new instance of the PdfFixedGridPageDisplayLayout class.
        /// </summary>
        public PdfFixedGridPageDisplayLayout()
            : this(1, 1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfFixedGridPageDisplayLayout class with the specified number of rows and columns.
        /// </summary>
        public PdfFixedGridPageDisplayLayout(int rows, int columns)
        {
            // Zero and negative counts fall back to 1 instead of throwing.
            if (rows < 1)
            {
                rows = 1;
            }

            if (columns < 1)
            {
                columns = 1;
            }

            _rowCount = rows;
            _columnCount = columns;

            _startPage = 0;
        }

        internal override int FindComponent(List<DeviceDesigner> pages, int pageIndex, int viewportSize, int margin, int spacing, double zoom)
        {
            // Pages are taken in runs of number, and start rounds pageIndex down to its run.
            // Example: 3 columns and pageIndex 7 give start 6 and end min(Count, 9).
            var number = Math.Min(_columnCount, pages.Count);
            var start = (pageIndex / number) * number;
            var end = Math.Min(pages.Count, start + number);

            double width = spacing;
            var height = spacing;

            for (var index = start; index < end; ++index)
            {
                var page = pages[index].UpdatePane.Page;

                // Only the horizontal extent box[2]-box[0] of the box is used; both scale
                // arguments are UserUnit times zoom.
                var box = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * zoom, page.UserUnit * zoom);

                width += (box[2] - box[0]);
                // Height grows by spacing plus 2 for each page in the run, independent of page
                // sizes.
                height += (spacing + 2);
            }

            // Example: three pages, spacing 10 and margin 5 give 10 + 3*12 = 46, then 46 - 10 + 5
            // = 41.
            height = height - spacing + margin;

            // Free viewport space times 100 over the summed widths; the int cast truncates toward
            // zero. Example: 100*(500-41)/900 = 51.0 returns 51.
            var v = 100 * (viewportSize - height) / width;

            return (int)v;
        }

        internal override void BatchBuildDatabase(List<DeviceDesigner> pages, out int startIndex, out int endIndex)
        {
            // Range of the screen chosen by the last ReduceGroup call, end exclusive. Example: 2
            // by 2 grid and _startPage 1 give 4 to 8, cut to 6 when there are six pages.
            var number = _rowCount * _columnCount;
            startIndex = _startPage * number;
            endIndex = Math.Min(pages.Count, startIndex + number);
        }

        internal override void OpenRegistry(List<DeviceDesigner> pages, int offsetX, int offsetY)
        {
            // Unlike the base version, only pages on the current screen are moved.
            var number = _rowCount * _columnCount;
            var start = _startPage * number;
            var end = Math.Min(pages.Count, start + number);
            for (var index = start; index < end; ++index)
            {
                pages[index].PrintOptions = offsetX + pages[index].ShowSelection;
                pages[index].ShowActivity = offsetY + pages[index].CloneAction;
            }
        }

        internal override ServerInvoker ReduceGroup(List<DeviceDesigner> pages, int pageIndex, int horizontalMargin, int horizontalSpacing, int verticalMargin, int verticalSpacing, RegistryInfo layoutType)
        {
            var width = 0;
            var height = 0;

            if (pages.Count > 0)
            {
                // actualRows counts rows over all pages, capped by the grid: 2 rows, 3 columns and
                // 4 pages give 3 columns and min(2, (4+2)/3) = 2 rows.
                actualColumns = Math.Min(_columnCount, pages.Count);
                actualRows = Math.Min(_rowCount, (pages.Count + actualColumns - 1) / actualColumns);

                _width = new int[actualColumns];
                _height = new int[actualRows];

                var pageCount = _rowCount * _columnCount;

                // The screen number is pageIndex divided by the page count per screen, rounded down.
                // Example: 4 pages per screen maps pageIndex 0..3 to 0, 4..7 to 1 and 8 to 2.
                _startPage = pageIndex / pageCount;

                var startPage = _startPage * pageCount;
                var endPage = Math.Min(pages.Count, startPage + pageCount);
                // First pass fills the screen row by row; each column keeps its largest
                // RebuildResource and each row its largest ResolveTextFile.
                for (var index = startPage; index < endPage; ++index)
                {
                    var row = (index - startPage) / actualColumns;
                    var col = (index - startPage) % actualColumns;

                    if (_width[col] < pages[index].RebuildResource)
                    {
                        _width[col] = pages[index].RebuildResource;
                    }

                    if (_height[row] < pages[index].ResolveTextFile)
                    {
                        _height[row] = pages[index].ResolveTextFile;
                    }
                }

                var rowIndex = 0;
                var rowStart = 0;
                var rowHeight = 0;
                // Second pass places pages: rowStart sums the widths of earlier columns in the
                // row, and rowHeight sums the heights of earlier rows, added when the row changes.
                for (var index = startPage; index < endPage; ++index)
                {
                    var row = (index - startPage) / actualColumns;
                    var col = (index - startPage) % actualColumns;

                    if (rowIndex != row)
                    {
                        rowHeight += _height[rowIndex];
                        rowIndex = row;
                        rowStart = 0;
                    }

                    pages[index].IncreasePage = row;
                    pages[index].UpdateStub = col;
                    // Half the leftover cell width centres the page, and integer division drops an
                    // odd pixel. Example: column 0 width 100, column 1 width 80, page width 60 in
                    // column 1 gives horizontalMargin + 100 + horizontalSpacing + 1 + 10.
                    pages[index].ShowSelection = horizontalMargin + rowStart + col * horizontalSpacing + 1 + ((_width[col] - pages[index].RebuildResource) / 2);
                    pages[index].CloneAction = verticalMargin + rowHeight + row * verticalSpacing + 1 + ((_height[row] - pages[index].ResolveTextFile) / 2);
                    rowStart += _width[col];
                }

                for (var index = 0; index < _width.Length; ++index)
                {
                    width += _width[index];
                }

                // Spacing goes only between columns; margins go on both sides.
                width += (actualColumns - 1) * horizontalSpacing + 2 * horizontalMargin;

                for (var index = 0; index < _height.Length; ++index)
                {
                    height += _height[index];
                }

                height += (actualRows - 1) * verticalSpacing + 2 * verticalMargin;

                var pageLayoutType = layoutType;

                // Start and OneColumn layout types get one extra vertical spacing added to the
                // height.
                if (pageLayoutType == RegistryInfo.Start || pageLayoutType == RegistryInfo.OneColumn)
                {
                    height += verticalSpacing;
                }
            }

            // An empty list returns a zero size and leaves _startPage, the arrays and the actual
            // counts unchanged.
            return new ServerInvoker(width, height);
        }

        /// <summary>
        /// True when pageIndex lies on the screen laid out last. Here the screen number is rounded
        /// down, as in ReduceGroup.
        /// </summary>
        internal override bool DisconnectFile(int pageIndex)
        {
            var pageCount = _rowCount * _columnCount;
            var currentPageLayoutRow = pageIndex / pageCount;
            // Example: in a 2 by 2 grid, pageIndex 5 maps to screen 1.
            return (_startPage == currentPageLayoutRow);
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents the page display layout.
        /// </summary>
        /// <returns>The name of the page display layout.</returns>
        public override string ToString()
        {
            // A 1 by 1 grid gets one name and any larger grid another; both come from
            // DatabaseDesigner.ConnectActivity.
            if (_rowCount == 1 && _columnCount == 1)
            {
                return DatabaseDesigner.ConnectActivity(6906);
            }

            return DatabaseDesigner.ConnectActivity(6929);
        }
    }
}
