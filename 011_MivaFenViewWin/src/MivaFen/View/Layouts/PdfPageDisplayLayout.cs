/*
 * Provides default behaviour for page display layouts and a hit-test helper that finds the page
 * under a point. The virtual members describe a layout that shows the whole list:
 * BatchBuildDatabase spans every page, OpenRegistry shifts every page, FindComponent returns 100
 * and DisconnectFile returns true. Subclasses override these. OrderEditor takes pages whose grid
 * cells (IncreasePage, UpdateStub) and shifted positions were set by an earlier layout pass. It
 * builds a grid of FileEditor nodes, gives each node four quadrant regions in OrderDockingPane,
 * and returns the page whose region holds the point together with a side name. The region builder
 * it uses depends on actualRows and actualColumns, which subclasses set during layout.
 */
using MivaFen.View.Layouts;
using MivaFen.View.Win;
using System.Collections.Generic;

namespace MivaFen.View.Layouts
{
    /// <summary>
    /// Specifies how the document pages should be displayed.
    /// </summary>
    public abstract class PdfPageDisplayLayout
    {
        /// <summary>
        /// Row and column counts of the last layout, set by subclasses such as the fixed grid's
        /// ReduceGroup; BuildEditorGrid and OrderEditor read them to pick the region builder and
        /// the side names.
        /// </summary>
        protected int actualRows;
        protected int actualColumns;

        protected PdfPageDisplayLayout()
        {
        }

        internal virtual bool FindTemplate
        {
            get
            {
                return false;
            }
        }

        internal virtual void SelectDisk(int first, int second)
        {

        }

        internal virtual int FindComponent(List<DeviceDesigner> pages, int pageIndex, int viewportSize, int margin, int spacing, double zoom)
        {
            return 100;
        }

        /// <summary>
        /// Return page index range to show, how many page to show
        /// </summary>
        internal virtual void BatchBuildDatabase(List<DeviceDesigner> pages, out int startIndex, out int endIndex)
        {
            // End index is exclusive.
            startIndex = 0;
            endIndex = pages.Count;
        }

        /// <summary>
        /// PrintOptions and ShowActivity become the layout positions ShowSelection and CloneAction
        /// shifted by the offsets; MeasureRowsAndColumns later reads these shifted values.
        /// </summary>
        internal virtual void OpenRegistry(List<DeviceDesigner> pages, int offsetX, int offsetY)
        {
            var count = pages.Count;
            var index = 0;
            while (index < count)
            {
                pages[index].PrintOptions = offsetX + pages[index].ShowSelection;
                pages[index].ShowActivity = offsetY + pages[index].CloneAction;
                ++index;
            }
        }

        internal virtual ServerInvoker ReduceGroup(List<DeviceDesigner> pages, int pageIndex, int horizontalMargin, int horizontalSpacing, int verticalMargin, int verticalSpacing, RegistryInfo layoutType)
        {
            return default(ServerInvoker);
        }

        internal virtual bool DisconnectFile(int pageIndex)
        {
            return true;
        }

        #region Layout helper

        /// <summary>
        /// Scans the grid row by row, left to right, and returns the first page whose node gives a
        /// side other than -1 from SelectSolution for the point, with x and y truncated to int. If
        /// no node matches, the result is null and sideName stays empty.
        /// </summary>
        internal DeviceDesigner OrderEditor(HashSet<DeviceDesigner> pages, double x, double y, out string sideName)
        {
            sideName = string.Empty;

            var numbers = BuildEditorGrid(pages);

            // The grid is rebuilt on every call, so its regions always follow the current
            // positions of the given pages.
            var row = numbers.GetLength(0);
            var col = numbers.GetLength(1);

            for (var r = 0; r < row; ++r)
            {
                for (var cc = 0; cc < col; ++cc)
                {
                    var node = numbers[r, cc];

                    if (node == null)
                    {
                        continue;
                    }

                    var side = node.SelectSolution((int)x, (int)y);

                    if (side == -1)
                    {
                        continue;
                    }

                    // Several columns group the sides into left and right halves; one column
                    // groups them into top and bottom halves.
                    if (actualColumns > 1)
                    {
                        sideName = GetMultiColumnSideName(side);
                    }
                    else
                    {
                        sideName = GetSingleColumnSideName(side);
                    }

                    return node.RegisterClient;
                }
            }

            return null;
        }

