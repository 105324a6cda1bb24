/*
 * Collects anti-aliased coverage cells for a polygon outline whose coordinates are fixed point
 * with 8 fractional bits. It then groups the cells by cell row and sorts each row by cell x for a
 * scanline pass. ConnectImage starts a subpath, and ReduceMethod walks each edge through
 * RenderLine and RenderHorizontalLine. Those two split the edge at cell boundaries and give each
 * cell it touches a cover change and an area term. SetCurrentCell flushes finished cells into a
 * linked list and widens the cell bounding box. FindSymbol must run before SelectMemory reads
 * rows, and all cells come from the shared StreamSite pool.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class ActivatorEventArgs
    {
        /// <summary>
        /// Cell that receives the contributions of the edge being walked; it joins the list only
        /// when AddCurrentCell sees a nonzero cover or area.
        /// </summary>
        private DatabaseFactory currentCell;
        private StreamSite cellPool;
        /// <summary>
        /// Pen position in fixed point: the cell index is the value shifted right by 8 and the low
        /// 8 bits are the position inside the cell, so 1000 is cell 3 at 232/256.
        /// </summary>
        private int currentX;
        private int currentY;

        ////minimum cell x.
        internal int childSyncObject;
        ////minimum cell y.
        internal int pathMap;
        ////maximum cell x.
        internal int propStoreSet;
        ////maximum cell y.
        internal int cancelToken;

        /// <summary>
        /// True after FindSymbol has bucketed the cells; while it is set the next ConnectImage
        /// resets all cells, and ReduceMethod clears it.
        /// </summary>
        private bool sorted;

        /// <summary>
        /// Tail of the unsorted cell list, which starts after the sentinel firstCell and is chained
        /// through propStoreSet.
        /// </summary>
        private DatabaseFactory lastCell;
        private DatabaseFactory firstCell;

        /// <summary>
        /// Head cell of each row, indexed by cell y minus pathMap, with each head chained through
        /// childSyncObject in ascending cell x.
        /// </summary>
        private DatabaseFactory[] sortedRows;

        internal ActivatorEventArgs(StreamSite cellPool)
        {
            // Sentinel head that is never itself a coverage cell.
            this.firstCell = new DatabaseFactory(32767, 32767, 0, 0);
            this.cellPool = cellPool;
            this.sortedRows = new DatabaseFactory[0];
            this.GenerateVector();
        }

        internal bool BatchBuildDrive
        {
            get
            {
                return this.sorted;
            }
        }

        internal bool BatchBuildClient
        {
            get
            {
                // True once SetCurrentCell has recorded at least one cell, because only then does
                // the minimum x leave int.MaxValue.
                return this.childSyncObject != int.MaxValue;
            }
        }

        internal DatabaseFactory PrintClient
        {
            get
            {
                // First real cell after the sentinel, or null when no cell was flushed.
                return this.firstCell.propStoreSet;
            }
        }
        /// <summary>
        /// Clears the list, the row heads and the bounds, with the bounds starting inverted so any
        /// first cell replaces them. The new current cell sits at 32767, 32767 so that the next
        /// SetCurrentCell sees a different cell and records the real one.
        /// </summary>
        internal void GenerateVector()
        {
            this.firstCell.propStoreSet = null;
            this.lastCell = this.firstCell;
            Array.Clear(this.sortedRows, 0, this.sortedRows.Length);
            this.currentCell = this.cellPool.SplitEmulator(32767, 32767, 0, 0);
            this.currentX = 0;
            this.currentY = 0;
            this.childSyncObject = int.MaxValue;
            this.pathMap = int.MaxValue;
            this.propStoreSet = int.MinValue;
            this.cancelToken = int.MinValue;
            this.sorted = false;
        }

        internal void ConnectImage(int x, int y)
        {
            // A moveto after sorting begins a new outline, so the old cells are dropped.
            if (this.sorted == true)
            {
                this.GenerateVector();
            }

            this.SetCurrentCell(x >> 8, y >> 8);
            this.currentX = x;
            this.currentY = y;
        }

        internal void ReduceMethod(int x, int y)
        {
            // Edge from the stored pen position to the new point, both in the same fixed point as
            // ConnectImage.
            this.RenderLine(this.currentX, this.currentY, x, y);
            this.currentX = x;
            this.currentY = y;
            this.sorted = false;
        }

        internal void FindSymbol()
        {
            if (this.sorted == true)
            {
                return;
            }

            // Flushes the last pending cell, which otherwise joins the list only when the pen
            // leaves it.
            this.AddCurrentCell();

            if (this.firstCell.propStoreSet == null)
            {
                return;
            }

            // Bounds are still inverted, so no cell was ever recorded.
            if (this.cancelToken < this.pathMap)
            {
                return;
            }

            // Row count over the y range; for example, rows 2 through 5 give 4.
            int n = this.cancelToken - this.pathMap + 1;

            if (this.sortedRows.Length < n)
            {
                this.sortedRows = new DatabaseFactory[n];
            }

            for (DatabaseFactory i = this.firstCell.propStoreSet; i != null; i = i.propStoreSet)
            {

                // The inner walk stops at the first cell whose x is not smaller, so a new cell
                // goes before existing cells of equal x. For example, with chain 3, 7 and new x 5,
                // prevPage ends at 3 and 5 goes between 3 and 7.
                if (this.sortedRows[i.urlEnabled - this.pathMap] == null)
                {
                    this.sortedRows[i.urlEnabled - this.pathMap] = i;
                }
                else
                {
                    DatabaseFactory prevPage = null;
                    DatabaseFactory tempRaster = this.sortedRows[i.urlEnabled - this.pathMap];
                    for (; (tempRaster != null) && (tempRaster.parentUserData < i.parentUserData); tempRaster = tempRaster.childSyncObject)
                    {
                        prevPage = tempRaster;
                    }

                    // Its x is not larger than the head's, so it becomes the new head of the row.
                    if (prevPage == null)
                    {
                        i.childSyncObject = tempRaster;
                        this.sortedRows[i.urlEnabled - this.pathMap] = i;
                    }
                    else
                    {
                        prevPage.childSyncObject = i;
                        i.childSyncObject = tempRaster;
                    }
                }
            }

            this.sorted = true;
        }

        internal DatabaseFactory SelectMemory(uint p0)
        {
            // Head of the sorted chain for cell row p0, or null if no cell landed in that row; p0
            // must lie between pathMap and cancelToken.
            return this.sortedRows[p0 - this.pathMap];
        }

        private void AddCurrentCell()
        {
            // Cells with zero cover and zero area add nothing and are left out of the list.
            if (this.currentCell.propStoreHeader != 0 || this.currentCell.categoryHeader != 0)
            {
                this.lastCell.propStoreSet = this.currentCell;
                this.lastCell = this.currentCell;
            }
        }

        private void SetCurrentCell(int x, int y)
        {
            // Only a move into a different cell flushes the old one and draws a fresh one from the
            // pool; staying put keeps accumulating in the same cell.
            if (this.currentCell.parentUserData != x || this.currentCell.urlEnabled != y)
            {
                this.AddCurrentCell();
                this.currentCell = this.cellPool.SplitEmulator(x, y, 0, 0);

                if (x < this.childSyncObject)
                {
                    this.childSyncObject = x;
                }

                if (x > this.propStoreSet)
                {
                    this.propStoreSet = x;
                }

                if (y < this.pathMap)
                {
                    this.pathMap = y;
                }
                if (y > this.cancelToken)
                {
                    this.cancelToken = y;
                }
            }
        }

        /// <summary>
        /// Adds one edge piece that stays within cell row ey. x1 and x2 are fixed point, and y1 and
        /// y2 are heights within the row from 0 to 256. Each area is the sum of the entry and exit
        /// x fractions times the height change, which is twice the trapezoid area in that cell.
        /// </summary>
        private void RenderHorizontalLine(int ey, int x1, int y1, int x2, int y2)
        {
            int ex1 = x1 >> 8;
            int ex2 = x2 >> 8;
            int fx1 = x1 & 0xff;
            int fx2 = x2 & 0xff;
            int n;

            // Flat piece: no cover, so just move to the end cell.
            if (y1 == y2)
            {
                this.SetCurrentCell(ex2, ey);
                return;
            }

            // Both ends are in one cell; for example, fx1 40, fx2 100 and height 10 give cover 10
            // and area 1400.
            if (ex1 == ex2)
            {
                n = y2 - y1;
                this.currentCell.AttachPage(n, (fx1 + fx2) * n);
                return;
            }

            // Height gained before the first cell edge is reached, scaled by dx: rightward the
            // distance is 256 - fx1, leftward it is fx1. offset is the x fraction where the piece
            // leaves each cell, 256 rightward and 0 leftward.
            int dividend = (256 - fx1) * (y2 - y1);
            int offset = 256;
            int divisor, incr = 1;
            divisor = x2 - x1;
            if (divisor < 0)
            {
                dividend = fx1 * (y2 - y1);
                offset = 0;
                incr = -1;
                divisor = -divisor;
            }

            n = dividend / divisor;
            int modulus = dividend % divisor;
            // C# division truncates toward zero, so this turns it into floor division with a
            // remainder from 0 to divisor - 1; for example, -7 / 3 gives n -3 and modulus 2.
            if (modulus < 0)
            {
                n--;
                modulus += divisor;
            }

            this.currentCell.AttachPage(n, (fx1 + offset) * n);
            ex1 += incr;
            this.SetCurrentCell(ex1, ey);
            y1 += n;

            if (ex1 != ex2)
            {
                // y1 has already moved by n, so y2 - y1 + n is the whole height change; i and m
                // are the height per full 256-wide cell and its remainder.
                dividend = 256 * (y2 - y1 + n);
                int i = dividend / divisor;
                int m = dividend % divisor;
                if (m < 0)
                {
                    i--;
                    m += divisor;
                }

                // Biases the error term so it crosses zero whenever the remainders add up to one
                // unit. The extra units are spread so that all pieces sum to exactly y2 - y1.
                modulus -= divisor;

                while (ex1 != ex2)
                {
                    n = i;
                    modulus += m;
                    if (modulus >= 0)
                    {
                        modulus -= divisor;
                        n++;
                    }

                    // A full cell crossing sweeps x fractions from 0 to 256, so the fraction sum
                    // is 256.
                    this.currentCell.AttachPage(n, 256 * n);
                    y1 += n;
                    ex1 += incr;
                    this.SetCurrentCell(ex1, ey);
                }
            }

            // The last cell takes the remaining height and is entered from the edge opposite
            // offset.
            n = y2 - y1;
            this.currentCell.AttachPage(n, (fx2 + 256 - offset) * n);
        }

        /// <summary>
        /// Splits a fixed-point edge at cell-row boundaries and passes each row piece to
        /// RenderHorizontalLine, with a separate path for vertical edges.
        /// </summary>
        private void RenderLine(int x1, int y1, int x2, int y2)
        {
            int dx, k, n, dy;
            int x, ey1, ey2, fy1, fy2, first;
            int ex, twoFx, delta;
            const int cslimit = 1 << 22;

            dx = x2 - x1;

            // Halves very wide edges so that 256 * dx below stays under 2^30 and cannot overflow
            // int.
            if (dx >= cslimit || dx <= -cslimit)
            {
                x = (x1 + x2) >> 1;
                k = (y1 + y2) >> 1;
                this.RenderLine(x1, y1, x, k);
                this.RenderLine(x, k, x2, y2);
                return;
            }

            dy = y2 - y1;

            ey1 = y1 >> 8;
            ey2 = y2 >> 8;
            fy1 = y1 & 255;
            fy2 = y2 & 255;

            // Both ends lie in one cell row.
            if (ey1 == ey2)
            {
                this.RenderHorizontalLine(ey1, x1, fy1, x2, fy2);
                return;
            }

            int sign = 1;

            // Vertical edge: twoFx is twice the x fraction and stands in for fx1 + fx2 of a single
            // column. first is the row edge the line leaves through: 256 going down, 0 going up.
            if (dx == 0)
            {
                ex = x1 >> 8;
                twoFx = x1 - (ex << 8);
                twoFx <<= 1;

                first = 256;
                if (dy < 0)
                {
                    first = 0;
                    sign = -1;
                }
                delta = first - fy1;
                this.currentCell.AttachPage(delta, twoFx * delta);
                ey1 += sign;
                this.SetCurrentCell(ex, ey1);
                // Each full row crossing covers the whole height, +256 downward and -256 upward,
                // with the same area every time.
                delta = first + first - 256;
                int area = twoFx * delta;
                while (ey1 != ey2)
                {
                    this.currentCell.DisableAddin(delta, area);
                    ey1 += sign;
                    this.SetCurrentCell(ex, ey1);
                }

                // Height from the entering edge to fy2: fy2 downward, fy2 - 256 upward.
                delta = fy2 - 256 + first;
                this.currentCell.AttachPage(delta, twoFx * delta);
                return;
            }

            // x distance travelled before the first row boundary, times dy; dy is then made
            // positive so the floor division below works in one direction.
            int dividend = (256 - fy1) * dx;
            first = 256;
            if (dy < 0)
            {
                dividend = fy1 * dx;
                first = 0;
                sign = -1;
                dy = -dy;
            }

            // For example, from (0,100) to (512,612) the dividend is 156*512 and n is 156, so row
            // 0 runs from x 0 to 156. Each middle row then advances by lift 256, so row 1 ends at
            // 412, and row 2 runs from 412 to 512 over heights 0 to 100.
            n = dividend / dy;
            int modulus = dividend % dy;
            if (modulus < 0)
            {
                n--;
                modulus += dy;
            }

            x = x1 + n;

            this.RenderHorizontalLine(ey1, x1, fy1, x, first);
            ey1 += sign;
            this.SetCurrentCell(x >> 8, ey1);
            if (ey1 != ey2)
            {
                dividend = 256 * dx;
                int lift = dividend / dy;
                int rem = dividend % dy;
                if (rem < 0)
                {
                    lift--;
                    rem += dy;
                }

                modulus -= dy;

                while (ey1 != ey2)
                {
                    n = lift;
                    modulus += rem;
                    if (modulus >= 0)
                    {
                        modulus -= dy;
                        n++;
                    }

                    int nextX = x + n;
                    // Middle rows run from the entering edge (0 downward, 256 upward) to the
                    // leaving edge.
                    this.RenderHorizontalLine(ey1, x, 256 - first, nextX, first);
                    x = nextX;
                    ey1 += sign;
                    this.SetCurrentCell(x >> 8, ey1);
                }
            }

            this.RenderHorizontalLine(ey1, x, 256 - first, x2, fy2);
        }
    }
}
