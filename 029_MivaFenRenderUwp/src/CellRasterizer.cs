/*
 * Turns a path given as MoveTo and LineTo points, in fixed point with 8 fractional bits (256 units
 * per cell), into cells that each carry a cover and an area value, one per cell the path touches.
 * RenderLine splits each segment into per-row pieces, and RenderRow splits those into per-column
 * pieces, both stepping with floor division. SetCurrentCell opens cells from the shared CellPool,
 * and AddCurrentCell chains the finished non-empty ones through right behind cellList. SortCells
 * then buckets that chain into rows ordered by column for GetRow, so it must run before GetRow,
 * and a MoveTo after sorting starts over.
 */
using System;

namespace MivaFen.Render.Uwp
{
    internal class CellRasterizer
    {
        /// <summary>
        /// Cell that is receiving cover and area now; it joins the chain only when AddCurrentCell
        /// runs, on the next cell change or in SortCells.
        /// </summary>
        private Cell currentCell;
        private CellPool cellPool;
        private int lastX;
        private int lastY;
        /// <summary>
        /// Bounds of every cell opened since Reset, in cell units; they grow even for cells that
        /// end up empty, and minY..maxY sizes the row table.
        /// </summary>
        internal int minX;
        internal int minY;
        internal int maxX;
        internal int maxY;
        private bool sorted;
        /// <summary>
        /// Tail of the chain that starts at cellList; each newly flushed cell is linked after it
        /// through right.
        /// </summary>
        private Cell lastCell;
        /// <summary>
        /// Head sentinel that is never a real cell; its right field points at the first real cell.
        /// </summary>
        private Cell cellList;
        /// <summary>
        /// Per-row heads after SortCells, indexed by y - minY and linked through left; the array
        /// only grows and is reused between sorts.
        /// </summary>
        private Cell[] rows;

        internal CellRasterizer(CellPool pool)
        {
            cellList = new Cell(32767, 32767, 0, 0);
            cellPool = pool;
            rows = new Cell[0];
            Reset();
        }

        internal bool IsSorted
        {
            get
            {
                return sorted;
            }
        }

        internal bool HasCells
        {
            get
            {
                // minX holds the minimum column and stays at int.MaxValue until a cell has
                // been started.
                return !(minX == Int32.MaxValue);
            }
        }

        internal Cell FirstCell
        {
            get
            {
                return cellList.right;
            }
        }

        /// <summary>
        /// Only a change of column or row flushes the old cell and takes a fresh zeroed one from
        /// the pool, so repeated calls for the same cell keep feeding that one cell.
        /// </summary>
        private void SetCurrentCell(int column, int row)
        {
            if ((this.currentCell.x != column) || (this.currentCell.y != row))
            {
                AddCurrentCell();
                this.currentCell = this.cellPool.Enqueue(column, row, 0, 0);
                if (column < minX)
                    minX = column;
                if (column > maxX)
                    maxX = column;
                if (row < minY)
                    minY = row;
                if (row > maxY)
                    maxY = row;
            }
        }

        private void AddCurrentCell()
        {
            // The identity test stops a cell that is already the tail from being linked again,
            // which would make it point at itself; this happens when SortCells has flushed it and
            // LineTo keeps drawing into it. Cells with zero area and cover, such as the sentinel
            // from Reset, are dropped.
            if ((currentCell != lastCell) && ((currentCell.area != 0) || (currentCell.cover != 0)))
            {
                lastCell.right = currentCell;
                lastCell = currentCell;
            }
        }

