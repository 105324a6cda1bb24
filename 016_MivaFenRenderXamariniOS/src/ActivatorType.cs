/*
 * Accumulates a polygon outline into pixel cells for antialiased scanline filling. Coordinates are
 * fixed point with 8 fraction bits: x >> 8 is the cell and x & 0xff is the position inside it.
 * JoinCommand starts a contour and OpenContext draws a line from the previous point. RenderLine
 * splits each line into per-row pieces, and RenderHorizontalLine spreads each piece over the cells
 * it crosses, adding cover (signed height) and area. Cells come from the shared PaneTree and are
 * linked in creation order behind the firstCell head while the bounds fields track the cell box.
 * IncreaseDockingPane then buckets cells by row and orders each row by x so that RebuildMemory can
 * return rows, and a JoinCommand after sorting starts over.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ActivatorType
    {
        private DeviceQueue currentCell;
        private PaneTree cellStore;
        private int currentX;
        private int currentY;
        /// <summary>
        /// addressMap and childSession hold the smallest and largest cell x, and filterID and
        /// variableLength hold the smallest and largest cell y. ListAssistant resets them to
        /// int.MaxValue and int.MinValue so that the first cell entered sets both ends.
        /// </summary>
        internal int addressMap;
        internal int filterID;
        internal int childSession;
        internal int variableLength;
        private bool sorted;
        private DeviceQueue lastCell;
        private DeviceQueue firstCell;
        /// <summary>
        /// Row heads indexed by cell y minus filterID; the array only grows and is cleared before
        /// each reuse.
        /// </summary>
        private DeviceQueue[] sortedRows;

        internal ActivatorType(PaneTree cellStore)
        {
            // Head node of the creation-order list; it carries no coverage, and its childSession
            // link holds the first committed cell.
            firstCell = new DeviceQueue(int.MaxValue >> 16, int.MaxValue >> 16, 0, 0);
            this.cellStore = cellStore;
            sortedRows = new DeviceQueue[0];
            ListAssistant();
        }

        internal bool NavigateCommand
        {
            get
            {
                return sorted;
            }
        }
        internal bool RemoveReference
        {
            get
            {
                // addressMap leaves int.MaxValue once SetCurrentCell has entered any cell,
                // including the cell a move-to enters.
                return !(addressMap == int.MaxValue);
            }
        }

        internal DeviceQueue DisconnectFunction
        {
            get
            {
                return firstCell.childSession;
            }
        }

        private void SetCurrentCell(int cellX, int cellY)
        {
            // A new cell is taken only when the target differs, so consecutive pieces inside one
            // cell add into the same object.
            if (this.currentCell.uriCollection != cellX || this.currentCell.containerCache != cellY)
            {
                // The old cell must be committed before currentCell is replaced, or its coverage
                // would be lost.
                AddCurrentCell();
                this.currentCell = this.cellStore.SavePartition(cellX, cellY, 0, 0);
                if (cellX < addressMap)
                {
                    addressMap = cellX;
                }
                if (cellX > childSession)
                {
                    childSession = cellX;
                }
                if (cellY < filterID)
                {
                    filterID = cellY;
                }
                if (cellY > variableLength)
                {
                    variableLength = cellY;
                }
            }
        }

        private void AddCurrentCell()
        {
            // Cells with zero cover and zero area add nothing and are left out; the lastCell check
            // stops a cell from being linked to itself.
            if (currentCell != lastCell && (currentCell.nextVersion != 0 || currentCell.filterInitialized != 0))
            {
                lastCell.childSession = currentCell;
                lastCell = currentCell;
            }
        }

        /// <summary>
        /// Adds coverage for one piece in cell row cellY, where y1 and y2 are heights inside the
        /// row (0 to 256) and x1 and x2 are full fixed-point x. Trace with x1=0x80, x2=0x280, y1=0,
        /// y2=256: the pieces give cells 0, 1 and 2 covers of 64, 128 and 64, which sum to 256.
        /// </summary>
        private void RenderHorizontalLine(int cellY, int x1, int y1, int x2, int y2)
        {

            int ex1 = x1 >> 8;
            int ex2 = x2 >> 8;
            int fx1 = x1 & 0xff;
            int fx2 = x2 & 0xff;

            // A flat piece has no height, so it adds no cover and only moves the current cell to
            // its end.
            if (y1 == y2)
            {
                SetCurrentCell(ex2, cellY);
                return;
            }

            int delta;
            if (ex1 == ex2)
            {
                delta = y2 - y1;
                this.currentCell.ConnectPage(delta, (fx1 + fx2) * delta);
                return;
            }

            // Height gained before reaching the first cell edge, which is the right edge (0x100)
            // going right and the left edge (0) going left.
            int numerator = (0x100 - fx1) * (y2 - y1);
            int first = 0x100;
            int dx;
            int incr = 1;
            dx = x2 - x1;

            if (dx < 0)
            {
                numerator = fx1 * (y2 - y1);
                first = 0;
                incr = -1;
                dx = -dx;
            }

            delta = numerator / dx;
            int lift, modulo = numerator % dx;

            // C# division truncates toward zero, so a negative quotient is moved down one and the
            // remainder made non-negative, which gives floor division for the error term below.
            if (modulo < 0)
            {
                delta--;
                modulo += dx;
            }

            this.currentCell.ConnectPage(delta, (fx1 + first) * delta);
            ex1 += incr;
            SetCurrentCell(ex1, cellY);
            y1 += delta;

            if (ex1 != ex2)
            {
                // Here y2 - y1 + delta equals the original height, so lift plus remainder/dx is
                // the height per whole cell width. modulo is preset one dx low so that it turns
                // non-negative exactly when the carried fraction reaches one unit, which adds 1 to
                // delta.
                numerator = 0x100 * (y2 - y1 + delta);
                lift = numerator / dx;
                int remainder = numerator % dx;
                if (remainder < 0)
                {
                    lift--;
                    remainder += dx;
                }
                modulo -= dx;
                while (ex1 != ex2)
                {
                    delta = lift;
                    modulo += remainder;
                    if (modulo >= 0)
                    {
                        modulo -= dx;
                        delta++;
                    }
                    this.currentCell.ConnectPage(delta, 0x100 * delta);
                    y1 += delta;
                    ex1 += incr;
                    SetCurrentCell(ex1, cellY);
                }
            }
            // The last cell takes whatever height remains, so rounding never loses cover and the
            // covers always sum to y2 - y1.
            delta = y2 - y1;
            this.currentCell.ConnectPage(delta, (fx2 + 0x100 - first) * delta);
        }

        private void RenderLine(int x1, int y1, int x2, int y2)
        {

            // A dx of 64 * 65536 or more is halved recursively, keeping (0x100 - fy1) * dx and
            // 0x100 * dx within int range.
            int dxLimit = (1 << 16) * 64;
            int dx = x2 - x1;

            int dy, ey1, ey2, fy1, fy2, xFrom, xTo, numerator, remainder, modulo, lift, delta, first, incr;

            if (dx >= dxLimit || dx <= -dxLimit)
            {
                int centerX = (x1 + x2) >> 1;
                int centerY = (y1 + y2) >> 1;
                RenderLine(x1, y1, centerX, centerY);
                RenderLine(centerX, centerY, x2, y2);
                return;
            }

            dy = y2 - y1;
            ey1 = y1 >> 8;
            ey2 = y2 >> 8;
            fy1 = y1 & 0xff;
            fy2 = y2 & 0xff;

            if (ey1 == ey2)
            {
                RenderHorizontalLine(ey1, x1, fy1, x2, fy2);
                return;
            }
            incr = 1;
            // For a vertical line the fraction is the same in every cell, so area is twice the
            // fraction times cover.
            if (dx == 0)
            {
                int ex = x1 >> 8;
                int twoFx = (x1 - (ex << 8)) << 1;

                first = 0x100;

                if (dy < 0)
                {
                    first = 0x0;
                    incr = -1;
                }

                delta = first - fy1;
                this.currentCell.ConnectPage(delta, twoFx * delta);
                ey1 += incr;
                SetCurrentCell(ex, ey1);
                // Each whole row gets cover 256 when y increases (first is 0x100) and -256 when y
                // decreases (first is 0).
                delta = (first + first) - 0x100;
                int area = twoFx * delta;
                while (ey1 != ey2)
                {
                    this.currentCell.FreePane(delta, area);
                    ey1 += incr;
                    SetCurrentCell(ex, ey1);
                }
                // The last row runs from its entry boundary to fy2: fy2 itself going up, fy2 - 256
                // going down.
                delta = fy2 - 0x100 + first;
                this.currentCell.ConnectPage(delta, twoFx * delta);
                return;
            }
            // The general case uses the same floor-division stepping as RenderHorizontalLine with
            // x and y swapped, so delta is the x distance travelled until y reaches the first row
            // boundary.
            numerator = (0x100 - fy1) * dx;
            first = 0x100;

            if (dy < 0)
            {
                numerator = fy1 * dx;
                first = 0x0;
                incr = -1;
                dy = -dy;
            }

            delta = numerator / dy;
            modulo = numerator % dy;

            if (modulo < 0)
            {
                delta--;
                modulo += dy;
            }

            xFrom = x1 + delta;
            // The first row piece ends on the row boundary at height first.
            RenderHorizontalLine(ey1, x1, fy1, xFrom, first);
            ey1 += incr;
            SetCurrentCell(xFrom >> 8, ey1);

            if (ey1 != ey2)
            {
                numerator = 0x100 * dx;
                lift = numerator / dy;
                remainder = numerator % dy;
                if (remainder < 0)
                {
                    lift--;
                    remainder += dy;
                }
                modulo -= dy;
                while (ey1 != ey2)
                {
                    delta = lift;
                    modulo += remainder;
                    if (modulo >= 0)
                    {
                        modulo -= dy;
                        delta++;
                    }
                    xTo = xFrom + delta;
                    // Each middle row runs from one boundary to the other, and xFrom carries the
                    // exact crossing x so that adjacent rows join without gaps.
                    RenderHorizontalLine(ey1, xFrom, 0x100 - first, xTo, first);
                    xFrom = xTo;
                    ey1 += incr;
                    SetCurrentCell(xFrom >> 8, ey1);
                }
            }

            // The last row goes from the boundary to the true end point.
            RenderHorizontalLine(ey1, xFrom, 0x100 - first, x2, fy2);
        }

        /// <summary>
        /// Resets for a new outline: empties the list, clears the sorted rows, and sets currentCell
        /// to a placeholder at firstCell's coordinates. The placeholder is requested with zero
        /// cover and area, so AddCurrentCell does not link it.
        /// </summary>
        internal void ListAssistant()
        {
            firstCell.childSession = null;
            lastCell = firstCell;
            System.Array.Clear(sortedRows, 0, sortedRows.Length);
            currentCell = cellStore.SavePartition((int.MaxValue >> 16), (int.MaxValue >> 16), 0, 0);
            currentX = 0;
            currentY = 0;
            addressMap = int.MaxValue;
            filterID = int.MaxValue;
            childSession = int.MinValue;
            variableLength = int.MinValue;
            sorted = false;
        }

        /// <summary>
        /// Move-to: enters the start cell and updates the bounds without adding coverage.
        /// </summary>
        internal void JoinCommand(int x, int y)
        {
            if (sorted)
            {
                ListAssistant();
            }
            SetCurrentCell(x >> 8, y >> 8);
            currentX = x;
            currentY = y;
        }

        internal void OpenContext(int x, int y)
        {
            RenderLine(currentX, currentY, x, y);
            currentX = x;
            currentY = y;
            // New coverage invalidates any earlier row order.
            sorted = false;
        }

        internal void IncreaseDockingPane()
        {
            if (sorted)
            {
                return;
            }
            // The last open cell is committed before the list is walked; if no cell has coverage,
            // sorted stays false.
            AddCurrentCell();
            if (firstCell.childSession == null) { return; }

            // Rows run from filterID to variableLength inclusive, so cells on y 3 to 7 give 5
            // buckets.
            int rowCount = variableLength - filterID + 1;
            if (sortedRows.Length < rowCount)
            {
                sortedRows = new DeviceQueue[rowCount];
            }
            Array.Clear(sortedRows, 0, sortedRows.Length);
            DeviceQueue next, previous, cell = firstCell.childSession;

            while (cell != null)
            {
                if (sortedRows[cell.containerCache - filterID] == null)
                {
                    cell.addressMap = null;
                    sortedRows[cell.containerCache - filterID] = cell;
                }
                else
                {
                    previous = null;
                    next = sortedRows[cell.containerCache - filterID];
                    // Insertion walks the row to the first cell whose x is not less than the new
                    // one, so the new cell goes before cells with equal x. Cells sharing x and y
                    // stay as separate entries.
                    while (next != null && next.uriCollection < cell.uriCollection)
                    {
                        previous = next;
                        next = next.addressMap;
                    }
                    if (previous == null)
                    {
                        cell.addressMap = next;
                        sortedRows[cell.containerCache - filterID] = cell;
                    }
                    else
                    {
                        previous.addressMap = cell;
                        cell.addressMap = next;
                    }
                }
                cell = cell.childSession;
            }
            sorted = true;
        }

        /// <summary>
        /// row is an absolute cell y. This is valid only after IncreaseDockingPane and for rows
        /// from filterID to variableLength, and it returns the head of that row's x-ordered list
        /// linked through addressMap, or null for a row with no cells.
        /// </summary>
        internal DeviceQueue RebuildMemory(uint row)
        {
            return sortedRows[(int)(row - filterID)];
        }
    }
}
