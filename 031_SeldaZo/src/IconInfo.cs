/*
 * Turns polygon edges into per-cell coverage for scanline filling. ReduceAssembly starts a contour
 * and UncheckTextFile adds an edge to a point, both in 1/256-pixel units. RenderLine splits each
 * edge into row pieces and RenderHorizontalLine splits those into cell pieces, adding cover and
 * area to currentCell. SetCurrentCell switches cells, committing finished nonempty ones to a list
 * headed by firstCell and widening the cell bounds. ReplaceDirectory then links the listed cells
 * into x-sorted chains per row, which DisposeEditor returns; a later ReduceAssembly clears
 * everything through QuoteAction.
 */
namespace SeldaZo
{
    using System;

    using MivaFen.Rendering.Core;

    internal class IconInfo
    {
        /// <summary>
        /// Cell currently receiving cover and area; it joins the list only when AddCurrentCell
        /// finds it nonempty.
        /// </summary>
        private DeploymentCollection currentCell;
        private MemorySerializer cellAllocator;
        /// <summary>
        /// Last point passed to ReduceAssembly or UncheckTextFile, in 1/256-pixel units.
        /// </summary>
        private int currentX;
        private int currentY;

        /// <summary>
        /// These four fields are the minimum x, minimum y, maximum x and maximum y of cells created
        /// by SetCurrentCell. QuoteAction sets them to MaxValue and MinValue so that the first cell
        /// replaces them.
        /// </summary>
        internal int syncObjectCache;
        internal int propStoreInstance;
        internal int categoryHeader;
        internal int handlerCache;

        private bool sorted;

        private DeploymentCollection lastCell;
        /// <summary>
        /// Sentinel head of the list of committed cells, linked through categoryHeader; lastCell is
        /// the tail.
        /// </summary>
        private DeploymentCollection firstCell;

        /// <summary>
        /// Per-row heads of the x-sorted chains, indexed by row minus the minimum y. The array is
        /// only ever replaced by a larger one.
        /// </summary>
        private DeploymentCollection[] sortedRows;

        internal IconInfo(MemorySerializer allocator)
        {
            this.firstCell = new DeploymentCollection(0x7FFF, 0x7FFF, 0, 0);
            this.cellAllocator = allocator;
            this.sortedRows = new DeploymentCollection[0];
            this.QuoteAction();
        }

        internal bool FindActivator
        {
            get
            {
                return this.sorted;
            }
        }

        internal bool ListDomain
        {
            get
            {
                // False until a cell change has lowered the minimum x from MaxValue.
                return !(this.syncObjectCache == Int32.MaxValue);
            }
        }

        internal DeploymentCollection ConnectNetwork
        {
            get
            {
                return this.firstCell.categoryHeader;
            }
        }

        private void SetCurrentCell(int x, int y)
        {
            // Nothing happens while the coordinates stay in the same cell, so consecutive pieces
            // of an edge accumulate in one cell.
            if (this.currentCell.fontToken != x ||
                this.currentCell.nextNode != y)
            {
                // The old cell is committed before it is replaced. The allocator's SaveClient is
                // asked for a cell at x, y with cover and area 0.
                this.AddCurrentCell();
                this.currentCell = this.cellAllocator.SaveClient(x, y, 0, 0);
                if (x < this.syncObjectCache)
                {
                    this.syncObjectCache = x;
                }
                if (x > this.categoryHeader)
                {
                    this.categoryHeader = x;
                }
                if (y < this.propStoreInstance)
                {
                    this.propStoreInstance = y;
                }
                if (y > this.handlerCache)
                {
                    this.handlerCache = y;
                }
            }
        }

        private void AddCurrentCell()
        {
            // Cells with zero cover and area are dropped. The tail check keeps a cell from being
            // appended twice when this runs again without a cell change.
            if ((this.currentCell.parentId != 0 || this.currentCell.currentData != 0) &&
                this.currentCell != this.lastCell)
            {
                this.lastCell.categoryHeader = this.currentCell;
                this.lastCell = this.currentCell;
            }
        }

