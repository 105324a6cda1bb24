/*
 * Lays out PDF pages in a grid whose column count is either fixed or, in automatic mode, chosen
 * from the viewport width. ArrangePages first finds the widest page in each column and the tallest
 * page in each row. It then places every page inside its cell, writing Row, Column, PageX and
 * PageY into each PageContainer, and returns the total size of the grid. In automatic mode
 * SetViewportSize must be called before ArrangePages, because both the column count and the
 * horizontal spacing are taken from the stored viewport width. GetFitWidthZoom uses the same
 * column count to find a zoom that makes one row of pages fill a given width.
 */
namespace MivaFen.View.Layouts
{
    using Rendering;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents column based PDF pages layout.
    /// </summary>
    public class PdfColumnBasedPageDisplayLayout
        : PdfPageDisplayLayout
    {
        #region Internal variables
        /// <summary>
        /// Requested column count: 0 means automatic, 1 or more is a fixed count.
        /// </summary>
        private int columns;
        private int viewportWidth;
        private int viewportHeight;
        /// <summary>
        /// Widest LayoutWidth seen in each column, and tallest LayoutHeight seen in each row. Both
        /// arrays are rebuilt on every ArrangePages call.
        /// </summary>
        private int[] columnWidths;
        private int[] rowHeights;
        #endregion Internal variables

        #region Construction
        /// <summary>
        /// Initializes new instance of the PdfColumnBasedPageDisplayLayout using one column layout mode.
        /// </summary>
        public PdfColumnBasedPageDisplayLayout()
            : this(1)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfColumnBasedPageDisplayLayout.
        /// </summary>
        /// <param name="columns">Number of pages in a row. Pass 0 for an automatic layout.
        ///                       Negative values are not allowed.</param>		
        public PdfColumnBasedPageDisplayLayout(int columns)
        {
            // A negative count is turned into 1, so the field always holds 0 or a positive value.
            if (columns < 0)
            {
                columns = 1;
            }
            this.columns = columns;
        }
        #endregion Construction

        #region Public properties
        /// <summary>
        /// Only automatic mode reads the viewport size, in GetColumnCount and in the gap
        /// calculation of ArrangePages.
        /// </summary>
        internal override bool NeedsViewportSize
        {
            get
            {
                return this.columns == 0;
            }
        }
        #endregion Public properties

        #region Internal methods
        internal override void SetViewportSize(int width, int height)
        {
            this.viewportWidth = width;
            this.viewportHeight = height;
        }

        /// <summary>
        /// Returns a zoom percentage at which the row holding currentPageIndex fills availableSize.
        /// Page widths are measured at zoomFactor, so the result is relative to that scale.
        /// </summary>
        internal override int GetFitWidthZoom(List<Wpf.PageContainer> pageProcessingInfos, int currentPageIndex, int availableSize, int pageOffsetY, int pageSpacing, double zoomFactor)
        {
            // Automatic mode counts as one column here. The count is capped at the number of
            // pages.
            int num = Math.Min(this.columns == 0 ? 1 : this.columns, pageProcessingInfos.Count);
            // Index of the first page in the current row. For example, with 3 columns and current
            // page 7 this gives 6, and the row runs up to index 9 or the page count, whichever is
            // smaller.
            int num2 = currentPageIndex / num * num;
            int num3 = Math.Min(pageProcessingInfos.Count, num2 + num);
            double num4 = 0.0;
            int accumulateY = pageOffsetY;
            for (int i = num2; i < num3; i++)
            {
                PdfPage page = pageProcessingInfos[i].VisualPage.Page;
                int[] array = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * zoomFactor, page.UserUnit * zoomFactor);
                num4 += (double)(array[2] - array[0]);
                // Each page adds its spacing plus 2 for its one-pixel border on each side.
                accumulateY += pageSpacing + 2;
            }
            // Drops the spacing after the last page and adds the outer offset a second time.
            // Example: 2 pages, offset 10, spacing 5 gives 10+7+7=24, then 24-5+10=29. If
            // availableSize is 1229 and the widths sum to 600, the result is 100*1200/600=200.
            accumulateY = accumulateY - pageSpacing + pageOffsetY;
            return (int)(100.0 * (double)(availableSize - accumulateY) / num4);
        }

