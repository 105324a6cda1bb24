/*
 * Turns path vertices into rasterizer input in 24.8 fixed point (coordinates times 256),
 * optionally clipping each segment to a rectangle, then reads coverage back one scanline at a
 * time. Path readers pass each vertex to AttachBitmap, which dispatches close, move and line
 * commands through ViewMemory, TestForm and PublishStub. These lead down to MoveTo, LineTo and
 * ListBitmap, the only methods that pass coordinates to userDataHeader. The status field tracks
 * whether a subpath is open, so moves and closes can emit the closing edge. DisablePane strokes,
 * and optionally dashes, a path and feeds the outline through the same route. After feeding,
 * DisposeEditor must run once, then SearchServer is called repeatedly until it returns false.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class SymbolEditor
    {
        ResourceStack firstVertices;
        ProjectTree secondVertices;
        ToolbarStack stroker;
        ConditionType strokePath;
        const int StatusInitial = 0, StatusOpen = 1, StatusClosed = 2;
        PdfFillMode fillMode;
        /// <summary>
        /// startX and startY hold the first emitted point of the subpath, where ListBitmap closes
        /// to. clipStartX and clipStartY hold the unclipped move point. lastX, lastY and
        /// lastClipFlags hold the previous unclipped point and its outcode, which UnregisterAddin
        /// needs to clip the next segment.
        /// </summary>
        int startX, startY, clipStartX, clipStartY,
		    lastX, lastY, lastClipFlags;
        PathStatus status;
        BoundingBox clipBox;
        bool clipping;
        /// <summary>
        /// Next row SearchServer reads; DisposeEditor starts it at userDataHeader.parentCancel, and
        /// reading stops once it passes userDataHeader.rootReason.
        /// </summary>
        int currentScanline;

        internal MenuItemProvider userDataHeader;

        enum PathStatus
        {
            Initial,
            Open,
            Closed
        }

        enum CoverageScale
        {
            Scale = 1 << 8,
            Mask = 0xFF,
            DoubleScale = 2 << 8,
            DoubleMask = 0x1FF
        }

        internal SymbolEditor(MenuItemProvider rasterizer)
        {
            fillMode = PdfFillMode.NonZeroWinding;
            startX = 0;
            startY = 0;
            status = PathStatus.Initial;
            clipping = false;
            clipBox = new BoundingBox();

            userDataHeader = rasterizer;
            firstVertices = new ResourceStack();
            secondVertices = new ProjectTree();
            stroker = new ToolbarStack(firstVertices, secondVertices);
            strokePath = new ConditionType();
        }

        internal void SelectAction(PdfFillMode mode)
        {
            fillMode = mode;
        }

        /// <summary>
        /// Resets userDataHeader through IncreaseWindow and restores the constructor's defaults,
        /// which turns clipping off. clipBox itself is kept, but SortPlugin must be called again to
        /// clip.
        /// </summary>
        internal void RegisterBookmark()
        {
            userDataHeader.IncreaseWindow();
            fillMode = PdfFillMode.NonZeroWinding;
            startX = 0;
            startY = 0;
            status = PathStatus.Initial;
            clipping = false;
            status = PathStatus.Initial;
            firstVertices.SplitRegistry();
            secondVertices.SplitRegistry();
        }

        /// <summary>
        /// The box uses the same 24.8 fixed point as vertices, so 10.5 becomes 2688.
        /// </summary>
        internal void SortPlugin(double x1, double y1, double x2, double y2)
        {
            clipBox.X1 = (int)(x1 * 256.0);
            clipBox.Y1 = (int)(y1 * 256.0);
            clipBox.X2 = (int)(x2 * 256.0);
            clipBox.Y2 = (int)(y2 * 256.0);
            clipping = true;
        }

        /// <summary>
        /// The close test comes first. Move and line coordinates are scaled by 256 and truncated
        /// toward zero, so 1.999 becomes 511. Commands matching none of the three tests are
        /// ignored.
        /// </summary>
        internal void AttachBitmap(double x, double y, int command)
        {
            if(FormAttribute.SortPlugin(command))
            {
                PublishStub();
            }
            else if(FormAttribute.ExitProject(command))
            {
                ViewMemory((int)(x * 256.0), (int)(y * 256.0));
            }
            else if(FormAttribute.CloseDirectory(command))
            {
                TestForm((int)(x * 256.0), (int)(y * 256.0));
            }
        }

        internal void ViewMemory(int x, int y)
        {
            // With clipping, any open subpath is closed and the unclipped start is recorded. A
            // move is emitted at once only when the point is inside the box (outcode 0); otherwise
            // UnregisterAddin emits the first visible point later, while status is Initial.
            if(clipping)
            {
                if(userDataHeader.AddIcon)
                {
                    // RegisterBookmark clears the fill mode and clipping flag, so both are put
                    // back after the reset.
                    PdfFillMode savedMode = fillMode;
                    RegisterBookmark();
                    fillMode = savedMode;
                    clipping = true;
                }

                if(status == PathStatus.Open)
                {
                    PublishStub();
                }

                lastX = clipStartX = x;
                lastY = clipStartY = y;
                status = PathStatus.Initial;
                lastClipFlags = ReduceSelection(x, y, clipBox);
                if(lastClipFlags == 0)
                {
                    MoveTo(x, y);
                }
            }
            else
            {
                MoveTo(x, y);
            }
        }

        internal void TestForm(int x, int y)
        {
            if(clipping)
            {
                UnregisterAddin(x, y);
            }
            else
            {
                LineTo(x, y);
            }
        }

        /// <summary>
        /// Does nothing unless a subpath is open. With clipping, the segment back to the unclipped
        /// start is clipped first, then ListBitmap adds the edge to startX, startY.
        /// </summary>
        internal void PublishStub()
        {
            if(status != PathStatus.Open)
            {
                return;
            }

            if(clipping)
            {
                UnregisterAddin(clipStartX, clipStartY);
            }

            ListBitmap();
        }

        /// <summary>
        /// Shifting right by 9 and taking the absolute value gives the raw alpha; area 256 &lt;&lt;
        /// 9 gives 256, which is capped to 255. Under even-odd the value folds modulo 512, so 300
        /// becomes 212 and 512 becomes 0. Binary mode maps values above 127 to 255 and the rest to
        /// 0.
        /// </summary>
        internal int AllocateBuilder(int area, bool binary)
        {
            int color = area >> 9;
            if(color < 0)
            {
                color = -color;
            }

            if(fillMode == PdfFillMode.EvenOdd)
            {
                color &= 511;

                if(color > 256)
                {
                    color = 512 - color;
                }
            }

            if(binary)
            {
                color = color > 127 ? 255 : 0;
            }

            if(color > 255)
            {
                color = 255;
            }

            return color;
        }

        /// <summary>
        /// Closes any open subpath and calls SortPlugin on the rasterizer. It returns false when
        /// ClearCommand is then null; otherwise it sets the first row for SearchServer.
        /// </summary>
        internal bool DisposeEditor()
        {
            PublishStub();
            userDataHeader.SortPlugin();
            if(userDataHeader.ClearCommand == null)
            {
                return false;
            }

            currentScanline = userDataHeader.parentCancel;
            return true;
        }

        /// <summary>
        /// Fills scanline from the next row that yields spans and returns true with currentScanline
        /// moved past that row. Empty rows are skipped. It returns false once currentScanline
        /// exceeds rootReason.
        /// </summary>
        internal bool SearchServer(ControlAttribute scanline, bool binary)
        {
            bool more = true;

            while(more)
            {
                if(currentScanline > userDataHeader.rootReason)
                {
                    more = false;
                    continue;
                }

                scanline.ExitProject(currentScanline);
                FileQueue x = userDataHeader.AttachBitmap((uint)currentScanline);

                // accumulator carries the running lastFilter sum from left to right across the
                // whole row.
                int accumulator = 0;

                while(x != null)
                {
                    int savedX = x.outputAvailable;
                    int sample = x.handlerSet;
                    accumulator += x.lastFilter;

                    // Consecutive cells with the same x are merged: handlerSet is summed into
                    // sample and lastFilter into accumulator.
                    while((x = x.previousFilter) != null)
                    {
                        if(x.outputAvailable != savedX)
                        {
                            break;
                        }

                        sample += x.handlerSet;
                        accumulator += x.lastFilter;
                    }

                    int currentAlpha;

                    // A cell with nonzero sample gets one pixel from (accumulator << 9) - sample.
                    // The gap up to the next cell then gets one span from the accumulator alone;
                    // an accumulator of 256 gives 256, capped to 255.
                    if(sample != 0)
                    {
                        currentAlpha = AllocateBuilder((accumulator << 9) - sample, binary);
                        if(currentAlpha != 0)
                        {
                            scanline.CloseDirectory(savedX, currentAlpha);
                        }
                        savedX++;
                    }

                    // x is null after the last cell, so no span runs past it, and a span is added
                    // only when the next cell lies strictly to the right.
                    if(x != null && x.outputAvailable > savedX)
                    {
                        currentAlpha = AllocateBuilder((accumulator << 9), binary);
                        if(currentAlpha != 0)
                        {
                            scanline.ClearCommand(savedX, x.outputAvailable - savedX, currentAlpha);
                        }
                    }
                }

                if(scanline.BuildPackage() != 0)
                {
                    break;
                }

                currentScanline++;
            }

            if(more)
            {
                scanline.ResolveNode(currentScanline);
                currentScanline++;
            }

            return more;
        }

        /// <summary>
        /// Rewinds the path to pathId and replays vertices until FormAttribute.ResolveNode accepts
        /// the returned command, which is not itself passed on.
        /// </summary>
        internal void CloneComponent(ConditionType path, int pathId = 0)
        {
            double x = 0, y = 0;

            path.UncheckFunction(pathId);

            int type;
            while(!FormAttribute.ResolveNode(type = path.UncheckPane(ref x, ref y)))
            {
                AttachBitmap(x, y, type);
            }
        }

        internal void CloneComponent(TextFileConverter path, int pathId = 0)
        {
            double x = 0, y = 0;

            path.UncheckFunction(pathId);

            int type;
            while(!FormAttribute.ResolveNode(type = path.UncheckPane(ref x, ref y)))
            {
                AttachBitmap(x, y, type);
            }
        }

        /// <summary>
        /// Same replay, but each vertex is transformed by matrix before the fixed-point conversion.
        /// </summary>
        internal void PublishServer(ConditionType path, PdfMatrix matrix, int pathId = 0)
        {
            double x = 0, y = 0;

            path.UncheckFunction(pathId);

            int type;
            while(!FormAttribute.ResolveNode(type = path.UncheckPane(ref x, ref y)))
            {
                matrix.TransformPoint(ref x, ref y);
                AttachBitmap(x, y, type);
            }
        }

        /// <summary>
        /// A move while a subpath is open closes that subpath first.
        /// </summary>
        private void MoveTo(int x, int y)
        {
            if(status == PathStatus.Open)
            {
                ListBitmap();
            }
            userDataHeader.SelectAction(x, y);
            startX = x;
            startY = y;
            status = PathStatus.Open;
        }

        /// <summary>
        /// Lines before any move are dropped; after a close, a line still goes through and marks
        /// the subpath open again.
        /// </summary>
        private void LineTo(int x, int y)
        {
            if(status != PathStatus.Initial)
            {
                userDataHeader.RegisterBookmark(x, y);
                status = PathStatus.Open;
            }
        }

        internal void ListBitmap()
        {
            if(status == PathStatus.Open)
            {
                userDataHeader.RegisterBookmark(startX, startY);
                status = PathStatus.Closed;
            }
        }

        /// <summary>
        /// If both ends share an outcode, the segment cannot cross the box, so it is emitted only
        /// when both are inside. Otherwise EditStore supplies up to three points, the first
        /// becoming a move when status is Initial.
        /// </summary>
        internal void UnregisterAddin(int x, int y)
        {
            int flags = ReduceSelection(x, y, clipBox);

            if(lastClipFlags != flags)
            {
                int[] X = new int[4], Y = new int[4];
                int count = EditStore(lastX, lastY, x,
                                y, clipBox, X, Y), index = 0;

                while(count-- > 0)
                {
                    if(status == PathStatus.Initial)
                    {
                        MoveTo(X[index], Y[index]);
                    }
                    else
                    {
                        LineTo(X[index], Y[index]);
                    }

                    index++;
                }
            }
            else
            {
                if(flags == 0)
                {
                    if(status == PathStatus.Initial)
                    {
                        MoveTo(x, y);
                    }
                    else
                    {
                        LineTo(x, y);
                    }
                }
            }

            lastClipFlags = flags;
            lastX = x;
            lastY = y;
        }

        /// <summary>
        /// Bit 1 is set when x &gt; X2, 2 when y &gt; Y2, 4 when x &lt; X1 and 8 when y &lt; Y1;
        /// points on an edge count as inside. x &lt; X1 with y &gt; Y2 gives 6.
        /// </summary>
        internal int ReduceSelection(int x, int y, BoundingBox box)
        {
            int left = x < box.X1 ? 1 : 0;
            int top = y < box.Y1 ? 1 : 0;
            bool right = x > box.X2;
            int bottom = y > box.Y2 ? 1 : 0;
            int code = (right ? 1 : 0) | (bottom << 1) | (left << 2) | (top << 3);
            return code;
        }

        /// <summary>
        /// Liang–Barsky style clip: ax, cy, bx and by are the fractions of the segment at the entry
        /// edges (a, c) and the exit edges (b, d). When the segment passes outside a corner, the
        /// corner itself is written, keeping the clipped outline closed for filling.
        /// </summary>
        internal int EditStore(int x1, int y1, int x2, int y2, BoundingBox box, int[] resultX, int[] resultY)
        {
            int index = 0;
            double dx = x2 - x1;
            double dy = y2 - y1;
            int count = 0;

            // A zero delta becomes ±1e-30, so the divisions give huge fractions of a known sign
            // instead of infinity or NaN.
            if(dx == 0)
            {
                dx = x1 > box.X1 ? -1e-30f : +1e-30f;
            }

            float a, b;
            if(dx > 0)
            {
                a = box.X1;
                b = box.X2;
            }
            else
            {
                a = box.X2;
                b = box.X1;
            }

            double ax = (a - x1) / dx;

            if(dy == 0)
            {
                dy = y1 > box.Y1 ? -1e-30f : +1e-30f;
            }

            double c, d;

            if(dy > 0)
            {
                c = box.Y1;
                d = box.Y2;
            }
            else
            {
                c = box.Y2;
                d = box.Y1;
            }

            double cy = (c - y1) / dy, t0, t1;

            if(ax < cy)
            {
                t0 = ax;
                t1 = cy;
            }
            else
            {
                t0 = cy;
                t1 = ax;
            }

            // With box 0..2560 on both axes and segment (-256, 1280) to (1280, 1280): ax ≈ 0.167
            // and cy is hugely negative, so t1 = ax and t2 = bx ≈ 1.83. This emits (0, 1280), then
            // the end point (1280, 1280) since t2 ≥ 1, for a count of 2.
            if(t0 <= 1)
            {
                if(0 < t0)
                {
                    resultX[index] = (int)a;
                    resultY[index] = (int)c;
                    index++;
                    count++;
                }

                if(t1 <= 1)
                {
                    double bx = (b - x1) / dx,
                        by = (d - y1) / dy,
                        t2 = bx < by ? bx : by;

                    if(t1 > 0 || t2 > 0)
                    {
                        if(t1 <= t2)
                        {
                            if(t1 > 0)
                            {
                                if(ax > cy)
                                {
                                    resultX[index] = (int)(a + 0.5);
                                    resultY[index] = (int)(y1 + dy * ax + 0.5);
                                }
                                else
                                {
                                    resultX[index] = (int)(x1 + dx * cy + 0.5);
                                    resultY[index] = (int)(c + 0.5);
                                }
                                index++;
                                count++;
                            }

                            if(t2 < 1)
                            {
                                if(bx < by)
                                {
                                    resultX[index] = (int)(b + 0.5);
                                    resultY[index] = (int)(y1 + dy * bx + 0.5);
                                }
                                else
                                {
                                    resultX[index] = (int)(x1 + dx * by + 0.5);
                                    resultY[index] = (int)(d + 0.5);
                                }
                            }
                            else
                            {
                                resultX[index] = x2;
                                resultY[index] = y2;
                            }

                            index++;
                            count++;

                        }
                        else
                        {
                            if(ax > cy)
                            {
                                resultX[index] = (int)(a + 0.5);
                                resultY[index] = (int)(d + 0.5);
                            }
                            else
                            {
                                resultX[index] = (int)(b + 0.5);
                                resultY[index] = (int)(c + 0.5);
                            }

                            index++;
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        internal void DisablePane(TextFileConverter path, StrokeContext stroke, PdfMatrix matrix, double scale = 1, bool outline = false, bool thin = false)
        {
            double xScale = ComponentToken.SelectRegistry(matrix),
                    width = stroke.LineWidth;

            // Lines under 0.3 device units widen to exactly one unit, e.g. scale 2 and width 0.1
            // give 0.5.
            if(width * xScale < 0.3)
            {
                width = 1.0 / xScale;
            }

            if(width >= 1 & thin)
            {
                width *= 0.7;
            }

            // Without dashes the path goes straight to the stroker, and the outline is transformed
            // by matrix as it is fed in.
            if(stroke.DashPattern == null || stroke.DashPattern.Length == 0)
            {
                stroker.BatchBuildMenu();
                stroker.IncreaseCommand = stroke.LineJoin;
                stroker.ChangeDevice = stroke.LineCap;
                stroker.EditStore = (float)stroke.MiterLimit;
                stroker.ReduceSelection = (float)width;
                strokePath.AddIcon(path, stroker);
                PublishServer(strokePath, matrix, 0);
                return;
            }

            BitmapContext dashStroke = new BitmapContext();
            double[] pattern = stroke.DashPattern;

            // An odd-length pattern is repeated once so entries pair up; [3] becomes [3, 3].
            if(pattern.Length % 2 == 1)
            {
                double[] expanded = new double[pattern.Length * 2];
                Array.Copy(pattern, 0, expanded, 0, pattern.Length);
                Array.Copy(pattern, 0, expanded, pattern.Length, pattern.Length);
                pattern = expanded;
            }

            // In each pair, a first value up to 1e-6 becomes 0.1 and a negative second value
            // becomes 0, and both are then multiplied by scale.
            for(int i = 0; i < pattern.Length; i += 2)
            {
                double gap = pattern[i];
                if(gap <= 1e-6f)
                {
                    gap = 0.1f;
                }

                double distance = pattern[i + 1];
                if(distance < 0)
                {
                    distance = 0;
                }

                dashStroke.FormatProcess(gap * scale, distance * scale);
            }
            dashStroke.ListAssistant(stroke.DashPhase * scale);
            stroker.BatchBuildMenu();
            stroker.IncreaseCommand = stroke.LineJoin;
            stroker.ChangeDevice = stroke.LineCap;
            stroker.EditStore = (float)stroke.MiterLimit;
            stroker.ReduceSelection = (float)width;
            // Dashing runs on the untransformed path before stroking, so dash lengths are in path
            // units times scale.
            ConditionType solid = new ConditionType();
            solid.AddIcon(path, dashStroke);
            strokePath.AddIcon(solid, stroker);
            PublishServer(strokePath, matrix, 0);
        }
    }
}