        /// <summary>
        /// Handles the part of an edge inside row ey: x1 and x2 are in 1/256-pixel units, and y1
        /// and y2 are fractions within the row from 0 to 256. For each cell crossed, cover gains
        /// the y change and area gains that change times the sum of the entry and exit x fractions.
        /// </summary>
        private void RenderHorizontalLine(int ey, int x1, int y1, int x2, int y2)
        {
            int ex1 = x1 >> 8;
            int ex2 = x2 >> 8;
            int fx1 = x1 & 0xFF;
            int fx2 = x2 & 0xFF;

            if (y1 == y2)
            {
                // A flat piece adds no cover, so only the current cell moves to the end point's
                // cell.
                this.SetCurrentCell(ex2, ey);
            }
            else
            {
                int delta;

                if (ex1 == ex2)
                {
                    delta = y2 - y1;
                    // Inside one cell, for example, fractions 64 and 192 with dy 100 add cover 100
                    // and area 256 * 100 = 25600.
                    this.currentCell.DeleteAssembly(delta, (fx1 + fx2) * delta);
                }
                else
                {
                    // p is dy scaled by the x distance to the cell's right edge. For a leftward
                    // edge it uses the distance to the left edge instead, and first becomes the
                    // boundary fraction the edge leaves through.
                    int p = (0x100 - fx1) * (y2 - y1);
                    int first = 0x100;
                    int dx;
                    int incr = 1;

                    dx = x2 - x1;
                    if (dx < 0)
                    {
                        p = fx1 * (y2 - y1);
                        first = 0;
                        incr = -1;
                        dx = -dx;
                    }
                    // C# division truncates toward zero, so a negative remainder is corrected to
                    // give floor division. For example, p = -5 and dx = 3 yield delta -2 and mod 1
                    // rather than -1 and -2.
                    delta = p / dx;
                    int mod = p % dx;
                    if (mod < 0)
                    {
                        delta--;
                        mod += dx;
                    }
                    this.currentCell.DeleteAssembly(delta, (fx1 + first) * delta);
                    ex1 += incr;
                    this.SetCurrentCell(ex1, ey);
                    y1 += delta;
                    if (ex1 != ex2)
                    {
                        // y1 has already advanced by delta, so adding it back gives the full y
                        // change. lift and rem are the y change per full 256-unit cell and its
                        // remainder.
                        p = 0x100 * ((y2 - y1) + delta);
                        int lift = p / dx;
                        int rem = p % dx;
                        if (rem < 0)
                        {
                            lift--;
                            rem += dx;
                        }
                        mod -= dx;
                        // mod carries the accumulated remainder, and a cell gets one extra unit
                        // whenever mod reaches 0. This way the full cells share the y change
                        // without drift.
                        while (ex1 != ex2)
                        {
                            delta = lift;
                            mod += rem;
                            if (mod >= 0)
                            {
                                mod -= dx;
                                delta++;
                            }
                            // A full cell is entered at one edge and left at the other, so its
                            // fraction sum is 256.
                            this.currentCell.DeleteAssembly(delta, 0x100 * delta);
                            y1 += delta;
                            ex1 += incr;
                            this.SetCurrentCell(ex1, ey);
                        }
                    }
                    // The last cell takes whatever y change remains, so rounding in the steps
                    // above loses no cover.
                    delta = y2 - y1;
                    this.currentCell.DeleteAssembly(delta, (fx2 + 0x100 - first) * delta);
                }
            }
        }

        private void RenderLine(int x1, int y1, int x2, int y2)
        {
            // Edges with |dx| of 4194304 (2^22) or more are halved recursively. Below that limit,
            // 256 * dx stays under 2^30, so products such as p and 0x100 * dx fit in an int.
            int dxLimit = 4194304;

            int dx = x2 - x1;
            if (dx >= dxLimit || dx <= -dxLimit)
            {
                int cx = (x1 + x2) >> 1;
                int cy = (y1 + y2) >> 1;
                this.RenderLine(x1, y1, cx, cy);
                this.RenderLine(cx, cy, x2, y2);
            }
            else
            {
                int dy = y2 - y1;
                int ey1 = y1 >> 8;
                int ey2 = y2 >> 8;
                int fy1 = y1 & 0xFF;
                int fy2 = y2 & 0xFF;
                // When both ends lie in one row, the edge goes straight to the row routine.
                if (ey1 == ey2)
                {
                    this.RenderHorizontalLine(ey1, x1, fy1, x2, fy2);
                }
                else
                {
                    int delta;
                    int first;
                    int incr = 1;
                    // A vertical edge keeps one x fraction, so each cell's area is twice that
                    // fraction times its y change.
                    if (dx == 0)
                    {
                        int ex = x1 >> 8;
                        int twoFx = (x1 - (ex << 8)) << 1;
                        first = 0x100;
                        if (dy < 0)
                        {
                            first = 0;
                            incr = -1;
                        }
                        delta = first - fy1;
                        this.currentCell.DeleteAssembly(delta, twoFx * delta);
                        ey1 += incr;
                        this.SetCurrentCell(ex, ey1);
                        // Every full row between the ends changes y by 256 going up or by -256
                        // going down. ChangeWindow can set rather than add because each of these
                        // cells was just created by SetCurrentCell with zero values.
                        delta = ((first + first) - 0x100);
                        int area = twoFx * delta;
                        while (ey1 != ey2)
                        {
                            this.currentCell.ChangeWindow(delta, area);
                            ey1 += incr;
                            this.SetCurrentCell(ex, ey1);
                        }
                        // The last row runs from the boundary the edge entered through to fy2.
                        delta = ((fy2 - 0x100) + first);
                        this.currentCell.DeleteAssembly(delta, twoFx * delta);
                        return;
                    }
                    // As in the row routine, p and the floored delta give the x offset at which
                    // the edge reaches the first row boundary.
                    int p = (0x100 - fy1) * dx;
                    first = 0x100;
                    if (dy < 0)
                    {
                        p = fy1 * dx;
                        first = 0;
                        incr = -1;
                        dy = -dy;
                    }
                    delta = p / dy;
                    int mod = p % dy;
                    if (mod < 0)
                    {
                        delta--;
                        mod += dy;
                    }
                    int xFrom = x1 + delta;
                    this.RenderHorizontalLine(ey1, x1, fy1, xFrom, first);
                    ey1 += incr;
                    // The current cell must be the one holding the start of the next row's piece
                    // before RenderHorizontalLine adds to it.
                    this.SetCurrentCell(xFrom >> 8, ey1);
                    if (ey1 != ey2)
                    {
                        p = 0x100 * dx;
                        int lift = p / dy;
                        int rem = p % dy;
                        if (rem < 0)
                        {
                            lift--;
                            rem += dy;
                        }
                        mod -= dy;
                        while (ey1 != ey2)
                        {
                            delta = lift;
                            mod += rem;
                            if (mod >= 0)
                            {
                                mod -= dy;
                                delta++;
                            }
                            int xTo = xFrom + delta;
                            // Middle rows run the full row height, from 256 - first to first.
                            this.RenderHorizontalLine(ey1, xFrom, 0x100 - first, xTo, first);
                            xFrom = xTo;
                            ey1 += incr;
                            this.SetCurrentCell(xFrom >> 8, ey1);
                        }
                    }
                    this.RenderHorizontalLine(ey1, xFrom, 0x100 - first, x2, fy2);
                }
            }
        }

