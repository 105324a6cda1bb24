/*
 * Accumulates anti-aliased edge coverage on a pixel grid, taking coordinates with 8 fractional
 * bits. SelectForm starts a contour and NavigateClient draws from the last point; RenderLine
 * splits each edge into row pieces, and RenderHorizontalLine splits those into per-cell cover and
 * area. Cells come from the NetworkTable pool, join a list when they hold anything, and widen the
 * tracked bounds. SaveSelection buckets that list into x-sorted rows that OpenContext returns, and
 * a later SelectForm on a sorted accumulator starts over.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ViewToken
    {
        /// <summary>
        /// Cell receiving cover and area; it is committed to the list when the edge moves to
        /// another cell.
        /// </summary>
        FunctionProvider currentCell;
        NetworkTable cellPool;
        int currentX, currentY;
        /// <summary>
        /// Cell bounds: colorSet is min x, keywords max x, generatorCount min y and idCollection
        /// max y. SelectNode sets them to opposite extremes so the first cell replaces them.
        /// </summary>
        internal int colorSet, generatorCount, keywords, idCollection;
        bool sorted;
        FunctionProvider lastCell;
        /// <summary>
        /// Sentinel head of the committed list, linked through keywords; lastCell is its tail.
        /// </summary>
        FunctionProvider cellList;
        /// <summary>
        /// Row buckets indexed by cell y minus generatorCount, each linked through colorSet in
        /// ascending x.
        /// </summary>
        FunctionProvider[] sortedRows;

        internal ViewToken(NetworkTable cellPool)
        {
            cellList = new FunctionProvider(32767, 32767, 0, 0);
            this.cellPool = cellPool;
            sortedRows = new FunctionProvider[0];
            SelectNode();
        }

        internal bool SplitDomain
        {
            get
            {
                return sorted;
            }
        }

        internal bool ToggleStore
        {
            get
            {
                return !(colorSet == int.MaxValue);
            }
        }

        /// <summary>
        /// First committed cell, or null when no cell held cover or area.
        /// </summary>
        internal FunctionProvider TestDisk
        {
            get
            {
                return cellList.keywords;
            }
        }

        /// <summary>
        /// Staying in one cell does nothing, so consecutive pieces add into it. Moving commits the
        /// old cell and fetches a zeroed one; revisiting a pixel later creates a second cell there,
        /// which LoadPackage merges.
        /// </summary>
        void SetCurrentCell(int x, int y)
        {
            if (currentCell.currentWindow != x || currentCell.managerLength != y)
            {
                AddCurrentCell();
                currentCell = cellPool.ResolvePage(x, y, 0, 0);
                if (x < colorSet)
                {
                    colorSet = x;
                }
                if (x > keywords)
                {
                    keywords = x;
                }
                if (y < generatorCount)
                {
                    generatorCount = y;
                }
                if (y > idCollection)
                {
                    idCollection = y;
                }
            }
        }

        /// <summary>
        /// Empty cells are dropped rather than linked.
        /// </summary>
        void AddCurrentCell()
        {
            if (currentCell.caption != 0 || currentCell.currentMessage != 0)
            {
                lastCell.keywords = currentCell;
                lastCell = currentCell;
            }
        }

        /// <summary>
        /// Adds an edge piece within row cellY. x1 and x2 are fixed-point x, and the y fractions
        /// run 0..256 within the row. Cover receives the signed y change, and area receives the y
        /// change times the sum of entry and exit x offsets in each cell.
        /// </summary>
        void RenderHorizontalLine(int cellY, int x1, int fractionY1, int x2, int fractionY2)
        {
            int cellX1 = x1 >> 8;
            int cellX2 = x2 >> 8;
            int fractionX1 = x1 & ((1 << 8) - 1);
            int fractionX2 = x2 & ((1 << 8) - 1);

            // Equal fractions mean a horizontal piece, which adds nothing; only the current cell
            // moves.
            if (fractionY1 == fractionY2)
            {
                SetCurrentCell(cellX2, cellY);
                return;
            }
            int delta;
            // One cell, e.g. x offsets 10 and 30 with y from 64 to 192 add cover 128 and area 40 *
            // 128 = 5120.
            if (cellX1 == cellX2)
            {
                delta = fractionY2 - fractionY1;
                currentCell.HideDockingPane(delta, (fractionX1 + fractionX2) * delta);
                return;
            }
            // Across cells, the y change is shared out by x distance. p covers the stretch to the
            // first cell boundary, and first is that boundary's offset: 256 going right, 0 going
            // left.
            int p = ((1 << 8) - fractionX1) * (fractionY2 - fractionY1);
            int first = 1 << 8;
            int dx;
            int increment = 1;
            dx = x2 - x1;
            if (dx < 0)
            {
                p = fractionX1 * (fractionY2 - fractionY1);
                first = 0;
                increment = -1;
                dx = -dx;
            }

            // Integer division truncates toward zero; this turns it into floor, e.g. p = -5, dx =
            // 2 gives delta -3, mod 1.
            delta = p / dx;
            int mod = p % dx;
            if (mod < 0)
            {
                delta--;
                mod += dx;
            }

            currentCell.HideDockingPane(delta, (fractionX1 + first) * delta);

            cellX1 += increment;
            SetCurrentCell(cellX1, cellY);
            fractionY1 += delta;

            if (cellX1 != cellX2)
            {
                // Adding delta back restores the piece's whole y change, so lift is the y change
                // per 256 of x.
                p = (1 << 8) * (fractionY2 - fractionY1 + delta);
                int lift = p / dx;
                int rem = p % dx;
                if (rem < 0)
                {
                    lift--;
                    rem += dx;
                }
                mod -= dx;
                while (cellX1 != cellX2)
                {
                    delta = lift;
                    // mod carries the rounding error; each time it reaches zero a cell takes one
                    // extra unit, so the pieces sum exactly.
                    mod += rem;
                    if (mod >= 0)
                    {
                        mod -= dx;
                        delta++;
                    }
                    currentCell.HideDockingPane(delta, (1 << 8) * delta);

                    fractionY1 += delta;

                    cellX1 += increment;
                    SetCurrentCell(cellX1, cellY);
                }
            }

            // The last cell takes whatever y change remains.
            delta = fractionY2 - fractionY1;
            currentCell.HideDockingPane(delta, (fractionX2 + (1 << 8) - first) * delta);
        }

        /// <summary>
        /// Walks an edge row by row, keeping x exact with an integer step, and hands each row's
        /// piece to RenderHorizontalLine.
        /// </summary>
        void RenderLine(int x1, int y1, int x2, int y2)
        {
            int limit = 16384 << 8;
            int dx = x2 - x1;
            int fromX;
            // Edges at least 16384 cells wide are halved recursively so 256 * dx stays under 2^30
            // and fits in an int.
            if (dx >= limit || dx <= -limit)
            {
                int centerX = (x1 + x2) >> 1;
                int centerY = (y1 + y2) >> 1;
                RenderLine(x1, y1, centerX, centerY);
                RenderLine(centerX, centerY, x2, y2);
                return;
            }
            int dy = y2 - y1;
            int cellY1 = y1 >> 8;
            int cellY2 = y2 >> 8;
            int fractionY1 = y1 & ((1 << 8) - 1);
            int fractionY2 = y2 & ((1 << 8) - 1);
            if (cellY1 == cellY2)
            {
                RenderHorizontalLine(cellY1, x1, fractionY1, x2, fractionY2);
                return;
            }
            int increment = 1;
            int first;
            int delta;
            // A vertical edge keeps one x offset, doubled to match the area weight. Middle rows
            // get cover 2 * first - 256: +256 for increasing y and -256 for decreasing y.
            if (dx == 0)
            {
                int cellX = x1 >> 8;
                int twoFractionX = (x1 - (cellX << 8)) << 1;
                first = 1 << 8;
                if (dy < 0)
                {
                    first = 0;
                    increment = -1;
                }
                delta = first - fractionY1;
                currentCell.HideDockingPane(delta, twoFractionX * delta);
                cellY1 += increment;
                SetCurrentCell(cellX, cellY1);
                delta = first + first - (1 << 8);
                int area = twoFractionX * delta;
                while (cellY1 != cellY2)
                {
                    // Assignment equals addition here because each middle cell was just fetched
                    // with zero values.
                    currentCell.ReduceSymbol(delta, area);
                    cellY1 += increment;
                    SetCurrentCell(cellX, cellY1);
                }
                delta = fractionY2 - (1 << 8) + first;
                currentCell.HideDockingPane(delta, twoFractionX * delta);
                return;
            }
            // p / dy is the x advance to the first row boundary. E.g. (0,128) to (512,640): delta
            // is 128, so row 0 gets x 0..128, row 1 gets 128..384 with lift 256, and row 2 gets
            // 384..512.
            int p = ((1 << 8) - fractionY1) * dx;
            first = 1 << 8;
            if (dy < 0)
            {
                p = fractionY1 * dx;
                first = 0;
                increment = -1;
                dy = -dy;
            }
            delta = p / dy;
            int mod = p % dy;
            if (mod < 0)
            {
                delta--;
                mod += dy;
            }
            fromX = x1 + delta;
            RenderHorizontalLine(cellY1, x1, fractionY1, fromX, first);
            cellY1 += increment;
            SetCurrentCell(fromX >> 8, cellY1);
            if (cellY1 != cellY2)
            {
                p = (1 << 8) * dx;
                int lift = p / dy;
                int rem = p % dy;
                if (rem < 0)
                {
                    lift--;
                    rem += dy;
                }
                mod -= dy;
                while (cellY1 != cellY2)
                {
                    delta = lift;
                    mod += rem;
                    if (mod >= 0)
                    {
                        mod -= dy;
                        delta++;
                    }
                    int toX = fromX + delta;
                    // Middle rows span the whole row: 0 to 256 for increasing y, 256 to 0 for
                    // decreasing y.
                    RenderHorizontalLine(cellY1, fromX, (1 << 8) - first, toX, first);
                    fromX = toX;
                    cellY1 += increment;
                    SetCurrentCell(fromX >> 8, cellY1);
                }
            }
            RenderHorizontalLine(cellY1, fromX, (1 << 8) - first, x2, fractionY2);
        }

        internal void SelectNode()
        {
            cellList.keywords = null;
            lastCell = cellList;
            Array.Clear(sortedRows, 0, sortedRows.Length);
            currentCell = cellPool.ResolvePage(32767, 32767, 0, 0);
            currentX = currentY = 0;
            colorSet = generatorCount = int.MaxValue;
            keywords = idCollection = int.MinValue;
            sorted = false;
        }

        /// <summary>
        /// Move-to in fixed point; a sorted accumulator belongs to a finished sweep and is cleared
        /// first.
        /// </summary>
        internal void SelectForm(int x, int y)
        {
            if (sorted)
            {
                SelectNode();
            }
            SetCurrentCell(x >> 8, y >> 8);
            currentX = x;
            currentY = y;
        }

        /// <summary>
        /// Line-to from the last point. It clears sorted because new cells invalidate the buckets.
        /// </summary>
        internal void NavigateClient(int x, int y)
        {
            RenderLine(currentX, currentY, x, y);
            currentX = x;
            currentY = y;
            sorted = false;
        }

        /// <summary>
        /// Commits the last cell and builds the row buckets; calling it again while sorted returns
        /// at once.
        /// </summary>
        internal void SaveSelection()
        {
            if (sorted)
            {
                return;
            }

            AddCurrentCell();
            // Later edges accumulate into a fresh cell, so a committed cell is never linked twice.
            currentCell = cellPool.ResolvePage(currentCell.currentWindow, currentCell.managerLength, 0, 0);

            // With no committed cells, sorted stays false and TestDisk stays null, which
            // DeleteMenu reports as nothing to draw.
            if (cellList.keywords == null)
            {
                return;
            }

            if (idCollection > 0 && generatorCount < 0)
            {
                return;
            }

            // The bucket array only grows and is cleared before reuse, e.g. rows 3..7 need 5
            // buckets.
            int rowCount = idCollection - generatorCount + 1;
            if (sortedRows.Length < rowCount)
            {
                sortedRows = new FunctionProvider[rowCount];
            }
            Array.Clear(sortedRows, 0, sortedRows.Length);

            {
                FunctionProvider next, previous;
                FunctionProvider cell = cellList.keywords;
                while (cell != null)
                {
                    // Insertion stops at the first cell whose x is not less than the new one, so
                    // cells with equal x stay adjacent.
                    if (sortedRows[cell.managerLength - generatorCount] == null)
                    {
                        cell.colorSet = null;
                        sortedRows[cell.managerLength - generatorCount] = cell;
                    }
                    else
                    {
                        previous = null;
                        next = sortedRows[cell.managerLength - generatorCount];
                        while (next != null && next.currentWindow < cell.currentWindow)
                        {
                            previous = next;
                            next = next.colorSet;
                        }

                        if (previous == null)
                        {
                            cell.colorSet = next;
                            sortedRows[cell.managerLength - generatorCount] = cell;
                        }
                        else
                        {
                            previous.colorSet = cell;
                            cell.colorSet = next;
                        }
                    }

                    cell = cell.keywords;
                }
            }

            sorted = true;
        }

        /// <summary>
        /// Row list for cell row y, or null for an empty row. y must lie within the cell bounds
        /// after SaveSelection has sorted.
        /// </summary>
        internal FunctionProvider OpenContext(uint y)
        {
            return sortedRows[y - generatorCount];
        }
    }
}
