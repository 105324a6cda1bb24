/*
 * Arranges page views in a grid with a fixed number of rows, filling each column top to bottom
 * before starting the next. ReduceGroup gives each page its row, column and pixel position,
 * centring it within the widest page of its column and the tallest of its row, and returns the
 * total display size. FindComponent works out a zoom percentage that fits one page to the
 * available width.
 */
using System;
using System.Collections.Generic;
using MivaFen.View.Win;
using MivaFen.Rendering;

namespace MivaFen.View.Layouts
{
    /// <summary>
    /// Represents the page layout with specified number of page rows.
    /// When row count equals one the layout is equivalent to horizontal layout.
    /// </summary>
    public class PdfRowBasedPageDisplayLayout : PdfPageDisplayLayout
    {
        private int rows;
        private int[] usedColumnWidths;
        private int[] usedRowHeights;

        /// <summary>
        /// Initializes new instance of <see cref="PdfRowBasedPageDisplayLayout"/> class with 1 row.
        /// </summary>
        public PdfRowBasedPageDisplayLayout() : this(1) { }

        /// <summary>
        /// Initializes new instance of <see cref="PdfRowBasedPageDisplayLayout"/> class with specified number of rows.
        /// Row count less than 1 is treated as 1.
        /// </summary>
        /// <param name="rows">Row count.</param>
        public PdfRowBasedPageDisplayLayout(int rows)
        {
            if (rows < 1) rows = 1;
            this.rows = rows;
        }

        internal override int FindComponent(List<DeviceDesigner> visualPages,
                                                   int pageIndex,
                                                   int mapWidth,
                                                   int visualPageOffset,
                                                   int visualPageSeparator,
                                                   double mapScale)
        {
            PdfPage firstPage = visualPages[pageIndex].UpdatePane.Page;
            int[] imageBox = PdfPageRenderer.GetImageBoxForVisual(firstPage.VisibleBox, firstPage.Rotation, firstPage.UserUnit * mapScale, firstPage.UserUnit * mapScale);
            int width = imageBox[2] - imageBox[0];

            // Width fitted is mapWidth less an offset on each side and 2 pixels; with mapWidth
            // 1000, offset 10 and a page 488 wide at that scale, 100 × 978 / 488 truncates to 200.
            return (int)(100.0 * (mapWidth - 2 * visualPageOffset - 2) / width);
        }

        internal override ServerInvoker ReduceGroup(List<DeviceDesigner> visualPages,
                                                             int pageIndex,
                                                             int offsetX,
                                                             int separatorX,
                                                             int offsetY,
                                                             int separatorY,
                                                             RegistryInfo displayMode)
        {

            int displayWidth = 0, displayHeight = 0;
            if (visualPages.Count > 0)
            {
                // Rows never exceed the page count and columns round up: 5 pages in 2 rows give 3
                // columns, while 3 pages with 10 rows give 3 rows in one column.
                actualRows = Math.Min(this.rows, visualPages.Count);
                actualColumns = (visualPages.Count + actualRows - 1) / actualRows;

                usedColumnWidths = new int[actualColumns];
                usedRowHeights = new int[actualRows];

                for (int i = 0; i < visualPages.Count; i++)
                {
                    // Column-major placement: page 4 of 5 with 2 rows lands in row 0, column 2.
                    int row = i % actualRows; int column = i / actualRows;

                    // Each column takes the largest RebuildResource of its pages and each row the
                    // largest ResolveTextFile.
                    if (usedColumnWidths[column] < visualPages[i].RebuildResource) usedColumnWidths[column] = visualPages[i].RebuildResource;
                    if (usedRowHeights[row] < visualPages[i].ResolveTextFile) usedRowHeights[row] = visualPages[i].ResolveTextFile;
                }

                int lastColumn = 0;
                int diffWidth = 0;
                int diffHeight = 0;
                for (int i = 0; i < visualPages.Count; i++)
                {
                    int row = i % actualRows; int column = i / actualRows;

                    // A column's pages come consecutively, so the running width grows only when
                    // the column changes, and the running height restarts at the top.
                    if (lastColumn != column)
                    {
                        diffWidth += usedColumnWidths[lastColumn];
                        lastColumn = column;
                        diffHeight = 0;
                    }

                    visualPages[i].IncreasePage = row;
                    visualPages[i].UpdateStub = column;
                    // A page smaller than its cell is centred in it: with columns 600 and 500
                    // wide, offsetX 10, separatorX 8 and a 480-wide page in column 1, x is 10 +
                    // 600 + 8 + 1 + 10 = 629.
                    visualPages[i].ShowSelection = offsetX + diffWidth + column * separatorX + 1 + (usedColumnWidths[column] - visualPages[i].RebuildResource) / 2;
                    visualPages[i].CloneAction = offsetY + diffHeight + row * separatorY + 1 + (usedRowHeights[row] - visualPages[i].ResolveTextFile) / 2;

                    diffHeight += usedRowHeights[row];

                }

                for (int i = 0; i < usedColumnWidths.Length; i++)
                {
                    displayWidth += usedColumnWidths[i];
                }

                // Column widths plus one separator between each pair of columns and the offset on
                // both sides.
                displayWidth += (actualColumns - 1) * separatorX + 2 * offsetX;

                for (int i = 0; i < usedRowHeights.Length; i++)
                {
                    displayHeight += usedRowHeights[i];
                }

                displayHeight += (actualRows - 1) * separatorY + 2 * offsetY;

                switch (displayMode)
                {
                    case RegistryInfo.Book2Up:
                    case RegistryInfo.Book2UpPageZero:
                        // The two book display modes add one more vertical separator to the
                        // height.
                        displayHeight += separatorY;
                        break;
                }
            }

            // With no pages the size is 0 by 0 and the stored column and row arrays keep their
            // previous contents.
            return new ServerInvoker(displayWidth, displayHeight);
        }


        /// <summary>
        /// Returns a string that represents the current layout.
        /// </summary>
        /// <returns>The string that represents the current layout.</returns>
        public override string ToString()
        {
            // Two strings are possible: one for a single row, another for any larger count.
            if (rows == 1) return DatabaseDesigner.ConnectActivity(6950);
            return DatabaseDesigner.ConnectActivity(6971);
        }

    }
}