        /// <summary>
        /// Handles a segment that lies within one row: x1 and x2 are full fixed-point x values, and
        /// fracY1 and fracY2 are y offsets from 0 to 256 inside the row. A flat segment adds no
        /// cover and only moves to the end cell; otherwise its dy is shared among the columns it
        /// crosses in proportion to x distance.
        /// </summary>
        private void RenderRow(int row, int x1, int fracY1, int x2, int fracY2)
        {
            int column = x1 >> 8;
            int lastColumn = x2 >> 8;
            int fracX1 = x1 & 0xff;
            int fracX2 = x2 & 0xff;
            if (fracY1 == fracY2)
            {
                SetCurrentCell(lastColumn, row);
            }
            else
            {
                int delta;
                if (column == lastColumn)
                {
                    delta = fracY2 - fracY1;
                    // Inside one cell the area is (fracX1 + fracX2) * dy, twice the mean x offset
                    // times the cover.
                    this.currentCell.Change(delta, ((fracX1 + fracX2) * delta));
                }
                else
                {
                    // Share of dy up to the first column boundary: the right edge (256) when
                    // moving right, the left edge (0) when moving left, hence the swapped
                    // numerator for negative dx.
                    int numerator = (0x100 - fracX1) * (fracY2 - fracY1);
                    int edge = 0x100;
                    int stepDir = 1;
                    int dx = x2 - x1;
                    if (dx < 0)
                    {
                        numerator = fracX1 * (fracY2 - fracY1);
                        edge = 0;
                        stepDir = -1;
                        dx = -dx;
                    }
                    delta = numerator / dx;
                    int remainder = numerator % dx;
                    // C# division truncates toward zero; this turns it into floor division, so
                    // remainder stays in 0..dx-1 when the numerator is negative.
                    if (remainder < 0)
                    {
                        delta--;
                        remainder += dx;
                    }
                    // fracX1 + edge sums the start offset and the offset of the exit edge.
                    this.currentCell.Change(delta, ((fracX1 + edge) * delta));
                    column += stepDir;
                    SetCurrentCell(column, row);
                    fracY1 += delta;
                    if (column != lastColumn)
                    {
                        // Each full column gets 256 * dy / dx, and fracY2 - fracY1 + delta is the
                        // original dy again. Example: x1 = 0x110, x2 = 0x330, fracY1 = 0, fracY2 =
                        // 100 gives dx 544, a first share of 24000 / 544 = 44 remainder 64, and
                        // lift 25600 / 544 = 47 remainder 32. The middle column gets 47 and the
                        // last gets 100 - 91 = 9.
                        numerator = 0x100 * ((fracY2 - fracY1) + delta);
                        int lift = numerator / dx;
                        int rem = numerator % dx;
                        if (rem < 0)
                        {
                            lift--;
                            rem += dx;
                        }
                        // Biasing remainder by -dx lets the loop test against zero; each time the
                        // added rem carries over, that column gets one more unit of dy, so the
                        // shares sum exactly to dy.
                        remainder -= dx;
                        while (column != lastColumn)
                        {
                            delta = lift;
                            remainder += rem;
                            if (remainder >= 0)
                            {
                                remainder -= dx;
                                delta++;
                            }
                            this.currentCell.Change(delta, 0x100 * delta);
                            fracY1 += delta;
                            column += stepDir;
                            SetCurrentCell(column, row);
                        }
                    }
                    delta = fracY2 - fracY1;
                    // The last share is whatever dy is left, so rounding in the steps never loses
                    // cover; its area adds fracX2 to the entry offset, which is 0 when moving
                    // right and 256 when moving left.
                    this.currentCell.Change(delta, ((fracX2 + 0x100) - edge) * delta);
                }
            }
        }

        /// <summary>
        /// Lines whose dx reaches 0x400000 (2^22) are halved recursively, which keeps products such
        /// as 0x100 * dx below 2^30 and inside int range. Other lines are split per row, the same
        /// way RenderRow splits per column.
        /// </summary>
        private void RenderLine(int x1, int y1, int x2, int y2)
        {
            int limit = 0x400000;
            int dx = x2 - x1;
            if ((dx >= limit) || (dx <= -limit))
            {
                int midX = (x1 + x2) >> 1;
                int midY = (y1 + y2) >> 1;
                RenderLine(x1, y1, midX, midY);
                RenderLine(midX, midY, x2, y2);
            }
            else
            {
                int dy = y2 - y1;
                int row = y1 >> 8;
                int lastRow = y2 >> 8;
                int fracY1 = y1 & 0xff;
                int fracY2 = y2 & 0xff;
                if (row == lastRow)
                {
                    RenderRow(row, x1, fracY1, x2, fracY2);
                }
                else if (dx == 0)
                {
                    // A vertical line stays in one column. Each full row gets cover 256 going down
                    // or -256 going up, and the first and last rows get the part from fracY1 to
                    // the edge and from the edge to fracY2. Example: y1 = 0x080, y2 = 0x2C0 going
                    // down gives 128, 256 and 192, which sum to dy 576.
                    int column = x1 >> 8;
                    // twiceFracX is 2 * fracX, matching (fracX1 + fracX2) in RenderRow when both
                    // ends are equal.
                    int twiceFracX = (x1 - (column << 8)) << 1;
                    int stepDir = 1;
                    int edge = 0x100;
                    if (dy < 0)
                    {
                        edge = 0;
                        stepDir = -1;
                    }
                    int delta = edge - fracY1;
                    this.currentCell.Change(delta, twiceFracX * delta);
                    row += stepDir;
                    SetCurrentCell(column, row);
                    delta = edge + edge - 0x100;
                    int area = twiceFracX * delta;
                    while (row != lastRow)
                    {
                        // Interior cells are set rather than added to, since each is newly opened
                        // by SetCurrentCell.
                        this.currentCell.Set(delta, area);
                        row += stepDir;
                        SetCurrentCell(column, row);
                    }
                    delta = (fracY2 - 0x100) + edge;
                    this.currentCell.Change(delta, twiceFracX * delta);
                }
                else
                {
                    int x;
                    int remainder;
                    // x where the line crosses the first row boundary, found with the same
                    // floor-division stepping as RenderRow but with x and y swapped.
                    int numerator = (0x100 - fracY1) * dx;
                    int edge = 0x100;
                    int stepDir = 1;
                    if (dy < 0)
                    {
                        numerator = fracY1 * dx;
                        edge = 0;
                        stepDir = -1;
                        dy = -dy;
                    }
                    int delta = numerator / dy;
                    remainder = numerator % dy;
                    if (remainder < 0)
                    {
                        delta--;
                        remainder += dy;
                    }
                    x = x1 + delta;
                    // Each row segment runs from its entry edge to its exit edge, 0 to 256 going
                    // down and 256 to 0 going up, and SetCurrentCell moves to the crossing column
                    // before the next row.
                    RenderRow(row, x1, fracY1, x, edge);
                    row += stepDir;
                    SetCurrentCell(x >> 8, row);
                    if (row != lastRow)
                    {
                        numerator = 0x100 * dx;
                        int lift = numerator / dy;
                        int rem = numerator % dy;
                        if (rem < 0)
                        {
                            lift--;
                            rem += dy;
                        }
                        remainder -= dy;
                        do
                        {
                            delta = lift;
                            remainder += rem;
                            if (remainder >= 0)
                            {
                                remainder -= dy;
                                delta++;
                            }
                            int nextX = x + delta;
                            RenderRow(row, x, 0x100 - edge, nextX, edge);
                            x = nextX;
                            row += stepDir;
                            SetCurrentCell(x >> 8, row);
                        }
                        while (row != lastRow);
                    }
                    // The last row runs from the entry edge to fracY2 and ends exactly at x2,
                    // whatever rounding the steps made.
                    RenderRow(row, x, 0x100 - edge, x2, fracY2);
                }
            }
        }

