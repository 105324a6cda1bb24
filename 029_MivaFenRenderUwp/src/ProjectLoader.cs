/*
 * Turns path commands into edges for the ReferenceStream rasterizer and then reads the rasterized
 * rows back as coverage spans. AddSolution converts coordinates to fixed point with 8 fractional
 * bits (times 256) and routes each command to a move, line or close. With clipping on, moves and
 * lines pass through AddSelection and CopyImage, so only points on or inside clipBox reach MoveTo
 * and LineTo. ReplaceActivator dashes and strokes a path before feeding it in. Afterwards
 * SortTeltanex is called, then ChangeToolbar repeatedly fills a DiskDictionary with the next
 * non-empty row until it returns false.
 */
namespace MivaFen.Render.Uwp
{
    internal class ProjectLoader
    {
        private enum LineOptions
        {
            Start,
            Open,
            Closed
        };

        /// <summary>
        /// Coverage constants for ProcessToolbox: values above 0xff are capped, and under even-odd
        /// filling they repeat with a period of 0x200 and fold back at 0x100.
        /// </summary>
        private enum VectorType
        {
            HalfPeriod = 0x100,
            MaxCoverage = 0xff,
            Period = 0x200,
            PeriodMask = 0x1ff,
        };

        private BitmapHelper strokeHelper;
        private EmulatorType strokeState;
        private BitmapEditor stroker;
        private CommanselneNoer strokedPath;
        private const int StateStart = 0;
        private const int StateOpen = 1;
        private const int StateClosed = 2;
        private Graphics.PdfFillMode fillMode;
        private int startX;
        private int startY;
        /// <summary>
        /// moveX and moveY keep the unclipped start of the subpath, and lastX and lastY keep the
        /// previous unclipped point, which CopyImage needs as the start of the next segment.
        /// </summary>
        private int moveX, moveY, lastX, lastY;
        private int lastOutcode;
        private LineOptions state;
        private Rendering.Core.BoundingBox clipBox;
        private bool clipEnabled;
        private int currentY;
        internal ReferenceStream reasonInitialized;
        internal ProjectLoader(ReferenceStream rasterizer)
        {
            fillMode = Graphics.PdfFillMode.Winding;
            startX = 0;
            startY = 0;
            state = LineOptions.Start;
            clipEnabled = false;
            clipBox = new Rendering.Core.BoundingBox();
            reasonInitialized = rasterizer;
            strokeHelper = new BitmapHelper();
            strokeState = new EmulatorType();
            stroker = new BitmapEditor(strokeHelper, strokeState);
            strokedPath = new CommanselneNoer();
        }
        internal void JoinPackage(Graphics.PdfFillMode fillMode)
        {
            this.fillMode = fillMode;
        }
        internal void DeployTemplate()
        {
            // Calls AddXmlFile on the rasterizer, restores Winding, turns clipping off and resets
            // the stroke helpers; callers that want to keep clipping must set clipEnabled again.
            reasonInitialized.AddXmlFile();
            fillMode = Graphics.PdfFillMode.Winding;
            startX = 0;
            startY = 0;
            state = LineOptions.Start;
            clipEnabled = false;
            state = LineOptions.Start;
            strokeHelper.DisconnectCommand();
            strokeState.DisconnectCommand();
        }
        internal void BuildStub(double x1, double y1, double x2, double y2)
        {
            clipBox.X1 = (int)((x1 * 256));
            clipBox.Y1 = (int)((y1 * 256));
            clipBox.X2 = (int)((x2 * 256));
            clipBox.Y2 = (int)((y2 * 256));
            clipEnabled = true;
        }
        internal void AddSolution(double x, double y, int command)
        {
            if (ControlSet.BuildStub(command))
            {
                HidePane();
            }
            else if (ControlSet.ExtractContext(command))
            {
                ShowPartition(((int)((x * 256))), ((int)((y * 256))));
            }
            else if (ControlSet.EnableToolbox(command))
            {
                FindVector(((int)((x * 256))), ((int)((y * 256))));
            }
        }
        internal void ShowPartition(int x, int y)
        {
            if (clipEnabled)
            {
                // The rasterizer is reset at this move when its CloseReference flag is set; the
                // fill mode and clipping are kept.
                if (reasonInitialized.CloseReference)
                {
                    // DeployTemplate sets the fill mode to Winding and turns clipping off, so both
                    // are saved and restored around it.
                    Graphics.PdfFillMode mode = fillMode;
                    DeployTemplate();
                    fillMode = mode;
                    clipEnabled = true;
                }
                if (state == LineOptions.Open)
                {
                    HidePane();
                }
                lastX = moveX = x;
                lastY = moveY = y;
                state = LineOptions.Start;
                lastOutcode = EnableRegistry(x, y, clipBox);
                // A move outside the box emits nothing and the state stays Start, so the first
                // point AddSelection emits becomes the move.
                if (lastOutcode == 0)
                {
                    MoveTo(x, y);
                }
            }
            else
            {
                MoveTo(x, y);
            }
        }
        internal void FindVector(int x, int y)
        {
            if (clipEnabled)
            {
                AddSelection(x, y);
            }
            else
            {
                LineTo(x, y);
            }
        }
        internal void HidePane()
        {
            // Only an open subpath is closed; with clipping, the closing segment back to the
            // unclipped start is clipped like any other line before ClearStream joins the emitted
            // points.
            if (state != LineOptions.Open)
            {
                return;
            }
            if (clipEnabled)
            {
                AddSelection(moveX, moveY);
            }
            ClearStream();
        }
        internal int ProcessToolbox(int area, bool monochrome)
        {
            // The area is scaled by 512 (cover << 9 in ChangeToolbar), so shifting back by 9 gives
            // the coverage; the sign is then dropped.
            int alpha = area >> 9;
            if (alpha < 0)
            {
                alpha = -alpha;
            }
            // Under even-odd filling coverage repeats every 512 and folds back above 256, so 300
            // gives 212 and 600 gives 88. Under winding, 300 is instead capped to 255 below.
            if (fillMode == Graphics.PdfFillMode.Alternate)
            {
                alpha &= (int)VectorType.PeriodMask;
                if (alpha > (int)VectorType.HalfPeriod)
                {
                    alpha = (int)VectorType.Period - alpha;
                }
            }
            if (monochrome)
            {
                alpha = (alpha > 127) ? ((int)VectorType.MaxCoverage) : 0;
            }
            if (alpha > (int)VectorType.MaxCoverage)
            {
                alpha = (int)VectorType.MaxCoverage;
            }
            return alpha;
        }
        internal bool SortTeltanex()
        {
            // Closes the last open subpath and calls BuildStub on the rasterizer. If RegisterView
            // is then null, false is returned and currentY is left unset; otherwise row reading
            // starts at reasonInitialized.childValues.
            HidePane();
            reasonInitialized.BuildStub();
            if (reasonInitialized.RegisterView == null)
            {
                return false;
            }
            currentY = reasonInitialized.childValues;
            return true;
        }
        internal bool ChangeToolbar(DiskDictionary scanLine, bool monochrome)
        {
            // Scans rows from currentY until one yields at least one span or currentY passes
            // reasonInitialized.logAvailable. On success the row is clipped by IncreaseDatabase
            // and currentY moves past it, so each call returns the next non-empty row.
            bool found = true;
            while (found)
            {
                if (currentY > reasonInitialized.logAvailable)
                {
                    found = false;
                }
                else
                {
                    scanLine.ExtractContext(currentY);
                    // The row's cells are walked as a linked list through generatorPosition; cells
                    // that share an x are merged, and cover keeps a running sum across the whole
                    // row.
                    SymbolLayout cell = reasonInitialized.AddSolution((uint)currentY);
                    int cover = 0;
                    while (cell != null)
                    {
                        int x = cell.dataDisposed;
                        int area = cell.lockList;
                        cover += cell.messageEnabled;
                        while ((cell = cell.generatorPosition) != null)
                        {
                            if (cell.dataDisposed != x)
                            {
                                break;
                            }
                            area += cell.lockList;
                            cover += cell.messageEnabled;
                        }
                        int alpha;
                        // A nonzero area marks a partly covered pixel at x, whose alpha uses cover
                        // minus that pixel's own area. The run after it, up to the next cell, uses
                        // cover alone and is drawn only when another cell follows further right.
                        if (area != 0)
                        {
                            alpha = ProcessToolbox((cover << 9) - area, monochrome);
                            if (alpha != 0)
                            {
                                scanLine.EnableToolbox(x, alpha);
                            }
                            x++;
                        }
                        if ((cell != null) && (cell.dataDisposed > x))
                        {
                            alpha = ProcessToolbox((cover << 9), monochrome);
                            if (alpha != 0)
                            {
                                scanLine.RegisterView(x, cell.dataDisposed - x, alpha);
                            }
                        }
                    }
                    if (scanLine.BatchBuildFile() != 0)
                    {
                        break;
                    }
                    currentY++;
                }
            }
            if (found)
            {
                scanLine.IncreaseDatabase(currentY);
                currentY++;
            }
            return found;
        }
        internal void NavigateGroup(CommanselneNoer path, int pathId = 0)
        {
            double x = 0;
            double y = 0;
            // Calls BatchBuildDrive with pathId, then feeds commands to AddSolution until
            // ControlSet.IncreaseDatabase recognizes one; that last command is not passed on.
            path.BatchBuildDrive(pathId);
            int command;
            while (!ControlSet.IncreaseDatabase(command = path.SearchVector(ref x, ref y)))
            {
                AddSolution(x, y, command);
            }
        }
        internal void NavigateGroup(DomainInfo path, int pathId = 0)
        {
            double x = 0;
            double y = 0;
            path.BatchBuildDrive(pathId);
            int command;
            while (!ControlSet.IncreaseDatabase(command = path.SearchVector(ref x, ref y)))
            {
                AddSolution(x, y, command);
            }
        }
        internal void BuildSelection(CommanselneNoer path, Graphics.PdfMatrix matrix, int pathId = 0)
        {
            double x = 0;
            double y = 0;
            path.BatchBuildDrive(pathId);
            int command;
            while (!ControlSet.IncreaseDatabase(command = path.SearchVector(ref x, ref y)))
            {
                // Points are transformed before AddSolution scales them to fixed point, so the
                // clip box and the rasterizer see transformed coordinates.
                matrix.TransformPoint(ref x, ref y);
                AddSolution(x, y, command);
            }
        }
        private void MoveTo(int x, int y)
        {
            if (state == LineOptions.Open)
            {
                ClearStream();
            }
            reasonInitialized.JoinPackage(x, y);
            startX = x;
            startY = y;
            state = LineOptions.Open;
        }
        private void LineTo(int x, int y)
        {
            // A line before any move is dropped; in the Closed state after ClearStream it is still
            // emitted, and the state returns to Open.
            if (state != LineOptions.Start)
            {
                reasonInitialized.DeployTemplate(x, y);
                state = LineOptions.Open;
            }
        }
        internal void ClearStream()
        {
            if (state == LineOptions.Open)
            {
                reasonInitialized.DeployTemplate(startX, startY);
                state = LineOptions.Closed;
            }
        }
        internal void AddSelection(int x, int y)
        {
            int outcode = EnableRegistry(x, y, clipBox);
            // With equal outcodes, if both are 0 the segment is inside and its end is emitted
            // directly; if both share an outside region, the segment lies wholly outside and
            // nothing is emitted.
            if (lastOutcode == outcode)
            {
                if (outcode == 0)
                {
                    if (state == LineOptions.Start)
                    {
                        MoveTo(x, y);
                    }
                    else
                    {
                        LineTo(x, y);
                    }
                }
            }
            else
            {
                int[] pointsX = new int[4];
                int[] pointsY = new int[4];
                // CopyImage writes up to three points into these four-slot arrays. Each point
                // becomes a move if none has been emitted yet in this subpath, and a line
                // otherwise.
                int count = CopyImage(lastX, lastY, x, y, clipBox, pointsX, pointsY);
                int i = 0;
                while (count-- > 0)
                {
                    if (state == LineOptions.Start)
                    {
                        MoveTo(pointsX[i], pointsY[i]);
                    }
                    else
                    {
                        LineTo(pointsX[i], pointsY[i]);
                    }
                    i++;
                }
            }
            lastOutcode = outcode;
            lastX = x;
            lastY = y;
        }
        internal int EnableRegistry(int x, int y, Rendering.Core.BoundingBox box)
        {
            // Bit 1 means right of X2, 2 above Y2, 4 left of X1 and 8 below Y1; a point left of
            // and above the box gets 6, and 0 means inside or on an edge.
            int left = x < box.X1 ? 1 : 0;
            int below = y < box.Y1 ? 1 : 0;
            bool right = x > box.X2;
            int above = y > box.Y2 ? 1 : 0;
            return (right ? 1 : 0) | (above << 1) | (left << 2) | (below << 3);
        }
        internal int CopyImage(int x1, int y1, int x2, int y2, Rendering.Core.BoundingBox box, int[] pointsX, int[] pointsY)
        {
            // For a box from 0 to 100 on both axes and a segment from (-50, 50) to (50, 50): dy
            // becomes -1e-30, tInX is 0.5, tInY is hugely negative and tOut is 1.5. The points are
            // therefore (0, 50) and the end point (50, 50), with count 2.
            int index = 0;
            double dx = x2 - x1;
            double dy = y2 - y1;
            int count = 0;
            // A zero dx becomes a tiny value, so the divisions below give huge parameters instead
            // of dividing by zero; its sign depends on x1 against X1.
            if (dx == 0)
            {
                dx = (x1 > box.X1) ? -1e-30f : 1e-30f;
            }
            float xIn, xOut;
            if (dx > 0)
            {
                xIn = box.X1;
                xOut = box.X2;
            }
            else
            {
                xIn = box.X2;
                xOut = box.X1;
            }
            // tInX and tInY are the fractions of the segment at which it crosses the entering x
            // and y edges; the larger one is where it enters the box, if it enters at all.
            double tInX = (xIn - x1) / dx;
            if (dy == 0)
            {
                dy = (y1 > box.Y1) ? -1e-30f : 1e-30f;
            }
            double yIn, yOut;
            if (dy > 0)
            {
                yIn = box.Y1;
                yOut = box.Y2;
            }
            else
            {
                yIn = box.Y2;
                yOut = box.Y1;
            }
            double tInY = (yIn - y1) / dy;
            double tInFirst, tInSecond;
            if (tInX < tInY)
            {
                tInFirst = tInX;
                tInSecond = tInY;
            }
            else
            {
                tInFirst = tInY;
                tInSecond = tInX;
            }
            if (tInFirst <= 1)
            {
                if (0 < tInFirst)
                {
                    pointsX[index] = (int)xIn;
                    pointsY[index] = (int)yIn;
                    index++;
                    count++;
                }
                if (tInSecond <= 1)
                {
                    double tOutX = (xOut - x1) / dx;
                    double tOutY = (yOut - y1) / dy;
                    double tOut = tOutX < tOutY ? tOutX : tOutY;
                    if (tInSecond > 0 || tOut > 0)
                    {
                        // The segment crosses the box when it enters through both edges before
                        // leaving through either. It then emits the entry point if that lies past
                        // the start, and either the exit point or, when the segment ends inside,
                        // the end point.
                        if (tInSecond <= tOut)
                        {
                            if (tInSecond > 0)
                            {
                                if (tInX > tInY)
                                {
                                    pointsX[index] = (int)(xIn + 0.5);
                                    pointsY[index] = (int)(y1 + dy * tInX + 0.5);
                                }
                                else
                                {
                                    pointsX[index] = (int)(x1 + dx * tInY + 0.5);
                                    pointsY[index] = (int)(yIn + 0.5);
                                }
                                index++;
                                count++;
                            }
                            if (tOut < 1)
                            {
                                if (tOutX < tOutY)
                                {
                                    pointsX[index] = (int)(xOut + 0.5);
                                    pointsY[index] = (int)(y1 + dy * tOutX + 0.5);
                                }
                                else
                                {
                                    pointsX[index] = (int)(x1 + dx * tOutY + 0.5);
                                    pointsY[index] = (int)(yOut + 0.5);
                                }
                            }
                            else
                            {
                                pointsX[index] = x2;
                                pointsY[index] = y2;
                            }
                            index++;
                            count++;
                        }
                        else
                        {
                            // Otherwise the segment misses the box, and a single box corner
                            // between its entry and exit sides is emitted in its place.
                            if (tInX > tInY)
                            {
                                pointsX[index] = (int)(xIn + 0.5);
                                pointsY[index] = (int)(yOut + 0.5);
                            }
                            else
                            {
                                pointsX[index] = (int)(xOut + 0.5);
                                pointsY[index] = (int)(yIn + 0.5);
                            }
                            index++;
                            count++;
                        }
                    }
                }
            }
            return count;
        }
        internal void ReplaceActivator(DomainInfo path, Rendering.Core.StrokeContext stroke, Graphics.PdfMatrix matrix, double dashScale = 1, bool reserved = false, bool thinLines = false)
        {
            // Widths whose transformed size is under 0.3 are widened to 1 / scale; for width 0.1
            // and scale 2, the width becomes 0.5.
            double scale = BookmarkCollection.ViewAddin(matrix);
            double lineWidth = stroke.LineWidth;
            if ((lineWidth * scale) < 0.3)
            {
                lineWidth = 1 / scale;
            }
            if ((lineWidth >= 1) & thinLines)
            {
                lineWidth *= 0.7;
            }
            DiskStream dasher;
            double[] pattern;
            CommanselneNoer dashedPath;
            double dashLength, gapLength;
            if ((stroke.DashPattern == null) || (stroke.DashPattern.Length == 0))
            {
                stroker.EnableDisk();
                stroker.CloseActivity = stroke.LineJoin;
                stroker.UnregisterToolbar = stroke.LineCap;
                stroker.CopyImage = (float)stroke.MiterLimit;
                stroker.EnableRegistry = (float)lineWidth;
                strokedPath.CloseReference(path, stroker);
                BuildSelection(strokedPath, matrix);
                return;
            }
            dasher = new DiskStream();
            pattern = stroke.DashPattern;
            // An odd-length pattern is written twice so entries pair up as dash and gap: [3]
            // becomes [3, 3], and [1, 2, 3] becomes [1, 2, 3, 1, 2, 3].
            if ((pattern.Length % 2) == 1)
            {
                double[] doubled = new double[pattern.Length * 2];
                System.Array.Copy(pattern, 0, doubled, 0, pattern.Length);
                System.Array.Copy(pattern, 0, doubled, pattern.Length, pattern.Length);
                pattern = doubled;
            }
            for (int i = 0; i < pattern.Length; i += 2)
            {
                dashLength = pattern[i];
                if (dashLength <= 1e-6f)
                {
                    dashLength = 0.1f;
                }
                gapLength = pattern[i + 1];
                if (gapLength < 0)
                {
                    gapLength = 0;
                }
                dasher.CopyTeltanex(dashLength * dashScale, gapLength * dashScale);
            }
            dasher.ResolveTeltanex(stroke.DashPhase * dashScale);
            stroker.EnableDisk();
            stroker.CloseActivity = stroke.LineJoin;
            stroker.UnregisterToolbar = stroke.LineCap;
            stroker.CopyImage = (float)stroke.MiterLimit;
            stroker.EnableRegistry = (float)lineWidth;
            dashedPath = new CommanselneNoer();
            // The path is dashed first and the dashed path is then stroked, both in path units;
            // the matrix is applied only in BuildSelection.
            dashedPath.CloseReference(path, dasher);
            strokedPath.CloseReference(dashedPath, stroker);
            BuildSelection(strokedPath, matrix);
        }
    }
}