        /// <summary>
        /// In one column, sides 0 and 1 (the regions above the row centre) share one name, and
        /// sides 2 and 3 (below it) share another; any other side gives an empty string.
        /// </summary>
        private string GetSingleColumnSideName(int side)
        {
            switch (side)
            {
                case 0:
                    return DatabaseDesigner.ConnectActivity(4344);
                case 1:
                    return DatabaseDesigner.ConnectActivity(4344);
                case 2:
                    return DatabaseDesigner.ConnectActivity(4324);
                case 3:
                    return DatabaseDesigner.ConnectActivity(4324);
            }

            return string.Empty;
        }

        /// <summary>
        /// In several columns, sides 0 and 2 (left of the column centre) share one name, and sides
        /// 1 and 3 (right of it) share another.
        /// </summary>
        private string GetMultiColumnSideName(int side)
        {
            switch (side)
            {
                case 0:
                    return DatabaseDesigner.ConnectActivity(4351);
                case 1:
                    return DatabaseDesigner.ConnectActivity(4313);
                case 2:
                    return DatabaseDesigner.ConnectActivity(4351);
                case 3:
                    return DatabaseDesigner.ConnectActivity(4313);
            }

            return string.Empty;
        }

        /// <summary>
        /// Grid size comes from the bounds of this set's own rows and columns. Example: a set
        /// spanning rows 3 to 4 and columns 0 to 1 gives a 2 by 2 grid with row 3 at index 0. Cells
        /// without a page stay null, and if two pages share a cell, the one enumerated last keeps
        /// it.
        /// </summary>
        private PdfColumnBasedPageDisplayLayout.FileEditor[,] BuildEditorGrid(HashSet<DeviceDesigner> pages)
        {
            int rowMin;
            int colMin;
            int rowMax;
            int colMax;
            GetGridBounds(pages, out rowMin, out colMin, out rowMax, out colMax);

            var _actualRows = (rowMax - rowMin + 1);
            var _actualColumns = (colMax - colMin + 1);

            var result = new PdfColumnBasedPageDisplayLayout.FileEditor[_actualRows, _actualColumns];
            foreach (var u in pages)
            {
                result[u.IncreasePage - rowMin, u.UpdateStub - colMin] = new PdfColumnBasedPageDisplayLayout.FileEditor(u);
            }

            // Each row and column gets a pair here: its start at 2*i and its extent at 2*i+1.
            var widthValue = new int[2 * _actualColumns];
            var heightValue = new int[2 * _actualRows];

            MeasureRowsAndColumns(result, heightValue, widthValue);

            // The branch follows the layout's actualColumns and actualRows fields, not the size of
            // this grid.
            if (actualColumns == 1)
            {
                UpdateSingleColumnRegions(result, heightValue, widthValue);
            }
            else if (actualRows == 1)
            {
                UpdateSingleRowRegions(result, heightValue, widthValue);
            }
            else
            {
                UpdateGridRegions(result, heightValue, widthValue);
            }

            return result;
        }

        /// <summary>
        /// Smallest and largest IncreasePage and UpdateStub over the set; an empty set leaves the
        /// int.MaxValue and int.MinValue seeds in place.
        /// </summary>
        private void GetGridBounds(HashSet<DeviceDesigner> pages, out int rowMin, out int colMin, out int rowMax, out int colMax)
        {
            rowMin = int.MaxValue;
            colMin = int.MaxValue;
            rowMax = int.MinValue;
            colMax = int.MinValue;

            foreach (var n in pages)
            {
                if (n.IncreasePage < rowMin)
                {
                    rowMin = n.IncreasePage;
                }

                if (n.UpdateStub < colMin)
                {
                    colMin = n.UpdateStub;
                }

                if (n.IncreasePage > rowMax)
                {
                    rowMax = n.IncreasePage;
                }

                if (n.UpdateStub > colMax)
                {
                    colMax = n.UpdateStub;
                }
            }
        }

