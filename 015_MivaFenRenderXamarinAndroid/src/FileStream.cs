/*
 * Turns path commands into anti-aliased coverage, one scanline at a time. Points from OpenContext,
 * CleanPage or the stroke path in UnregisterImage are multiplied by 256 into fixed point and may
 * be clipped against clipBox. They then reach the ViewToken in handlerList as move and line calls,
 * and it accumulates cover and area per pixel cell. DeleteMenu closes the last contour and sorts
 * the cells; repeated LoadPackage calls then turn rows into alpha spans under the current fill
 * rule. NavigateClient resets the shared state between paths, and PathStatus with the previous*
 * fields carry contour state across calls, so the commands of a contour must arrive in order.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class FileStream
    {
        /// <summary>
        /// Vertex stores wired into the stroker; NavigateClient calls ViewConnection on both.
        /// </summary>
        private GroupDictionary sourceVertices;
        private MemoryDictionary outputVertices;
        private ControlEditor stroker;
        /// <summary>
        /// Reused for every stroke; its output is what BatchBuildDockingPane walks.
        /// </summary>
        private DomainScope strokeConverter;
        /// <summary>
        /// These values are cast into PdfFillMode. ChangeDomain only tests for EvenOddFillRule, so
        /// any other mode counts coverage as nonzero.
        /// </summary>
        const int NoFillRule = 0, EvenOddFillRule = 1, NonZeroFillRule = 2;
        private PdfFillMode fillMode = (PdfFillMode)NonZeroFillRule;
        /// <summary>
        /// First point sent to handlerList for the current contour. ExitBookmark closes back to it;
        /// with clipping this is the first visible point, not the contour's own start.
        /// </summary>
        private int outlineStartX = 0;
        private int outlineStartY = 0;
        /// <summary>
        /// Unclipped start of the contour. SearchFile clips the closing segment back to this point.
        /// </summary>
        private int clipStartX;
        private int clipStartY;
        /// <summary>
        /// Last unclipped point and its outcode, which are where GenerateRegistry starts the next
        /// segment.
        /// </summary>
        private int previousX;
        private int previousY;
        private int previousFlags;
        PathStatus status = PathStatus.Initial;
        /// <summary>
        /// Fixed-point clip box, consulted only while clipping is true.
        /// </summary>
        BoundingBox clipBox;
        private bool clipping = false;
        /// <summary>
        /// Next row LoadPackage sweeps; DeleteMenu sets it to the smallest cell row.
        /// </summary>
        private int scanY;
        internal ViewToken handlerList;
        internal FileStream(ViewToken handlerList)
        {
            clipBox = new BoundingBox();
            this.handlerList = handlerList;
            sourceVertices = new GroupDictionary();
            outputVertices = new MemoryDictionary();
            stroker = new ControlEditor(sourceVertices, outputVertices);
            strokeConverter = new DomainScope();
        }

        /// <summary>
        /// Set this after NavigateClient, because that call restores nonzero.
        /// </summary>
        internal PdfFillMode SelectForm
        {
            get { return fillMode; }
            set { fillMode = value; }
        }

        /// <summary>
        /// Prepares for a new path. It empties the cell accumulator, restores nonzero fill, turns
        /// clipping off and rewinds the vertex stores; clipBox keeps its values but is ignored
        /// until SaveSelection runs again.
        /// </summary>
        internal void NavigateClient()
        {
            handlerList.SelectNode();
            fillMode = (PdfFillMode)NonZeroFillRule;
            outlineStartX = 0;
            outlineStartY = 0;
            status = PathStatus.Initial;
            clipping = false;
            status = PathStatus.Initial;
            sourceVertices.ViewConnection();
            outputVertices.ViewConnection();
        }

        /// <summary>
        /// Scales the corners by 256 to match the point coordinates, e.g. 10.5 becomes 2688.
        /// ResolveConnection treats X1/Y1 as the minimum and X2/Y2 as the maximum.
        /// </summary>
        internal void SaveSelection(double x1, double y1, double x2, double y2)
        {
            clipBox.X1 = (int)(x1 * (1 << 8));
            clipBox.Y1 = (int)(y1 * (1 << 8));
            clipBox.X2 = (int)(x2 * (1 << 8));
            clipBox.Y2 = (int)(y2 * (1 << 8));
            clipping = true;
        }

        /// <summary>
        /// Dispatches one command: the close test is checked first, then move, then line, and a
        /// command matching none is ignored. Coordinates are scaled by 256, e.g. 3.25 becomes 832.
        /// </summary>
        internal void OpenContext(double x, double y, int command)
        {
            if (BitmapQueue.SaveSelection(command))
            {
                SearchFile();
            }
            else if (BitmapQueue.JoinFile(command))
            {
                ListPartition((int)(x * (1 << 8)), (int)(y * (1 << 8)));
            }
            else if (BitmapQueue.ToggleStore(command))
            {
                OrderQueue((int)(x * (1 << 8)), (int)(y * (1 << 8)));
            }
        }

        /// <summary>
        /// Move-to in fixed point.
        /// </summary>
        internal void ListPartition(int x, int y)
        {
            if (clipping)
            {
                // A sorted accumulator means the previous path has already been swept. It is
                // cleared, but the fill mode and clipping flag that NavigateClient resets are
                // kept.
                if (handlerList.SplitDomain)
                {
                    PdfFillMode keptFillMode = fillMode;
                    NavigateClient();
                    fillMode = keptFillMode;
                    clipping = true;
                }

                // The open contour is closed first, so its closing edge is clipped against its own
                // start.
                if (status == PathStatus.Open)
                {
                    SearchFile();
                }

                previousX = clipStartX = x;
                previousY = clipStartY = y;
                // With clipping, the outline only starts at a visible point: here if the move
                // point is inside, otherwise when GenerateRegistry first enters the box.
                status = PathStatus.Initial;
                previousFlags = ResolveConnection(x, y, clipBox);
                if (previousFlags == 0)
                {
                    MoveToOutline(x, y);
                }
            }
            else
            {
                MoveToOutline(x, y);
            }
        }

        /// <summary>
        /// Line-to in fixed point, clipped when a clip box is set.
        /// </summary>
        internal void OrderQueue(int x, int y)
        {
            if (clipping)
            {
                GenerateRegistry(x, y);
            }
            else
            {
                LineToOutline(x, y);
            }
        }

        /// <summary>
        /// Closes the current contour; contours that are not Open are left alone. With clipping,
        /// the edge back to the unclipped start is clipped first, so the closing path follows the
        /// box, and ExitBookmark then joins it to the first emitted point.
        /// </summary>
        internal void SearchFile()
        {
            if (status != PathStatus.Open)
            {
                return;
            }

            if (clipping)
            {
                GenerateRegistry(clipStartX, clipStartY);
            }

            ExitBookmark();
        }

        /// <summary>
        /// Converts a cell value to alpha 0..255.
        /// </summary>
        internal int ChangeDomain(int area, bool aliased)
        {
            // Cover counts 256 per full pixel and area carries a doubled weight, so shifting right
            // by 9 (dividing by 512) gives coverage on a 0..256 scale, e.g. 65536 gives 128.
            int alpha = area >> (8 + 1);
            if (alpha < 0)
            {
                alpha = -alpha;
            }
            // Even-odd folds the value modulo 512 so each extra wrap toggles coverage: 300 becomes
            // 212, and 600 becomes 88.
            if (fillMode == (PdfFillMode)EvenOddFillRule)
            {
                alpha &= 511;
                if (alpha > 256)
                {
                    alpha = 512 - alpha;
                }
            }

            // Aliased output is all or nothing: 127 becomes 0 and 128 becomes 255.
            if (aliased)
            {
                alpha = alpha > 127 ? 255 : 0;
            }

            // Nonzero overlaps can exceed 255 and are clamped.
            if (alpha > 255)
            {
                alpha = 255;
            }
            return alpha;
        }

        /// <summary>
        /// Finishes the geometry before a sweep. It closes any open contour, sorts the cells by row
        /// and x, and points scanY at the smallest cell row. It returns false when no cell holds
        /// cover or area; in that case LoadPackage must not be called.
        /// </summary>
        internal bool DeleteMenu()
        {
            SearchFile();
            handlerList.SaveSelection();
            if (handlerList.TestDisk == null)
            {
                return false;
            }
            scanY = handlerList.generatorCount;
            return true;
        }

        /// <summary>
        /// Sweeps rows from scanY up to idCollection and returns true with scanline filled for the
        /// first row that produced a span. It returns false once the rows run out, so callers loop
        /// until false, and it must follow a DeleteMenu that returned true.
        /// </summary>
        internal bool LoadPackage(AspectStack scanline, bool aliased, double coverScale)
        {
            bool hasLine = true;
            while (hasLine)
            {
                if (scanY > handlerList.idCollection)
                {
                    hasLine = false;
                }
                else
                {
                    scanline.JoinFile(scanY);
                    FunctionProvider cell = handlerList.OpenContext((uint)scanY);
                    int cover = 0;
                    // Cover is not reset per cell: it is the running winding of all cells to the
                    // left on this row.
                    while (cell != null)
                    {
                        int x = cell.currentWindow;
                        int area = cell.caption;
                        cover += cell.currentMessage;
                        // A contour can revisit a pixel and get a second cell there; cells with
                        // equal x lie next to each other after sorting and are merged here.
                        while ((cell = cell.colorSet) != null)
                        {
                            if (cell.currentWindow != x)
                            {
                                break;
                            }
                            area += cell.caption;
                            cover += cell.currentMessage;
                        }

                        // Edges inside this pixel mean partial coverage: the running cover minus
                        // the area to the right of the edges. E.g. cover 256, coverScale 1 and
                        // area 65536 give (256 << 9) - 65536 = 65536, which is alpha 128.
                        if (area != 0)
                        {
                            int scaledCover = (int)(cover * coverScale);
                            int alpha = ChangeDomain((scaledCover << (8 + 1)) - area, aliased);
                            if (alpha != 0)
                            {
                                scanline.ToggleStore(x, alpha);
                            }

                            // Moves past the partial pixel so the run that follows starts after
                            // it.
                            x++;
                        }

                        // Pixels between this cell group and the next cell have no edges. They
                        // share one alpha from the running cover and go out as a single run.
                        if (cell != null && cell.currentWindow > x)
                        {
                            int scaledCover = (int)(cover * coverScale);
                            int alpha = ChangeDomain(scaledCover << (8 + 1), aliased);
                            if (alpha != 0)
                            {
                                scanline.TestDisk(x, cell.currentWindow - x, alpha);
                            }
                        }
                    }

                    // Stops at the first row with spans; empty rows are skipped without returning.
                    if (scanline.ToggleDisk() != 0)
                    {
                        break;
                    }

                    scanY++;
                }
            }

            // Passes the row number to the scanline and advances scanY, so the next call starts on
            // the following row.
            if (hasLine)
            {
                scanline.NavigateTextFile(scanY);
                scanY++;
            }

            return hasLine;
        }

        /// <summary>
        /// Rewinds path at pathId and feeds each command to OpenContext until
        /// BitmapQueue.NavigateTextFile reports the end. No matrix is applied.
        /// </summary>
        internal void CleanPage(ToolboxLoader path, int pathId = 0)
        {
            double x = 0;
            double y = 0;
            path.SplitDomain(pathId);
            int command;
            while (!BitmapQueue.NavigateTextFile(command = path.ToggleStore(ref x, ref y)))
            {
                OpenContext(x, y, command);
            }
        }

        /// <summary>
        /// Same loop over a generated outline, with each point transformed by matrix first. The
        /// stroke is therefore built in untransformed space.
        /// </summary>
        internal void BatchBuildDockingPane(DomainScope source, PdfMatrix matrix)
        {
            double x = 0;
            double y = 0;
            source.SplitDomain(0);
            int command;
            while (!BitmapQueue.NavigateTextFile(command = source.ToggleStore(ref x, ref y)))
            {
                matrix.TransformPoint(ref x, ref y);
                OpenContext(x, y, command);
            }
        }

        /// <summary>
        /// Starts a contour in the accumulator and closes any open one first, so each contour is
        /// closed back to its own start. Status becomes Open before any edge is drawn.
        /// </summary>
        void MoveToOutline(int x, int y)
        {
            if (status == PathStatus.Open)
            {
                ExitBookmark();
            }

            handlerList.SelectForm(x, y);
            outlineStartX = x;
            outlineStartY = y;
            status = PathStatus.Open;
        }

        /// <summary>
        /// A line while Initial has no start point and is dropped. After Closed, a line reopens the
        /// outline from the closed start, where ExitBookmark left the accumulator.
        /// </summary>
        void LineToOutline(int x, int y)
        {
            if (status != PathStatus.Initial)
            {
                handlerList.NavigateClient(x, y);
                status = PathStatus.Open;
            }
        }

        /// <summary>
        /// Draws the closing edge to outlineStart. Only Open contours get one, so repeated calls
        /// add no extra edge.
        /// </summary>
        internal void ExitBookmark()
        {
            if (status == PathStatus.Open)
            {
                handlerList.NavigateClient(outlineStartX, outlineStartY);
                status = PathStatus.Closed;
            }
        }

        /// <summary>
        /// Clipped line-to driven by outcodes. Equal codes mean both points are inside, and the
        /// point is passed on, or both lie in the same outside region, and the segment cannot touch
        /// the box and is skipped. Different codes go to CopyToolbar, whose points are emitted in
        /// order; the first becomes a move if no outline has started. previous* is updated in every
        /// case.
        /// </summary>
        internal void GenerateRegistry(int x, int y)
        {
            int flags = ResolveConnection(x, y, clipBox);
            if (previousFlags == flags)
            {
                if (flags == 0)
                {
                    if (status == PathStatus.Initial)
                    {
                        MoveToOutline(x, y);
                    }
                    else
                    {
                        LineToOutline(x, y);
                    }
                }
            }
            else
            {
                // CopyToolbar writes at most three points.
                int[] pointsX = new int[4];
                int[] pointsY = new int[4];
                int count = CopyToolbar(previousX, previousY, x, y, clipBox, pointsX, pointsY);
                int index = 0;
                while (count-- > 0)
                {
                    if (status == PathStatus.Initial)
                    {
                        MoveToOutline(pointsX[index], pointsY[index]);
                    }
                    else
                    {
                        LineToOutline(pointsX[index], pointsY[index]);
                    }
                    index++;
                }
            }
            previousFlags = flags;
            previousX = x;
            previousY = y;
        }

        /// <summary>
        /// Outcode bits: 1 for x &gt; X2, 2 for y &gt; Y2, 4 for x &lt; X1 and 8 for y &lt; Y1; 0
        /// means inside or on an edge. E.g. a point with x &lt; X1 and y &lt; Y1 gives 4 | 8 = 12.
        /// </summary>
        internal int ResolveConnection(int x, int y, BoundingBox box)
        {
            int left = x < box.X1 ? 1 : 0;
            int below = y < box.Y1 ? 1 : 0;
            int right = x > box.X2 ? 1 : 0;
            int above = y > box.Y2 ? 1 : 0;
            return right | (above << 1) | (left << 2) | (below << 3);
        }

        /// <summary>
        /// Parametric clip of the segment against box, with t = 0 at (x1,y1) and t = 1 at (x2,y2).
        /// It can write a box corner, the entry point, and the exit or end point; a segment that
        /// passes outside yields a corner instead, so the outline follows the box edge. Example
        /// with box 0..100 and segment (-50,50) to (50,50): entry at t = 0.5 gives (0,50), the exit
        /// at t = 1.5 lies past the end so (50,50) follows, and the count is 2.
        /// </summary>
        internal int CopyToolbar(int x1, int y1, int x2, int y2, BoundingBox box, int[] pointsX, int[] pointsY)
        {
            int index = 0;
            double dx, dy;
            float xIn, xOut;
            dx = x2 - x1;
            dy = y2 - y1;
            int count = 0;
            // A vertical segment gets a tiny signed dx instead of zero, so the divisions below
            // give huge t values rather than dividing by zero.
            if (dx == 0)
            {
                dx = x1 > box.X1 ? -1e-30f : 1e-30f;
            }

            // xIn is the vertical edge crossed first when moving along dx, and xOut is the edge
            // the segment leaves by.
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
            double tInX = (xIn - x1) / dx;
            if (dy == 0)
            {
                dy = y1 > box.Y1 ? -1e-30f : 1e-30f;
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
            double tIn1, tIn2;
            // tIn1 and tIn2 are the earlier and later entering crossings. The segment is inside
            // only between tIn2 and the earlier exit tOut1.
            if (tInX < tInY)
            {
                tIn1 = tInX;
                tIn2 = tInY;
            }
            else
            {
                tIn1 = tInY;
                tIn2 = tInX;
            }
            if (tIn1 <= 1)
            {
                // tIn1 > 0 means the start lies outside both entering edges, i.e. in a corner
                // region, so that corner is emitted.
                if (0 < tIn1)
                {
                    pointsX[index] = (int)xIn;
                    pointsY[index] = (int)yIn;
                    index++;
                    count++;
                }

                if (tIn2 <= 1)
                {
                    double tOutX = (xOut - x1) / dx;
                    double tOutY = (yOut - y1) / dy;
                    double tOut1 = tOutX < tOutY ? tOutX : tOutY;
                    // Adds nothing more when both the entry and the exit lie behind the start.
                    if (tIn2 > 0 || tOut1 > 0)
                    {
                        // tIn2 <= tOut1 means the segment actually crosses the box.
                        if (tIn2 <= tOut1)
                        {
                            if (tIn2 > 0)
                            {
                                if (tInX > tInY)
                                {
                                    pointsX[index] = (int)(xIn + 0.5);
                                    pointsY[index] = (int)(y1 + (dy * tInX) + 0.5);
                                }
                                else
                                {
                                    pointsX[index] = (int)(x1 + (dx * tInY) + 0.5);
                                    pointsY[index] = (int)(yIn + 0.5);
                                }

                                index++;
                                count++;
                            }
                            // An exit before t = 1 is cut at the box edge; otherwise the segment
                            // ends inside and keeps its own end point.
                            if (tOut1 < 1)
                            {
                                if (tOutX < tOutY)
                                {
                                    pointsX[index] = (int)(xOut + 0.5);
                                    pointsY[index] = (int)(y1 + (dy * tOutX) + 0.5);
                                }

                                else
                                {
                                    pointsX[index] = (int)(x1 + (dx * tOutY) + 0.5);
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
                            // The segment misses the box, so a box corner is emitted in its place,
                            // keeping the outline wrapped around the box.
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

        /// <summary>
        /// Strokes path. It configures the stroker from strokeContext, optionally runs the path
        /// through a dasher first, and rasterizes the outline through matrix. The result is 2.5 for
        /// a thin original line that stays thin on the device when reduceWidth is false, otherwise
        /// 1.
        /// </summary>
        internal double UnregisterImage(ToolboxLoader path, StrokeContext strokeContext, PdfMatrix matrix, double dashScale = 1, bool flag = false, bool reduceWidth = false)
        {
            double scale = Client.RemoveDevice(matrix);
            double lineWidth = strokeContext.LineWidth;
            // Widths under 0.3 device units become one device unit, e.g. scale 2 and width 0.1
            // becomes 0.5.
            if (lineWidth * scale < 0.3)
            {
                lineWidth = 1 / scale;
            }

            // Runs after the minimum-width step and thins widths of 1 or more to 70%, e.g. 2
            // becomes 1.4.
            if (lineWidth >= 1 && reduceWidth)
            {
                lineWidth *= 0.7;
            }

            double factor;
            if (strokeContext.DashPattern == null || strokeContext.DashPattern.Length == 0)
            {
                stroker.AllocateActivator();
                stroker.CleanDrive = strokeContext.LineJoin;
                stroker.DisposeMenuItem = strokeContext.LineCap;
                stroker.UnregisterImage = (float)strokeContext.MiterLimit;
                stroker.CopyToolbar = (float)lineWidth;
                strokeConverter.TestDisk(path, stroker);
                BatchBuildDockingPane(strokeConverter, matrix);
            }
            else
            {
                WindowStream dasher = new WindowStream();
                double[] dashPattern = strokeContext.DashPattern;
                // An odd-length pattern is repeated once so entries pair as dash and gap, e.g.
                // [2,1,4] becomes [2,1,4,2,1,4] with pairs (2,1), (4,2), (1,4).
                if (dashPattern.Length % 2 == 1)
                {
                    double[] doubledPattern = new double[dashPattern.Length * 2];
                    Array.Copy(dashPattern, 0, doubledPattern, 0, dashPattern.Length);
                    Array.Copy(dashPattern, 0, doubledPattern, dashPattern.Length, dashPattern.Length);
                    dashPattern = doubledPattern;
                }

                for (int index = 0; index < dashPattern.Length; index += 2)
                {
                    double dashLength = dashPattern[index];
                    // Near-zero dashes become 0.1 and negative gaps become 0, so each dash keeps a
                    // positive length.
                    if (dashLength <= 1e-6f)
                    {
                        dashLength = 0.1f;
                    }
                    double gapLength = dashPattern[index + 1];
                    if (gapLength < 0)
                    {
                        gapLength = 0;
                    }
                    dasher.CleanTeltanex(dashLength * dashScale, gapLength * dashScale);
                }

                dasher.ExitBookmark(strokeContext.DashPhase * dashScale);
                stroker.AllocateActivator();
                stroker.CleanDrive = strokeContext.LineJoin;
                stroker.DisposeMenuItem = strokeContext.LineCap;
                stroker.UnregisterImage = (float)strokeContext.MiterLimit;
                stroker.CopyToolbar = (float)lineWidth;

                // Dashed chain: path to dasher to stroker to matrix. A new dash converter is made
                // per call, while strokeConverter is reused.
                DomainScope dashConverter = new DomainScope();
                dashConverter.TestDisk(path, dasher);
                strokeConverter.TestDisk(dashConverter, stroker);
                BatchBuildDockingPane(strokeConverter, matrix);
            }

            // E.g. LineWidth 0.05 at scale 10 stays 0.05; its device width 0.5 is under 0.75, so
            // the factor is 2.5.
            factor = strokeContext.LineWidth < 0.1 && lineWidth * scale < 0.75 && !reduceWidth ? 2.5 : 1;
            return factor;
        }

        /// <summary>
        /// Names the constants ChangeDomain writes as literals: 256 per full pixel, 512 for the
        /// doubled area scale, and their masks.
        /// </summary>
        private enum CoverScale
        {
            Scale = 256,
            Mask = 255,
            DoubleScale = 512,
            DoubleMask = 511
        }

        /// <summary>
        /// Initial: the contour has begun but no point was sent (possible while clipped outside).
        /// Open: outline started. Closed: closing edge drawn.
        /// </summary>
        private enum PathStatus
        {
            Initial,
            Open,
            Closed
        }
    }
}
