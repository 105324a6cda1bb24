/*
 * Turns path commands into scanline coverage. Points are multiplied by 256 into fixed point,
 * optionally clipped against a box, and passed as move and line calls to the cell rasterizer held
 * in dataCount. SaveCommand dispatches each command to JoinAssistant, SplitOutline or
 * TestConnection, which track whether a subpath is open and emit closing lines back to its start.
 * Once a path is fed, ViewDomain closes it and prepares the rasterizer. ExtractMethod is then
 * called repeatedly, filling one non-empty scanline per call and converting accumulated cell area
 * and cover into alpha with LoadMenu. InsertDomain builds a stroke pipeline, dashed when the style
 * has a dash pattern, and feeds its output through the same path.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class IconManager
    {
        private TeltanexSerializer strokeBuffer;
        private AssemblyManager strokeVertices;
        private DatabaseEditor stroker;
        private SolutionToken strokePipeline;
        private const int StateNone = 0;
        private const int StateOpen = 1;
        private const int StateClosed = 2;
        private PdfFillMode fillMode;
        /// <summary>
        /// Start of the open subpath in the rasterizer; EditServer draws the closing line back to
        /// it.
        /// </summary>
        private int startX;
        private int startY;
        /// <summary>
        /// First point of the current subpath before clipping, so that TestConnection can clip the
        /// closing segment.
        /// </summary>
        private int firstX;
        private int firstY;
        /// <summary>
        /// Previous unclipped point and its outcode, which together form the start of the next
        /// segment in UpdateComponent.
        /// </summary>
        private int lastX;
        private int lastY;
        private int lastClipCode;
        private PathState state;
        private BoundingBox clipBox;
        private bool clipping;
        /// <summary>
        /// Next row that ExtractMethod will scan; set by ViewDomain.
        /// </summary>
        private int scanY;

        internal FunctionAttribute dataCount;

        // States
        private enum PathState
        {
            None = 0,
            Open = 1,
            Closed = 2
        }

        private enum CoverageScale
        {
            One = 0x0100,
            Max = 0x00FF,
            Two = 0x0200,
            Mask = 0x01FF
        }

        // Constructor.
        internal IconManager(FunctionAttribute rasterizer)
        {
            fillMode = PdfFillMode.Winding;
            startX = 0;
            startY = 0;
            state = PathState.None;
            clipping = false;
            clipBox = new BoundingBox();
            dataCount = rasterizer;
            strokeBuffer = new TeltanexSerializer();
            strokeVertices = new AssemblyManager();
            stroker = new DatabaseEditor(strokeBuffer, strokeVertices);
            strokePipeline = new SolutionToken();
        }

        internal void ExitDirectory(PdfFillMode fillMode)
        {
            this.fillMode = fillMode;
        }

        /// <summary>
        /// Resets the rasterizer and this object's state to defaults, including winding fill and no
        /// clipping. A caller that needs clipping kept must restore it afterwards, as JoinAssistant
        /// does.
        /// </summary>
        internal void RebuildProject()
        {
            dataCount.AttachTreeNode();
            fillMode = PdfFillMode.Winding;
            startX = 0;
            startY = 0;
            state = PathState.None;
            clipping = false;
            state = PathState.None;
            strokeBuffer.CheckAddin();
            strokeVertices.CheckAddin();
        }

        internal void BatchBuildFile(double x1, double y1, double x2, double y2)
        {
            // The box is kept in the same 1/256 units as the points, so x1=2.5 becomes 640.
            clipBox.X1 = (int)(x1 * 256);
            clipBox.Y1 = (int)(y1 * 256);
            clipBox.X2 = (int)(x2 * 256);
            clipBox.Y2 = (int)(y2 * 256);
            clipping = true;
        }

        internal void SaveCommand(double x, double y, int command)
        {
            // A move is tested before a line, so a command matching both predicates is handled as
            // a move. Coordinates are scaled by 256 and truncated toward zero by the int cast.
            if (DialogInfo.BatchBuildFile(command))
            {
                TestConnection();
            }
            else if (DialogInfo.OpenConfig(command))
            {
                JoinAssistant((int)(x * 256), (int)(y * 256));
            }
            else if (DialogInfo.QuoteDrive(command))
            {
                SplitOutline((int)(x * 256), (int)(y * 256));
            }
        }

        internal void JoinAssistant(int x, int y)
        {
            if (clipping)
            {
                // The rasterizer asks for a full reset before new cells are added; the fill mode
                // and clipping are kept.
                if (dataCount.UpdateDialog)
                {
                    PdfFillMode mode = fillMode;
                    RebuildProject();
                    fillMode = mode;
                    clipping = true;
                }
                // An unclosed previous subpath is closed first, with its closing segment clipped.
                if (state == PathState.Open)
                {
                    TestConnection();
                }

                lastX = firstX = x;
                lastY = firstY = y;
                // State is left None, so a point outside the box issues no move; UpdateComponent
                // issues the move later, at the clipped point where a segment reaches the box.
                state = PathState.None;

                lastClipCode = OpenNode(x, y, clipBox);
                if (lastClipCode == 0)
                {
                    CloseProcess(x, y);
                }
            }
            else
            {
                CloseProcess(x, y);
            }
        }

        internal void SplitOutline(int x, int y)
        {
            if (clipping)
            {
                UpdateComponent(x, y);
            }
            else
            {
                DeleteCommand(x, y);
            }
        }

        internal void TestConnection()
        {
            // Only an open subpath is closed, so calling this twice, or before any move, does
            // nothing.
            if (state != PathState.Open)
            {
                return;
            }

            // With clipping, the segment back to the first unclipped point goes through the
            // clipper before the rasterizer closes to startX/startY.
            if (clipping)
            {
                UpdateComponent(firstX, firstY);
            }

            EditServer();
        }

        /// <summary>
        /// Converts signed area into alpha from 0 to 255. area &gt;&gt; 9 removes the combined
        /// scale, and negative values are negated so both winding directions give the same alpha.
        /// With Alternate fill the value is wrapped modulo 512 and folded above 256, so 300 becomes
        /// 212 and 600 becomes 88. Binary mode thresholds at 127, and results above 255 are
        /// clamped.
        /// </summary>
        internal int LoadMenu(int area, bool binary)
        {
            int coverage = (area >> 9);

            if (coverage < 0)
            {
                coverage = -coverage;
            }

            if (fillMode == PdfFillMode.Alternate)
            {
                coverage &= 0x01FF;
                if (coverage > 256)
                {
                    coverage = 0x0200 - coverage;
                }
            }
            if (binary)
            {
                coverage = (coverage > 127 ? 255 : 0);
            }
            if (coverage > 255)
            {
                coverage = 255;
            }

            return coverage;
        }

        /// <summary>
        /// Must run after the path is fed and before ExtractMethod. It closes any open subpath, and
        /// it returns false when dataCount.BatchBuildPath is null, in which case no row is scanned.
        /// </summary>
        internal bool ViewDomain()
        {
            TestConnection();
            dataCount.BatchBuildFile();
            if (dataCount.BatchBuildPath == null)
            {
                return false;
            }
            scanY = dataCount.lockCache;

            return true;
        }

        /// <summary>
        /// Scans rows from scanY up to dataCount.lockCount inclusive and stops at the first row
        /// that yields at least one span, skipping empty rows. scanY is left on the row after the
        /// one returned. Returns false once the rows run out.
        /// </summary>
        internal bool ExtractMethod(MethodEventArgs scanLine, bool binary)
        {
            bool hasLine = true;

            while (hasLine)
            {
                if (scanY > dataCount.lockCount)
                {
                    hasLine = false;
                    break;
                }

                scanLine.OpenConfig(scanY);
                CommandQueue cell = dataCount.SaveCommand((uint)scanY);
                int cover = 0;
                // cover accumulates across the whole row, so each cell adds to the winding of
                // every pixel to its right. Cells sharing an x are merged, which relies on them
                // being adjacent in the list.
                while (cell != null)
                {
                    int x = cell.nextName;
                    int area = cell.userDataDisposed;
                    cover += cell.optionsHandle;

                    while ((cell = cell.childOptions) != null)
                    {
                        if (cell.nextName != x)
                        {
                            break;
                        }

                        area += cell.userDataDisposed;
                        cover += cell.optionsHandle;
                    }

                    int alpha;

                    // A cell with nonzero area gets a partial pixel from (cover << 9) - area. The
                    // gap up to the next cell is then filled as one run at the full cover << 9.
                    if (area != 0)
                    {
                        alpha = LoadMenu((cover << 9) - area, binary);
                        if (alpha != 0)
                        {
                            scanLine.QuoteDrive(x, alpha);
                        }
                        x++;
                    }

                    if (cell != null && cell.nextName > x)
                    {
                        alpha = LoadMenu(cover << 9, binary);
                        if (alpha != 0)
                        {
                            scanLine.BatchBuildPath(x, cell.nextName - x, alpha);
                        }
                    }
                }

                if (scanLine.ExtractStream() != 0)
                {
                    break;
                }

                scanY++;
            }

            // The clip mask, if any, is applied to the finished row before it is returned.
            if (hasLine)
            {
                scanLine.ChangeContext(scanY);
                scanY++;
            }

            return hasLine;
        }

        /// <summary>
        /// Rewinds the source to pathId and feeds its commands into SaveCommand until
        /// DialogInfo.ChangeContext reports the stop command. GenerateBookmark does the same but
        /// transforms each point by matrix first.
        /// </summary>
        internal void UnregisterDeployment(SolutionToken source, int pathId = 0)
        {
            double x = 0, y = 0;

            source.ChangeAction(pathId);
            int command;
            while (!DialogInfo.ChangeContext(command = (source.DeletePlugin(ref x, ref y))))
            {
                SaveCommand(x, y, command);
            }
        }

        internal void UnregisterDeployment(FormDesigner source, int pathId = 0)
        {
            double x = 0, y = 0;

            source.ChangeAction(pathId);
            int command;
            while (!DialogInfo.ChangeContext(command = (source.DeletePlugin(ref x, ref y))))
            {
                SaveCommand(x, y, command);
            }
        }

        internal void GenerateBookmark(SolutionToken source, PdfMatrix matrix, int pathId = 0)
        {
            double x = 0, y = 0;

            source.ChangeAction(pathId);
            int command;
            while (!DialogInfo.ChangeContext(command = (source.DeletePlugin(ref x, ref y))))
            {
                matrix.TransformPoint(ref x, ref y);
                SaveCommand(x, y, command);
            }
        }

        /// <summary>
        /// Issues a move in the rasterizer, closing any open subpath first, and remembers the point
        /// for the closing line.
        /// </summary>
        private void CloseProcess(int x, int y)
        {
            if (state == PathState.Open)
            {
                EditServer();
            }

            dataCount.ExitDirectory(x, y);
            startX = x;
            startY = y;
            state = PathState.Open;
        }

        /// <summary>
        /// Lines are dropped while no subpath has been started. After a close, a line reopens the
        /// subpath with the same start point.
        /// </summary>
        private void DeleteCommand(int x, int y)
        {
            if (state != PathState.None)
            {
                dataCount.RebuildProject(x, y);
                state = PathState.Open;
            }
        }

        internal void EditServer()
        {
            if (state == PathState.Open)
            {
                dataCount.RebuildProject(startX, startY);
                state = PathState.Closed;
            }
        }

        /// <summary>
        /// Clips the segment from the previous point to (x,y). Equal outcodes mean either both ends
        /// are inside, so the point is emitted as it is, or both lie beyond the same box edge, so
        /// the segment is dropped. Otherwise the points from SplitMenuItem are emitted, and the
        /// first is a move if no subpath is open.
        /// </summary>
        internal void UpdateComponent(int x, int y)
        {
            int clipCode = OpenNode(x, y, clipBox);
            if (lastClipCode == clipCode)
            {
                if (clipCode == 0)
                {
                    if (state == PathState.None)
                    {
                        CloseProcess(x, y);
                    }
                    else
                    {
                        DeleteCommand(x, y);
                    }
                }
            }
            else
            {
                int[] pointsX = new int[4], pointsY = new int[4];
                int count = SplitMenuItem(lastX, lastY, x, y, clipBox, pointsX, pointsY);
                int index = 0;

                while (count-- > 0)
                {
                    if (state == PathState.None)
                    {
                        CloseProcess(pointsX[index], pointsY[index]);
                    }
                    else
                    {
                        DeleteCommand(pointsX[index], pointsY[index]);
                    }

                    index++;
                }
            }
            lastClipCode = clipCode;
            lastX = x;
            lastY = y;
        }

        /// <summary>
        /// Outcode bits: 1 for x greater than X2, 2 for y greater than Y2, 4 for x less than X1,
        /// and 8 for y less than Y1. A point left of the box with y greater than Y2 gives 4 | 2 =
        /// 6, and 0 means inside.
        /// </summary>
        internal int OpenNode(int x, int y, BoundingBox box)
        {
            int left = (x < box.X1) ? 1 : 0, top = (y < box.Y1) ? 1 : 0, right = (x > box.X2) ? 1 : 0, bottom = (y > box.Y2) ? 1 : 0;
            return ((right | (bottom << 1) | (left << 2) | (top << 3)));
        }

        /// <summary>
        /// Uses the parametric positions t at which the segment crosses the box's entry and exit
        /// sides to pick the points to emit, returning their count. Points outside the box are
        /// replaced by box corners or by crossings on the box sides.
        /// </summary>
        internal int SplitMenuItem(int x1, int y1, int x2, int y2, BoundingBox box, int[] pointsX, int[] pointsY)
        {
            int index = 0, count = 0;
            double deltaX = x2 - x1;
            double deltaY = y2 - y1;
            float entryX, exitX;
            double entryY, exitY;

            // A zero delta is replaced with ±1e-30, so the division yields a huge t instead of
            // failing; the sign is chosen from x1 relative to X1.
            if (deltaX == 0)
            {
                deltaX = (x1 > box.X1 ? (-1e-30f) : (1e-30f));
            }
            if (deltaX > 0)
            {
                entryX = box.X1; exitX = box.X2;
            }
            else
            {
                entryX = box.X2; exitX = box.X1;
            }
            double entryTX = (entryX - x1) / deltaX;
            if (deltaY == 0)
            {
                deltaY = (y1 > box.Y1 ? (-1e-30f) : (1e-30f));
            }
            if (deltaY > 0)
            {
                entryY = (double)(box.Y1); exitY = (double)(box.Y2);
            }
            else
            {
                entryY = (double)(box.Y2); exitY = (double)(box.Y1);
            }
            double entryTY = (entryY - y1) / deltaY;
            double entryTMin, entryTMax;
            if (entryTX < entryTY)
            {
                entryTMin = entryTX; entryTMax = entryTY;
            }
            else
            {
                entryTMin = entryTY; entryTMax = entryTX;
            }

            if (entryTMin <= 1)
            {
                // When the first entry side is crossed after the start, the box corner where both
                // entry sides meet is added.
                if (0 < entryTMin)
                {
                    pointsX[index] = (int)(entryX);
                    pointsY[index] = (int)(entryY);
                    index++;
                    count++;
                }

                if (entryTMax <= 1)
                {
                    double exitTX = (exitX - x1) / deltaX;
                    double exitTY = (exitY - y1) / deltaY;
                    double exitT = exitTX < exitTY ? exitTX : exitTY;

                    if (entryTMax > 0 || exitT > 0)
                    {
                        // Example with a box of 0..1000 on both axes and the segment (-500,500) to
                        // (500,500): entryTX=0.5, deltaY becomes -1e-30 so entryTY is hugely
                        // negative, and exitT=1.5. This branch emits the crossing (0,500), then
                        // the endpoint (500,500) since exitT >= 1, giving a count of 2.
                        if (entryTMax <= exitT)
                        {
                            if (entryTMax > 0)
                            {
                                if (entryTX > entryTY)
                                {
                                    pointsX[index] = (int)(entryX + 0.5);
                                    pointsY[index] = (int)(y1 + deltaY * entryTX + 0.5);
                                }
                                else
                                {
                                    pointsX[index] = (int)(x1 + deltaX * entryTY + 0.5);
                                    pointsY[index] = (int)(entryY + 0.5);
                                }
                                index++;
                                count++;
                            }

                            if (exitT < 1)
                            {
                                if (exitTX < exitTY)
                                {
                                    pointsX[index] = (int)(exitX + 0.5);
                                    pointsY[index] = (int)(y1 + deltaY * exitTX + 0.5);
                                }
                                else
                                {
                                    pointsX[index] = (int)(x1 + deltaX * exitTY + 0.5);
                                    pointsY[index] = (int)(exitY + 0.5);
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
                            // The segment passes the box without entering it, so a single box
                            // corner is emitted in place of a crossing.
                            if (entryTX > entryTY)
                            {
                                pointsX[index] = (int)(entryX + 0.5);
                                pointsY[index] = (int)(exitY + 0.5);
                            }
                            else
                            {
                                pointsX[index] = (int)(exitX + 0.5);
                                pointsY[index] = (int)(entryY + 0.5);
                            }

                            index++;
                            count++;
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Strokes path with the given settings: the path is dashed when DashPattern has entries,
        /// then stroked, transformed by matrix and rasterized through GenerateBookmark. scale
        /// multiplies the dash, gap and phase lengths.
        /// </summary>
        internal void InsertDomain(FormDesigner path, StrokeContext stroke, PdfMatrix matrix, double scale = 1, bool option = false, bool thinLines = false)
        {
            double matrixScale = DeviceOptions.JoinDrive(matrix);
            double lineWidth = stroke.LineWidth;

            // A line thinner than 0.3 after transform is widened to one unit after transform. With
            // matrixScale=2 and width 0.1, 0.2 < 0.3, so the width becomes 0.5.
            if (lineWidth * matrixScale < 0.30)
            {
                lineWidth = 1 / matrixScale;
            }
            // With thinLines, widths of 1 or more are narrowed to 70 percent, so 2 becomes 1.4.
            if (lineWidth >= 1 & thinLines)
            {
                lineWidth *= 0.7;
            }
            if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
            {
                stroker.JoinDomain();
                stroker.DisablePage = stroke.LineJoin;
                stroker.ViewCommand = stroke.LineCap;
                stroker.InsertDomain = (float)stroke.MiterLimit;
                stroker.SplitMenuItem = (float)lineWidth;
                strokePipeline.UpdateDialog(path, stroker);
                GenerateBookmark(strokePipeline, matrix);
            }
            else
            {
                var dasher = new ActivityQueue();
                var dashPattern = stroke.DashPattern;
                // An odd-length pattern is repeated once so that every dash has a gap: [3] becomes
                // [3,3] and [2,1,4] becomes [2,1,4,2,1,4].
                if (dashPattern.Length % 2 == 1)
                {
                    var doubledPattern = new double[dashPattern.Length * 2];
                    Array.Copy(dashPattern, 0, doubledPattern, 0, dashPattern.Length);
                    Array.Copy(dashPattern, 0, doubledPattern, dashPattern.Length, dashPattern.Length);
                    dashPattern = doubledPattern;
                }
                for (int i = 0; i < dashPattern.Length; i += 2)
                {
                    double dash = dashPattern[i];
                    // Dashes at or below the small threshold are raised to the fixed minimum, and
                    // negative gaps are clamped to zero.
                    if (dash <= 0.0000009999999974752427)
                    {
                        dash = 0.10000000149011612;
                    }
                    double gap = dashPattern[i + 1];
                    if (gap < 0)
                    {
                        gap = 0;
                    }
                    dasher.DeleteCommand(dash * scale, gap * scale);
                }
                dasher.EditServer(stroke.DashPhase * scale);
                stroker.JoinDomain();
                stroker.DisablePage = stroke.LineJoin;
                stroker.ViewCommand = stroke.LineCap;
                stroker.InsertDomain = (float)stroke.MiterLimit;
                stroker.SplitMenuItem = (float)lineWidth;
                // The path flows into the dasher, the dasher's output flows into the stroker, and
                // GenerateBookmark pulls the final commands.
                var dashedPath = new SolutionToken();
                dashedPath.UpdateDialog(path, dasher);
                strokePipeline.UpdateDialog(dashedPath, stroker);
                GenerateBookmark(strokePipeline, matrix);
            }
        }
    }
}
