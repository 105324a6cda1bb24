/*
 * Accumulates antialiasing cells for a path whose coordinates are fixed-point with 8 fractional
 * bits, where x >> 8 is the cell and x & 0xFF the position inside it. ResetCell starts a contour
 * and ConnectLine adds a line from the last point; each line is split into rows and then into
 * cells, and each cell collects a signed vertical extent in Length and an x-weighted area in
 * Cover. Finished cells are chained through prev_gap behind the _sorted_cells sentinel. SortCells
 * then buckets them by row, ordered by X through Next, for GetCellsByY.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;

    internal class RegistryService
    {
        /// <summary>
        /// Cell currently receiving contributions; it joins the list only when it is left, and only
        /// if it is nonzero.
        /// </summary>
        private StubInvoker _cur_cell;
        private QueueSite _outline;
        private int _last_x;
        private int _last_y;
        /// <summary>
        /// Bounds, in cell units, of every cell visited; they hold int.MaxValue and int.MinValue
        /// until the first SetCurCell, which HasCells relies on.
        /// </summary>
        internal int min_x;
        internal int min_y;
        internal int max_x;
        internal int max_y;
        private bool _sorted;
        /// <summary>
        /// Tail of the prev_gap chain, so appending a cell takes constant time.
        /// </summary>
        private StubInvoker _last_cell;
        private StubInvoker _sorted_cells;
        /// <summary>
        /// Row buckets indexed by Y - min_y, each the head of a Next chain; the array is only
        /// grown, never shrunk.
        /// </summary>
        private StubInvoker[] _sorted_y;

        internal RegistryService(QueueSite outline)
        {
            this._sorted_cells = new StubInvoker(Int16.MaxValue, Int16.MaxValue, 0, 0);
            this._outline = outline;
            this._sorted_y = new StubInvoker[0];

            this.Reset();
        }

        internal bool Sorted
        {
            get
            {
                return this._sorted;
            }
        }

        internal bool HasCells
        {
            get
            {
                return !(this.min_x == int.MaxValue);
            }
        }

        internal StubInvoker SortedCells
        {
            get
            {
                return this._sorted_cells.prev_gap;
            }
        }

        /// <summary>
        /// Switching cells flushes the old cell first. Revisiting an earlier position makes a new
        /// cell with the same coordinates rather than finding the old one, so a row may hold
        /// several cells with equal X.
        /// </summary>
        private void SetCurCell(int x, int y)
        {
            if (this._cur_cell.X != x || this._cur_cell.Y != y)
            {
                AddCurCell();
                this._cur_cell = this._outline.Create(x, y, 0, 0);

                if (x < this.min_x)
                {
                    this.min_x = x;
                }
                if (x > this.max_x)
                {
                    this.max_x = x;
                }
                if (y < this.min_y)
                {
                    this.min_y = y;
                }
                if (y > this.max_y)
                {
                    this.max_y = y;
                }
            }
        }

        private void AddCurCell()
        {
            if (this._cur_cell.Length != 0 || this._cur_cell.Cover != 0)
            {
                this._last_cell.prev_gap = this._cur_cell;
                this._last_cell = this._cur_cell;
            }
        }

        /// <summary>
        /// Spreads the part of a line that lies in cell row ey across the cells it crosses; y1 and
        /// y2 are fractional heights 0..256 inside that row. Example: from x1 = 384 (cell 1,
        /// fraction 128) to x2 = 832 (cell 3, fraction 64), rising from 0 to 256, gives dx = 448.
        /// Cell 1 gets 128 * 256 / 448 = 73, cell 2 gets lift 146, and cell 3 the remaining 37, for
        /// a total of 256.
        /// </summary>
        private void RenderHorizontalLine(int ey, int x1, int y1, int x2, int y2)
        {
            int ex1 = x1 >> 8;
            int ex2 = x2 >> 8;
            int fx1 = x1 & 0xFF;
            int fx2 = x2 & 0xFF;

            // A flat segment adds no extent; only the current cell moves to the end point.
            if (y1 == y2)
            {
                this.SetCurCell(ex2, ey);
                return;
            }

            int delta;
            if (ex1 == ex2)
            {
                delta = y2 - y1;
                this._cur_cell.Add(delta, (fx1 + fx2) * delta);
                return;
            }

            // The extent in the first cell is proportional to the x distance to its right edge, or
            // to its left edge (first = 0) when moving left.
            int p = (256 - fx1) * (y2 - y1);
            int first = 256;
            int incr = 1;
            int dx = x2 - x1;
            if (dx < 0)
            {
                p = fx1 * (y2 - y1);
                first = 0;
                incr = -1;
                dx = -dx;
            }

            delta = p / dx;
            int mod = p % dx;
            // p % dx keeps the sign of p, so a negative remainder is folded back to give floor
            // division with 0 <= mod < dx.
            if (mod < 0)
            {
                delta--;
                mod += dx;
            }

            this._cur_cell.Add(delta, (fx1 + first) * delta);

            ex1 += incr;
            this.SetCurCell(ex1, ey);
            y1 += delta;

            if (ex1 != ex2)
            {
                // Each full cell takes lift or lift + 1, with rem accumulating in mod like a
                // Bresenham error term so the rounding never drifts; y2 - y1 + delta restores the
                // original height because y1 has already moved.
                p = 256 * (y2 - y1 + delta);
                int lift = p / dx;
                int rem = p % dx;
                if (rem < 0)
                {
                    lift--;
                    rem += dx;
                }

                mod -= dx;

                while (ex1 != ex2)
                {
                    delta = lift;
                    mod += rem;
                    if (mod >= 0)
                    {
                        mod -= dx;
                        delta++;
                    }

                    // A full cell spans fractions 0 to 256, so its area weight is 256 * delta.
                    this._cur_cell.Add(delta, 256 * delta);
                    y1 += delta;
                    ex1 += incr;
                    this.SetCurCell(ex1, ey);
                }
            }

            // The last cell takes whatever extent remains, so the total always equals y2 - y1
            // exactly.
            delta = y2 - y1;
            this._cur_cell.Add(delta, (fx2 + 256 - first) * delta);
        }

        private void ProceedStateEntry(int x1, int y1, int x2, int y2)
        {
            // Lines wider than 16384 cells are halved recursively; this keeps dx below 2^22, so
            // products such as 256 * dx stay below 2^30 and fit in an int.
            const int dx_limit = 16384 << 8;

            int dx = x2 - x1;

            if (dx >= dx_limit || dx <= -dx_limit)
            {
                int cx = (x1 + x2) >> 1;
                int cy = (y1 + y2) >> 1;
                this.ProceedStateEntry(x1, y1, cx, cy);
                this.ProceedStateEntry(cx, cy, x2, y2);
                return;
            }

            int dy = y2 - y1;

            int ey1 = y1 >> 8;
            int ey2 = y2 >> 8;

            int fy1 = (y1) & 0xFF;
            int fy2 = (y2) & 0xFF;

            // A line that stays in one cell row is handled entirely by RenderHorizontalLine.
            if (ey1 == ey2)
            {
                this.RenderHorizontalLine(ey1, x1, fy1, x2, fy2);
                return;
            }

            int incr = 1;
            int first;
            int delta;

            // For a vertical line, every crossed cell is in one column; two_fx is twice the x
            // fraction, matching fx1 + fx2 when both ends are equal.
            if (dx == 0)
            {
                int ex = x1 >> 8;
                int two_fx = (x1 - (ex << 8)) << 1;
                first = 256;
                if (dy < 0)
                {
                    first = 0;
                    incr = -1;
                }

                delta = first - fy1;
                this._cur_cell.Add(delta, two_fx * delta);

                ey1 += incr;
                this.SetCurCell(ex, ey1);

                // Middle rows are crossed fully, giving 256 upward and -256 downward. SetCover
                // replaces rather than adds, which matches Add here because SetCurCell has just
                // opened a new cell for each new row.
                delta = first + first - 256;

                int area = two_fx * delta;
                while (ey1 != ey2)
                {
                    this._cur_cell.SetCover(delta, area);
                    ey1 += incr;
                    this.SetCurCell(ex, ey1);
                }

                delta = fy2 - 256 + first;
                this._cur_cell.Add(delta, two_fx * delta);

                return;
            }

            // This is the x distance to reach the next row boundary, or the previous one when dy <
            // 0, with the same floor rounding as RenderHorizontalLine; xFrom is where the line
            // crosses that boundary.
            int p = (256 - fy1) * dx;
            first = 256;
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
            this.SetCurCell(xFrom >> 8, ey1);

            if (ey1 != ey2)
            {
                // Each full row advances x by lift or lift + 1, using the same error accumulation
                // as the cells within a row.
                p = 256 * dx;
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

                    this.RenderHorizontalLine(ey1, xFrom, 256 - first, xTo, first);

                    xFrom = xTo;

                    ey1 += incr;
                    this.SetCurCell(xFrom >> 8, ey1);
                }
            }

            // The final partial row runs from the entered edge to y2's fraction.
            this.RenderHorizontalLine(ey1, xFrom, 256 - first, x2, fy2);
        }

        internal void ResetCell(int x, int y)
        {
            // A new contour after sorting discards all previous cells.
            if (this._sorted)
            {
                this.Reset();
            }
            this.SetCurCell(x >> 8, y >> 8);
            this._last_x = x;
            this._last_y = y;
        }

        internal void ConnectLine(int x, int y)
        {
            if (this._sorted)
            {
                // The previous sort linked cells through Next and filled the row buckets, and
                // flushed the current cell into the list, so those are cleared before adding edges.
                for (StubInvoker cell = this._sorted_cells.prev_gap; cell != null; cell = cell.prev_gap)
                {
                    cell.Next = null;
                }
                Array.Clear(this._sorted_y, 0, this._sorted_y.Length);
                // SortCells has already appended the current cell, and keeping it would link it
                // into the chain a second time, so a fresh cell at the same position takes its
                // place.
                this._cur_cell = this._outline.Create(this._cur_cell.X, this._cur_cell.Y, 0, 0);
            }
            this.ProceedStateEntry(this._last_x, this._last_y, x, y);
            this._last_x = x;
            this._last_y = y;
            this._sorted = false;
        }

        internal void Reset()
        {
            this._sorted_cells.prev_gap = null;
            this._last_cell = this._sorted_cells;
            for (int i = 0; i < this._sorted_y.Length; i++)
            {
                this._sorted_y[i] = null;
            }
            // The Int16.MaxValue placeholder makes the first SetCurCell open a real cell; the
            // placeholder has no contributions, so AddCurCell never links it.
            this._cur_cell = this._outline.Create(Int16.MaxValue, Int16.MaxValue, 0, 0);
            this._last_x = 0;
            this._last_y = 0;
            this.min_x = int.MaxValue;
            this.min_y = int.MaxValue;
            this.max_x = int.MinValue;
            this.max_y = int.MinValue;
            this._sorted = false;
        }

        internal void SortCells()
        {
            if (this._sorted)
            {
                return;
            }

            // The cell still being written is flushed here, or its contributions would be missing
            // from the buckets.
            this.AddCurCell();

            // An empty list returns without setting _sorted, so later ConnectLine calls skip the
            // clean-up step.
            if (this._sorted_cells.prev_gap == null)
            {
                return;
            }

            if (this.max_y < this.min_y)
            {
                return;
            }
            var cellCount = this.max_y - this.min_y + 1;

            if (this._sorted_y.Length < cellCount)
            {
                this._sorted_y = new StubInvoker[cellCount];
            }

            // Insertion into each row's bucket keeps X ascending: for a row holding X 5 and 9, a
            // new X 7 goes between them, and a new X 5 goes in front of the existing 5.
            for (StubInvoker cell = this._sorted_cells.prev_gap; cell != null; cell = cell.prev_gap)
            {
                if (this._sorted_y[cell.Y - this.min_y] == null)
                {
                    this._sorted_y[cell.Y - this.min_y] = cell;
                }
                else
                {
                    StubInvoker cellPositionTester = this._sorted_y[cell.Y - this.min_y];
                    StubInvoker cellPositionStorage = null;

                    while (cellPositionTester != null && cellPositionTester.X < cell.X)
                    {
                        cellPositionStorage = cellPositionTester;
                        cellPositionTester = cellPositionTester.Next;
                    }

                    if (cellPositionStorage == null)
                    {
                        cell.Next = cellPositionTester;
                        this._sorted_y[cell.Y - this.min_y] = cell;
                    }
                    else
                    {
                        cellPositionStorage.Next = cell;
                        cell.Next = cellPositionTester;
                    }
                }
            }

            this._sorted = true;
        }

        /// <summary>
        /// y must lie between min_y and max_y after SortCells; a row with no cells gives null.
        /// </summary>
        internal StubInvoker GetCellsByY(uint y)
        {
            return this._sorted_y[y - min_y];
        }
    }
}