        /// <summary>
        /// Empties the chain, the row table and the bounds but keeps the rows array; minimum and
        /// maximum start at opposite extremes so the first cell sets both.
        /// </summary>
        internal void Reset()
        {
            cellList.right = null;
            lastCell = cellList;
            Array.Clear(rows, 0, rows.Length);
            // A sentinel cell at 32767,32767 forces the next SetCurrentCell to open a real cell.
            currentCell = cellPool.Enqueue(32767, 32767, 0, 0);
            lastX = 0;
            lastY = 0;
            minX = int.MaxValue;
            minY = int.MaxValue;
            maxX = int.MinValue;
            maxY = int.MinValue;
            sorted = false;
        }

        internal void MoveTo(int x, int y)
        {
            // A MoveTo after a sort begins a new path and discards the sorted cells; before a sort
            // it only starts another subpath in the same cells.
            if (sorted)
                Reset();
            // Only opens the cell under the point; no cover is added until LineTo.
            SetCurrentCell(x >> 8, y >> 8);
            lastX = x;
            lastY = y;
        }

        internal void LineTo(int x, int y)
        {
            RenderLine(lastX, lastY, x, y);
            lastX = x;
            lastY = y;
            // Any new line makes an earlier sort stale, so SortCells runs again.
            sorted = false;
        }

        internal void SortCells()
        {
            if (sorted)
                return;
            // Flushes the cell still being filled so it takes part in the sort.
            AddCurrentCell();
            // With no non-empty cells, sorted stays false and nothing is bucketed.
            if (cellList.right == null)
                return;
            // One slot for each row from minY to maxY.
            int len = (int)(maxY - minY + 1);
            if (rows.Length < len)
            {
                rows = new Cell[len];
            }
            Array.Clear(rows, 0, rows.Length);
            Cell linkP = cellList.right;
            Cell linkC;
            while (linkP != null)
            {
                // Insertion sort into each row's list, keyed by column, through left.
                if (rows[linkP.y - minY] == null)
                {
                    linkP.left = null;
                    rows[linkP.y - minY] = linkP;
                }
                else
                {
                    // A new cell goes before the first cell whose column is not smaller, so each
                    // row stays ordered by x and cells that share a column end up newest first.
                    linkC = null;
                    var node0 = rows[linkP.y - minY];
                    while (node0 != null && node0.x < linkP.x)
                    {
                        linkC = node0;
                        node0 = node0.left;
                    }
                    if (linkC == null)
                    {
                        linkP.left = node0;
                        rows[linkP.y - minY] = linkP;
                    }
                    else
                    {
                        linkC.left = linkP;
                        linkP.left = node0;
                    }
                }
                // Cells are read in creation order through right, which the sort leaves untouched.
                linkP = linkP.right;
            }

            sorted = true;
        }

        /// <summary>
        /// Returns the head of the given row, linked through left in ascending x, or null if no
        /// cell lies in that row; row must lie within minY..maxY of the last sort.
        /// </summary>
        internal Cell GetRow(uint row)
        {
            return rows[(int)((long)row - minY)];
        }
    }
}