        /// <summary>
        /// A row's start is the smallest ShowActivity in it and its extent the largest
        /// ToggleOptions. A column's start is the smallest PrintOptions and its extent the largest
        /// OpenStore, across all rows. The region builders treat start plus half the extent as the
        /// centre and start plus extent as the end. Column starts are seeded with int.MaxValue
        /// here, and extents start at 0 from the new array.
        /// </summary>
        private void MeasureRowsAndColumns(PdfColumnBasedPageDisplayLayout.FileEditor[,] grid, int[] rows, int[] columns)
        {
            for (var col = 0; col < columns.Length; col += 2)
            {
                columns[col] = int.MaxValue;
            }

            for (var row = 0; row < grid.GetLength(0); ++row)
            {
                var rowMin = int.MaxValue;
                var rowMax = 0;

                for (var col = 0; col < grid.GetLength(1); ++col)
                {
                    var node = grid[row, col];

                    if (node != null)
                    {
                        if (node.RegisterClient.ShowActivity < rowMin)
                        {
                            rowMin = node.RegisterClient.ShowActivity;
                        }

                        if (node.RegisterClient.ToggleOptions > rowMax)
                        {
                            rowMax = node.RegisterClient.ToggleOptions;
                        }

                        if (node.RegisterClient.PrintOptions < columns[2 * col])
                        {
                            columns[2 * col] = node.RegisterClient.PrintOptions;
                        }

                        if (node.RegisterClient.OpenStore > columns[2 * col + 1])
                        {
                            columns[2 * col + 1] = node.RegisterClient.OpenStore;
                        }
                    }
                }

                rows[2 * row] = rowMin;
                rows[2 * row + 1] = rowMax;
            }
        }

