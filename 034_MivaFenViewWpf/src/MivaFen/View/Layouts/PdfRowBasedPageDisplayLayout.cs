/*
 * Lays out every page on a fixed number of rows, filling each column top to bottom before moving
 * right, so the column count grows with the page count. Column widths and row heights come from
 * the widest and tallest page in each, and pages are centered in their cells. The base class
 * defaults keep all pages in range and positioned. GetFitWidthZoom fits the width of a single
 * page.
 */
using MivaFen.View.Wpf;
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Layouts
{
    /// <summary>
    /// Represents page display layout that arranges pages on a fixed number of rows.
    /// </summary>
    public class PdfRowBasedPageDisplayLayout : PdfPageDisplayLayout
    {
        /// <summary>
        /// Requested row count, at least 1. ArrangePages uses fewer rows when there are fewer
        /// pages.
        /// </summary>
        private int _rowsCount;
        /// <summary>
        /// Widest page per column and tallest page per row, rebuilt on every ArrangePages call.
        /// </summary>
        private int[] _maxColumnWidths;
        private int[] _maxRowHeigths;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRowBasedPageDisplayLayout"/> class.
        /// </summary>
        public PdfRowBasedPageDisplayLayout()
            : this(1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRowBasedPageDisplayLayout"/> class.
        /// </summary>
        public PdfRowBasedPageDisplayLayout(int rows)
        {
            if (rows < 1)
            {
                rows = 1;
            }

            _rowsCount = rows;
        }

        internal override int GetFitWidthZoom(List<PageContainer> pages, int pageIndex, int viewportWidth, int horizontalMargin, int columnGap, double dip)
        {
            // Only the page at pageIndex counts. The zoom is the viewport width, less both margins
            // and the 2 border pixels, divided by that page's width at dip scale. Example:
            // viewport 1000, margin 20 and a 478-wide page give 100 × 958 / 478, truncated to 200.
            var page = pages[pageIndex].VisualPage.Page;
            int[] pageImageBox = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * dip, page.UserUnit * dip);
            int pageImageWidth = pageImageBox[2] - pageImageBox[0];
            return (int)((100.0 * (viewportWidth - 2 * horizontalMargin - 2)) / pageImageWidth);
        }

        internal override IntegerSize ArrangePages(List<PageContainer> pages, int currentPageIndex, int horizontalMargin, int columnGap, int verticalMargin, int rowGap, ActionLoader displayMode)
        {
            int layoutWidth = 0;
            int layoutHeight = 0;

            if (pages.Count > 0)
            {
                // Example: 3 rows and 7 pages give 3 columns. Page 4 goes to row 1, column 1, and
                // page 6 to row 0, column 2.
                actualRows = Math.Min(_rowsCount, pages.Count);
                actualColumns = (pages.Count + actualRows - 1) / actualRows;

                this._maxColumnWidths = new int[actualColumns];
                this._maxRowHeigths = new int[actualRows];

                for (int i = 0; i < pages.Count; i++)
                {
                    int actuallRowIndex = i % actualRows;
                    int actuallColumnIndex = i / actualRows;

                    if (_maxColumnWidths[actuallColumnIndex] < pages[i].LayoutWidth)
                    {
                        _maxColumnWidths[actuallColumnIndex] = pages[i].LayoutWidth;
                    }

                    if (_maxRowHeigths[actuallRowIndex] < pages[i].LayoutHeight)
                    {
                        _maxRowHeigths[actuallRowIndex] = pages[i].LayoutHeight;
                    }
                }

                // Pages are visited column by column. When the column changes, the previous
                // column's width is added to columnOffset and rowOffset restarts at 0.
                int previousColumnIndex = 0;
                int columnOffset = 0;
                int rowOffset = 0;
                for (int i = 0; i < pages.Count; i++)
                {
                    int actuallRowIndex = i % actualRows;
                    int actuallColumnIndex = i / actualRows;

                    if (previousColumnIndex != actuallColumnIndex)
                    {
                        columnOffset += _maxColumnWidths[previousColumnIndex];
                        previousColumnIndex = actuallColumnIndex;
                        rowOffset = 0;
                    }

                    var page = pages[i];
                    page.Row = actuallRowIndex;
                    page.Column = actuallColumnIndex;
                    // Each page is centered in its cell. The + 1 matches the border that
                    // GetFitWidthZoom allows for.
                    page.PageX = horizontalMargin + columnOffset + actuallColumnIndex * columnGap + 1 + (_maxColumnWidths[actuallColumnIndex] - page.LayoutWidth) / 2;
                    page.PageY = verticalMargin + rowOffset + actuallRowIndex * rowGap + 1 + (_maxRowHeigths[actuallRowIndex] - page.LayoutHeight) / 2;

                    // The next page in this column starts below the tallest page of the current
                    // row.
                    rowOffset += _maxRowHeigths[actuallRowIndex];
                }

                // The layout size is the sum of all column widths and row heights, plus the gaps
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

                // These two display modes leave one extra rowGap below the last row.
                if (displayMode == ActionLoader.timerID || displayMode == ActionLoader.uriMap)
                {
                    layoutHeight += rowGap;
                }
            }

            return new IntegerSize(layoutWidth, layoutHeight);
        }

        public override string ToString()
        {
            // A single row gets a different display name than several rows.
            if (_rowsCount == 1)
            {
                return DockingPaneScope.BatchBuildMethod(6834);
            }
            else
            {
                return DockingPaneScope.BatchBuildMethod(6855);
            }
        }
    }
}
