/*
 * Accumulates an anti-aliased outline into cells. Coordinates are fixed point with 8 fractional
 * bits, so x >> 8 is the cell column and x & 255 is the offset within it. SaveTextFile moves the
 * pen and IncreaseConfig draws from the pen to a point. RenderLine splits the line into row
 * pieces, and RenderHorizontalLine adds cover and area to each cell those pieces cross. Cells with
 * nonzero values are linked from headCell through addressInstance. ViewAction then sorts them into
 * per-row lists ordered by x, which UnregisterDockingPane returns by row. Cells come from a shared
 * SolutionOptions pool.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TreeNodeInfo
    {
        private ContextStream currentCell;

        private SolutionOptions cellPool;

        /// <summary>
        /// Pen position in 8-bit fixed point: the end of the last segment, or the last move.
        /// </summary>
        private int currentX;

        private int currentY;

        /// <summary>
        /// Cell-space bounds: minimum x, minimum y, maximum x and maximum y. They are updated only
        /// when SetCurrentCell switches cells, so the reset cell at (32767, 32767) never widens
        /// them.
        /// </summary>
        internal int namesPosition;

        internal int nodeAvailable;

        internal int addressInstance;

        internal int nextPropStore;

        private bool sorted = false;

        private ContextStream lastCell;

        private ContextStream headCell;

        /// <summary>
        /// One entry per row from nodeAvailable to nextPropStore; each entry is the head of that
        /// row's x-sorted cell list, chained by namesPosition.
        /// </summary>
        private ContextStream[] sortedRows;
        internal TreeNodeInfo(SolutionOptions cellPool)
        {
            headCell = new ContextStream(32767, 32767, 0, 0);
            this.cellPool = cellPool;
            sortedRows = new ContextStream[0];
            ExtractImage();
        }

        internal bool RemoveCommand => sorted;

        /// <summary>
        /// True once any cell has been entered since the last reset, because the minimum x then
        /// drops below int.MaxValue.
        /// </summary>
        internal bool ProcessCommand => namesPosition != int.MaxValue;

        internal ContextStream ReplaceTeltanex => headCell.addressInstance;

        private void SetCurrentCell(int x, int y)
        {
            // Revisiting a cell that is not the current one takes a new pool cell, so the same (x,
            // y) can appear more than once in the list.
            if (this.currentCell.keywordsInstance != x || this.currentCell.valuesID != y)
            {
                AddCurrentCell();
                this.currentCell = this.cellPool.LoadCommand(x, y, 0, 0);
                if (x < namesPosition)
                {
                    namesPosition = x;
                }
                if (x > addressInstance)
                {
                    addressInstance = x;
                }
                if (y < nodeAvailable)
                {
                    nodeAvailable = y;
                }
                if (y > nextPropStore)
                {
                    nextPropStore = y;
                }
            }
        }

        private void AddCurrentCell()
        {
            // Empty cells are left out of the list, and the current cell is never appended twice.
            if (currentCell != lastCell && (currentCell.logInitialized != 0 || currentCell.userDataHandle != 0))
            {
                lastCell.addressInstance = currentCell;
                lastCell = currentCell;
            }
        }

        /// <summary>
        /// x1 and x2 are fixed-point x values; fractionY1 and fractionY2 are y values within the
        /// row, from 0 to 256. Each cell crossed gets cover equal to its y change and area equal to
        /// (left fraction + right fraction) * y change.
        /// </summary>
        private void RenderHorizontalLine(int row, int x1, int fractionY1, int x2, int fractionY2)
        {
            int cellX1 = x1 >> 8;
            int cellX2 = x2 >> 8;
            int fractionX1 = x1 & 255;
            int fractionX2 = x2 & 255;
            // With no y change nothing is added; only the pen cell moves to the end column.
            if (fractionY1 == fractionY2)
            {
                SetCurrentCell(cellX2, row);
                return;
            }
            int delta;
            if (cellX1 == cellX2)
            {
                delta = fractionY2 - fractionY1;
                this.currentCell.OpenMenuItem(delta, (fractionX1 + fractionX2) * delta);
                return;
            }
            // The first partial cell gets the share of the y change for the distance to its right
            // edge, or to its left edge when moving left.
            int product = (256 - fractionX1) * (fractionY2 - fractionY1);
            int first = 256;
            int increment = 1;
            int dx = x2 - x1;
            if (dx < 0)
            {
                product = fractionX1 * (fractionY2 - fractionY1);
                first = 0;
                increment = -1;
                dx = -dx;
            }
            int step = product / dx;
            int lift;
            int remainder = product % dx;
            // C# division truncates toward zero, so a negative remainder is folded back to turn
            // the result into a floor.
            if (remainder < 0)
            {
                step--;
                remainder += dx;
            }
            this.currentCell.OpenMenuItem(step, (fractionX1 + first) * step);
            cellX1 += increment;
            SetCurrentCell(cellX1, row);
            fractionY1 += step;
            if (cellX1 != cellX2)
            {
                // fractionY1 has already been increased by step, so this equals 256 times the
                // whole y change: the y step per full cell width.
                product = 256 * (fractionY2 - fractionY1 + step);
                lift = product / dx;
                int rest = product % dx;
                if (rest < 0)
                {
                    lift--;
                    rest += dx;
                }
                // The remainder accumulates like a Bresenham error term, so the per-cell steps add
                // up exactly. Example: x1 320, x2 896, y 0 to 256 gives steps 85, 114 and 57,
                // summing to 256.
                remainder -= dx;
                while (cellX1 != cellX2)
                {
                    step = lift;
                    remainder += rest;
                    if (remainder >= 0)
                    {
                        remainder -= dx;
                        step++;
                    }
                    this.currentCell.OpenMenuItem(step, 256 * step);
                    fractionY1 += step;
                    cellX1 += increment;
                    SetCurrentCell(cellX1, row);
                }
            }
            delta = fractionY2 - fractionY1;
            // The last cell takes whatever y change is left, which keeps the total cover equal to
            // fractionY2 - fractionY1.
            this.currentCell.OpenMenuItem(delta, (fractionX2 + 256 - first) * delta);
        }

        private void RenderLine(int x1, int y1, int x2, int y2)
        {
            // 4194304 is 16384 cells. Halving longer spans keeps products such as 256 * dx at or
            // below 2^30, within int range.
            int limit = 4194304;
            int dx = x2 - x1;
            if (dx >= limit || dx <= -limit)
            {
                int centerX = x1 + x2 >> 1;
                int centerY = y1 + y2 >> 1;
                RenderLine(x1, y1, centerX, centerY);
                RenderLine(centerX, centerY, x2, y2);
                return;
            }
            int dy = y2 - y1;
            int cellY1 = y1 >> 8;
            int cellY2 = y2 >> 8;
            int fractionY1 = y1 & 255;
            int fractionY2 = y2 & 255;
            if (cellY1 == cellY2)
            {
                RenderHorizontalLine(cellY1, x1, fractionY1, x2, fractionY2);
                return;
            }
            int increment = 1;
            if (dx == 0)
            {
                int cellX = x1 >> 8;
                // Twice the x fraction: a vertical edge has the same fraction at both ends, so
                // area per cell is 2 * fraction * cover.
                int twoFractionX = x1 - (cellX << 8) << 1;
                int first = 256;
                if (dy < 0)
                {
                    first = 0;
                    increment = -1;
                }
                int delta = first - fractionY1;
                this.currentCell.OpenMenuItem(delta, twoFractionX * delta);
                cellY1 += increment;
                SetCurrentCell(cellX, cellY1);
                // The middle rows are crossed fully: +256 when y increases, -256 when it
                // decreases.
                delta = first + first - 256;
                int area = twoFractionX * delta;
                while (cellY1 != cellY2)
                {
                    // Each cell here comes fresh from the pool with zero values, so setting them
                    // gives the same result as adding.
                    this.currentCell.UpdateMethod(delta, area);
                    cellY1 += increment;
                    SetCurrentCell(cellX, cellY1);
                }
                delta = fractionY2 - 256 + first;
                this.currentCell.OpenMenuItem(delta, twoFractionX * delta);
            }
            else
            {
                // The x travelled before reaching the first row boundary is (distance to the
                // boundary) * dx / dy, floored.
                int product = (256 - fractionY1) * dx;
                int first = 256;
                if (dy < 0)
                {
                    product = fractionY1 * dx;
                    first = 0;
                    increment = -1;
                    dy = -dy;
                }
                int step = product / dy;
                int remainder = product % dy;
                if (remainder < 0)
                {
                    step--;
                    remainder += dy;
                }
                int fromX = x1 + step;
                RenderHorizontalLine(cellY1, x1, fractionY1, fromX, first);
                cellY1 += increment;
                SetCurrentCell(fromX >> 8, cellY1);
                if (cellY1 != cellY2)
                {
                    // The x advance per full row is 256 * dx / dy, with the remainder carried
                    // forward so the rounding does not drift.
                    product = 256 * dx;
                    int lift = product / dy;
                    int rest = product % dy;
                    if (rest < 0)
                    {
                        lift--;
                        rest += dy;
                    }
                    remainder -= dy;
                    while (cellY1 != cellY2)
                    {
                        step = lift;
                        remainder += rest;
                        if (remainder >= 0)
                        {
                            remainder -= dy;
                            step++;
                        }
                        int toX = fromX + step;
                        // A full row runs from one edge to the other: 0 to 256 when y increases,
                        // 256 to 0 when it decreases.
                        RenderHorizontalLine(cellY1, fromX, 256 - first, toX, first);
                        fromX = toX;
                        cellY1 += increment;
                        SetCurrentCell(fromX >> 8, cellY1);
                    }
                }
                RenderHorizontalLine(cellY1, fromX, 256 - first, x2, fractionY2);
            }
        }

        internal void ExtractImage()
        {
            headCell.addressInstance = null;
            lastCell = headCell;
            Array.Clear(sortedRows, 0, sortedRows.Length);
            // The current cell starts at the off-range point (32767, 32767), so the first
            // SaveTextFile switches to a real cell.
            currentCell = cellPool.LoadCommand(32767, 32767, 0, 0);
            currentX = 0;
            currentY = 0;
            // Minimums start at int.MaxValue and maximums at int.MinValue, so the first cell
            // entered sets all four.
            namesPosition = int.MaxValue;
            nodeAvailable = int.MaxValue;
            addressInstance = int.MinValue;
            nextPropStore = int.MinValue;
            sorted = false;
        }

        internal void SaveTextFile(int x, int y)
        {
            // A move after sorting starts a new outline, discarding the cells collected so far.
            if (sorted)
            {
                ExtractImage();
            }
            SetCurrentCell(x >> 8, y >> 8);
            currentX = x;
            currentY = y;
        }

        internal void IncreaseConfig(int x, int y)
        {
            RenderLine(currentX, currentY, x, y);
            currentX = x;
            currentY = y;
            sorted = false;
        }

        internal void ViewAction()
        {
            if (sorted)
            {
                return;
            }
            AddCurrentCell();
            if (headCell.addressInstance == null)
            {
                return;
            }
            // Example: rows 3 to 7 give 5 slots. The array only grows and is cleared before each
            // sort.
            int rowCount = nextPropStore - nodeAvailable + 1;
            if (sortedRows.Length < rowCount)
            {
                sortedRows = new ContextStream[rowCount];
            }
            Array.Clear(sortedRows, 0, sortedRows.Length);
            for (ContextStream cell = headCell.addressInstance; cell != null; cell = cell.addressInstance)
            {
                if (sortedRows[cell.valuesID - nodeAvailable] == null)
                {
                    cell.namesPosition = null;
                    sortedRows[cell.valuesID - nodeAvailable] = cell;
                    continue;
                }
                ContextStream previous = null;
                ContextStream current;
                // Walks the row to the first cell whose x is not smaller and inserts before it, so
                // cells with equal x stay adjacent with the newest first.
                for (current = sortedRows[cell.valuesID - nodeAvailable]; current != null && current.keywordsInstance < cell.keywordsInstance; current = current.namesPosition)
                {
                    previous = current;
                }
                if (previous == null)
                {
                    cell.namesPosition = current;
                    sortedRows[cell.valuesID - nodeAvailable] = cell;
                }
                else
                {
                    previous.namesPosition = cell;
                    cell.namesPosition = current;
                }
            }
            sorted = true;
        }

        internal ContextStream UnregisterDockingPane(uint y)
        {
            // y must lie between nodeAvailable and nextPropStore after ViewAction; the result is
            // that row's head cell, or null if the row is empty.
            return sortedRows[(int)((long)(ulong)y - nodeAvailable)];
        }
    }
}