        /// <summary>
        /// OrderDockingPane[side] holds [left, top, right, bottom]. Side 0 is the upper left, 1 the
        /// upper right, 2 the lower left and 3 the lower right quadrant around the cell centre.
        /// Each quadrant stretches to the middle of the gap to its neighbour, or to ±999999 at the
        /// outer edges, so points beyond the grid still reach an edge page.
        /// </summary>
        private void UpdateGridRegions(PdfColumnBasedPageDisplayLayout.FileEditor[,] grid, int[] rows, int[] columns)
        {
            var rowCount = grid.GetLength(0);
            var colCount = grid.GetLength(1);

            // Interior pass: for each cell with a right or lower neighbour, it sets the cell's
            // right and lower edges and the neighbour's matching left or top edge, so both meet at
            // the same split point in the gap.
            for (var row = 0; row < rowCount - 1; ++row)
            {
                for (var col = 0; col < colCount - 1; ++col)
                {
                    var node = grid[row, col];

                    var rightNode = grid[row, col + 1];
                    var bottomNode = grid[row + 1, col];

                    if (node != null)
                    {
                        node.OrderDockingPane[1][0] = columns[2 * col] + columns[2 * col + 1] / 2;
                        // Example: a column at 0 with extent 100 and the next column at 111 leave
                        // a gap of 11; this right edge is 100 + 5 = 105, and the neighbour's left
                        // edge is 111 - 6 = 105.
                        node.OrderDockingPane[1][2] = columns[2 * col] + columns[2 * col + 1] + GetRightGap(col, columns);
                        node.OrderDockingPane[3][0] = columns[2 * col] + columns[2 * col + 1] / 2;
                        node.OrderDockingPane[3][2] = columns[2 * col] + columns[2 * col + 1] + GetRightGap(col, columns);

                        node.OrderDockingPane[2][1] = rows[2 * row] + rows[2 * row + 1] / 2;
                        node.OrderDockingPane[2][3] = rows[2 * row] + rows[2 * row + 1] + GetBottomGap(row, rows);
                        node.OrderDockingPane[3][1] = rows[2 * row] + rows[2 * row + 1] / 2;
                        node.OrderDockingPane[3][3] = rows[2 * row] + rows[2 * row + 1] + GetBottomGap(row, rows);

                        if (rightNode != null)
                        {
                            rightNode.OrderDockingPane[0][0] = columns[2 * (col + 1)] - GetLeftGap(col + 1, columns);
                            rightNode.OrderDockingPane[0][2] = columns[2 * (col + 1)] + columns[2 * (col + 1) + 1] / 2;
                            rightNode.OrderDockingPane[2][0] = columns[2 * (col + 1)] - GetLeftGap(col + 1, columns);
                            rightNode.OrderDockingPane[2][2] = columns[2 * (col + 1)] + columns[2 * (col + 1) + 1] / 2;

                            rightNode.OrderDockingPane[2][1] = rows[2 * row] + rows[2 * row + 1] / 2;
                            rightNode.OrderDockingPane[2][3] = rows[2 * row] + rows[2 * row + 1] + GetBottomGap(row, rows);
                            rightNode.OrderDockingPane[3][1] = rows[2 * row] + rows[2 * row + 1] / 2;
                            rightNode.OrderDockingPane[3][3] = rows[2 * row] + rows[2 * row + 1] + GetBottomGap(row, rows);
                        }

                        if (bottomNode != null)
                        {
                            bottomNode.OrderDockingPane[1][0] = columns[2 * col] + columns[2 * col + 1] / 2;
                            bottomNode.OrderDockingPane[1][2] = columns[2 * col] + columns[2 * col + 1] + GetRightGap(col, columns);
                            bottomNode.OrderDockingPane[3][0] = columns[2 * col] + columns[2 * col + 1] / 2;
                            bottomNode.OrderDockingPane[3][2] = columns[2 * col] + columns[2 * col + 1] + GetRightGap(col, columns);

                            bottomNode.OrderDockingPane[0][1] = rows[2 * (row + 1)] - GetTopGap(row + 1, rows);
                            bottomNode.OrderDockingPane[0][3] = rows[2 * (row + 1)] + rows[2 * (row + 1) + 1] / 2;
                            bottomNode.OrderDockingPane[1][1] = rows[2 * (row + 1)] - GetTopGap(row + 1, rows);
                            bottomNode.OrderDockingPane[1][3] = rows[2 * (row + 1)] + rows[2 * (row + 1) + 1] / 2;
                        }
                    }
                }
            }

            // first row
            for (var col = 0; col < colCount; ++col)
            {
                var node = grid[0, col];

                if (node != null)
                {
                    // Top regions of the first row reach -999999, so points above the grid map to
                    // first-row pages.
                    node.OrderDockingPane[0][1] = -999999;
                    node.OrderDockingPane[0][3] = rows[0] + rows[1] / 2;
                    node.OrderDockingPane[1][1] = -999999;
                    node.OrderDockingPane[1][3] = rows[0] + rows[1] / 2;
                }

                // last row
                node = grid[rowCount - 1, col];

                if (node != null)
                {
                    node.OrderDockingPane[2][1] = rows[2 * (rowCount - 1)] + rows[2 * (rowCount - 1) + 1] / 2;
                    node.OrderDockingPane[2][3] = 999999;
                    node.OrderDockingPane[3][1] = rows[2 * (rowCount - 1)] + rows[2 * (rowCount - 1) + 1] / 2;
                    node.OrderDockingPane[3][3] = 999999;

                    // The interior pass sets left edges only for rows above the last, so last-row
                    // cells after the first get theirs here.
                    if (col > 0)
                    {
                        node.OrderDockingPane[0][0] = columns[2 * col] - GetLeftGap(col, columns);
                        node.OrderDockingPane[0][2] = columns[2 * col] + columns[2 * col + 1] / 2;
                        node.OrderDockingPane[2][0] = columns[2 * col] - GetLeftGap(col, columns);
                        node.OrderDockingPane[2][2] = columns[2 * col] + columns[2 * col + 1] / 2;
                    }
                }
            }

            // first and last column
            for (var row = 0; row < rowCount; ++row)
            {
                var node = grid[row, 0];

                if (node != null)
                {
                    node.OrderDockingPane[0][0] = -999999;
                    node.OrderDockingPane[0][2] = columns[0] + columns[1] / 2;
                    node.OrderDockingPane[2][0] = -999999;
                    node.OrderDockingPane[2][2] = columns[0] + columns[1] / 2;
                }

                node = grid[row, colCount - 1];

                if (node != null)
                {
                    node.OrderDockingPane[1][0] = columns[2 * (colCount - 1)] + columns[2 * (colCount - 1) + 1] / 2;
                    node.OrderDockingPane[1][2] = 999999;
                    node.OrderDockingPane[3][0] = columns[2 * (colCount - 1)] + columns[2 * (colCount - 1) + 1] / 2;
                    node.OrderDockingPane[3][2] = 999999;

                    // The interior pass sets top edges only for columns before the last, so the
                    // last column gets its top edges here for rows after the first.
                    if (row > 0)
                    {
                        node.OrderDockingPane[0][1] = rows[2 * row] - GetTopGap(row, rows);
                        node.OrderDockingPane[0][3] = rows[2 * row] + rows[2 * row + 1] / 2;
                        node.OrderDockingPane[1][1] = rows[2 * row] - GetTopGap(row, rows);
                        node.OrderDockingPane[1][3] = rows[2 * row] + rows[2 * row + 1] / 2;
                    }
                }
            }

            // When the last row is short, its rightmost page has its right regions stretched to
            // 999999, so the empty cells after it map to that page.
            if (grid[rowCount - 1, colCount - 1] == null)
            {
                // find the most right node
                var lastNode = default(PdfColumnBasedPageDisplayLayout.FileEditor);

                var searchCol = colCount - 1;
                for (; searchCol >= 0; --searchCol)
                {
                    if (grid[rowCount - 1, searchCol] != null)
                    {
                        lastNode = grid[rowCount - 1, searchCol];
                        break;
                    }
                }

                // searchCol still holds the column where the search stopped, so it gives the
                // centre of that page's column.
                lastNode.OrderDockingPane[1][0] = columns[2 * searchCol] + columns[2 * searchCol + 1] / 2;
                lastNode.OrderDockingPane[1][2] = 999999;
                lastNode.OrderDockingPane[3][0] = columns[2 * searchCol] + columns[2 * searchCol + 1] / 2;
                lastNode.OrderDockingPane[3][2] = 999999;
            }
        }

