/*
 * Splits a path given in 1/256-pixel coordinates into per-pixel cells carrying sub-pixel heights
 * and positions. ToggleStore starts a subpath and SelectResource adds a line to a point.
 * CheckAddin cuts each line into row pieces and DisposeLine cuts those into cell pieces, reporting
 * each to the current cell, while JoinPath switches cells and tracks pixel bounds. Cells come from
 * the shared BookmarkInfo pool; those with a nonzero captionToken or childFilter are chained
 * behind activeHead. CloneAction then buckets them by row, sorted by x, for ReduceMenuItem.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System;


    internal class RegistryOptions
    {
        private WindowResolver lastEdge;
        private BookmarkInfo buf;
        /// <summary>
        /// c0 and c1 hold the last path point in 1/256-pixel units, where the next SelectResource
        /// line starts.
        /// </summary>
        private int c0;
        private int c1;
        internal int minx;
        internal int maxx;
        internal int miny;
        internal int maxy;
        private bool sorted;
        private WindowResolver validChain;

        /* Head of the chain of collected edges. */

        private WindowResolver activeHead;

        /* Edges bucketed by pixel row, each bucket sorted by x. */

        private WindowResolver[] pendingHead;

        internal RegistryOptions(BookmarkInfo buf)
        {
            this.activeHead = new WindowResolver(32767, 32767, 0, 0);
            this.buf = buf;

            this.pendingHead = new WindowResolver[0];
            ExtractRegistry();
        }

        internal bool ReplaceResource => this.sorted;

        internal bool InsertIcon => this.minx != int.MaxValue;

        internal WindowResolver IncreasePackage => this.activeHead.pathDisposed;

        /// <summary>
        /// Switching cells first flushes the old cell into the chain, then takes a fresh one from
        /// the pool; bounds are kept in whole pixels.
        /// </summary>
        private void JoinPath(int ix, int iy)
        {
            if (this.lastEdge.keywordsInitialized != ix || this.lastEdge.firstHandler != iy)
            {
                FlushChain();
                this.lastEdge = this.buf.SearchSelection(ix, iy, 0, 0);
                if (ix < this.minx)
                {
                    this.minx = ix;
                }

                if (ix > this.maxx)
                {
                    this.maxx = ix;
                }

                if (iy < this.miny)
                {
                    this.miny = iy;
                }

                if (iy > this.maxy)
                {
                    this.maxy = iy;
                }
            }
        }

        private void FlushChain()
        {
            // Cells with both captionToken and childFilter at zero are left out of the chain.
            if (this.lastEdge.childFilter != 0 || this.lastEdge.captionToken != 0)
            {
                this.validChain.pathDisposed = this.lastEdge;
                this.validChain = this.lastEdge;
            }
        }

        /// <summary>
        /// Walks row iy from x0 to x1 (in 1/256 units) between sub-row heights fy0 and fy1. Each
        /// cell is given the height crossed and that height times the summed in-cell x at both
        /// ends. Example: x0=0x150, x1=0x350, fy0=0, fy1=0x80 sends heights 44, 64 and 20 to cells
        /// 1, 2 and 3, totalling 128.
        /// </summary>
        private void DisposeLine(int iy, int x0, int fy0, int x1, int fy1)
        {
            int j = x0 >> 8;
            int tx1 = x1 >> 8;
            int lfx0 = x0 & 0xFF;
            int lfx1 = x1 & 0xFF;

            // A horizontal piece crosses no height, so only the current cell moves.
            if (fy0 == fy1)
            {
                JoinPath(tx1, iy);
                return;
            }

            int ey;
            if (j == tx1)
            {
                ey = fy1 - fy0;
                this.lastEdge.ProcessContext(ey, (lfx0 + lfx1) * ey);
                return;
            }

            // Height needed to reach the cell boundary. When moving left, that boundary is the
            // cell's own left edge, which is why e2 becomes 0.
            int e1 = (0x100 - lfx0) * (fy1 - fy0);
            int e2 = 0x100;
            int sign = 1;
            int dx = x1 - x0;

            if (dx < 0)
            {
                e1 = lfx0 * (fy1 - fy0);
                e2 = 0;
                sign = -1;
                dx = -dx;
            }

            ey = e1 / dx;
            int e = e1 % dx;
            // C# division truncates toward zero; this turns it into floor division so the
            // remainder stays in 0..dx−1, e.g. −7/2 becomes −4 remainder 1.
            if (e < 0)
            {
                ey--;
                e += dx;
            }

            this.lastEdge.ProcessContext(ey, (lfx0 + e2) * ey);

            j += sign;
            JoinPath(j, iy);
            fy0 += ey;

            if (j != tx1)
            {
                e1 = 0x100 * (fy1 - fy0 + ey);
                int incr = e1 / dx;
                int rem = e1 % dx;
                if (rem < 0)
                {
                    incr--;
                    rem += dx;
                }

                // The error term is biased by −dx, so a step gains one extra unit of height
                // whenever the term reaches 0; this spreads the remainder evenly across cells.
                e -= dx;

                while (j != tx1)
                {
                    ey = incr;
                    e += rem;
                    if (e >= 0)
                    {
                        e -= dx;
                        ey += 1;
                    }

                    this.lastEdge.ProcessContext(ey, 0x100 * ey);

                    fy0 += ey;
                    j += sign;

                    JoinPath(j, iy);
                }
            }

            ey = fy1 - fy0;
            this.lastEdge.ProcessContext(ey, (lfx1 + 0x100 - e2) * ey);
        }

        private void CheckAddin(int ix0, int iy0, int ix1, int iy1)
        {
            // Halving keeps |dx| under 2^22, so products such as 0x100·dx stay below 2^30 and fit
            // in an int.
            const int MaxDelta = 1 << 22;

            int dx = ix1 - ix0;
            if (dx >= MaxDelta || dx <= -MaxDelta)
            {
                int mx = (ix0 + ix1) >> 1;
                int my = (iy0 + iy1) >> 1;
                CheckAddin(ix0, iy0, mx, my);
                CheckAddin(mx, my, ix1, iy1);
                return;
            }

            int dy = iy1 - iy0;
            int j = iy0 >> 8;
            int ty1 = iy1 >> 8;
            int fy0 = iy0 & 0xFF;
            int fy1 = iy1 & 0xFF;

            if (j == ty1)
            {
                DisposeLine(j, ix0, fy0, ix1, fy1);
                return;
            }

            int sign = 1;
            int e1, e2;
            // Vertical line: the x cell never changes, and each full row crosses 256 units of
            // height, signed by direction.
            if (dx == 0)
            {
                int ix = ix0 >> 8; // integer coordinate x
                int fx = (ix0 - (ix << 8)) << 1; // doubled fractional coordinate x

                e2 = 0x100;
                if (dy < 0)
                {
                    e2 = 0;
                    sign = -1;
                }

                // First partial row, from fy0 to the row edge the line leaves by: 0x100 when y
                // increases, 0 when it decreases.
                e1 = e2 - fy0;
                this.lastEdge.ProcessContext(e1, fx * e1);

                j += sign;
                JoinPath(ix, j);

                e1 = e2 + e2 - 0x100;

                int incrInt = fx * e1;
                while (j != ty1)
                {
                    this.lastEdge.FormatBookmark(e1, incrInt);

                    j += sign;
                    JoinPath(ix, j);
                }

                e1 = fy1 - 0x100 + e2;
                this.lastEdge.ProcessContext(e1, fx * e1);

                return;
            }

            // x offset at which the line leaves the first row, computed as dx times the remaining
            // height over dy with floor division.
            e1 = (0x100 - fy0) * dx;
            e2 = 0x100;

            if (dy < 0)
            {
                e1 = fy0 * dx;
                e2 = 0;
                sign = -1;
                dy = -dy;
            }

            int eint = e1 / dy; // segment integer part
            int f = e1 % dy; // segment fractional part

            if (f < 0)
            {
                eint -= 1;
                f += dy;
            }

            int x = ix0 + eint;
            // The first row piece ends on row edge e2; each following row starts on the opposite
            // edge, 0x100 − e2.
            DisposeLine(j, ix0, fy0, x, e2);

            j += sign;
            JoinPath(x >> 8, j);

            if (j != ty1)
            {
                e1 = 0x100 * dx;
                int step = e1 / dy;
                int rem = e1 % dy;

                if (rem < 0)
                {
                    step -= 1;
                    rem += dy;
                }

                // Same biased error stepping as in DisposeLine, giving each full row a whole x
                // step plus an occasional extra unit.
                f -= dy;

                while (j != ty1)
                {
                    int incr = step;
                    f += rem;

                    if (f >= 0)
                    {
                        f -= dy;
                        incr++;
                    }

                    int xNext = x + incr;
                    DisposeLine(j, x, 0x100 - e2, xNext, e2);
                    x = xNext;
                    j += sign;

                    JoinPath(x >> 8, j);
                }
            }

            DisposeLine(j, x, 0x100 - e2, ix1, fy1);
        }

        /// <summary>
        /// Resets for a new path: empties the chain, clears the row buckets, takes a fresh cell and
        /// sets the bounds to extremes so the first point overwrites them.
        /// </summary>
        internal void ExtractRegistry()
        {
            this.activeHead.pathDisposed = null;
            this.validChain = this.activeHead;

            Array.Clear(this.pendingHead, 0, this.pendingHead.Length);

            this.lastEdge = this.buf.SearchSelection(32767, 32767, 0, 0);
            this.c0 = 0;
            this.c1 = 0;

            this.minx = int.MaxValue;
            this.miny = int.MaxValue;

            this.maxx = int.MinValue;
            this.maxy = int.MinValue;

            this.sorted = false;
        }

        internal void ToggleStore(int ix, int iy)
        {
            // A path that was already bucketed is discarded when a new subpath starts.
            if (this.sorted)
            {
                ExtractRegistry();
            }

            JoinPath(ix >> 8, iy >> 8);
            this.c0 = ix;
            this.c1 = iy;
        }

        internal void SelectResource(int ix, int iy)
        {
            CheckAddin(this.c0, this.c1, ix, iy);
            this.c0 = ix;
            this.c1 = iy;
            this.sorted = false;
        }

        internal void CloneAction()
        {
            if (this.sorted)
            {
                return;
            }


            FlushChain();

            // With no cells collected there is nothing to sort, and sorted stays false.
            if (this.activeHead.pathDisposed == null)
            {
                return;
            }

            int count = (this.maxy - this.miny + 1);
            // The bucket array only grows, with one slot per pixel row from miny to maxy.
            if (this.pendingHead.Length < count) // alloc buckets
            {
                this.pendingHead = new WindowResolver[count];
            }

            {
                WindowResolver inserted;
                WindowResolver current;
                int o = this.miny;
                WindowResolver edge;
                for (edge = this.activeHead.pathDisposed; edge != null; edge = edge.pathDisposed)
                {
                    if (this.pendingHead[edge.firstHandler - o] == null)
                    {
                        this.pendingHead[edge.firstHandler - o] = edge;
                    }
                    else
                    {
                        // Finds the first cell in the row whose x is not below the new cell's x.
                        // Inserting there keeps each bucket in ascending x, and a new cell goes
                        // ahead of earlier ones with the same x.
                        inserted = null;
                        for (current = this.pendingHead[edge.firstHandler - o];
                            current != null && current.keywordsInitialized < edge.keywordsInitialized;
                            current = current.addressInstance)
                        {
                            inserted = current;
                        }
                        if (inserted == null)
                        {
                            edge.addressInstance = current;
                            this.pendingHead[edge.firstHandler - o] = edge;
                        }
                        else
                        {
                            inserted.addressInstance = edge;
                            edge.addressInstance = current;
                        }
                    }
                }
            }
            this.sorted = true;
        }

        internal WindowResolver ReduceMenuItem(uint r)
        {
            // Row r must lie within miny..maxy, and the buckets are only filled after CloneAction.
            return this.pendingHead[r - this.miny];
        }
    }
}