        /// <summary>
        /// Computes the grid and writes each page's position. On an empty list the size stays (0,
        /// 0).
        /// </summary>
        internal override Wpf.IntegerSize ArrangePages(List<Wpf.PageContainer> pageProcessingInfos, int pageOffsetX, int pageOffsetY, int pageOffsetXMin, int pageOffsetYMin, int maxPageHeight, Wpf.ActionLoader orientation)
        {
            int num = 0;
            int num2 = 0;
            if (pageProcessingInfos.Count > 0)
            {
                this.actualColumns = this.GetColumnCount(pageProcessingInfos, pageOffsetXMin, maxPageHeight);
                // Row count is found by ceiling division. For example, 7 pages in 3 columns give 3
                // rows.
                this.actualRows = (pageProcessingInfos.Count + this.actualColumns - 1) / this.actualColumns;
                this.columnWidths = new int[this.actualColumns];
                this.rowHeights = new int[this.actualRows];
                int num3 = 0;
                while (num3 < pageProcessingInfos.Count)
                {
                    int num4 = num3 / this.actualColumns;
                    int num5 = num3 % this.actualColumns;
                    if (this.columnWidths[num5] < pageProcessingInfos[num3].LayoutWidth)
                    {
                        this.columnWidths[num5] = pageProcessingInfos[num3].LayoutWidth;
                    }

                    if (this.rowHeights[num4] < pageProcessingInfos[num3].LayoutHeight)
                    {
                        this.rowHeights[num4] = pageProcessingInfos[num3].LayoutHeight;
                    }

                    num3++;
                }

                for (int col = 0; col < this.columnWidths.Length; col++)
                {
                    num += this.columnWidths[col];
                }

                // num6 is the gap between columns and num7 is the left and right margin. Both
                // start at fixed values and are recalculated only in automatic mode with more than
                // one column.
                int num6 = pageOffsetXMin;
                int num7 = pageOffsetY;
                if (this.columns == 0 && this.actualColumns > 1)
                {
                    // Spreads the free width over columns+1 equal gaps, rounding up. Example:
                    // viewport 1000 with two 300-pixel columns gives (1000-600+2)/3=134.
                    num6 = (this.viewportWidth - num + this.actualColumns) / (this.actualColumns + 1);
                    num7 = num6;
                    if (num6 < pageOffsetY)
                    {
                        // If the even gap would be smaller than pageOffsetY, the margins stay at
                        // pageOffsetY and the rest is shared over the inner gaps. With pageOffsetY
                        // 150 in the example above, the gap becomes (1000-600-300)/1=100.
                        num6 = (this.viewportWidth - num - 2 * pageOffsetY + this.actualColumns - 2) / (this.actualColumns - 1);
                        num7 = pageOffsetY;
                    }
                }

                // num8 is the current row, num9 is the summed width of the earlier columns in that
                // row, and num10 is the summed height of the rows above.
                int num8 = 0;
                int num9 = 0;
                int num10 = 0;
                int num11 = 0;
                while (num11 < pageProcessingInfos.Count)
                {
                    int num12 = num11 / this.actualColumns;
                    int num13 = num11 % this.actualColumns;
                    if (num8 != num12)
                    {
                        num10 += this.rowHeights[num8];
                        num8 = num12;
                        num9 = 0;
                    }

                    pageProcessingInfos[num11].Row = num12;
                    pageProcessingInfos[num11].Column = num13;
                    // Each page is centred within its column width and row height. The +1 skips
                    // the border counted in LayoutWidth.
                    pageProcessingInfos[num11].PageX = num7 + num9 + num13 * num6 + 1 + (this.columnWidths[num13] - pageProcessingInfos[num11].LayoutWidth) / 2;
                    // maxPageHeight is used as the vertical gap between rows, and pageOffsetYMin
                    // as the top margin.
                    pageProcessingInfos[num11].PageY = pageOffsetYMin + num10 + num12 * maxPageHeight + 1 + (this.rowHeights[num12] - pageProcessingInfos[num11].LayoutHeight) / 2;
                    num9 += this.columnWidths[num13];
                    num11++;
                }

                // Total width is the column widths plus the inner gaps plus both side margins.
                num += (this.actualColumns - 1) * num6 + 2 * num7;
                for (int row = 0; row < this.rowHeights.Length; row++)
                {
                    num2 += this.rowHeights[row];
                }

                num2 += (this.actualRows - 1) * maxPageHeight + 2 * pageOffsetYMin;
                // Adds one more maxPageHeight to the height when the orientation's underlying
                // value is 1 or 2.
                if ((uint)((int)orientation - 1) <= 1u)
                {
                    num2 += maxPageHeight;
                }
            }

            return new Wpf.IntegerSize(num, num2);
        }
        #endregion Internal methods

