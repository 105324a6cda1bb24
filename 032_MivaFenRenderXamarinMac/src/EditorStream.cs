/*
 * Turns path commands into a cell outline for scanline filling, then reads the filled coverage
 * back out one scanline at a time. Coordinates arrive as doubles and are scaled by 256 to integer
 * subpixel units. Move, line and close commands go straight to the outline held in
 * syncObjectPosition, or, once a clip box is set, through outcode tests and segment clipping
 * first. Stroking builds a stroke outline with the stroker, adding a dash step when a pattern
 * exists, and feeds it back through the same command path. After the paths are added, TestEditor
 * prepares the rows, and each true return of EnablePath leaves one finished scanline in the given
 * NodeProvider.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using MivaFen.Graphics;

    internal class EditorStream
    {
        private enum AntiAliasing
        {
            Scale = 256, Mask = 255, DoubleScale = 512, DoubleMask = 511
        }

        private enum PathStatus
        {
            Initial = 0,
            LineTo = 1,
            Closed = 2
        }

        /// <summary>
        /// Vertex store handed to the stroker together with outputVertices at construction;
        /// UnregisterAction clears both.
        /// </summary>
        private BitmapTable sourceVertices;

        private Builder outputVertices;

        private Server stroker;

        /// <summary>
        /// Reused for every stroke to hold the stroked outline, which RemoveIcon then transforms
        /// and rasterizes.
        /// </summary>
        private PartitionLayout strokePath;

        private const int StatusInitial = 0;

        private const int StatusLineTo = 1;

        private const int StatusClosed = 2;

        /// <summary>
        /// Winding (nonzero) or Alternate (even-odd); OrderGroup reads it to turn area into
        /// opacity, and UnregisterAction restores Winding.
        /// </summary>
        private PdfFillMode fillMode = PdfFillMode.Winding;

        /// <summary>
        /// Fixed-point start of the current subpath as last sent to the outline; ShowCommand draws
        /// back to it to close the subpath.
        /// </summary>
        private int startX;

        private int startY;

        /// <summary>
        /// Unclipped start of the current subpath, used while clipping to close the path through
        /// the clipper.
        /// </summary>
        private int clipStartX;

        private int clipStartY;

        /// <summary>
        /// Last unclipped point; with previousFlags, its outcode, it is where NavigatePage clips
        /// each new segment from.
        /// </summary>
        private int previousX;

        private int previousY;

        private int previousFlags;

        /// <summary>
        /// Initial means no point has been sent, so lines are dropped until a move; LineTo means a
        /// subpath is open; Closed means the closing line was sent.
        /// </summary>
        private PathStatus status = PathStatus.Initial;

        /// <summary>
        /// Clip box in the same 256-scaled units as the path points.
        /// </summary>
        private MivaFen.Rendering.Core.BoundingBox clipBox = new MivaFen.Rendering.Core.BoundingBox();

        private bool clipping = false;

        /// <summary>
        /// Next row EnablePath sweeps, starting at the outline's first row as set by TestEditor.
        /// </summary>
        private int currentY;

        /// <summary>
        /// Outline that receives move and line points; EnablePath reads its row cells back.
        /// </summary>
        internal DatabaseSite syncObjectPosition;

        internal EditorStream(DatabaseSite outline)
        {
            syncObjectPosition = outline;
            sourceVertices = new BitmapTable();
            outputVertices = new Builder();
            stroker = new Server(sourceVertices, outputVertices);
            strokePath = new PartitionLayout();
        }

        internal PdfFillMode PublishDomain
        {
            get
            {
                return fillMode;
            }

            set
            {
                fillMode = value;
            }
        }

        /// <summary>
        /// Resets for a new path by clearing the outline and both vertex stores, restoring Winding
        /// fill and turning clipping off. The clip box values stay and are read again only after
        /// HideServer enables clipping.
        /// </summary>
        internal void UnregisterAction()
        {
            syncObjectPosition.PublishDomain();
            fillMode = PdfFillMode.Winding;
            startX = 0;
            startY = 0;
            status = PathStatus.Initial;
            clipping = false;
            status = PathStatus.Initial;
            sourceVertices.PrintStore();
            outputVertices.PrintStore();
        }

        /// <summary>
        /// Sets the clip box and enables clipping. For example, x1 = 10.5 becomes 2688, and
        /// fractions below 1/256 are truncated toward zero.
        /// </summary>
        internal void HideServer(double x1, double y1, double x2, double y2)
        {
            clipBox.X1 = (int)(x1 * 256);
            clipBox.Y1 = (int)(y1 * 256);
            clipBox.X2 = (int)(x2 * 256);
            clipBox.Y2 = (int)(y2 * 256);
            clipping = true;
        }

        /// <summary>
        /// Dispatches one path command. A close goes to CloneQueue, a move to UpdatePane and a line
        /// to CopyMenu, with the point scaled by 256 and truncated. Any other command is ignored.
        /// </summary>
        internal void FormatImage(double x, double y, int command)
        {
            if (AssistantOptions.HideServer(command))
            {
                CloneQueue();
                return;
            }

            if (AssistantOptions.UncheckAddin(command))
            {
                UpdatePane((int)(x * 256), (int)(y * 256));
                return;
            }

            if (AssistantOptions.RebuildDirectory(command))
            {
                CopyMenu((int)(x * 256), (int)(y * 256));
                return;
            }
        }

        /// <summary>
        /// Starts a subpath at a fixed-point point.
        /// </summary>
        internal void UpdatePane(int x, int y)
        {
            if (clipping)
            {
                // When the outline's RebuildDirectory flag is set, the whole state is reset.
                // UnregisterAction also restores Winding and turns clipping off, so the fill mode
                // and the clipping flag are saved and put back around it.
                if (syncObjectPosition.RebuildDirectory)
                {
                    var savedFillMode = fillMode;
                    UnregisterAction();
                    fillMode = savedFillMode;
                    clipping = true;
                }

                // An open subpath is closed before a new one starts.
                if (status == PathStatus.LineTo)
                {
                    CloneQueue();
                }

                clipStartX = previousX = x;
                clipStartY = previousY = y;
                status = PathStatus.Initial;
                // A nonzero outcode means the start point lies outside the box. In that case no
                // move is sent now, and NavigatePage sends one at the first point where a later
                // segment reaches the box.
                previousFlags = TestAssistant(x, y, clipBox);
                if (previousFlags == 0)
                {
                    MoveToNoClip(x, y);
                    return;
                }
            }
            else
            {
                MoveToNoClip(x, y);
            }
        }

        /// <summary>
        /// Adds a line to a fixed-point point, going through the clipper when clipping is on.
        /// </summary>
        internal void CopyMenu(int x, int y)
        {
            if (clipping)
            {
                NavigatePage(x, y);
                return;
            }

            LineToNoClip(x, y);
        }

        /// <summary>
        /// Closes the current subpath if one is open. With clipping, the segment back to the
        /// unclipped start is clipped first, then ShowCommand closes to the last point sent as a
        /// move.
        /// </summary>
        internal void CloneQueue()
        {
            if (status != PathStatus.LineTo)
            {
                return;
            }

            if (clipping)
            {
                NavigatePage(clipStartX, clipStartY);
            }

            ShowCommand();
        }

        /// <summary>
        /// Turns an accumulated signed cell area into an opacity from 0 to 255. EnablePath builds
        /// the area as count &lt;&lt; 9 minus the summed cell values, and the shift by 9 brings it
        /// back to the count's scale. The sign is dropped so both winding directions fill. For
        /// Alternate the value wraps every 512 and folds above 256, so 300 gives 212 and 600 gives
        /// 88. Aliased output is 255 above 127 and 0 otherwise, and the result is capped, so 256
        /// becomes 255.
        /// </summary>
        internal int OrderGroup(int area, bool aliased)
        {
            unchecked
            {
                int opacity = area >> 9;
                if (opacity < 0)
                {
                    opacity = -opacity;
                }

                if (fillMode == PdfFillMode.Alternate)
                {
                    opacity &= 511;
                    if (opacity > 256)
                    {
                        opacity = 512 - opacity;
                    }
                }

                if (aliased)
                {
                    opacity = opacity > 127 ? 255 : 0;
                }

                if (opacity > 255)
                {
                    opacity = 255;
                }

                return opacity;
            }
        }

        /// <summary>
        /// Readies the outline for sweeping: it closes any open subpath and lets the outline
        /// process its cells. It returns false when UpdateEditor is null; otherwise the sweep
        /// starts at the outline's currentUrl row.
        /// </summary>
        internal bool TestEditor()
        {
            CloneQueue();
            syncObjectPosition.FormatImage();
            if (syncObjectPosition.UpdateEditor == null)
            {
                return false;
            }

            currentY = syncObjectPosition.currentUrl;
            return true;
        }

        /// <summary>
        /// Fills the next non-empty scanline into scanline and returns true, or returns false once
        /// currentY passes the outline's last row (firstTimer). Rows that yield no spans are
        /// skipped.
        /// </summary>
        internal bool EnablePath(NodeProvider scanline, bool aliased, double coverScale)
        {
            var isEvenOddFill = true;
            while (isEvenOddFill)
            {
                if (currentY > syncObjectPosition.firstTimer)
                {
                    isEvenOddFill = false;
                }
                else
                {
                    // Clears the scanline's spans and sets its row before the cells are read.
                    scanline.ExitTeltanex(currentY);
                    EmulatorOptions tagStore = syncObjectPosition.UpdatePane((uint)currentY);
                    var windingCount = 0;
                    var xStart = 0;
                    // Consecutive cells with the same x are merged: sessionCollection sums into
                    // cover, and pathMap sums into windingCount, which keeps running across the
                    // whole row.
                    while (tagStore != null)
                    {
                        var x = tagStore.optionsDisposed;
                        var cover = tagStore.sessionCollection;
                        windingCount += tagStore.pathMap;
                        while ((tagStore = tagStore.captionList) != null)
                        {
                            // Consecutive?
                            if (tagStore.optionsDisposed != x)
                            {
                                break;
                            }

                            cover += tagStore.sessionCollection;
                            windingCount += tagStore.pathMap;
                        }

                        // A nonzero cover means the pixel at x is only partly covered. It gets its
                        // own opacity from the running count minus that cover, and the run after
                        // it starts at x + 1.
                        if (cover != 0)
                        {
                            // coverScale multiplies the running count and the result is truncated
                            // to int; at 1.0 the count is used as it is.
                            xStart = (int)(windingCount * coverScale);
                            var opacity = OrderGroup((xStart << 9) - cover, aliased);
                            if (opacity != 0)
                            {
                                scanline.CheckServer(x, opacity);
                            }

                            x++;
                        }

                        // The gap up to the next cell's x has no cells of its own, so it is filled
                        // as one run with opacity from the running count alone. For example, cells
                        // at x 10 (with a cover) and x 15 give a run of 4 pixels, from 11 to 14.
                        if (tagStore != null && tagStore.optionsDisposed > x)
                        {
                            xStart = (int)(windingCount * coverScale);
                            var opacity = OrderGroup(xStart << 9, aliased);
                            if (opacity != 0)
                            {
                                scanline.UpdateEditor(x, tagStore.optionsDisposed - x, opacity);
                            }
                        }
                    }

                    // Stops at the first row that produced spans, leaving currentY on that row.
                    if (scanline.QuoteFile() != 0)
                    {
                        break;
                    }

                    currentY++;
                }
            }

            // On success the scanline is finished for its row, which may apply a clip mask, and
            // currentY moves on so the next call starts at the following row.
            if (isEvenOddFill)
            {
                scanline.UncheckAddin(currentY);
                currentY++;
            }

            return isEvenOddFill;
        }

        /// <summary>
        /// Rewinds the given sub-path id and feeds each vertex command to FormatImage until the
        /// path returns its stop command. Coordinates are used without any transform.
        /// </summary>
        internal void ExtractRegistry(ActionManager path, int pathId = 0)
        {
            double x;
            double y;

            x = 0;
            y = 0;

            path.DetachContext(pathId);
            int valBits;
            while (!AssistantOptions.UpdateEditor(valBits = path.RebuildDirectory(ref x, ref y)))
            {
                FormatImage(x, y, valBits);
            }
        }

        /// <summary>
        /// Works like ExtractRegistry for path 0, except each point first goes through the matrix,
        /// in path units, before the 256 scaling.
        /// </summary>
        internal void RemoveIcon(PartitionLayout path, PdfMatrix matrix)
        {
            double x;
            double y;

            x = 0;
            y = 0;

            path.DetachContext(0);
            int valBits;
            while (!AssistantOptions.UpdateEditor(valBits = path.RebuildDirectory(ref x, ref y)))
            {
                matrix.TransformPoint(ref x, ref y);
                FormatImage(x, y, valBits);
            }
        }

        /// <summary>
        /// Sends a move to the outline after closing any open subpath, and records it as the point
        /// the closing line returns to.
        /// </summary>
        private void MoveToNoClip(int x, int y)
        {
            if (status == PathStatus.LineTo)
            {
                ShowCommand();
            }

            syncObjectPosition.UnregisterAction(x, y);
            startX = x;
            startY = y;
            status = PathStatus.LineTo;
        }

        /// <summary>
        /// Lines before any move (status Initial) are dropped. After a close, lines are still sent
        /// and reopen the subpath, and a later close returns to the same start.
        /// </summary>
        private void LineToNoClip(int x, int y)
        {
            if (status != PathStatus.Initial)
            {
                syncObjectPosition.HideServer(x, y);
                status = PathStatus.LineTo;
            }
        }

        /// <summary>
        /// Closes an open subpath with a line back to its start; a second call does nothing.
        /// </summary>
        internal void ShowCommand()
        {
            if (status == PathStatus.LineTo)
            {
                syncObjectPosition.HideServer(startX, startY);
                status = PathStatus.Closed;
            }
        }

        /// <summary>
        /// Adds a clipped line from the previous unclipped point to (toX, toY).
        /// </summary>
        internal void NavigatePage(int toX, int toY)
        {
            var test = TestAssistant(toX, toY, clipBox);
            // Equal outcodes mean either both points are inside, so the line is sent as it is, or
            // both lie in the same outside region, where the segment cannot reach the box and is
            // dropped.
            if (previousFlags == test)
            {
                if (test == 0)
                {
                    if (status == PathStatus.Initial)
                    {
                        MoveToNoClip(toX, toY);
                    }
                    else
                    {
                        LineToNoClip(toX, toY);
                    }
                }
            }
            else
            {
                // Otherwise the segment is clipped into up to four points, sent in order; the
                // first becomes a move if nothing has been sent yet.
                int[] x = new int[4], y = new int[4];
                int lines = OpenMenuItem(previousX, previousY, toX, toY, clipBox, x, y);
                var i = 0;
                while (lines-- > 0)
                {
                    if (status == PathStatus.Initial)
                    {
                        MoveToNoClip(x[i], y[i]);
                    }
                    else
                    {
                        LineToNoClip(x[i], y[i]);
                    }

                    i++;
                }
            }

            // The previous point and outcode always advance to the unclipped end, so the next
            // segment is clipped from its true start.
            previousFlags = test;
            previousX = toX;
            previousY = toY;
        }

        /// <summary>
        /// Computes the outcode of a point against the box: right is 1, bottom 2, left 4 and top 8,
        /// combined. For example, x &lt; X1 with y &gt; Y2 gives 6. Points on the border count as
        /// inside and give 0.
        /// </summary>
        internal int TestAssistant(int x, int y, MivaFen.Rendering.Core.BoundingBox box)
        {
            var left = x < box.X1 ? 1 : 0;
            var top = y < box.Y1 ? 1 : 0;
            var right = x > box.X2 ? 1 : 0;
            var bottom = y > box.Y2 ? 1 : 0;

            return right | (bottom << 1) | (left << 2) | (top << 3);
        }

        /// <summary>
        /// Clips segment (x1, y1) to (x2, y2) against the box using parameters along it, writes up
        /// to four points into xs and ys, and returns their count. For example, with a box from 0
        /// to 100 on both axes, segment (-50, 50) to (50, 50) yields (0, 50) then (50, 50), a count
        /// of 2.
        /// </summary>
        internal int OpenMenuItem(int x1, int y1, int x2, int y2, MivaFen.Rendering.Core.BoundingBox box, int[] xs, int[] ys)
        {
            var crossings = 0;

            double dx = x2 - x1;
            double dy = y2 - y1;
            var besides = 0;

            // A zero dx is replaced by a tiny value whose sign depends on the box position, so the
            // divisions below give huge finite parameters rather than infinities or NaN.
            if (dx == 0)
            {
                dx = x1 > box.X1 ? -1e-30f : 1e-30f;
            }

            float xEdge;
            float xOut;

            // xEdge is the x border the segment meets first given its direction, and xOut is the
            // one it meets last; yEdge and yOut follow the same rule below.
            if (dx > 0)
            {
                xEdge = box.X1;
                xOut = box.X2;
            }
            else
            {
                xEdge = box.X2;
                xOut = box.X1;
            }

            // Parameter t at which the line meets xEdge; values from 0 to 1 lie on the segment.
            double edgex1 = (xEdge - x1) / dx;

            if (dy == 0)
            {
                dy = y1 > box.Y1 ? -1e-30f : 1e-30f;
            }

            double yEdge;
            double yOut;
            if (dy > 0)
            {
                yEdge = box.Y1;
                yOut = box.Y2;
            }
            else
            {
                yEdge = box.Y2;
                yOut = box.Y1;
            }

            double edgey1 = (yEdge - y1) / dy;

            double edge1;
            double edge2;

            // edge1 is the earlier of the two entry parameters and edge2 the later one; the
            // segment can be inside the box only after edge2.
            if (edgex1 < edgey1)
            {
                edge1 = edgex1;
                edge2 = edgey1;
            }
            else
            {
                edge1 = edgey1;
                edge2 = edgex1;
            }

            // If the first entry lies beyond the end (edge1 > 1), nothing is written and 0 is
            // returned.
            if (edge1 <= 1)
            {
                // A positive edge1 means the start lies before both entry borders, so their corner
                // (xEdge, yEdge) is written first.
                if (0 < edge1)
                {
                    xs[crossings] = (int)xEdge;
                    ys[crossings] = (int)yEdge;
                    crossings++;
                    besides++;
                }

                if (edge2 <= 1)
                {
                    var edgex2 = (xOut - x1) / dx;
                    var edgey2 = (yOut - y1) / dy;

                    double edge0;
                    if (edgex2 < edgey2)
                    {
                        edge0 = edgex2;
                    }
                    else
                    {
                        edge0 = edgey2;
                    }

                    // If the later entry comes no later than the first exit (edge2 <= edge0), the
                    // segment crosses the box, and its entry point is written, then its exit
                    // point, or (x2, y2) if it ends inside. Otherwise only a single corner point
                    // is written.
                    if (edge2 > 0 || edge0 > 0)
                    {
                        if (edge2 <= edge0)
                        {
                            if (edge2 > 0)
                            {
                                // The later entry decides the border: the x border when edgex1 is
                                // larger, with y computed at that parameter. Adding 0.5 before
                                // truncating rounds non-negative values half up.
                                if (edgex1 > edgey1)
                                {
                                    xs[crossings] = (int)(xEdge + 0.5);
                                    ys[crossings] = (int)(y1 + (dy * edgex1) + 0.5);
                                }
                                else
                                {
                                    xs[crossings] = (int)(x1 + (dx * edgey1) + 0.5);
                                    ys[crossings] = (int)(yEdge + 0.5);
                                }

                                crossings++;
                                besides++;
                            }

                            if (edge0 < 1)
                            {
                                if (edgex2 < edgey2)
                                {
                                    xs[crossings] = (int)(xOut + 0.5);
                                    ys[crossings] = (int)(y1 + (dy * edgex2) + 0.5);
                                }
                                else
                                {
                                    xs[crossings] = (int)(x1 + (dx * edgey2) + 0.5);
                                    ys[crossings] = (int)(yOut + 0.5);
                                }
                            }
                            else
                            {
                                xs[crossings] = x2;
                                ys[crossings] = y2;
                            }

                            crossings++;
                            besides++;
                        }
                        else
                        {
                            if (edgex1 > edgey1)
                            {
                                xs[crossings] = (int)(xEdge + 0.5);
                                ys[crossings] = (int)(yOut + 0.5);
                            }
                            else
                            {
                                xs[crossings] = (int)(xOut + 0.5);
                                ys[crossings] = (int)(yEdge + 0.5);
                            }

                            crossings++;
                            besides++;
                        }
                    }
                }
            }

            return besides;
        }

        /// <summary>
        /// Strokes path with the given style and rasterizes the transformed stroke outline, then
        /// returns 2.5 or 1 depending on the width test at the end.
        /// </summary>
        internal double DeleteFile(ActionManager path, MivaFen.Rendering.Core.StrokeContext stroke, PdfMatrix matrix, double dashScale = 1, bool reserved = false, bool thinLines = false)
        {
            // matrixScale is the scale obtained for the matrix; widths are compared in device
            // units as width times scale.
            var matrixScale = PluginManager.SearchFunction(matrix);

            var linewidth = stroke.LineWidth;
            // Strokes thinner than 0.3 device units are widened to one device unit. For example,
            // width 0.1 at scale 2 gives 0.2, which is below 0.3, so the width becomes 0.5.
            if ((linewidth * matrixScale) < 0.3)
            {
                linewidth = 1 / matrixScale;
            }

            // With thinLines, widths of at least 1 are reduced to 70%, so 2 becomes 1.4.
            if ((linewidth >= 1) && thinLines)
            {
                linewidth = linewidth * (0.7);
            }

            // Without a dash pattern, the stroker is set up from the stroke style and builds the
            // outline straight from the path.
            if ((stroke.DashPattern == null) || (stroke.DashPattern.Length == 0))
            {
                stroker.AttachView();
                stroker.IncreaseProcess = stroke.LineJoin;
                stroker.HideRegistry = stroke.LineCap;
                stroker.OpenMenuItem = (float)stroke.MiterLimit;
                stroker.TestAssistant = (float)linewidth;
                strokePath.CheckServer(path, stroker);
                RemoveIcon(strokePath, matrix);
            }
            else
            {
                var dash = new EditorDesigner();
                double[] dashArray = stroke.DashPattern;

                // An odd-length pattern is repeated once so that dash and gap pairs line up; for
                // example, [2, 1, 4] becomes [2, 1, 4, 2, 1, 4].
                if ((dashArray.Length % 2) == 1)
                {
                    double[] temporaryArray = new double[dashArray.Length * 2];
                    System.Array.Copy(dashArray, 0, temporaryArray, 0, dashArray.Length);
                    System.Array.Copy(dashArray, 0, temporaryArray, dashArray.Length, dashArray.Length);
                    dashArray = temporaryArray;
                }

                for (var k = 0; k < dashArray.Length; k += 2)
                {
                    double dashLength = dashArray[k];
                    // Near-zero dashes become 0.1 long and negative gaps become 0, and both are
                    // then scaled by dashScale.
                    if (dashLength <= 1e-6f)
                    {
                        dashLength = .1f;
                    }

                    double dashGap = dashArray[k + 1];
                    if (dashGap < 0)
                    {
                        dashGap = 0;
                    }

                    dash.CloneTeltanex(dashLength * dashScale, dashGap * dashScale);
                }

                // The dash phase is scaled the same way, and the dashed path is then stroked, so
                // the dashes get caps and joins from the same style.
                dash.ReduceAction(stroke.DashPhase * dashScale);
                stroker.AttachView();
                stroker.IncreaseProcess = stroke.LineJoin;
                stroker.HideRegistry = stroke.LineCap;
                stroker.OpenMenuItem = (float)stroke.MiterLimit;
                stroker.TestAssistant = (float)linewidth;
                var p = new PartitionLayout();
                p.CheckServer(path, dash);
                strokePath.CheckServer(p, stroker);
                RemoveIcon(strokePath, matrix);
            }

            // Returns 2.5 only when the original width is below 0.1, the device width is below
            // 0.75 and thinLines is off. For example, width 0.05 at scale 10 gives 0.5 and returns
            // 2.5. A widened width is one device unit, so it returns 1.
            return stroke.LineWidth < 0.1 && linewidth * matrixScale < 0.75 && !thinLines ? 2.5 : 1;
        }
    }
}
