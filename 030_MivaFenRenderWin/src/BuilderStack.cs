/*
 * Accumulates a vector outline into per-cell records on a grid of 256 subpixels per cell, then
 * groups them by row for scanline filling. Points arrive in 24.8 fixed point. RegisterDirectory
 * starts a contour. Each EnablePlugin walks a segment from the previous point through every cell
 * it crosses and gives each cell a signed y change and an x-weighted product through RebuildSymbol
 * or ResolveWindow. Nonzero cells are chained behind a sentinel head as they are left.
 * DeployCondition then links them into per-row lists sorted by x, which AttachLine returns. Cells
 * come from a shared ConfigDictionary pool.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class BuilderStack
    {
        /// <summary>
        /// Cell that currently receives contributions; SetCell replaces it whenever the walk enters
        /// a different cell.
        /// </summary>
        private OptionsEditor cell;
        private ConfigDictionary cellPool;
        /// <summary>
        /// Last point passed to RegisterDirectory or EnablePlugin, in full 24.8 coordinates; the
        /// next segment starts here.
        /// </summary>
        private int lastX;
        private int lastY;

        /// <summary>
        /// Cell-space bounding box of visited cells: filterPosition and managerPosition hold
        /// minimum x and y, nextSession and nextLock hold maximum x and y. FormatReference sets
        /// them to inverted extremes so the first SetCell sets all four.
        /// </summary>
        internal int filterPosition;
        internal int managerPosition;
        internal int nextSession;
        internal int nextLock;

        /// <summary>
        /// True after DeployCondition has built the row lists. Any new segment clears it, and a
        /// contour start made after sorting resets everything.
        /// </summary>
        private bool sorted;

        /// <summary>
        /// Singly linked list, through nextSession, of the cells recorded so far; head is a
        /// sentinel and tail is the append point.
        /// </summary>
        private OptionsEditor tail;
        private OptionsEditor head;
        /// <summary>
        /// Per-row list heads indexed by y minus managerPosition and linked through filterPosition
        /// in ascending x. The array is reused and only ever grown.
        /// </summary>
        private OptionsEditor[] rows;



        internal BuilderStack(ConfigDictionary pool) {
            this.head = new OptionsEditor(32767, 32767, 0, 0);
            this.cellPool = pool;

            this.rows = new OptionsEditor[0];

            this.FormatReference();
        }

        internal bool BuildWindow {
            get {
                return this.sorted;
            }
        }

        /// <summary>
        /// True once any SetCell has moved to a new cell since the last reset, because the minimum
        /// x then drops below int.MaxValue.
        /// </summary>
        internal bool ChangeDatabase {
            get {
                return !(filterPosition == int.MaxValue);
            }
        }

        /// <summary>
        /// First recorded cell after the sentinel, or null when no nonzero cell was recorded.
        /// </summary>
        internal OptionsEditor PrintReference {
            get {
                return head.nextSession;
            }
        }

        /// <summary>
        /// The old cell is recorded before switching, so each cell is appended once per visit.
        /// Returning to the same coordinates later creates a fresh cell with the same position.
        /// </summary>
        private void SetCell(int x, int y) {
            if (this.cell.firstName != x || this.cell.querySet != y) {
                this.RecordCell();
                this.cell = this.cellPool.SaveDialog(x, y, 0, 0);

                if (x < this.filterPosition) {
                    this.filterPosition = x;
                }
                if (x > this.nextSession) {
                    this.nextSession = x;
                }
                if (y < this.managerPosition) {
                    this.managerPosition = y;
                }
                if (y > this.nextLock) {
                    this.nextLock = y;
                }
            }
        }

        /// <summary>
        /// Cells with zero area and zero cover are dropped, which also discards the cell created at
        /// the sentinel position.
        /// </summary>
        private void RecordCell() {
            if (this.cell.captionToken != 0 || this.cell.addressDisposed != 0) {
                tail.nextSession = this.cell;
                tail = this.cell;
            }
        }

        /// <summary>
        /// Walks one row of a segment: fromX and toX are full 24.8 x, while fromY and toY are
        /// subpixel y (0 to 256) inside row. Here y and y1 are cell x indices and xx1, xx2 are
        /// fractional x. Example: x from 0x180 to 0x380 over y 0 to 256 gives deltas 64, 128 and 64
        /// in cells 1, 2 and 3, with products (128+256)*64, 256*128 and 128*64.
        /// </summary>
        private void RenderScanline(int row, int fromX, int fromY, int toX, int toY) {
            var y = fromX >> 8;
            var y1= toX >> 8;

            var xx1 = fromX & 0xff;
            var xx2 = toX & 0xff;

            // A horizontal piece changes no coverage; only the current cell moves to the end
            // point.
            if (fromY == toY) {
                SetCell(y1, row);
                return;
            }

            int delta;
            if (y == y1) {
                delta = toY - fromY;
                this.cell.RebuildSymbol(delta, (xx1 + xx2)*delta);
            }
            else {
                // This is the y change up to the first vertical cell edge, scaled by the x length.
                // Going left, that edge is at 0, so xx1 is used and the steps run with dy -1.
                var dx = (256 - xx1) * (toY - fromY);
                var kx = 256;

                var len = toX - fromX;

                var dy = 1;
                if (len < 0) {
                    dx = xx1 * (toY - fromY);
                    kx = 0;
                    dy = -1;
                    len = -len;
                }

                // C# division truncates toward zero, so a negative remainder is folded back to
                // give a floor and a remainder in [0, len).
                delta = dx/len;
                var kyd = dx%len;
                if (kyd < 0)
                {
                    delta--;
                    kyd += len;
                }

                this.cell.RebuildSymbol(delta, (xx1 + kx)*delta);
                y += dy;

                SetCell(y, row);
                fromY += delta;

                if (y != y1)
                {
                    // fromY has already advanced by delta, so this is 256 times the whole y span
                    // of the row, which is the step for one full cell width.
                    dx = 256*(toY-fromY + delta);
                    var kx1 = dx/len;
                    var kyd1 = dx%len;
                    if (kyd1 < 0)
                    {
                        kx1--;
                        kyd1 += len;
                    }
                    // The error term starts one len below the first remainder. Each cell adds kyd1
                    // and carries one extra unit when the term reaches zero, so the integer steps
                    // add up exactly to the span.
                    kyd -= len;

                    while (y != y1)
                    {
                        delta = kx1;
                        kyd += kyd1;
                        if (kyd >= 0)
                        {
                            kyd -= len;
                            delta++;
                        }
                        this.cell.RebuildSymbol(delta, 256 * delta);
                        fromY += delta;
                        y += dy;

                        SetCell(y, row);
                    }
                }

                // The last cell takes whatever y change remains, so rounding loses no coverage.
                // Its x entry is 0 when moving right and 256 when moving left, hence xx2 + 256 -
                // kx.
                delta = toY - fromY;
                this.cell.RebuildSymbol(delta, (xx2 + 256 - kx)*delta);
            }
        }


        /// <summary>
        /// Splits a segment into rows and hands each row piece to RenderScanline. Example: (0,128)
        /// to (512,640) crosses rows 0 to 2; row 0 runs x 0 to 128, row 1 runs x 128 to 384, and
        /// row 2 runs x 384 to 512.
        /// </summary>
        private void RenderLine(int fromX, int fromY, int toX, int toY) {
            // Halving segments wider than 2^22 subpixels keeps products such as 256*dx below 2^30,
            // inside int range.
            const int cutoff = 0x400 << 12;
            int dx = toX - fromX;
            if (dx >= cutoff || dx <= -cutoff) {
                var hx = (fromX + toX) >> 1;
                var hy = (fromY+toY) >> 1;

                RenderLine(fromX, fromY, hx, hy);
                RenderLine(hx, hy, toX, toY);
                return;
            }

            var len = toY - fromY;

            var n0 = fromY >> 8;
            var n1 = toY >> 8;

            var k0 = fromY & 0xff;
            var k1 = toY & 0xff;

            if (n0 == n1) {
                RenderScanline(n0, fromX, k0, toX, k1);
                return;
            }

            var dy = 1;

            // A vertical line stays in cell column hx. firstDx is twice the fractional x, the sum
            // of entry and exit x when both are the same.
            if (dx == 0) {
                var hx = fromX >> 8;
                var firstDx = (fromX-(hx << 8)) << 1;
                var kx1 = 256;
                if (len < 0) {
                    kx1 = 0;
                    dy = -1;
                }

                // Going down (kx1 256), the first row covers k0 to 256; going up, it covers 0 to
                // k0 with a negative delta. Each full row then adds +256 or -256.
                var delta = kx1 - k0;
                this.cell.RebuildSymbol(delta, firstDx * delta);

                n0 += dy;
                
                SetCell(hx, n0);
                delta = kx1 + kx1 - 0x100;

                var cvalue = firstDx*delta;
                while (n0 != n1) {
                    this.cell.ResolveWindow(delta, cvalue);
                    n0 += dy;
                    SetCell(hx, n0);
                }

                // Remaining part of the last row: k1 going down, k1 - 256 going up.
                delta = k1 - 0x100 + kx1;
                this.cell.RebuildSymbol(delta, firstDx * delta);

                return;
            }

            // x advance until the first row boundary, scaled by len. It uses the same floor
            // division with remainder as RenderScanline.
            var dz = (256 - k0)*dx;
            var kx = 256;


            if (len < 0) {
                dz = k0*dx;
                kx = 0;
                dy = -1;
                len = -len;
            }

            var cdx = dz/len;
            var kcd = dz%len;
            if (kcd < 0) {
                cdx--;
                kcd += len;
            }

            var p1 = fromX + cdx;

            // The first row runs from k0 to the exit edge kx; middle rows run from the opposite
            // edge 256 - kx to kx.
            RenderScanline(n0, fromX, k0, p1, kx);

            n0 += dy;

            SetCell(p1 >> 8, n0);

            if (n0 != n1) {
                dz = 256*dx;
                var dxx = dz/len;
                var kxx = dz%len;
                if (kxx < 0) {
                    dxx--;
                    kxx += len;
                }
                kcd -= len;

                // Same error-carry stepping as in RenderScanline, here advancing x by dxx or dxx +
                // 1 per full row.
                while (n0 != n1) {
                    cdx = dxx;
                    kcd += kxx;
                    if (kcd >= 0) {
                        kcd -= len;
                        cdx++;
                    }
                    var p2 = p1 + cdx;

                    RenderScanline(n0, p1, 256 - kx, p2, kx);

                    p1 = p2;

                    n0 += dy;
                    SetCell(p1 >> 8, n0);
                }
            }

            RenderScanline(n0, p1, 256 - kx, toX, k1);
        }

        /// <summary>
        /// Clears the recorded list and the row buckets and starts a new cell at the sentinel
        /// position. The pool is not rewound here.
        /// </summary>
        internal void FormatReference() {
            this.head.nextSession = null;
            this.tail = this.head;

            Array.Clear(this.rows, 0, this.rows.Length);
            
            this.cell = cellPool.SaveDialog(32767, 32767, 0, 0);

            this.lastX = this.lastY = 0;

            this.filterPosition = this.managerPosition = int.MaxValue;
            this.nextSession = this.nextLock = int.MinValue;

            this.sorted = false;
        }

        /// <summary>
        /// Starts a contour at a 24.8 point without adding coverage. If the previous result was
        /// already sorted, all recorded cells are discarded first.
        /// </summary>
        internal void RegisterDirectory(int x,int y) {
            if (this.sorted)
                this.FormatReference();

            this.SetCell(x >> 8, y >> 8);

            this.lastX = x;
            this.lastY = y;
        }

        /// <summary>
        /// Adds coverage for the segment from the last point to this one.
        /// </summary>
        internal void EnablePlugin(int x,int y) {
            this.RenderLine(this.lastX, this.lastY, x, y);

            this.lastX = x;
            this.lastY = y;

            this.sorted = false;
        }

        /// <summary>
        /// Records the current cell and puts every recorded cell into its row, keeping each row
        /// sorted by x through insertion into its filterPosition chain. A cell with the same x as
        /// earlier ones is placed ahead of them. With no cells it returns and sorted stays false.
        /// </summary>
        internal void DeployCondition() {

            if (this.sorted)
                return;

            this.RecordCell();
            
            
            if (this.head.nextSession == null)
                return;

            if (this.nextLock > 0 && this.managerPosition < 0)
                return;

            var count = this.nextLock - this.managerPosition + 1;
            if (this.rows.Length < count)
                this.rows = new OptionsEditor[count];
            
            var span = this.head.nextSession;
            for (; span != null; span = span.nextSession) {
                // Pool cells come with filterPosition null, so a cell that starts a row also ends
                // it.
                if (this.rows[span.querySet - this.managerPosition] == null) {
                    this.rows[span.querySet - this.managerPosition] = span;
                }
                else {
                    OptionsEditor last = null;
                    var s = this.rows[span.querySet - this.managerPosition];
                    while (s != null && s.firstName < span.firstName) {
                        last = s;
                        s = s.filterPosition;
                    }

                    if (last == null) {
                        span.filterPosition = s;
                        this.rows[span.querySet - this.managerPosition] = span;
                    }
                    else {
                        last.filterPosition = span;
                        span.filterPosition = s;
                    }
                }
            }

            this.sorted = true;
        }

        /// <summary>
        /// Valid only after DeployCondition and for y between managerPosition and nextLock. The
        /// returned row may be null when no cell landed in it.
        /// </summary>
        internal OptionsEditor AttachLine(uint y) {
            return this.rows[(int) (y - this.managerPosition)];
        }
    }
}