        #region Private methods
        /// <summary>
        /// In automatic mode it tries 2, 3 and more columns. For each count it sums the widest page
        /// of every column plus columns+1 gaps of pageOffsetXMin. It stops at the first count that
        /// is too wide or larger than the page count, then steps back by one. Example: five
        /// 300-pixel pages, gap 10, viewport 1000: 2 columns need 630 and 3 need 940, both of which
        /// fit, while 4 need 1250, so the result is 3. If even 2 columns do not fit, the result is
        /// 1.
        /// </summary>
        private int GetColumnCount(List<Wpf.PageContainer> pageProcessingInfos, int pageOffsetXMin, int maxPageHeight)
        {
            int num = 1;
            if (this.columns >= 1)
            {
                num = Math.Min(this.columns, pageProcessingInfos.Count);
            }
            else if (pageProcessingInfos.Count > 0)
            {
                while (true)
                {
                    num++;
                    int num2 = 0;
                    for (int i = 0; i < num; i++)
                    {
                        int num3 = 0;
                        int num4 = i;
                        while (num4 < pageProcessingInfos.Count)
                        {
                            if (num3 < pageProcessingInfos[num4].LayoutWidth)
                            {
                                num3 = pageProcessingInfos[num4].LayoutWidth;
                            }

                            num4 += num;
                        }

                        num2 += num3;
                    }

                    num2 += (num + 1) * pageOffsetXMin;
                    if (num2 > this.viewportWidth)
                    {
                        break;
                    }

                    int num5 = num;
                    int num6 = pageProcessingInfos.Count;
                    if (num5 > num6)
                    {
                        break;
                    }
                }

                num--;
            }

            return num;
        }

        /// <summary>
        /// Retrieves a string containing the friendly name of this object.
        /// </summary>
        /// <returns>String describing the layout.</returns>
        public override string ToString()
        {
            // Each of the three modes (automatic, one column, several columns) returns its own
            // resource string.
            if (this.columns == 0)
            {
                return Wpf.DockingPaneScope.BatchBuildMethod(6699);
            }

            if (this.columns == 1)
            {
                return Wpf.DockingPaneScope.BatchBuildMethod(6730);
            }

            return Wpf.DockingPaneScope.BatchBuildMethod(6757);
        }
        #endregion Private methods

        #region Helper classes
        /// <summary>
        /// Holds a page and four rectangles, each stored as left, top, right, bottom. All four
        /// start at zero.
        /// </summary>
        internal class MappedTile
        {
            private Wpf.PageContainer pageProcessingInfo;
            private int[][] regions;

            internal MappedTile(Wpf.PageContainer pageProcessingInfo)
            {
                this.pageProcessingInfo = pageProcessingInfo;
                this.regions = new int[4][];
                this.regions[0] = new int[4];
                this.regions[1] = new int[4];
                this.regions[2] = new int[4];
                this.regions[3] = new int[4];
            }

            internal Wpf.PageContainer Page
            {
                get
                {
                    return this.pageProcessingInfo;
                }
            }

            internal int[][] Regions
            {
                get
                {
                    return this.regions;
                }
            }

            /// <summary>
            /// Returns the index of the first rectangle that contains the point, edges included, or
            /// -1 if none does.
            /// </summary>
            internal int FindRegion(int location_x, int location_y)
            {
                int result = -1;
                for (int i = 0; i < this.regions.Length; i++)
                {
                    int[] array = this.regions[i];
                    if (location_x >= array[0] && location_x <= array[2] && location_y >= array[1] && location_y <= array[3])
                    {
                        result = i;
                        break;
                    }
                }

                return result;
            }
        }
        #endregion Helper classes
    }
}
