/*
 * Turns paths into per-row antialiased coverage. Path commands are converted to fixed point with 8
 * fractional bits and written as move and line edges into the LineTable in handlerPosition. They
 * can first pass through Liang–Barsky clipping against a box. After ViewAspect closes the path and
 * prepares the table, each FindSymbol call folds the table's cells for one row into alpha values
 * under the winding or even-odd rule and pushes them into a ReferenceProvider. AttachBitmap
 * strokes a path, optionally dashed, and feeds the outline through the same command path.
 */
using MivaFen.Graphics;

namespace SeldaZo {
    internal class ToolboxConverter {
        private enum PathState {
            None,
            Open,
            Closed
        }

        private enum CoverageLimit {
            Full = 256,
            Max = 255,
            Period = 512,
            PeriodMask = 511
        }
        private FunctionStream functionStream;
        private ClientStream clientStream;
        private GroupProvider strokeProvider;
        private VectorEditor strokePath;

        private const int StateNone = 0;
        private const int StateOpen = 1;
        private const int StateClosed = 2;
        private PdfFillMode fillMode = PdfFillMode.Winding;
        private int startX = 0;
        private int startY = 0;
        /// <summary>
        /// Unclipped first point of the current subpath; PrintDrive uses it to close the subpath
        /// through the clipper.
        /// </summary>
        private int clipStartX;
        private int clipStartY;
        /// <summary>
        /// Previous unclipped point and its outcode, which RebuildTeltanex compares against each
        /// new point.
        /// </summary>
        private int lastX;
        private int lastY;
        private int lastOutcode;
        private PathState state = PathState.None;
        /// <summary>
        /// Clip box in the same 1/256 units as path coordinates.
        /// </summary>
        private MivaFen.Rendering.Core.BoundingBox clipBox = new MivaFen.Rendering.Core.BoundingBox();
        private bool clipEnabled = false;
        /// <summary>
        /// Next row FindSymbol scans; ViewAspect sets it.
        /// </summary>
        private int currentRow;
        internal LineTable handlerPosition;
        internal ToolboxConverter(LineTable lineTable) {
            this.handlerPosition = lineTable;
            this.functionStream = new FunctionStream();
            this.clientStream = new ClientStream();
            this.strokeProvider = new GroupProvider(this.functionStream, this.clientStream);
            this.strokePath = new VectorEditor();
        }
        internal PdfFillMode CleanBuilder {
            get {
                return this.fillMode;
            }
            set {
                this.fillMode = value;
            }
        }
        /// <summary>
        /// Resets the edge table, fill rule, subpath state and stroker streams, and turns clipping
        /// off, so FindPage has to be called again after a reset; the clip box values themselves
        /// stay.
        /// </summary>
        internal void BuildResource() {
            this.handlerPosition.OrderContext();
            this.fillMode = PdfFillMode.Winding;
            this.startX = 0;
            this.startY = 0;
            this.state = PathState.None;
            this.clipEnabled = false;
            this.state = PathState.None;
            this.functionStream.CopyAddin();
            this.clientStream.CopyAddin();
        }
        internal void FindPage(double left, double top, double right, double bottom) {
            // Coordinates are scaled by 256 and truncated toward zero, e.g. 10.5 becomes 2688.
            this.clipBox.X1 = (int)(left * 256);
            this.clipBox.Y1 = (int)(top * 256);
            this.clipBox.X2 = (int)(right * 256);
            this.clipBox.Y2 = (int)(bottom * 256);
            this.clipEnabled = true;
        }
        internal void UncheckEditor(double x, double y, int command) {
            // Closes, moves or draws a line according to the command, and ignores any other
            // command. Points become fixed point, e.g. 3.25 becomes 832.
            if (DeviceInvoker.FindPage(command)) {
                this.PrintDrive();
            } else if (DeviceInvoker.UpdateWindow(command)) {
                this.ReduceNode((int)(x * 256), (int)(y * 256));
            } else if (DeviceInvoker.RegisterMemory(command)) {
                this.ReduceMenuItem((int)(x * 256), (int)(y * 256));
            }
        }
        internal void ReduceNode(int x, int y) {
            if (this.clipEnabled) {
                // When the table's TestAssembly flag is set, everything is reset except the fill
                // rule, and clipping is switched back on with the existing box.
                if (this.handlerPosition.TestAssembly) {
                    var savedMode = this.fillMode;
                    this.BuildResource();
                    this.fillMode = savedMode;
                    this.clipEnabled = true;
                }
                if (this.state == PathState.Open) {
                    this.PrintDrive();
                }

                this.lastX = this.clipStartX = x;
                this.lastY = this.clipStartY = y;
                this.state = PathState.None;
                this.lastOutcode = this.HideAddin(x, y, this.clipBox);

                // A move edge is emitted now only if the point is inside. Otherwise state None
                // makes RebuildTeltanex emit a move at the first clipped point of a later segment.
                if (this.lastOutcode == 0) {
                    this.MoveToPoint(x, y);
                }

                return;
            }

            this.MoveToPoint(x, y);
        }
        internal void ReduceMenuItem(int x, int y) {
            if (this.clipEnabled) {
                this.RebuildTeltanex(x, y);
                return;
            }
            this.LineToPoint(x, y);
        }
        internal void PrintDrive() {
            if (this.state != PathState.Open) {
                return;
            }
            // The closing segment back to the unclipped start goes through the clipper, and
            // ToggleToolbar then closes to the first emitted point.
            if (this.clipEnabled) {
                this.RebuildTeltanex(this.clipStartX, this.clipStartY);
            }
            this.ToggleToolbar();
        }
        internal int ViewXmlFile(int coverage, bool binary) {
            // The input is coverage shifted left 9 bits minus area, so shifting back gives roughly
            // cover minus area / 512; negative winding is made positive. Example: cover 256 with
            // area 0 gives 256, which is clamped to 255 below.
            var alpha = coverage >> 9;
            if (alpha < 0) {
                alpha = -alpha;
            }
            if (this.fillMode == PdfFillMode.EvenOdd) {
                // Even-odd folds the value every 512: 300 becomes 212, and two full layers (512)
                // become 0.
                alpha &= 511;
                if (alpha > 256) {
                    alpha = 512 - alpha;
                }
            }

            if (binary) {
                // Binary mode thresholds at half coverage: 128 and above give 255, and lower
                // values give 0.
                alpha = (alpha > 127) ? 255 : 0;
            }

            if (alpha > 255) {
                alpha = 255;
            }
            return alpha;
        }
        /// <summary>
        /// Closes any open subpath, prepares the table and sets the start row that FindSymbol
        /// depends on. A null ListCondition means there is nothing to scan.
        /// </summary>
        internal bool ViewAspect() {
            this.PrintDrive();

            this.handlerPosition.FindPage();
            if (this.handlerPosition.ListCondition == null) {
                return false;
            }
            this.currentRow = this.handlerPosition.generatorDisposed;
            return true;
        }
        internal bool FindSymbol(ReferenceProvider scanline, bool binary, double opacity) {
            var hasRow = true;
            while (hasRow) {
                // Rows up to and including the table's addressInstance are scanned.
                if (this.currentRow > this.handlerPosition.addressInstance) {
                    hasRow = false;
                    break;
                }
                scanline.UpdateWindow(this.currentRow);
                var cell = this.handlerPosition.UncheckEditor((uint)this.currentRow);
                var cover = 0;
                var scaledCover = 0;
                // Cells come as a list linked through lockMap, and consecutive cells sharing an x
                // are merged. Cover keeps accumulating across the row, giving the coverage to the
                // right of each cell.
                while (cell != null) {
                    var x = cell.logPosition;
                    var area = cell.firstWindow;
                    cover += cell.pathHeader;
                    while ((cell = cell.lockMap) != null) {
                        if (cell.logPosition != x) {
                            break;
                        }
                        area += cell.firstWindow;
                        cover += cell.pathHeader;
                    }
                    // A nonzero area marks a partly covered pixel at x, which is painted alone; x
                    // then moves past it so the following run starts one pixel later.
                    if (area != 0) {
                        var alpha = this.ViewXmlFile((int)(((cover << 9) - area) * opacity), binary);
                        if (alpha != 0) {
                            scanline.RegisterMemory(x, alpha);
                        }
                        x++;
                    }
                    // The gap up to the next cell is covered evenly by the running cover. Example:
                    // cells at 3 and 7 with area at 3 give pixel 3 and a run over pixels 4 to 6.
                    // Opacity 0.5 with cover 256 gives alpha 128.
                    if (cell != null && cell.logPosition > x) {
                        scaledCover = (int)(cover * opacity);
                        var alpha = this.ViewXmlFile(scaledCover << 9, binary);
                        if (alpha != 0) {
                            scanline.ListCondition(x, cell.logPosition - x, alpha);
                        }
                    }
                }

                // Rows that produce no spans are skipped, so each true result delivers a non-empty
                // row.
                if (scanline.CleanContext() == 0) {
                    this.currentRow++;
                    continue;
                }
                break;
            }

            // Applies the clip mask and advances, so the next call starts at the following row.
            if (hasRow) {
                scanline.ClearDisk(this.currentRow);
                this.currentRow++;
            }

            return hasRow;
        }
        internal void DetachOutline(ActivityStream path, int startIndex = 0) {
            double x = 0.0;
            double y = 0.0;
            // Rewinds the path at startIndex and feeds vertices until the returned command
            // satisfies DeviceInvoker.ClearDisk.
            path.DeployOutline(startIndex);

            int command;
            while (!DeviceInvoker.ClearDisk(command = path.TestAssembly(ref x, ref y))) {
                this.UncheckEditor(x, y, command);
            }
        }
        internal void DisablePackage(VectorEditor path, PdfMatrix matrix) {
            double x = 0.0;
            double y = 0.0;

            path.DeployOutline(0);

            int command;
            while (!DeviceInvoker.ClearDisk(command = path.TestAssembly(ref x, ref y))) {
                // Points are transformed by the matrix before UncheckEditor converts them to fixed
                // point.
                matrix.TransformPoint(ref x, ref y);
                this.UncheckEditor(x, y, command);
            }
        }
        /// <summary>
        /// Closing any open subpath first means every subpath reaching the table is closed back to
        /// its start before the next begins.
        /// </summary>
        private void MoveToPoint(int x, int y) {
            if (this.state == PathState.Open) {
                this.ToggleToolbar();
            }
            this.handlerPosition.CleanBuilder(x, y);
            this.startX = x;
            this.startY = y;
            this.state = PathState.Open;
        }
        private void LineToPoint(int x, int y) {
            // A line with no current point is dropped. After a close, a line reopens the subpath,
            // and ToggleToolbar later closes it back to the same start.
            if ((int)this.state == StateNone) {
                return;
            }
            this.handlerPosition.BuildResource(x, y);
            this.state = PathState.Open;
        }
        internal void ToggleToolbar() {
            if (this.state != PathState.Open) {
                return;
            }
            this.handlerPosition.BuildResource(this.startX, this.startY);
            this.state = PathState.Closed;
        }
        internal void RebuildTeltanex(int x, int y) {
            // Equal outcodes mean either both ends are inside, handled as a plain move or line, or
            // both lie in the same outside region, where the segment is dropped. Differing
            // outcodes go to CheckPath, and its points are emitted in order.
            var outcode = this.HideAddin(x, y, this.clipBox);
            if (this.lastOutcode == outcode) {
                if (outcode == 0) {
                    if ((int)this.state == StateNone) {
                        this.MoveToPoint(x, y);
                    } else {
                        this.LineToPoint(x, y);
                    }
                }
            } else {
                var xs = new int[4];
                var ys = new int[4];
                var count = this.CheckPath(this.lastX, this.lastY, x, y, this.clipBox, xs, ys);
                var index = 0;
                while (count-- > 0) {
                    if ((int)this.state == StateNone) {
                        this.MoveToPoint(xs[index], ys[index]);
                    } else {
                        this.LineToPoint(xs[index], ys[index]);
                    }
                    index++;
                }
            }
            this.lastOutcode = outcode;
            this.lastX = x;
            this.lastY = y;
        }
        /// <summary>
        /// Outcode bits: 1 for x beyond X2, 2 for y beyond Y2, 4 for x before X1 and 8 for y before
        /// Y1; points on the border count as inside. Example: x below X1 and y above Y2 give 6.
        /// </summary>
        internal int HideAddin(int x, int y, MivaFen.Rendering.Core.BoundingBox box) {
            var left = (x < box.X1) ? 1 : 0;
            var top = (y < box.Y1) ? 1 : 0;
            var right = x > box.X2;
            var bottom = (y > box.Y2) ? 1 : 0;
            return (right ? 1 : 0) | (bottom << 1) | (left << 2) | (top << 3);
        }
        /// <summary>
        /// Liang–Barsky clipping finds where the segment crosses the entering and leaving box
        /// edges. It writes the visible part's points, plus a box corner where the segment passes a
        /// corner region, and returns their count. Example: box 0..100 and segment (-50, 50) to
        /// (50, 50) yield (0, 50) and (50, 50).
        /// </summary>
        internal int CheckPath(int x0, int y0, int x1, int y1, MivaFen.Rendering.Core.BoundingBox box, int[] xs, int[] ys) {
            var index = 0;
            var dx = (double)(x1 - x0);
            var dy = (double)(y1 - y0);
            var count = 0;
            // A zero delta becomes a tiny value whose sign makes its crossing parameter huge,
            // avoiding a division by zero.
            if (dx == 0.0) {
                dx = (x0 > box.X1) ? -1E-30f : 1E-30f;
            }
            float xEntry;
            float xExit;
            if (dx > 0.0) {
                xEntry = box.X1;
                xExit = box.X2;
            } else {
                xEntry = box.X2;
                xExit = box.X1;
            }
            var txEntry = (xEntry - x0) / dx;
            if (dy == 0.0) {
                dy = (y0 > box.Y1) ? -1E-30f : 1E-30f;
            }
            double yEntry;
            double yExit;
            if (dy > 0.0) {
                yEntry = box.Y1;
                yExit = box.Y2;
            } else {
                yEntry = box.Y2;
                yExit = box.Y1;
            }
            var tyEntry = (yEntry - y0) / dy;
            double tMin;
            double tMax;
            if (txEntry < tyEntry) {
                tMin = txEntry;
                tMax = tyEntry;
            } else {
                tMin = tyEntry;
                tMax = txEntry;
            }
            // tMin at most 1 means the segment reaches the first entering edge; a positive tMin
            // adds the entering corner.
            if (tMin <= 1.0) {
                if (0.0 < tMin) {
                    xs[index] = (int)xEntry;
                    ys[index] = (int)yEntry;
                    index++;
                    count++;
                }
                if (tMax <= 1.0) {
                    var txExit = (xExit - x0) / dx;
                    var tyExit = (yExit - y0) / dy;
                    var tExit = (txExit < tyExit) ? txExit : tyExit;
                    if (tMax > 0.0 || tExit > 0.0) {
                        if (tMax <= tExit) {
                            if (tMax > 0.0) {
                                if (txEntry > tyEntry) {
                                    xs[index] = (int)(xEntry + 0.5);
                                    ys[index] = (int)(y0 + dy * txEntry + 0.5);
                                } else {
                                    xs[index] = (int)(x0 + dx * tyEntry + 0.5);
                                    ys[index] = (int)(yEntry + 0.5);
                                }
                                index++;
                                count++;
                            }
                            if (tExit < 1.0) {
                                if (txExit < tyExit) {
                                    xs[index] = (int)(xExit + 0.5);
                                    ys[index] = (int)(y0 + dy * txExit + 0.5);
                                } else {
                                    xs[index] = (int)(x0 + dx * tyExit + 0.5);
                                    ys[index] = (int)(yExit + 0.5);
                                }
                            } else {
                                xs[index] = x1;
                                ys[index] = y1;
                            }
                            index++;
                            count++;
                        } else {
                            // Here the segment leaves one slab before entering the other, so only
                            // a corner point is added.
                            if (txEntry > tyEntry) {
                                xs[index] = (int)(xEntry + 0.5);
                                ys[index] = (int)(yExit + 0.5);
                            } else {
                                xs[index] = (int)(xExit + 0.5);
                                ys[index] = (int)(yEntry + 0.5);
                            }
                            index++;
                            count++;
                        }
                    }
                }
            }
            return count;
        }
        internal double AttachBitmap(ActivityStream path, MivaFen.Rendering.Core.StrokeContext stroke, PdfMatrix matrix, double dashScale = 1.0, bool option = false, bool thinLines = false) {
            var scale = SymbolToken.QuoteAction(matrix);
            var width = stroke.LineWidth;
            // Widths under 0.3 device units are widened to one device unit; e.g. width 0.1 at
            // scale 2 becomes 0.5.
            if (width * scale < 0.3) {
                width = 1.0 / scale;
            }
            if (width >= 1.0 && thinLines) {
                width *= 0.7;
            }
            if (stroke.DashPattern == null || stroke.DashPattern.Length == 0) {
                this.strokeProvider.NavigateReference();
                this.strokeProvider.SelectSolution = stroke.LineJoin;
                this.strokeProvider.CopyForm = stroke.LineCap;
                this.strokeProvider.CheckPath = (float)stroke.MiterLimit;
                this.strokeProvider.HideAddin = (float)width;
                this.strokePath.RegisterMemory(path, this.strokeProvider);
                this.DisablePackage(this.strokePath, matrix);
            } else {
                int i;
                var dasher = new MemoryHelper();
                var dashPattern = stroke.DashPattern;
                // An odd dash array is repeated so entries pair as dash and gap: [2, 1, 4] becomes
                // [2, 1, 4, 2, 1, 4].
                if (dashPattern.Length % 2 == 1) {
                    var doubled = new double[dashPattern.Length * 2];
                    System.Array.Copy(dashPattern, 0, doubled, 0, dashPattern.Length);
                    System.Array.Copy(dashPattern, 0, doubled, dashPattern.Length, dashPattern.Length);
                    dashPattern = doubled;
                }
                for (i = 0; i < dashPattern.Length; i += 2) {
                    var dash = dashPattern[i];
                    // Near-zero or negative dashes become about 0.1, and negative gaps become 0.
                    if (dash <= 9.999999974752427E-07) {
                        dash = 0.10000000149011612;
                    }
                    var gap = dashPattern[i + 1];
                    if (gap < 0.0) {
                        gap = 0.0;
                    }
                    dasher.ResolveSelection(dash * dashScale, gap * dashScale);
                }
                dasher.UncheckMethod(stroke.DashPhase * dashScale);
                this.strokeProvider.NavigateReference();
                this.strokeProvider.SelectSolution = stroke.LineJoin;
                this.strokeProvider.CopyForm = stroke.LineCap;
                this.strokeProvider.CheckPath = (float)stroke.MiterLimit;
                this.strokeProvider.HideAddin = (float)width;
                var dashedPath = new VectorEditor();
                dashedPath.RegisterMemory(path, dasher);
                // The dashed outline is stroked, and the result is fed through the matrix like a
                // solid stroke.
                this.strokePath.RegisterMemory(dashedPath, this.strokeProvider);
                this.DisablePackage(this.strokePath, matrix);
            }
            // Returns 2.5 only for a thin original width that stays below 0.75 device units, e.g.
            // width 0.05 at scale 10 gives 0.5. Widened widths reach one device unit and return
            // 1.0.
            if (stroke.LineWidth < 0.1 && width * scale < 0.75 && !thinLines) {
                return 2.5;
            }
            return 1.0;
        }
    }
}
