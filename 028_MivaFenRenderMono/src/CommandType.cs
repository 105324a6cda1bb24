/*
 * Accumulates the outline of a shape into pixel cells of cover and area, then sorts those cells by
 * row and x for scanline filling. Coordinates are 24.8 fixed point: x >> 8 picks the cell and x &
 * 0xFF gives the position inside it. SortPartition starts a contour and NavigateStub adds a line
 * from the current point. RenderLine splits each line into per-row pieces, and
 * RenderHorizontalLine splits those into per-cell pieces. Cells come from the shared pool and are
 * chained in creation order behind a sentinel; ProcessView builds per-row lists, which AddClient
 * returns.
 */
namespace MivaFen.Render.Mono
{
    
    internal class CommandType
    {
        
        /// <summary>
        /// The cell currently receiving contributions; it is chained into the list only when the
        /// coordinates change or when ProcessView runs.
        /// </summary>
        private IconInfo currentCell;

        
        private ComponentService cellPool;

        
        /// <summary>
        /// The current point in 24.8 fixed point, which is where the next NavigateStub line starts.
        /// </summary>
        private int currentX;

        
        private int currentY;

        
        /// <summary>
        /// colorSet, activeTimer, dataCollection and nodeDisposed hold the minimum x, minimum y,
        /// maximum x and maximum y of the cells started since the last reset. They start at
        /// int.MaxValue and int.MinValue, so the first cell sets all four.
        /// </summary>
        internal int colorSet;

        
        internal int activeTimer;

        
        internal int dataCollection;

        
        internal int nodeDisposed;

        
        /// <summary>
        /// True after ProcessView has built sortedRows. NavigateStub clears it, and SortPartition
        /// resets all state when it is set.
        /// </summary>
        private bool sorted;

        
        private IconInfo lastCell;

        
        /// <summary>
        /// Sentinel head of the creation-order list, linked through dataCollection; it is not
        /// itself part of the list it heads.
        /// </summary>
        private IconInfo firstCell;

        
        /// <summary>
        /// Indexed by y minus the minimum y. Each slot heads a list of that row's cells, linked
        /// through colorSet in ascending x.
        /// </summary>
        private IconInfo[] sortedRows;

        
        internal CommandType(ComponentService cellPool)
        {
            firstCell = new IconInfo(0x7FFF, 0x7FFF, 0, 0);
            this.cellPool = cellPool;
            sortedRows = new IconInfo[0];
            FreeClient();
        }

        
        internal bool SelectMenu
        {
            get
            {
                return sorted;
            }
        }

        
        /// <summary>
        /// True once SetCurrentCell has started at least one cell since the last reset, because
        /// only that method lowers colorSet below int.MaxValue.
        /// </summary>
        internal bool CopyEmulator
        {
            get
            {
                return colorSet != int.MaxValue;
            }
        }

        
        /// <summary>
        /// The first committed cell in creation order, or null when no cell has been committed.
        /// </summary>
        internal IconInfo PrintAssistant
        {
            get
            {
                return firstCell.dataCollection;
            }
        }

        
        /// <summary>
        /// Moving to a new cell commits the previous one first, so contributions made before the
        /// move stay with the old cell. The bounds grow even if the cell just committed is later
        /// dropped for having zero cover and area.
        /// </summary>
        private void SetCurrentCell(int x, int y)
        {
            if (this.currentCell.rootManager != x || this.currentCell.fontHeader != y)
            {
                AddCurrentCell();
                this.currentCell = cellPool.ShowEditor(x, y, 0, 0);
                if (x < colorSet)
                {
                    colorSet = x;
                }

                if (x > dataCollection)
                {
                    dataCollection = x;
                }

                if (y < activeTimer)
                {
                    activeTimer = y;
                }

                if (y > nodeDisposed)
                {
                    nodeDisposed = y;
                }
            }
        }

        
        private void AddCurrentCell()
        {
            // Cells with zero cover and zero area are dropped, so they never reach the sorted
            // rows. A cell already linked as the last one is not linked again.
            if (currentCell != lastCell && (currentCell.lastHandler != 0 || currentCell.fontList != 0))
            {
                lastCell.dataCollection = currentCell;
                lastCell = currentCell;
            }
        }

        
        /// <summary>
        /// Adds the part of a line that stays inside cell row ey. x1 and x2 are 24.8 x values, and
        /// y1 and y2 are positions within the row from 0 to 256. Each cell gets a cover equal to
        /// its y change and an area equal to that cover times the sum of the entry and exit x
        /// fractions.
        /// </summary>
        private void RenderHorizontalLine(int ey, int x1, int y1, int x2, int y2)
        {
            int q1 = x1 >> 8;
            int q3 = x2 >> 8;
            int r1 = x1 & 0xFF;
            int r3 = x2 & 0xFF;
            // A flat piece adds nothing to cover or area; it only moves the current cell to the
            // end point.
            if (y1 == y2)
            {
                SetCurrentCell(q3, ey);
                return;
            }

            int d1;
            // When both ends lie in one cell, for example r1 64 and r3 192 with y going from 0 to
            // 256, the cell gets cover 256 and area (64 + 192) * 256.
            if (q1 == q3)
            {
                d1 = y2 - y1;
                this.currentCell.QuoteMenu(d1, (r1 + r3) * d1);
                return;
            }

            // dx is the y change up to the first cell edge times the x span. xshift is the x
            // fraction at that edge: 256 when going right and 0 when going left.
            int dx = (0x100 - r1) * (y2 - y1);
            int xshift = 0x100;
            int dy = x2 - x1;
            int step = 1;
            if (dy < 0)
            {
                dx = r1 * (y2 - y1);
                xshift = 0;
                step = -1;
                dy = -dy;
            }

            d1 = dx / dy;
            int d2;
            // C# division truncates toward zero, so this adjustment turns the quotient into a
            // floor and keeps the remainder non-negative when the y change is negative.
            int i = dx % dy;
            if (i < 0)
            {
                d1--;
                i += dy;
            }

            this.currentCell.QuoteMenu(d1, (r1 + xshift) * d1);
            q1 += step;
            SetCurrentCell(q1, ey);
            y1 += d1;
            if (q1 != q3)
            {
                // Each full cell width gets 256 times the y change divided by the x span. d2 is
                // the whole part and ix2 the remainder; i carries the accumulated error, so the
                // remainders add an extra unit whenever they reach dy.
                dx = 0x100 * (y2 - y1 + d1);
                d2 = dx / dy;
                int ix2 = dx % dy;
                if (ix2 < 0)
                {
                    d2--;
                    ix2 += dy;
                }

                i -= dy;
                while (q1 != q3)
                {
                    d1 = d2;
                    i += ix2;
                    if (i >= 0)
                    {
                        i -= dy;
                        d1++;
                    }

                    this.currentCell.QuoteMenu(d1, 0x100 * d1);
                    y1 += d1;
                    q1 += step;
                    SetCurrentCell(q1, ey);
                }
            }

            // The last cell takes the remaining y. Tracing x from 0x180 to 0x380 with y from 0 to
            // 256 gives covers 64, 128 and 64 for cells 1, 2 and 3, with areas 24576, 32768 and
            // 8192.
            d1 = y2 - y1;
            this.currentCell.QuoteMenu(d1, (r3 + 0x100 - xshift) * d1);
        }

        
        /// <summary>
        /// Splits a 24.8 line into per-row pieces. In this method, dy holds the x change and dx
        /// holds the y change.
        /// </summary>
        private void RenderLine(int startX, int startY, int endX, int endY)
        {
            const int part = 1 << 22;
            int dy = endX - startX;
            int dx, q1, q3, r1, r3, r, p, d, d1, i, xshift, step, x, x2, q;
            // Lines spanning 1 << 22 or more in x (16384 pixels) are halved recursively, so 0x100
            // times the x change stays below 2^30 and fits in an int.
            if (dy >= part || dy <= -part)
            {
                int xm = startX + endX >> 1;
                int ym = startY + endY >> 1;
                RenderLine(startX, startY, xm, ym);
                RenderLine(xm, ym, endX, endY);
                return;
            }

            dx = endY - startY;
            q1 = startY >> 8;
            q3 = endY >> 8;
            r1 = startY & 0xFF;
            r3 = endY & 0xFF;
            // When both ends lie in one cell row, a single horizontal piece covers the whole line.
            if (q1 == q3)
            {
                RenderHorizontalLine(q1, startX, r1, endX, r3);
                return;
            }

            step = 1;
            // Vertical line: every row lies in column d2, and w is twice the x fraction, so each
            // cell's area is w times its cover.
            if (dy == 0)
            {
                int d2 = startX >> 8;
                int w = (startX - (d2 << 8)) << 1;
                xshift = 0x100;
                if (dx < 0)
                {
                    xshift = 0;
                    step = -1;
                }

                d1 = xshift - r1;
                this.currentCell.QuoteMenu(d1, w * d1);
                q1 += step;
                SetCurrentCell(d2, q1);
                // Full rows add +256 going down and -256 going up. SelectPage sets the values
                // rather than adding, because each row's cell was just requested with zero cover
                // and area.
                d1 = xshift + xshift - 0x100;
                q = w * d1;
                while (q1 != q3)
                {
                    this.currentCell.SelectPage(d1, q);
                    q1 += step;
                    SetCurrentCell(d2, q1);
                }

                d1 = r3 - 0x100 + xshift;
                this.currentCell.QuoteMenu(d1, w * d1);
                return;
            }

            // d / dx gives the x travelled before the first row boundary, so p is the x at which
            // the line leaves row q1.
            d = (0x100 - r1) * dy;
            xshift = 0x100;
            if (dx < 0)
            {
                d = r1 * dy;
                xshift = 0;
                step = -1;
                dx = -dx;
            }

            d1 = d / dx;
            i = d % dx;
            if (i < 0)
            {
                d1--;
                i += dx;
            }

            p = startX + d1;
            RenderHorizontalLine(q1, startX, r1, p, xshift);
            q1 += step;
            SetCurrentCell(p >> 8, q1);
            if (q1 != q3)
            {
                // Each full row advances x by 256 times the x change divided by the y change. This
                // is split into a whole part r and a remainder x2, with the same error carrying as
                // in RenderHorizontalLine.
                d = 0x100 * dy;
                r = d / dx;
                x2 = d % dx;
                if (x2 < 0)
                {
                    r--;
                    x2 += dx;
                }

                i -= dx;
                while (q1 != q3)
                {
                    d1 = r;
                    i += x2;
                    if (i >= 0)
                    {
                        i -= dx;
                        d1++;
                    }

                    x = p + d1;
                    // Middle rows run from one edge to the other: from 0 to 256 going down and
                    // from 256 to 0 going up.
                    RenderHorizontalLine(q1, p, 0x100 - xshift, x, xshift);
                    p = x;
                    q1 += step;
                    SetCurrentCell(p >> 8, q1);
                }
            }

            // The last row runs from its entry edge to the end point's fraction r3. For example,
            // (0,0) to (0x100,0x200) gives x 0 to 128 in row 0 and x 128 to 256 in row 1. Row 2
            // gets a flat piece that only moves the current cell.
            RenderHorizontalLine(q1, p, 0x100 - xshift, endX, r3);
        }

        
        /// <summary>
        /// Resets to an empty outline. The placeholder current cell at 0x7FFF, 0x7FFF is requested
        /// with zero cover and area, so the first move to a real cell drops it instead of linking
        /// it. The bounds are set to extreme values so that the first cell sets them.
        /// </summary>
        internal void FreeClient()
        {
            firstCell.dataCollection = null;
            lastCell = firstCell;
            System.Array.Clear(sortedRows, 0, sortedRows.Length);
            currentCell = cellPool.ShowEditor(0x7FFF, 0x7FFF, 0, 0);
            currentX = 0;
            currentY = 0;
            colorSet = int.MaxValue;
            activeTimer = int.MaxValue;
            dataCollection = int.MinValue;
            nodeDisposed = int.MinValue;
            sorted = false;
        }

        
        /// <summary>
        /// Starts a new contour at a 24.8 point. After a completed sort it first resets everything,
        /// so each sorted outline begins empty.
        /// </summary>
        internal void SortPartition(int x, int y)
        {
            if (sorted)
            {
                FreeClient();
            }

            SetCurrentCell(x >> 8, y >> 8);
            currentX = x;
            currentY = y;
        }

        
        /// <summary>
        /// Adds a line from the current point to (x, y) and marks the cells as unsorted.
        /// </summary>
        internal void NavigateStub(int x, int y)
        {
            RenderLine(currentX, currentY, x, y);
            currentX = x;
            currentY = y;
            sorted = false;
        }

        
        /// <summary>
        /// Commits the current cell and distributes all cells into per-row lists. If no cells were
        /// committed it returns early and leaves sorted false. Repeated calls return at once while
        /// sorted stays true.
        /// </summary>
        internal void ProcessView()
        {
            if (sorted)
            {
                return;
            }

            AddCurrentCell();
            if (firstCell.dataCollection == null)
            {
                return;
            }

            if (nodeDisposed < activeTimer)
            {
                return;
            }

            int size = nodeDisposed - activeTimer + 1;
            // The row table only grows; clearing it drops any lists left over from an earlier
            // sort.
            if (sortedRows.Length < size)
            {
                sortedRows = new IconInfo[size];
            }

            System.Array.Clear(sortedRows, 0, sortedRows.Length);

            {
                IconInfo ie, tail;
                IconInfo i = firstCell.dataCollection;
                // Insertion sort per row: the walk stops at the first cell whose x is not below
                // the new one, so a new cell goes before existing cells of equal x. The creation
                // order through dataCollection is kept.
                while (i != null)
                {
                    if (sortedRows[i.fontHeader - activeTimer] == null)
                    {
                        i.colorSet = null;
                        sortedRows[i.fontHeader - activeTimer] = i;
                    }
                    else
                    {
                        tail = null;
                        ie = sortedRows[i.fontHeader - activeTimer];
                        while (ie != null && ie.rootManager < i.rootManager)
                        {
                            tail = ie;
                            ie = ie.colorSet;
                        }

                        if (tail == null)
                        {
                            i.colorSet = ie;
                            sortedRows[i.fontHeader - activeTimer] = i;
                        }
                        else
                        {
                            tail.colorSet = i;
                            i.colorSet = ie;
                        }
                    }

                    i = i.dataCollection;
                }
            }

            sorted = true;
        }

        
        /// <summary>
        /// Returns the head of row y's sorted list, or null for a row with no cells. y must lie
        /// between the minimum and maximum y after ProcessView.
        /// </summary>
        internal IconInfo AddClient(uint y)
        {
            return sortedRows[((int)y) - activeTimer];
        }
    }
}