        internal void QuoteAction()
        {
            // Resets the list to the sentinel and keeps sortedRows' storage. It starts a new
            // current cell at 0x7FFF, 0x7FFF, so the first ReduceAssembly normally switches cells.
            this.firstCell.categoryHeader = null;
            this.lastCell = this.firstCell;
            Array.Clear(this.sortedRows, 0, this.sortedRows.Length);
            this.currentCell = this.cellAllocator.SaveClient(0x7FFF, 0x7FFF, 0, 0);
            this.currentX = 0;
            this.currentY = 0;
            this.syncObjectCache = Int32.MaxValue;
            this.propStoreInstance = Int32.MaxValue;
            this.categoryHeader = Int32.MinValue;
            this.handlerCache = Int32.MinValue;
            this.sorted = false;
        }

        internal void ReduceAssembly(int x, int y)
        {
            // Starting a contour after sorting discards the earlier cells.
            if (this.sorted)
            {
                this.QuoteAction();
            }
            this.SetCurrentCell(x >> 8, y >> 8);
            this.currentX = x;
            this.currentY = y;
        }

        internal void UncheckTextFile(int x, int y)
        {
            this.RenderLine(this.currentX, this.currentY, x, y);
            this.currentX = x;
            this.currentY = y;
            // Any new edge invalidates a previous sort.
            this.sorted = false;
        }

        internal void ReplaceDirectory()
        {
            if (!this.sorted)
            {
                int rowCount;
                DeploymentCollection cell;
                DeploymentCollection previous;
                DeploymentCollection rowCell;

                // Commits the last cell so that it is included in the sort.
                this.AddCurrentCell();
                if (this.firstCell.categoryHeader != null)
                {
                    // Sorting runs only when the rows do not straddle 0, that is, when the maximum
                    // y is at most 0 or the minimum y is at least 0. Otherwise sorted stays false.
                    if (this.handlerCache <= 0 || this.propStoreInstance >= 0)
                    {
                        // Counts rows from minimum to maximum y inclusive; for example, 3 to 7
                        // gives 5.
                        rowCount = this.handlerCache - this.propStoreInstance + 1;
                        if (this.sortedRows.Length < rowCount)
                        {
                            this.sortedRows = new DeploymentCollection[rowCount];
                        }
                        Array.Clear(this.sortedRows, 0, this.sortedRows.Length);
                        for (cell = this.firstCell.categoryHeader; cell != null; cell = cell.categoryHeader)
                        {
                            cell.syncObjectCache = null;
                            if (this.sortedRows[cell.nextNode - this.propStoreInstance] == null)
                            {
                                this.sortedRows[cell.nextNode - this.propStoreInstance] = cell;
                            }
                            else
                            {
                                previous = null;
                                // Walks the row chain to the first cell whose x is not less than
                                // the new cell's, so cells with equal x end up with the newest
                                // first. For example, inserting x 5 into a chain 3, 7 links it as
                                // 3, 5, 7.
                                for (rowCell = this.sortedRows[cell.nextNode - this.propStoreInstance]; (rowCell != null) && (rowCell.fontToken < cell.fontToken); rowCell = rowCell.syncObjectCache)
                                {
                                    previous = rowCell;
                                }
                                if (previous == null)
                                {
                                    cell.syncObjectCache = rowCell;
                                    this.sortedRows[cell.nextNode - this.propStoreInstance] = cell;
                                }
                                else
                                {
                                    previous.syncObjectCache = cell;
                                    cell.syncObjectCache = rowCell;
                                }
                            }
                        }
                        this.sorted = true;
                    }
                }
            }
        }

        internal DeploymentCollection DisposeEditor(uint y)
        {
            // Valid after ReplaceDirectory has sorted. Returns the head of row y's chain, or null
            // if no cell fell in that row.
            return this.sortedRows[(int)(y - this.propStoreInstance)];
        }
    }
}
