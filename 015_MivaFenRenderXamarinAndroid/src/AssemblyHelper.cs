/*
 * Accumulates anti-aliased coverage for a path given in 24.8 fixed-point coordinates (256 units
 * per cell), then sorts the resulting cells by row and x. NavigateAssembly starts a subpath and
 * RebuildNetwork draws a line from the pen position. RenderLine cuts each line into per-row
 * pieces, RenderHorizontalLine cuts those into per-cell pieces, and each cell is reached through
 * SetCurrentCell, which also widens the tracked cell bounds. Cells that received a contribution
 * are chained from headCell in creation order. DisconnectPartition buckets that chain into
 * sortedRows, and Rebuild returns one row's x-ordered list.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class AssemblyHelper
    {
        /// <summary>
        /// Cell being accumulated; it joins the chain only when the pen moves to another cell or
        /// when DisconnectPartition starts.
        /// </summary>
        private ClientSettings currentCell;

        private Control cellFactory;

        /// <summary>
        /// Pen position in 24.8 fixed point, used as the start of the next RebuildNetwork line.
        /// </summary>
        private int currentX;

        private int currentY;

        /// <summary>
        /// Cell bounds of everything touched: previousQuery and parentGenerator are min and max x,
        /// nextColor and managerHandle min and max y; OrderXmlFile sets them to int.MaxValue and
        /// int.MinValue so the first cell sets all four.
        /// </summary>
        internal int previousQuery;

        internal int nextColor;

        internal int parentGenerator;

        internal int managerHandle;

        /// <summary>
        /// Set by DisconnectPartition; RebuildNetwork clears it, and NavigateAssembly resets all
        /// state while it is set.
        /// </summary>
        private bool sorted;

        /// <summary>
        /// Tail of the cell chain, so AddCurrentCell appends without walking the list.
        /// </summary>
        private ClientSettings lastCell;

        /// <summary>
        /// Sentinel whose parentGenerator link points at the first committed cell.
        /// </summary>
        private ClientSettings headCell;

        /// <summary>
        /// Row list heads indexed by cell y minus nextColor; the array only grows and OrderXmlFile
        /// nulls its slots.
        /// </summary>
        private ClientSettings[] sortedRows;

        internal AssemblyHelper(Control cellFactory)
        {
            headCell = new ClientSettings(32767, 32767, 0, 0);
            this.cellFactory = cellFactory;
            sortedRows = new ClientSettings[0];
            OrderXmlFile();
        }

        internal bool RemoveDrive
        {
            get
            {
                return sorted;
            }
        }

        /// <summary>
        /// True once SetCurrentCell has switched to at least one cell, since that is the only place
        /// the minimum x drops below int.MaxValue.
        /// </summary>
        internal bool SplitPage
        {
            get
            {
                return previousQuery != int.MaxValue;
            }
        }

        /// <summary>
        /// First committed cell in creation order, or null when none has been committed.
        /// </summary>
        internal ClientSettings RebuildAspect
        {
            get
            {
                return headCell.parentGenerator;
            }
        }

        /// <summary>
        /// Switching cells commits the old one first; calling again with the same coordinates keeps
        /// adding to the current cell.
        /// </summary>
        private void SetCurrentCell(int cellX, int cellY)
        {
            if (currentCell.containerToken != cellX || currentCell.lastUserData != cellY)
            {
                AddCurrentCell();
                currentCell = cellFactory.ChangeAssistant(cellX, cellY, 0, 0);
                if (cellX < previousQuery)
                {
                    previousQuery = cellX;
                }
                if (cellX > parentGenerator)
                {
                    parentGenerator = cellX;
                }
                if (cellY < nextColor)
                {
                    nextColor = cellY;
                }
                if (cellY > managerHandle)
                {
                    managerHandle = cellY;
                }
            }
        }

        private void AddCurrentCell()
        {
            // Cells whose firstKeywords and lockHeader are both zero are never linked, so moves
            // that add nothing leave no empty cells in the chain.
            if (currentCell.firstKeywords != 0 || currentCell.lockHeader != 0)
            {
                lastCell.parentGenerator = currentCell;
                lastCell = currentCell;
            }
        }

        /// <summary>
        /// Spreads one row's part of a line over the cells it crosses. x1 and x2 are 24.8
        /// coordinates; y1 and y2 are sub-cell y values (0 to 256) within row cellY. Each piece
        /// passes its y change and that change times the sum of its entry and exit x fractions.
        /// </summary>
        private void RenderHorizontalLine(int cellY, int x1, int y1, int x2, int y2)
        {
            int cellX1 = x1 >> 8;
            int cellX2 = x2 >> 8;
            int fractionX1 = x1 & 0xFF;
            int fractionX2 = x2 & 0xFF;
            // No y change means no contribution; only the current cell moves to the end.
            if (y1 == y2)
            {
                SetCurrentCell(cellX2, cellY);
                return;
            }
            int delta;
            if (cellX1 == cellX2)
            {
                delta = y2 - y1;
                currentCell.DetachProject(delta, (fractionX1 + fractionX2) * delta);
                return;
            }
            // y change up to the first cell edge: rightward the distance to that edge is 256 -
            // fractionX1, leftward it is fractionX1, and first is the x fraction where the line
            // leaves the cell.
            int p = (256 - fractionX1) * (y2 - y1);
            int first = 256;
            int dx;
            int increment = 1;
            dx = x2 - x1;
            if (dx < 0)
            {
                p = fractionX1 * (y2 - y1);
                first = 0;
                increment = -1;
                dx = -dx;
            }
            // C# division truncates toward zero, so a negative remainder is made positive and the
            // quotient lowered by one, giving floor division with mod in 0..dx-1.
            delta = p / dx;
            int lift;
            int mod = p % dx;
            if (mod < 0)
            {
                delta--;
                mod += dx;
            }
            currentCell.DetachProject(delta, (fractionX1 + first) * delta);
            cellX1 += increment;
            SetCurrentCell(cellX1, cellY);
            y1 += delta;
            if (cellX1 != cellX2)
            {
                // y1 already advanced by delta, so this is 256 times the whole row y change.
                // Example: x1=0x110, x2=0x330, y1=0, y2=64 gives dx=544; the first cell gets
                // 15360/544=28, the middle cell gets lift 30, and the last cell gets 64-58=6,
                // summing to 64.
                p = 256 * (y2 - y1 + delta);
                lift = p / dx;
                int rem = p % dx;
                if (rem < 0)
                {
                    lift--;
                    rem += dx;
                }
                // mod is biased by -dx so the test below adds one to a step whenever the
                // accumulated remainders reach a whole unit.
                mod -= dx;
                while (cellX1 != cellX2)
                {
                    delta = lift;
                    mod += rem;
                    if (mod >= 0)
                    {
                        mod -= dx;
                        delta++;
                    }
                    // Interior cells are crossed at full width, so both x fractions count as 256.
                    currentCell.DetachProject(delta, 256 * delta);
                    y1 += delta;
                    cellX1 += increment;
                    SetCurrentCell(cellX1, cellY);
                }
            }
            // The last cell takes the y change that is left, so rounding in the steps neither
            // loses nor adds coverage.
            delta = y2 - y1;
            currentCell.DetachProject(delta, (fractionX2 + 256 - first) * delta);
        }

        /// <summary>
        /// Cuts a line into per-row pieces for RenderHorizontalLine, with y fractions relative to
        /// each row, and moves the current cell to where the line enters each new row.
        /// </summary>
        private void RenderLine(int x1, int y1, int x2, int y2)
        {
            // 4194304 is 2^22; halving longer lines keeps products such as (256 - fractionY1) * dx
            // and 256 * dx below 2^30, inside int range.
            int dxLimit = 4194304;
            int dx = x2 - x1;
            if (dx >= dxLimit || dx <= -dxLimit)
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
            int fractionY1 = y1 & 0xFF;
            int fractionY2 = y2 & 0xFF;
            if (cellY1 == cellY2)
            {
                RenderHorizontalLine(cellY1, x1, fractionY1, x2, fractionY2);
                return;
            }
            int delta;
            int first;
            int increment = 1;
            // Vertical line: every row uses the same doubled x fraction as its weight, and full
            // rows get a fixed y change of +256 or -256 (first + first - 256).
            if (dx == 0)
            {
                int cellX = x1 >> 8;
                int twoFractionX = x1 - (cellX << 8) << 1;
                first = 256;
                if (dy < 0)
                {
                    first = 0;
                    increment = -1;
                }
                // First row runs from fractionY1 to the row edge: at fractionY1 = 64 that is 192
                // going down and -64 going up.
                delta = first - fractionY1;
                currentCell.DetachProject(delta, twoFractionX * delta);
                cellY1 = cellY1 + increment;
                SetCurrentCell(cellX, cellY1);
                delta = first + first - 256;
                int area = twoFractionX * delta;
                while (cellY1 != cellY2)
                {
                    currentCell.AttachView(delta, area);
                    cellY1 = cellY1 + increment;
                    SetCurrentCell(cellX, cellY1);
                }
                // Last row runs from the entry edge to fractionY2: fractionY2 going down,
                // fractionY2 - 256 going up.
                delta = fractionY2 - 256 + first;
                currentCell.DetachProject(delta, twoFractionX * delta);
                return;
            }
            // x advance until the first row edge, dx scaled by the y distance to that edge over
            // dy; dy is made positive so the floor division below has a positive divisor.
            int p = (256 - fractionY1) * dx;
            first = 256;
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
            int fromX = x1 + delta;
            RenderHorizontalLine(cellY1, x1, fractionY1, fromX, first);
            cellY1 = cellY1 + increment;
            SetCurrentCell(fromX >> 8, cellY1);
            if (cellY1 != cellY2)
            {
                // x advance across one full row, stepped with the same error term as
                // RenderHorizontalLine so the steps add up to dx.
                p = 256 * dx;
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
                    // Middle rows run from the entry edge (256 - first) to the exit edge (first).
                    RenderHorizontalLine(cellY1, fromX, 256 - first, toX, first);
                    fromX = toX;
                    cellY1 = cellY1 + increment;
                    SetCurrentCell(fromX >> 8, cellY1);
                }
            }
            // The last piece ends at the real endpoint, absorbing any rounding left over.
            RenderHorizontalLine(cellY1, fromX, 256 - first, x2, fractionY2);
        }

        /// <summary>
        /// Empties the path: unlinks all cells from the sentinel, nulls the row heads while keeping
        /// the array, and installs a zero placeholder cell at 32767,32767.
        /// </summary>
        internal void OrderXmlFile()
        {
            headCell.parentGenerator = null;
            lastCell = headCell;
            Array.Clear(sortedRows, 0, sortedRows.Length);
            currentCell = cellFactory.ChangeAssistant(32767, 32767, 0, 0);
            currentX = 0;
            currentY = 0;
            previousQuery = int.MaxValue;
            nextColor = int.MaxValue;
            parentGenerator = int.MinValue;
            managerHandle = int.MinValue;
            sorted = false;
        }

        /// <summary>
        /// Starts a subpath at a 24.8 point without drawing; a path that was already sorted is
        /// discarded first.
        /// </summary>
        internal void NavigateAssembly(int x, int y)
        {
            if (sorted)
            {
                OrderXmlFile();
            }
            SetCurrentCell(x >> 8, y >> 8);
            currentX = x;
            currentY = y;
        }

        /// <summary>
        /// Draws from the pen to the point and leaves the pen there; after a reset the pen is at
        /// 0,0 until NavigateAssembly moves it.
        /// </summary>
        internal void RebuildNetwork(int x, int y)
        {
            RenderLine(currentX, currentY, x, y);
            currentX = x;
            currentY = y;
            sorted = false;
        }

        /// <summary>
        /// Buckets committed cells into sortedRows by cell y, each row a list linked through
        /// previousQuery in ascending x, built by insertion. Returns at once when already sorted or
        /// when no cell was committed.
        /// </summary>
        internal void DisconnectPartition()
        {
            if (sorted)
            {
                return;
            }
            AddCurrentCell();
            if (headCell.parentGenerator == null)
            {
                return;
            }
            int rowCount = managerHandle - nextColor + 1;
            if (sortedRows.Length < rowCount)
            {
                sortedRows = new ClientSettings[rowCount];
            }
            ClientSettings current;
            for (ClientSettings cell = headCell.parentGenerator; cell != null; cell = cell.parentGenerator)
            {
                if (sortedRows[cell.lastUserData - nextColor] == null)
                {
                    sortedRows[cell.lastUserData - nextColor] = cell;
                }
                else
                {
                    ClientSettings previous = null;
                    current = sortedRows[cell.lastUserData - nextColor];
                    // Stops at the first cell whose x is not smaller, so a new cell goes before
                    // any cell with the same x.
                    while (current != null && current.containerToken < cell.containerToken)
                    {
                        previous = current;
                        current = current.previousQuery;
                    }
                    if (previous == null)
                    {
                        cell.previousQuery = current;
                        sortedRows[cell.lastUserData - nextColor] = cell;
                    }
                    else
                    {
                        previous.previousQuery = cell;
                        cell.previousQuery = current;
                    }
                }
            }
            sorted = true;
        }

        /// <summary>
        /// Returns the x-ordered list for cell row y, or null when that row has no cells; y must
        /// lie between nextColor and managerHandle.
        /// </summary>
        internal ClientSettings Rebuild(uint y)
        {
            return sortedRows[(int)(y - nextColor)];
        }
    }
}
