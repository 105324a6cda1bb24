/*
 * Shows the pages one grid at a time. A grid holds up to rows × columns pages, and the current
 * page index picks which consecutive block of pages forms it. ArrangePages must run first. It
 * records the block index and each page's Row, Column, PageX and PageY, which GetPageRange,
 * PositionPages and IsPageInLayout then read. Column widths and row heights come from the widest
 * and tallest page in each, and pages are centered in their cells. GetFitWidthZoom picks the zoom
 * at which the row of pages holding a given index fills the viewport width.
 */
using MivaFen.View.Wpf;
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Layouts
{
    public class PdfFixedGridPageDisplayLayout : PdfPageDisplayLayout
    {
        /// <summary>
        /// Requested grid size, at least 1 each way. ArrangePages shrinks the grid it actually uses
        /// when there are fewer pages.
        /// </summary>
        private int _rows;
        private int _columns;

        /// <summary>
        /// Widest LayoutWidth per column and tallest LayoutHeight per row. They are reallocated on
        /// each ArrangePages call and sized by actualColumns and actualRows.
        /// </summary>
        private int[] _maxColumnWidths;
        private int[] _maxRowHeigths;
        /// <summary>
        /// Index of the block of rows × columns pages being shown. It stays 0 until ArrangePages
        /// sets it from the current page.
        /// </summary>
        private int _actualPageRowIndex;

        public PdfFixedGridPageDisplayLayout()
            : this(1, 1)
        {
        }

        public PdfFixedGridPageDisplayLayout(int rows, int columns)
        {
            // Counts below 1 become 1, so the block size rows × columns used as a divisor below is
            // never zero.
            if (rows < 1)
            {
                rows = 1;
            }
            if (columns < 1)
            {
                columns = 1;
            }

            _rows = rows;
            _columns = columns;

            _actualPageRowIndex = 0;
        }

        internal override int GetFitWidthZoom(List<PageContainer> pages, int pageIndex, int viewportWidth, int horizontalMargin, int columnGap, double dip)
        {
            // Finds the row of up to _columns pages that holds pageIndex. The list must not be
            // empty, because a zero count makes the divisor zero. With 3 columns and pageIndex 7,
            // the row covers indices 6 to 8, cut at pages.Count.
            int pageCountPerPageRow = Math.Min(_columns, pages.Count);
            int pageRowStart = (pageIndex / pageCountPerPageRow) * pageCountPerPageRow;
            int pageRowEnd = Math.Min(pages.Count, pageRowStart + pageCountPerPageRow);

            // pagesOutputWidth starts at one columnGap and adds each page's rotated width, scaled
            // by UserUnit × dip. contentWidth ends as n × (columnGap + 2) + horizontalMargin for n
            // pages, where the 2 is each page's border.
            double pagesOutputWidth = columnGap;
            int contentWidth = columnGap;
            for (int index = pageRowStart; index < pageRowEnd; index++)
            {
                var page = pages[index].VisualPage.Page;
                int[] pageImageBox = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * dip, page.UserUnit * dip);
                pagesOutputWidth += pageImageBox[2] - pageImageBox[0];
                contentWidth += columnGap + 2;
            }
            contentWidth = contentWidth - columnGap + horizontalMargin;

            // Example: two 600-wide pages, columnGap 10, horizontalMargin 20 and viewport 1300
            // give contentWidth 44 and pagesOutputWidth 1210. The zoom is then 100 × 1256 / 1210,
            // truncated to 103.
            return (int)((100 * (viewportWidth - contentWidth)) / pagesOutputWidth);
        }

        internal override void GetPageRange(List<PageContainer> pages, out int startIndex, out int endIndex)
        {
            // Only the current block is in range. The last block may be short, so the end is cut
            // at pages.Count.
            int pageCountPerGrid = _rows * _columns;
            startIndex = _actualPageRowIndex * pageCountPerGrid;
            endIndex = Math.Min(pages.Count, startIndex + pageCountPerGrid);
        }

        internal override void PositionPages(List<PageContainer> pages, int horizontalOffset, int verticalOffset)
        {
            int pageCountPerGrid = _rows * _columns;
            int gridStart = _actualPageRowIndex * pageCountPerGrid;
            int gridEnd = Math.Min(pages.Count, gridStart + pageCountPerGrid);

            // Pages outside the current block keep their earlier Left and Top.
            for (int i = gridStart; i < gridEnd; i++)
            {
                pages[i].Left = horizontalOffset + pages[i].PageX;
                pages[i].Top = verticalOffset + pages[i].PageY;
            }
        }

        internal override IntegerSize ArrangePages(List<PageContainer> pages, int currentPageIndex, int horizontalMargin, int columnGap, int verticalMargin, int rowGap, ActionLoader displayMode)
        {
            int layoutWidth = 0;
            int layoutHeight = 0;

            if (pages.Count > 0)
            {
                // The grid shrinks for small documents: with 3 columns, 2 rows and 2 pages it
                // becomes 2 columns by 1 row. The base class's drop-target mapping also reads
                // these two fields.
                actualColumns = Math.Min(_columns, pages.Count);
                actualRows = Math.Min(_rows, (pages.Count + actualColumns - 1) / actualColumns);

                this._maxColumnWidths = new int[actualColumns];
                this._maxRowHeigths = new int[actualRows];

                int pageCountPerGrid = _rows * _columns;
                // The grid index rounds down, as in IsPageInLayout. With 4 pages per grid, indices
                // 0..3 give grid 0 and indices 4..7 give grid 1.
                _actualPageRowIndex = currentPageIndex / pageCountPerGrid;
                int gridStart = _actualPageRowIndex * pageCountPerGrid;
                int gridEnd = Math.Min(pages.Count, gridStart + pageCountPerGrid);

                for (int pageIndex = gridStart; pageIndex < gridEnd; pageIndex++)
                {
                    // Offsets inside the block fill rows left to right. In a 2 × 3 grid showing
                    // block 1 (pages 6 to 11), page 10 has offset 4, so it goes to row 1, column
                    // 1.
                    int rowIndex = (pageIndex - gridStart) / actualColumns;
                    int columnIndex = (pageIndex - gridStart) % actualColumns;

                    if (_maxColumnWidths[columnIndex] < pages[pageIndex].LayoutWidth)
                    {
                        _maxColumnWidths[columnIndex] = pages[pageIndex].LayoutWidth;
                    }

                    if (_maxRowHeigths[rowIndex] < pages[pageIndex].LayoutHeight)
                    {
                        _maxRowHeigths[rowIndex] = pages[pageIndex].LayoutHeight;
                    }
                }

                // The second pass visits rows in order. When the row index changes, the previous
                // row's height is added to rowOffset and the column offset restarts at 0.
                int previousRowIndex = 0;
                int columnOffset = 0;
                int rowOffset = 0;
                for (int pageIndex = gridStart; pageIndex < gridEnd; pageIndex++)
                {
                    int rowIndex = (pageIndex - gridStart) / actualColumns;
                    int columnIndex = (pageIndex - gridStart) % actualColumns;

                    if (previousRowIndex != rowIndex)
                    {
                        rowOffset += _maxRowHeigths[previousRowIndex];
                        previousRowIndex = rowIndex;
                        columnOffset = 0;
                    }

                    var pageClient = pages[pageIndex];
                    pageClient.Row = rowIndex;
                    pageClient.Column = columnIndex;
                    // Pages are centered in a column as wide as its widest page. The + 1 leaves
                    // room for the border that is counted as 2 in GetFitWidthZoom.
                    pageClient.PageX = horizontalMargin + columnOffset + columnIndex * columnGap + 1 + (_maxColumnWidths[columnIndex] - pageClient.LayoutWidth) / 2;
                    pageClient.PageY = verticalMargin + rowOffset + rowIndex * rowGap + 1 + (_maxRowHeigths[rowIndex] - pageClient.LayoutHeight) / 2;

                    columnOffset += _maxColumnWidths[columnIndex];
                }

                // The layout size is the sum of the column widths and row heights, plus the gaps
                // between them and a margin on each side.
                for (int i = 0; i < _maxColumnWidths.Length; i++)
                {
                    layoutWidth += _maxColumnWidths[i];
                }
                layoutWidth += (actualColumns - 1) * columnGap + 2 * horizontalMargin;

                for (int i = 0; i < _maxRowHeigths.Length; i++)
                {
                    layoutHeight += _maxRowHeigths[i];
                }
                layoutHeight += (actualRows - 1) * rowGap + 2 * verticalMargin;

                // These two display modes leave one more rowGap below the last row.
                if (displayMode == ActionLoader.timerID || displayMode == ActionLoader.uriMap)
                {
                    layoutHeight += rowGap;
                }
            }

            return new IntegerSize(layoutWidth, layoutHeight);
        }

        internal override bool IsPageInLayout(int pageIndex)
        {
            // True only for pages in the block chosen by the last ArrangePages call.
            return _actualPageRowIndex == pageIndex / (_rows * _columns);
        }

        public override string ToString()
        {
            // A 1 × 1 grid gets a different display name than a larger grid.
            if (_rows == 1 && _columns == 1)
            {
                return DockingPaneScope.BatchBuildMethod(6790);
            }
            else
            {
                return DockingPaneScope.BatchBuildMethod(6813);
            }
        }
    }
}