        /// <summary>
        /// Single column: each page spans -999999 to 999999 horizontally, split at the column
        /// centre, and neighbouring rows split their shared gap as in the grid case.
        /// </summary>
        private void UpdateSingleColumnRegions(PdfColumnBasedPageDisplayLayout.FileEditor[,] grid, int[] rows, int[] columns)
        {
            var rowCount = grid.GetLength(0);

            var node = default(PdfColumnBasedPageDisplayLayout.FileEditor);
            var nextNode = default(PdfColumnBasedPageDisplayLayout.FileEditor);

            for (var row = 0; row < rowCount - 1; ++row)
            {
                node = grid[row, 0];
                nextNode = grid[row + 1, 0];

                node.OrderDockingPane[0][0] = -999999;
                node.OrderDockingPane[0][2] = columns[0] + columns[1] / 2;
                node.OrderDockingPane[2][0] = -999999;
                node.OrderDockingPane[2][2] = columns[0] + columns[1] / 2;

                node.OrderDockingPane[1][0] = columns[0] + columns[1] / 2;
                node.OrderDockingPane[1][2] = 999999;
                node.OrderDockingPane[3][0] = columns[0] + columns[1] / 2;
                node.OrderDockingPane[3][2] = 999999;

                node.OrderDockingPane[2][1] = rows[2 * row] + rows[2 * row + 1] / 2;
                node.OrderDockingPane[2][3] = rows[2 * row] + rows[2 * row + 1] + GetBottomGap(row, rows);
                node.OrderDockingPane[3][1] = rows[2 * row] + rows[2 * row + 1] / 2;
                node.OrderDockingPane[3][3] = rows[2 * row] + rows[2 * row + 1] + GetBottomGap(row, rows);

                nextNode.OrderDockingPane[0][1] = rows[2 * (row + 1)] - GetTopGap(row + 1, rows);
                nextNode.OrderDockingPane[0][3] = rows[2 * (row + 1)] + rows[2 * (row + 1) + 1] / 2;
                nextNode.OrderDockingPane[1][1] = rows[2 * (row + 1)] - GetTopGap(row + 1, rows);
                nextNode.OrderDockingPane[1][3] = rows[2 * (row + 1)] + rows[2 * (row + 1) + 1] / 2;
            }

            // first
            node = grid[0, 0];

            // The loop stops before the last row, so the last page's full width and open bottom
            // are set below; with one row the loop does not run, and that page gets both the
            // first-row and last-row settings.
            node.OrderDockingPane[0][1] = -999999;
            node.OrderDockingPane[0][3] = rows[0] + rows[1] / 2;
            node.OrderDockingPane[1][1] = -999999;
            node.OrderDockingPane[1][3] = rows[0] + rows[1] / 2;

            // last
            nextNode = grid[rowCount - 1, 0];

            nextNode.OrderDockingPane[2][1] = rows[2 * (rowCount - 1)] + rows[2 * (rowCount - 1) + 1] / 2;
            nextNode.OrderDockingPane[2][3] = 999999;
            nextNode.OrderDockingPane[3][1] = rows[2 * (rowCount - 1)] + rows[2 * (rowCount - 1) + 1] / 2;
            nextNode.OrderDockingPane[3][3] = 999999;

            nextNode.OrderDockingPane[0][0] = -999999;
            nextNode.OrderDockingPane[0][2] = columns[0] + columns[1] / 2;
            nextNode.OrderDockingPane[2][0] = -999999;
            nextNode.OrderDockingPane[2][2] = columns[0] + columns[1] / 2;

            nextNode.OrderDockingPane[1][0] = columns[0] + columns[1] / 2;
            nextNode.OrderDockingPane[1][2] = 999999;
            nextNode.OrderDockingPane[3][0] = columns[0] + columns[1] / 2;
            nextNode.OrderDockingPane[3][2] = 999999;
        }

