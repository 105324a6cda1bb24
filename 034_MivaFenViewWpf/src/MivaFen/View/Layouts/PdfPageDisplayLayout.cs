/*
 * Base for the page layouts, and home of the drag-and-drop hit testing they share. The virtual
 * members describe a layout that keeps every page in range at zoom 100 and arranges nothing.
 * Derived layouts override ArrangePages to set each page's Row, Column, PageX and PageY and the
 * actualRows and actualColumns fields. GetDropTarget builds a matrix of the visible pages indexed
 * by Row and Column. It splits the area around each page into four quadrant regions that reach
 * halfway into the gaps and out to ±999999 at the outer edges. It then returns the page whose
 * region holds the point, with a text for the side the point is on. The region mapping picks a
 * single-column, single-row or full-grid variant from actualColumns and actualRows.
 */
using MivaFen.View.Wpf;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Layouts
{
    /// <summary>
    /// Represents page display layout logic for the viewer.
    /// </summary>
    public abstract class PdfPageDisplayLayout
    {
        /// <summary>
        /// These are set by the derived ArrangePages and read by keyboard navigation, so navigation
        /// depends on a layout having been computed first.
        /// </summary>
        protected int actualRows;
        protected int actualColumns;

        protected PdfPageDisplayLayout() { }

        /// <summary>
        /// Both viewport members do nothing by default; a layout that depends on the viewport
        /// overrides them.
        /// </summary>
        internal virtual bool NeedsViewportSize
        {
            get { return false; }
        }

        internal virtual void SetViewportSize(int currentPageIndex, int count)
        {

        }

        internal virtual int GetFitWidthZoom(List<PageContainer> pages, int pageIndex, int viewportWidth, int horizontalMargin, int columnGap, double dip)
        {
            // The default zoom is a constant 100, whatever the viewport or pages.
            return 100;
        }

        internal virtual void GetPageRange(List<PageContainer> pages, out int startIndex, out int endIndex)
        {
            // By default every page is in range, from 0 up to but not including pages.Count.
            startIndex = 0;
            endIndex = pages.Count;
        }

        internal virtual void PositionPages(List<PageContainer> pages, int horizontalOffset, int verticalOffset)
        {
            // Adds the given offsets to each page's layout coordinates. The fixed grid overrides
            // this to move only its current block.
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].Left = horizontalOffset + pages[i].PageX;
                pages[i].Top = verticalOffset + pages[i].PageY;
            }
        }

        internal virtual IntegerSize ArrangePages(List<PageContainer> pages, int currentPageIndex, int horizontalMargin, int columnGap, int verticalMargin, int rowGap, ActionLoader displayMode)
        {
            // The default arranges nothing and reports a zero size, leaving actualRows and
            // actualColumns unchanged.
            return default(IntegerSize);
        }

        internal virtual bool IsPageInLayout(int pageIndex)
        {
            // By default every page counts as part of the layout.
            return true;
        }

        internal PageContainer GetDropTarget(HashSet<PageContainer> visibleTiles, double horizontalOffset, double verticalOffset, out string neighborText)
        {
            // Scans the matrix row by row and returns the first tile whose region contains the
            // point, or null with an empty neighborText if none does. The offsets are truncated to
            // int before the test.
            neighborText = string.Empty;

            PdfColumnBasedPageDisplayLayout.MappedTile[,] matrix = BuildTileMatrix(visibleTiles);

            int rows = matrix.GetLength(0);
            int columns = matrix.GetLength(1);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    var tile = matrix[i, j];
                    if (tile != null)
                    {
                        int neighborPosition = tile.FindRegion((int)horizontalOffset, (int)verticalOffset);
                        // A result other than -1 is taken as a quadrant index: 0 top-left, 1
                        // top-right, 2 bottom-left, 3 bottom-right. With more than one column the
                        // text depends on the left or right half, otherwise on the upper or lower
                        // half.
                        if (neighborPosition != -1)
                        {
                            if (actualColumns > 1)
                            {
                                neighborText = GetHorizontalNavigationText(neighborPosition);
                            }
                            else
                            {
                                neighborText = GetVerticalNavigationText(neighborPosition);
                            }
                            return tile.Page;
                        }
                    }
                }
            }

            return null;
        }

        private string GetVerticalNavigationText(int neighborPosition)
        {
            // Quadrants 0 and 1 (upper half) share one text, and 2 and 3 (lower half) share
            // another. Any other value gives an empty string.
            switch (neighborPosition)
            {
                case 0:
                case 1:
                    {
                        return DockingPaneScope.BatchBuildMethod(5815);
                    }
                case 2:
                case 3:
                    {
                        return DockingPaneScope.BatchBuildMethod(5822);
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        private string GetHorizontalNavigationText(int neighborPosition)
        {
            // Quadrants 0 and 2 (left half) share one text, and 1 and 3 (right half) share
            // another.
            switch (neighborPosition)
            {
                case 0:
                case 2:
                    {
                        return DockingPaneScope.BatchBuildMethod(5835);
                    }
                case 1:
                case 3:
                    {
                        return DockingPaneScope.BatchBuildMethod(5844);
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        private PdfColumnBasedPageDisplayLayout.MappedTile[,] BuildTileMatrix(HashSet<PageContainer> visibleTiles)
        {
            // Cell [r, c] holds the visible page whose Row is minRow + r and Column is minColumn +
            // c. Cells without a visible page stay null. Example: visible pages in rows 2 to 3 and
            // columns 0 to 1 give a 2 × 2 matrix.
            GetTileRange(visibleTiles, out int minRow, out int minColumn, out int maxRow, out int maxColumn);

            int mappedTileRows = maxRow - minRow + 1;
            int mappedTileColumns = maxColumn - minColumn + 1;

            var matrix = new PdfColumnBasedPageDisplayLayout.MappedTile[mappedTileRows, mappedTileColumns];
            foreach (var tile in visibleTiles)
            {
                matrix[tile.Row - minRow, tile.Column - minColumn] = new PdfColumnBasedPageDisplayLayout.MappedTile(tile);
            }

            // Each buffer keeps a pair per matrix row or column: the start coordinate at the even
            // index and the extent at the odd index after it.
            var verticalPositionThresholdBuffer = new int[2 * mappedTileRows];
            var horizontalPositionThresholdBuffer = new int[2 * mappedTileColumns];

            FillPositionThresholds(matrix, verticalPositionThresholdBuffer, horizontalPositionThresholdBuffer);

            // The shape comes from the last ArrangePages, not from the matrix dimensions.
            if (actualColumns == 1)
            {
                MapColumnTileRegions(matrix, verticalPositionThresholdBuffer, horizontalPositionThresholdBuffer);
            }
            else if (actualRows == 1)
            {
                MapRowTileRegions(matrix, verticalPositionThresholdBuffer, horizontalPositionThresholdBuffer);
            }
            else
            {
                MapGridTileRegions(matrix, verticalPositionThresholdBuffer, horizontalPositionThresholdBuffer);
            }

            return matrix;
        }

        private void GetTileRange(HashSet<PageContainer> visibleTiles, out int minRow, out int minColumn, out int maxRow, out int maxColumn)
        {
            // The bounds keep these sentinel values if the set is empty.
            minRow = int.MaxValue;
            minColumn = int.MaxValue;
            maxRow = int.MinValue;
            maxColumn = int.MinValue;

            foreach (var tile in visibleTiles)
            {
                if (tile.Row < minRow)
                {
                    minRow = tile.Row;
                }

                if (tile.Column < minColumn)
                {
                    minColumn = tile.Column;
                }

                if (tile.Row > maxRow)
                {
                    maxRow = tile.Row;
                }

                if (tile.Column > maxColumn)
                {
                    maxColumn = tile.Column;
                }
            }
        }

        private void FillPositionThresholds(PdfColumnBasedPageDisplayLayout.MappedTile[,] matrix, int[] verticalPositionThresholdBuffer, int[] horizontalPositionThresholdBuffer)
        {
            // Even slots start at int.MaxValue so the first Left found becomes the minimum. Odd
            // slots keep the array default 0 for the largest Width.
            for (int j = 0; j < horizontalPositionThresholdBuffer.Length; j += 2)
            {
                horizontalPositionThresholdBuffer[j + 0] = int.MaxValue;
            }

            // For each matrix row this records the smallest Top and the largest Height. For each
            // column it records the smallest Left and the largest Width. Null cells are skipped.
            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                int p0 = int.MaxValue;
                int p1 = 0;
                for (int j = 0; j < matrix.GetLength(1); j++)
                {
                    var tile = matrix[i, j];
                    if (tile != null)
                    {
                        if (tile.Page.Top < p0)
                        {
                            p0 = tile.Page.Top;
                        }
                        if (tile.Page.Height > p1)
                        {
                            p1 = tile.Page.Height;
                        }

                        if (tile.Page.Left < horizontalPositionThresholdBuffer[2 * j + 0])
                        {
                            horizontalPositionThresholdBuffer[2 * j + 0] = tile.Page.Left;
                        }
                        if (tile.Page.Width > horizontalPositionThresholdBuffer[2 * j + 1])
                        {
                            horizontalPositionThresholdBuffer[2 * j + 1] = tile.Page.Width;
                        }
                    }
                }
                verticalPositionThresholdBuffer[2 * i + 0] = p0;
                verticalPositionThresholdBuffer[2 * i + 1] = p1;
            }
        }

        /// <summary>
        /// Regions[q] holds x start, y start, x end and y end at indices 0 to 3. Inner boundaries
        /// lie at the row or column midpoint (start + extent / 2) and partway across the gap to the
        /// neighbor.
        /// </summary>
        private void MapGridTileRegions(PdfColumnBasedPageDisplayLayout.MappedTile[,] matrix, int[] verticalPositionThresholdBuffer, int[] horizontalPositionThresholdBuffer)
        {
            int rows = matrix.GetLength(0);
            int columns = matrix.GetLength(1);

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    var tile = matrix[i, j];
                    var tileRight = j < columns - 1 ? matrix[i, j + 1] : null;
                    var tileBottom = i < rows - 1 ? matrix[i + 1, j] : null;

                    if (tile != null)
                    {
                        // The right quadrants of a tile outside the last column run from the
                        // column midpoint to its right edge, plus the floor half of the gap after
                        // it.
                        if (j < columns - 1)
                        {
                            tile.Regions[1][0] = horizontalPositionThresholdBuffer[2 * j + 0] + horizontalPositionThresholdBuffer[2 * j + 1] / 2;
                            tile.Regions[1][2] = horizontalPositionThresholdBuffer[2 * j + 0] + horizontalPositionThresholdBuffer[2 * j + 1] + GetHorizontalSpacingAfter(j, horizontalPositionThresholdBuffer);
                            tile.Regions[3][0] = horizontalPositionThresholdBuffer[2 * j + 0] + horizontalPositionThresholdBuffer[2 * j + 1] / 2;
                            tile.Regions[3][2] = horizontalPositionThresholdBuffer[2 * j + 0] + horizontalPositionThresholdBuffer[2 * j + 1] + GetHorizontalSpacingAfter(j, horizontalPositionThresholdBuffer);
                        }
                        // The bottom quadrants of a tile outside the last row run from the row
                        // midpoint to its bottom edge, plus the floor half of the gap below it.
                        if (i < rows - 1)
                        {
                            tile.Regions[2][1] = verticalPositionThresholdBuffer[2 * i + 0] + verticalPositionThresholdBuffer[2 * i + 1] / 2;
                            tile.Regions[2][3] = verticalPositionThresholdBuffer[2 * i + 0] + verticalPositionThresholdBuffer[2 * i + 1] + GetVerticalSpacingAfter(i, verticalPositionThresholdBuffer);
                            tile.Regions[3][1] = verticalPositionThresholdBuffer[2 * i + 0] + verticalPositionThresholdBuffer[2 * i + 1] / 2;
                            tile.Regions[3][3] = verticalPositionThresholdBuffer[2 * i + 0] + verticalPositionThresholdBuffer[2 * i + 1] + GetVerticalSpacingAfter(i, verticalPositionThresholdBuffer);
                        }

                        // The neighbor's left quadrants start at its Left minus the other half of
                        // the same gap, so the two ranges meet exactly. Example: a column at 10,
                        // 100 wide, and the next at 117 leave a gap of 7. The first tile's right
                        // quadrants then span 60 to 113 and the neighbor's left quadrants 113 to
                        // 167.
                        if (tileRight != null)
                        {
                            tileRight.Regions[0][0] = horizontalPositionThresholdBuffer[2 * (j + 1)] - GetHorizontalSpacingBefore(j + 1, horizontalPositionThresholdBuffer);
                            tileRight.Regions[0][2] = horizontalPositionThresholdBuffer[2 * (j + 1)] + horizontalPositionThresholdBuffer[2 * (j + 1) + 1] / 2;
                            tileRight.Regions[2][0] = horizontalPositionThresholdBuffer[2 * (j + 1)] - GetHorizontalSpacingBefore(j + 1, horizontalPositionThresholdBuffer);
                            tileRight.Regions[2][2] = horizontalPositionThresholdBuffer[2 * (j + 1)] + horizontalPositionThresholdBuffer[2 * (j + 1) + 1] / 2;
                        }

                        if (tileBottom != null)
                        {
                            tileBottom.Regions[0][1] = verticalPositionThresholdBuffer[2 * (i + 1)] - GetVerticalSpacingBefore(i + 1, verticalPositionThresholdBuffer);
                            tileBottom.Regions[0][3] = verticalPositionThresholdBuffer[2 * (i + 1)] + verticalPositionThresholdBuffer[2 * (i + 1) + 1] / 2;
                            tileBottom.Regions[1][1] = verticalPositionThresholdBuffer[2 * (i + 1)] - GetVerticalSpacingBefore(i + 1, verticalPositionThresholdBuffer);
                            tileBottom.Regions[1][3] = verticalPositionThresholdBuffer[2 * (i + 1)] + verticalPositionThresholdBuffer[2 * (i + 1) + 1] / 2;
                        }
                    }
                }
            }

            // First-row tiles get top quadrants from -999999 to the row midpoint, and last-row
            // tiles get bottom quadrants from the midpoint to 999999. A point above or below the
            // visible block still hits a tile.
            for (int j = 0; j < columns; j++)
            {
                var tile = matrix[0, j];
                if (tile != null)
                {
                    tile.Regions[0][1] = -999999;
                    tile.Regions[0][3] = verticalPositionThresholdBuffer[0] + verticalPositionThresholdBuffer[1] / 2;
                    tile.Regions[1][1] = -999999;
                    tile.Regions[1][3] = verticalPositionThresholdBuffer[0] + verticalPositionThresholdBuffer[1] / 2;
                }

                var tileBottom = matrix[rows - 1, j];
                if (tileBottom != null)
                {
                    tileBottom.Regions[2][1] = verticalPositionThresholdBuffer[2 * (rows - 1) + 0] + verticalPositionThresholdBuffer[2 * (rows - 1) + 1] / 2;
                    tileBottom.Regions[2][3] = 999999;
                    tileBottom.Regions[3][1] = verticalPositionThresholdBuffer[2 * (rows - 1) + 0] + verticalPositionThresholdBuffer[2 * (rows - 1) + 1] / 2;
                    tileBottom.Regions[3][3] = 999999;

                    // A last-row tile past the first column takes its left quadrants straight from
                    // the column thresholds. This also covers a tile whose left neighbor cell is
                    // null.
                    if (j > 0)
                    {
                        tileBottom.Regions[0][0] = horizontalPositionThresholdBuffer[2 * j + 0] - GetHorizontalSpacingBefore(j, horizontalPositionThresholdBuffer);
                        tileBottom.Regions[0][2] = horizontalPositionThresholdBuffer[2 * j + 0] + horizontalPositionThresholdBuffer[2 * j + 1] / 2;
                        tileBottom.Regions[2][0] = horizontalPositionThresholdBuffer[2 * j + 0] - GetHorizontalSpacingBefore(j, horizontalPositionThresholdBuffer);
                        tileBottom.Regions[2][2] = horizontalPositionThresholdBuffer[2 * j + 0] + horizontalPositionThresholdBuffer[2 * j + 1] / 2;
                    }
                }
            }

            for (int i = 0; i < rows; i++)
            {
                // The first and last matrix columns open to -999999 and 999999 horizontally. A
                // last-column tile below the first row also takes its top quadrants from the row
                // thresholds.
                var tile = matrix[i, 0];
                if (tile != null)
                {
                    tile.Regions[0][0] = -999999;
                    tile.Regions[0][2] = horizontalPositionThresholdBuffer[0] + horizontalPositionThresholdBuffer[1] / 2;
                    tile.Regions[2][0] = -999999;
                    tile.Regions[2][2] = horizontalPositionThresholdBuffer[0] + horizontalPositionThresholdBuffer[1] / 2;
                }

                var tileRight = matrix[i, columns - 1];
                if (tileRight != null)
                {
                    tileRight.Regions[1][0] = horizontalPositionThresholdBuffer[2 * (columns - 1) + 0] + horizontalPositionThresholdBuffer[2 * (columns - 1) + 1] / 2;
                    tileRight.Regions[1][2] = 999999;
                    tileRight.Regions[3][0] = horizontalPositionThresholdBuffer[2 * (columns - 1) + 0] + horizontalPositionThresholdBuffer[2 * (columns - 1) + 1] / 2;
                    tileRight.Regions[3][2] = 999999;

                    if (i > 0)
                    {
                        tileRight.Regions[0][1] = verticalPositionThresholdBuffer[2 * i + 0] - GetVerticalSpacingBefore(i, verticalPositionThresholdBuffer);
                        tileRight.Regions[0][3] = verticalPositionThresholdBuffer[2 * i + 0] + verticalPositionThresholdBuffer[2 * i + 1] / 2;
                        tileRight.Regions[1][1] = verticalPositionThresholdBuffer[2 * i + 0] - GetVerticalSpacingBefore(i, verticalPositionThresholdBuffer);
                        tileRight.Regions[1][3] = verticalPositionThresholdBuffer[2 * i + 0] + verticalPositionThresholdBuffer[2 * i + 1] / 2;
                    }
                }
            }

            // A short last row leaves the bottom-right cell null, so the rightmost tile in that
            // row gets right quadrants reaching 999999. The search always finds such a tile,
            // because maxRow came from a visible tile.
            if (matrix[rows - 1, columns - 1] == null)
            {
                int tileIndex = columns - 1;
                PdfColumnBasedPageDisplayLayout.MappedTile mapTile = null;
                for (; tileIndex >= 0; tileIndex--)
                {
                    if (matrix[rows - 1, tileIndex] != null)
                    {
                        mapTile = matrix[rows - 1, tileIndex];
                        break;
                    }
                }

                mapTile.Regions[1][0] = horizontalPositionThresholdBuffer[2 * tileIndex] + horizontalPositionThresholdBuffer[2 * tileIndex + 1] / 2;
                mapTile.Regions[1][2] = 999999;
                mapTile.Regions[3][0] = horizontalPositionThresholdBuffer[2 * tileIndex] + horizontalPositionThresholdBuffer[2 * tileIndex + 1] / 2;
                mapTile.Regions[3][2] = 999999;
            }
        }

        /// <summary>
        /// Single-column variant. Each tile's left and right quadrants meet at the column midpoint
        /// and reach ±999999, and adjacent rows split the gap between them as in the grid variant.
        /// Each matrix row is expected to hold a tile.
        /// </summary>
        private void MapColumnTileRegions(PdfColumnBasedPageDisplayLayout.MappedTile[,] matrix, int[] verticalPositionThresholdBuffer, int[] horizontalPositionThresholdBuffer)
        {
            var rows = matrix.GetLength(0);

            for (int i = 0; i < rows - 1; i++)
            {
                var tile = matrix[i + 0, 0];
                var tileBottom = matrix[i + 1, 0];

                tile.Regions[0][0] = -999999;
                tile.Regions[0][2] = horizontalPositionThresholdBuffer[0] + horizontalPositionThresholdBuffer[1] / 2;
                tile.Regions[2][0] = -999999;
                tile.Regions[2][2] = horizontalPositionThresholdBuffer[0] + horizontalPositionThresholdBuffer[1] / 2;
                tile.Regions[1][0] = horizontalPositionThresholdBuffer[0] + horizontalPositionThresholdBuffer[1] / 2;
                tile.Regions[1][2] = 999999;
                tile.Regions[3][0] = horizontalPositionThresholdBuffer[0] + horizontalPositionThresholdBuffer[1] / 2;
                tile.Regions[3][2] = 999999;
                tile.Regions[2][1] = verticalPositionThresholdBuffer[2 * i + 0] + verticalPositionThresholdBuffer[2 * i + 1] / 2;
                tile.Regions[2][3] = verticalPositionThresholdBuffer[2 * i + 0] + verticalPositionThresholdBuffer[2 * i + 1] + GetVerticalSpacingAfter(i, verticalPositionThresholdBuffer);
                tile.Regions[3][1] = verticalPositionThresholdBuffer[2 * i + 0] + verticalPositionThresholdBuffer[2 * i + 1] / 2;
                tile.Regions[3][3] = verticalPositionThresholdBuffer[2 * i + 0] + verticalPositionThresholdBuffer[2 * i + 1] + GetVerticalSpacingAfter(i, verticalPositionThresholdBuffer);

                tileBottom.Regions[0][1] = verticalPositionThresholdBuffer[2 * (i + 1)] - GetVerticalSpacingBefore(i + 1, verticalPositionThresholdBuffer);
                tileBottom.Regions[0][3] = verticalPositionThresholdBuffer[2 * (i + 1)] + verticalPositionThresholdBuffer[2 * (i + 1) + 1] / 2;
                tileBottom.Regions[1][1] = verticalPositionThresholdBuffer[2 * (i + 1)] - GetVerticalSpacingBefore(i + 1, verticalPositionThresholdBuffer);
                tileBottom.Regions[1][3] = verticalPositionThresholdBuffer[2 * (i + 1)] + verticalPositionThresholdBuffer[2 * (i + 1) + 1] / 2;
            }

            // The loop stops before the last row, so the last tile's horizontal and bottom bounds
            // are set here. With a single row, tile0 and tileEnd are the same tile and end up with
            // every bound set.
            var tile0 = matrix[0, 0];
            tile0.Regions[0][1] = -999999;
            tile0.Regions[0][3] = verticalPositionThresholdBuffer[0] + verticalPositionThresholdBuffer[1] / 2;
            tile0.Regions[1][1] = -999999;
            tile0.Regions[1][3] = verticalPositionThresholdBuffer[0] + verticalPositionThresholdBuffer[1] / 2;

            var tileEnd = matrix[rows - 1, 0];
            tileEnd.Regions[2][1] = verticalPositionThresholdBuffer[2 * (rows - 1) + 0] + verticalPositionThresholdBuffer[2 * (rows - 1) + 1] / 2;
            tileEnd.Regions[2][3] = 999999;
            tileEnd.Regions[3][1] = verticalPositionThresholdBuffer[2 * (rows - 1) + 0] + verticalPositionThresholdBuffer[2 * (rows - 1) + 1] / 2;
            tileEnd.Regions[3][3] = 999999;
            tileEnd.Regions[0][0] = -999999;
            tileEnd.Regions[0][2] = horizontalPositionThresholdBuffer[0] + horizontalPositionThresholdBuffer[1] / 2;
            tileEnd.Regions[2][0] = -999999;
            tileEnd.Regions[2][2] = horizontalPositionThresholdBuffer[0] + horizontalPositionThresholdBuffer[1] / 2;
            tileEnd.Regions[1][0] = horizontalPositionThresholdBuffer[0] + horizontalPositionThresholdBuffer[1] / 2;
            tileEnd.Regions[1][2] = 999999;
            tileEnd.Regions[3][0] = horizontalPositionThresholdBuffer[0] + horizontalPositionThresholdBuffer[1] / 2;
            tileEnd.Regions[3][2] = 999999;
        }

        /// <summary>
        /// Single-row variant, the transpose of the column case. Each tile's upper and lower
        /// quadrants meet at the row midpoint and reach ±999999, and neighboring tiles split the
        /// horizontal gap.
        /// </summary>
        private void MapRowTileRegions(PdfColumnBasedPageDisplayLayout.MappedTile[,] matrix, int[] verticalPositionThresholdBuffer, int[] horizontalPositionThresholdBuffer)
        {
            int columns = matrix.GetLength(1);

            for (int j = 0; j < columns - 1; j++)
            {
                var tile = matrix[0, j + 0];
                var tileRight = matrix[0, j + 1];
                tile.Regions[1][0] = horizontalPositionThresholdBuffer[2 * j + 0] + horizontalPositionThresholdBuffer[2 * j + 1] / 2;
                tile.Regions[1][2] = horizontalPositionThresholdBuffer[2 * j + 0] + horizontalPositionThresholdBuffer[2 * j + 1] + GetHorizontalSpacingAfter(j, horizontalPositionThresholdBuffer);
                tile.Regions[3][0] = horizontalPositionThresholdBuffer[2 * j + 0] + horizontalPositionThresholdBuffer[2 * j + 1] / 2;
                tile.Regions[3][2] = horizontalPositionThresholdBuffer[2 * j + 0] + horizontalPositionThresholdBuffer[2 * j + 1] + GetHorizontalSpacingAfter(j, horizontalPositionThresholdBuffer);
                tile.Regions[0][1] = -999999;
                tile.Regions[0][3] = verticalPositionThresholdBuffer[0] + verticalPositionThresholdBuffer[1] / 2;
                tile.Regions[1][1] = -999999;
                tile.Regions[1][3] = verticalPositionThresholdBuffer[0] + verticalPositionThresholdBuffer[1] / 2;
                tile.Regions[2][1] = verticalPositionThresholdBuffer[0] + verticalPositionThresholdBuffer[1] / 2;
                tile.Regions[2][3] = 999999;
                tile.Regions[3][1] = verticalPositionThresholdBuffer[0] + verticalPositionThresholdBuffer[1] / 2;
                tile.Regions[3][3] = 999999;

                tileRight.Regions[0][0] = horizontalPositionThresholdBuffer[2 * (j + 1)] - GetHorizontalSpacingBefore(j + 1, horizontalPositionThresholdBuffer);
                tileRight.Regions[0][2] = horizontalPositionThresholdBuffer[2 * (j + 1)] + horizontalPositionThresholdBuffer[2 * (j + 1) + 1] / 2;
                tileRight.Regions[2][0] = horizontalPositionThresholdBuffer[2 * (j + 1)] - GetHorizontalSpacingBefore(j + 1, horizontalPositionThresholdBuffer);
                tileRight.Regions[2][2] = horizontalPositionThresholdBuffer[2 * (j + 1)] + horizontalPositionThresholdBuffer[2 * (j + 1) + 1] / 2;
            }

            // The first tile's left quadrants and the last tile's right quadrants open to the
            // edges. The last tile also gets its vertical bounds here, because the loop stops
            // before it.
            var tile0 = matrix[0, 0];
            tile0.Regions[0][0] = -999999;
            tile0.Regions[0][2] = horizontalPositionThresholdBuffer[0] + horizontalPositionThresholdBuffer[1] / 2;
            tile0.Regions[2][0] = -999999;
            tile0.Regions[2][2] = horizontalPositionThresholdBuffer[0] + horizontalPositionThresholdBuffer[1] / 2;

            var tileEnd = matrix[0, columns - 1];
            tileEnd.Regions[1][0] = horizontalPositionThresholdBuffer[2 * (columns - 1) + 0] + horizontalPositionThresholdBuffer[2 * (columns - 1) + 1] / 2;
            tileEnd.Regions[1][2] = 999999;
            tileEnd.Regions[3][0] = horizontalPositionThresholdBuffer[2 * (columns - 1) + 0] + horizontalPositionThresholdBuffer[2 * (columns - 1) + 1] / 2;
            tileEnd.Regions[3][2] = 999999;
            tileEnd.Regions[0][1] = -999999;
            tileEnd.Regions[0][3] = verticalPositionThresholdBuffer[0] + verticalPositionThresholdBuffer[1] / 2;
            tileEnd.Regions[1][1] = -999999;
            tileEnd.Regions[1][3] = verticalPositionThresholdBuffer[0] + verticalPositionThresholdBuffer[1] / 2;
            tileEnd.Regions[2][1] = verticalPositionThresholdBuffer[0] + verticalPositionThresholdBuffer[1] / 2;
            tileEnd.Regions[2][3] = 999999;
            tileEnd.Regions[3][1] = verticalPositionThresholdBuffer[0] + verticalPositionThresholdBuffer[1] / 2;
            tileEnd.Regions[3][3] = 999999;
        }

        private int GetVerticalSpacingBefore(int previousPosition, int[] verticalPositionThresholdBuffer)
        {
            // The before and after halves add up to the whole gap: after takes the floor half,
            // before takes the rest. A gap of 7 gives 3 after slot p and 4 before slot p + 1.
            int spacing = GetSpacing(previousPosition - 1, verticalPositionThresholdBuffer);

            return spacing - spacing / 2;
        }

        private int GetVerticalSpacingAfter(int position, int[] verticalPositionThresholdBuffer)
        {
            return GetSpacing(position, verticalPositionThresholdBuffer) / 2;
        }

        private int GetHorizontalSpacingBefore(int position, int[] horizontalPositionThresholdBuffer)
        {
            int spacing = GetSpacing(position - 1, horizontalPositionThresholdBuffer);

            return spacing - spacing / 2;
        }

        private int GetHorizontalSpacingAfter(int position, int[] horizontalPositionThresholdBuffer)
        {
            return GetSpacing(position, horizontalPositionThresholdBuffer) / 2;
        }

        private int GetSpacing(int position, int[] positionThresholdBuffer)
        {
            // Gap between a slot and the next one: the next start minus this start plus this
            // extent. Starts of 10 and 117 with extent 100 give 7.
            return positionThresholdBuffer[2 * (position + 1) + 0] - (positionThresholdBuffer[2 * position + 0] + positionThresholdBuffer[2 * position + 1]);
        }
    }
}