        /// <summary>
        /// Single row: mirrors the single-column case, so each page spans the full height, split at
        /// the row centre, and neighbouring columns split their shared gap.
        /// </summary>
        private void UpdateSingleRowRegions(PdfColumnBasedPageDisplayLayout.FileEditor[,] grid, int[] rows, int[] columns)
        {
            var colCount = grid.GetLength(1);
            var node = default(PdfColumnBasedPageDisplayLayout.FileEditor);
            var nextNode = default(PdfColumnBasedPageDisplayLayout.FileEditor);

            for (var col = 0; col < colCount - 1; ++col)
            {
                node = grid[0, col];
                nextNode = grid[0, col + 1];

                node.OrderDockingPane[1][0] = columns[2 * col] + columns[2 * col + 1] / 2;
                node.OrderDockingPane[1][2] = columns[2 * col] + columns[2 * col + 1] + GetRightGap(col, columns);
                node.OrderDockingPane[3][0] = columns[2 * col] + columns[2 * col + 1] / 2;
                node.OrderDockingPane[3][2] = columns[2 * col] + columns[2 * col + 1] + GetRightGap(col, columns);

                node.OrderDockingPane[0][1] = -999999;
                node.OrderDockingPane[0][3] = rows[0] + rows[1] / 2;
                node.OrderDockingPane[1][1] = -999999;
                node.OrderDockingPane[1][3] = rows[0] + rows[1] / 2;

                node.OrderDockingPane[2][1] = rows[0] + rows[1] / 2;
                node.OrderDockingPane[2][3] = 999999;
                node.OrderDockingPane[3][1] = rows[0] + rows[1] / 2;
                node.OrderDockingPane[3][3] = 999999;

                nextNode.OrderDockingPane[0][0] = columns[2 * (col + 1)] - GetLeftGap(col + 1, columns);
                nextNode.OrderDockingPane[0][2] = columns[2 * (col + 1)] + columns[2 * (col + 1) + 1] / 2;
                nextNode.OrderDockingPane[2][0] = columns[2 * (col + 1)] - GetLeftGap(col + 1, columns);
                nextNode.OrderDockingPane[2][2] = columns[2 * (col + 1)] + columns[2 * (col + 1) + 1] / 2;
            }

            // first
            node = grid[0, 0];

            node.OrderDockingPane[0][0] = -999999;
            node.OrderDockingPane[0][2] = columns[0] + columns[1] / 2;
            node.OrderDockingPane[2][0] = -999999;
            node.OrderDockingPane[2][2] = columns[0] + columns[1] / 2;

            // last
            nextNode = grid[0, colCount - 1];

            // The loop stops before the last column, so that page's open right edge and full
            // vertical range are set here.
            nextNode.OrderDockingPane[1][0] = columns[2 * (colCount - 1)] + columns[2 * (colCount - 1) + 1] / 2;
            nextNode.OrderDockingPane[1][2] = 999999;
            nextNode.OrderDockingPane[3][0] = columns[2 * (colCount - 1)] + columns[2 * (colCount - 1) + 1] / 2;
            nextNode.OrderDockingPane[3][2] = 999999;

            nextNode.OrderDockingPane[0][1] = -999999;
            nextNode.OrderDockingPane[0][3] = rows[0] + rows[1] / 2;
            nextNode.OrderDockingPane[1][1] = -999999;
            nextNode.OrderDockingPane[1][3] = rows[0] + rows[1] / 2;

            nextNode.OrderDockingPane[2][1] = rows[0] + rows[1] / 2;
            nextNode.OrderDockingPane[2][3] = 999999;
            nextNode.OrderDockingPane[3][1] = rows[0] + rows[1] / 2;
            nextNode.OrderDockingPane[3][3] = 999999;
        }

        /// <summary>
        /// Top and left take the larger half of a gap (gap minus half) and bottom and right the
        /// smaller half, so the two add up to the whole gap. Example: a gap of 11 gives 5 below the
        /// upper row and 6 above the lower row.
        /// </summary>
        private int GetTopGap(int index, int[] extents)
        {
            var height = GetGap(index - 1, extents);
            return height - (height / 2);
        }

        private int GetBottomGap(int index, int[] extents)
        {
            return GetGap(index, extents) / 2;
        }

        private int GetLeftGap(int index, int[] extents)
        {
            var width = GetGap(index - 1, extents);
            return width - (width / 2);
        }

        private int GetRightGap(int index, int[] extents)
        {
            return GetGap(index, extents) / 2;
        }

        /// <summary>
        /// Gap after entry index: next start minus this entry's start plus extent. Example: start
        /// 0, extent 100 and next start 111 give 11.
        /// </summary>
        private int GetGap(int index, int[] extents)
        {
            return extents[2 * (index + 1)] - (extents[2 * index] + extents[2 * index + 1]);
        }

        #endregion
    }
}
