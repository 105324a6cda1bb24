/*
 * Turns vector paths into anti-aliased coverage spans and hands them to pixel renderers.
 * NodeDictionary takes path vertices, which may be transformed, stroked or dashed first. It scales
 * them to fixed point with 256 subunits per unit, clips segments against a box when clipping is
 * on, and feeds start and line points to its DockingPaneInvoker. After SaveIcon prepares that
 * object, repeated ConnectBookmark calls sweep it row by row, turn accumulated cover and area into
 * 0–255 coverage and fill a GroupLoader with spans. ReferenceList drives this loop and passes each
 * filled row to a FunctionEventArgs renderer such as PaneLoader, which blends the spans into an
 * int pixel surface.
 */
namespace MivaFen.Render.Win
{
    using System;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class NodeDictionary
    {
        private enum CoverageLimit
        {
            Full = 256,
            Max = 255,
            EvenOddPeriod = 512,
            EvenOddMask = 511,
        }

        private enum PathState
        {
            Empty = 0,
            Started = 1,
            Closed = 2
        }

        private const int StateEmpty = 0;

        private const int StateStarted = 1;

        private const int StateClosed = 2;

        /// <summary>
        /// Passed with auxiliaryPath to the OutlineTable in the constructor, and cleared by
        /// ClearTemplate.
        /// </summary>
        private ViewType mainPath;

        private NodeFactory auxiliaryPath;

        private OutlineTable strokeGenerator;

        /// <summary>
        /// Reused output path that receives the stroked outline on each AllocateActivator call
        /// before it is rasterized.
        /// </summary>
        private TeltanexLayout strokePath;

        /// <summary>
        /// Alternate makes ToggleReference fold coverage for even-odd filling; any other value
        /// keeps nonzero winding.
        /// </summary>
        private PdfFillMode fillMode = PdfFillMode.Nonzero;

        /// <summary>
        /// Fixed-point start of the current contour; EnableDevice draws back to it to close the
        /// contour.
        /// </summary>
        private int startX = 0;

        private int startY = 0;

        /// <summary>
        /// Last move point in unclipped fixed point, kept so FreeView can clip the closing segment
        /// back to it.
        /// </summary>
        private int moveX;

        private int moveY;

        /// <summary>
        /// Previous point of the segment being clipped; together with lastOutcode it is compared
        /// and updated by ChangePlugin.
        /// </summary>
        private int lastX;

        private int lastY;

        private int lastOutcode;

        /// <summary>
        /// Empty means no contour is open, Started means the DockingPaneInvoker has a start point
        /// and accepts line points, Closed means the last contour was joined back to its start.
        /// </summary>
        private PathState state = PathState.Empty;

        /// <summary>
        /// Stored in the same fixed point as the path points and used only while clipping is true.
        /// </summary>
        private BoundingBox clipBox = new BoundingBox();

        private bool clipping = false;

        /// <summary>
        /// Next row ConnectBookmark examines; SaveIcon sets its first value.
        /// </summary>
        private int currentRow;

        /// <summary>
        /// Receives every contour point and is read during the sweep; ReferenceList reads its
        /// horizontal range from here.
        /// </summary>
        internal DockingPaneInvoker cancelPosition;

        internal NodeDictionary(DockingPaneInvoker rasterizer)
        {
            cancelPosition = rasterizer;
            mainPath = new ViewType();
            auxiliaryPath = new NodeFactory();
            strokeGenerator = new OutlineTable(mainPath, auxiliaryPath);
            strokePath = new TeltanexLayout();
        }

        /// <summary>
        /// Fill mode read by ToggleReference; ClearTemplate resets it to Nonzero.
        /// </summary>
        internal PdfFillMode ResolveSelection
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
        /// Resets the DockingPaneInvoker, fill mode, contour state and both helper paths, and turns
        /// clipping off. The clip box keeps its values, but clipping stays off until RemoveXmlFile
        /// runs again.
        /// </summary>
        internal void ClearTemplate()
        {
            cancelPosition.ResolveSelection();
            fillMode = PdfFillMode.Nonzero;
            startX = 0;
            startY = 0;
            state = PathState.Empty;
            clipping = false;
            state = PathState.Empty;
            mainPath.ClearPath();
            auxiliaryPath.ClearPath();
        }

        /// <summary>
        /// Stores the clip box in fixed point, truncating toward zero, so x1 = 10.5 becomes 2688.
        /// Clipping stays on until ClearTemplate.
        /// </summary>
        internal void RemoveXmlFile(double x1, double y1, double x2, double y2)
        {
            clipBox.X1 = (int)(x1 * 256.0);
            clipBox.Y1 = (int)(y1 * 256.0);
            clipBox.X2 = (int)(x2 * 256.0);
            clipBox.Y2 = (int)(y2 * 256.0);
            clipping = true;
        }

        /// <summary>
        /// Dispatches one path command. The first BitmapList test closes the open contour, the
        /// second starts a new contour at the point, and the third adds a line to it. Coordinates
        /// are scaled by 256 and truncated, and a command matching none of the tests is ignored.
        /// </summary>
        internal void GenerateStore(double x, double y, int command)
        {
            if (BitmapList.GenerateStore(command))
            {
                FreeView();
            }
            else if (BitmapList.IncreaseTemplate(command))
            {
                NavigateComponent((int)(x * 256.0), (int)(y * 256.0));
            }
            else if (BitmapList.ClearDirectory(command))
            {
                SelectDisk((int)(x * 256.0), (int)(y * 256.0));
            }
        }

        internal void NavigateComponent(int x, int y)
        {
            if (clipping)
            {
                // When the DockingPaneInvoker's RegisterDialog flag is set, everything is reset.
                // The fill mode and clipping flag are put back afterwards because ClearTemplate
                // clears them.
                if (cancelPosition.RegisterDialog)
                {
                    PdfFillMode savedFillMode = fillMode;
                    ClearTemplate();
                    fillMode = savedFillMode;
                    clipping = true;
                }

                // A still-open contour is closed first, together with its clipped closing segment.
                if (state == PathState.Started)
                {
                    FreeView();
                }

                lastX = moveX = x;
                lastY = moveY = y;
                // With clipping, the contour only gets a start point here if the move point lies
                // inside the box. Otherwise ChangePlugin begins it at the first point where a
                // later segment enters the box.
                state = PathState.Empty;
                lastOutcode = EditFunction(x, y, clipBox);
                if (lastOutcode == 0)
                {
                    FreeSelection(x, y);
                }
            }
            else
            {
                FreeSelection(x, y);
            }
        }

        /// <summary>
        /// Adds a line to a fixed-point point: clipped segments go through ChangePlugin, unclipped
        /// ones straight to SearchConfig.
        /// </summary>
        internal void SelectDisk(int x, int y)
        {
            if (clipping)
            {
                ChangePlugin(x, y);
            }
            else
            {
                SearchConfig(x, y);
            }
        }

        /// <summary>
        /// Does nothing unless a contour is Started. Under clipping, the segment back to the move
        /// point is clipped first, so its visible part is emitted before EnableDevice joins the
        /// last emitted point to the contour start.
        /// </summary>
        internal void FreeView()
        {
            if (state != PathState.Started)
            {
                return;
            }

            if (clipping)
            {
                ChangePlugin(moveX, moveY);
            }

            EnableDevice();
        }

        /// <summary>
        /// Converts an accumulated area value to 0–255 coverage. Shifting right by 9 maps a full
        /// pixel to 256 (131072 &gt;&gt; 9 = 256), and the sign is dropped so winding direction
        /// does not matter. For even-odd fill the value is folded with period 512: 300 becomes 212
        /// and 512 becomes 0, so doubly covered areas cancel. Binary mode thresholds at 127, and
        /// the final clamp turns 256 into 255.
        /// </summary>
        internal int ToggleReference(int area, bool binary)
        {
            int alpha = area >> 9;
            if (alpha < 0)
            {
                alpha = -alpha;
            }
            
            if (fillMode == PdfFillMode.Alternate)
            {
                alpha &= 511;
                if (alpha > 256)
                {
                    alpha = 512 - alpha;
                }
            }

            if (binary)
            {
                alpha = alpha > 127 ? 255 : 0;
            }

            if (alpha > 255)
            {
                alpha = 255;
            }

            return alpha;
        }

        /// <summary>
        /// Closes any open contour and calls GenerateStore on the DockingPaneInvoker. It returns
        /// false when DisconnectImage is then null, and nothing is rendered. On success currentRow
        /// starts at lineAvailable and ConnectBookmark may be called.
        /// </summary>
        internal bool SaveIcon()
        {
            FreeView();
            cancelPosition.GenerateStore();
            if (cancelPosition.DisconnectImage == null)
            {
                return false;
            }
            
            currentRow = cancelPosition.lineAvailable;
            return true;
        }

        /// <summary>
        /// Fills the scanline with the next row that yields at least one span and returns true.
        /// Returns false once currentRow passes captionLength. Rows yielding no spans are skipped
        /// inside the loop.
        /// </summary>
        internal bool ConnectBookmark(GroupLoader scanline, bool binary, double alpha)
        {
            bool hasRow = true;
            while (hasRow)
            {
                if (currentRow > cancelPosition.captionLength)
                {
                    hasRow = false;
                    continue;
                }

                scanline.IncreaseTemplate(currentRow);
                StreamFactory cell = cancelPosition.NavigateComponent((uint)currentRow);
                // cover accumulates over the whole row from left to right, so the stretch after a
                // cell carries the summed cover of every cell to its left.
                int cover = 0;
                int scaledCover = 0;
                
                while (cell != null)
                {
                    int x = cell.valuesCount;
                    int area = cell.keywordsID;
                    cover += cell.userDataLength;
                    // Consecutive cells at the same x are merged into one pixel by summing their
                    // area and cover.
                    while ((cell = cell.lastCaption) != null)
                    {
                        if (cell.valuesCount != x)
                        {
                            break;
                        }

                        area += cell.keywordsID;
                        cover += cell.userDataLength;
                    }

                    int coverage;
                    // A nonzero area means the pixel at x is only partly covered. It is written on
                    // its own, and the run after it starts one pixel later.
                    if (area != 0)
                    {
                        // Alpha scales the whole coverage term, cover and area alike, giving a
                        // constant opacity factor.
                        coverage = ToggleReference((int)(((cover << 9) - area) * alpha), binary);
                        if (coverage != 0)
                        {
                            scanline.ClearDirectory(x, coverage);
                        }

                        x++;
                    }

                    // Between this pixel and the next cell the coverage is constant, so it is
                    // written as one run. For example, cover 256 with alpha 0.5 gives scaledCover
                    // 128 and run coverage 128. Nothing is written after the last cell of the row.
                    if (cell != null && cell.valuesCount > x)
                    {
                        scaledCover = (int)(cover * alpha);
                        coverage = ToggleReference(scaledCover << 9, binary);
                        if (coverage != 0)
                        {
                            scanline.DisconnectImage(x, cell.valuesCount - x, coverage);
                        }
                    }
                }

                // Stop at the first row that produced spans; otherwise move on to the next row.
                if (scanline.QuoteMethod() != 0)
                {
                    break;
                }

                currentRow++;
            }

            // The clip source, if any, is applied to the finished row. currentRow is advanced so
            // the next call resumes below it.
            if (hasRow)
            {
                scanline.AttachBuilder(currentRow);
                currentRow++;
            }

            return hasRow;
        }

        /// <summary>
        /// Feeds every vertex of subpath pathIndex to GenerateStore until BitmapList.AttachBuilder
        /// reports the end command; the end command itself is not passed on.
        /// </summary>
        internal void TogglePath(GroupHelper path, int pathIndex = 0)
        {
            double x = 0.0;
            double y = 0.0;
            path.ExitNode(pathIndex);
            int command;
            while (!BitmapList.AttachBuilder(command = path.RegisterDialog(ref x, ref y)))
            {
                GenerateStore(x, y, command);
            }
        }

        /// <summary>
        /// Same vertex loop as TogglePath, always from subpath 0, but each point goes through the
        /// matrix before scaling. As a result, AllocateActivator strokes in untransformed
        /// coordinates and rasterizes in transformed ones.
        /// </summary>
        internal void ListTextFile(TeltanexLayout path, PdfMatrix matrix)
        {
            double x = 0.0;
            double y = 0.0;

            path.ExitNode(0);
            int command;
            while (!BitmapList.AttachBuilder(command = path.RegisterDialog(ref x, ref y)))
            {
                matrix.TransformPoint(ref x, ref y);
                GenerateStore(x, y, command);
            }
        }

        /// <summary>
        /// A contour that is still Started is closed back to its start first, so consecutive starts
        /// never leave an open outline.
        /// </summary>
        private void FreeSelection(int x, int y)
        {
            if (state == PathState.Started)
            {
                EnableDevice();
            }

            cancelPosition.ClearTemplate(x, y);
            startX = x;
            startY = y;
            state = PathState.Started;
        }

        /// <summary>
        /// In the Empty state the point is dropped, because there is no start point. A Closed
        /// contour becomes Started again, so the line continues from the closing point, and a later
        /// close returns to the same start.
        /// </summary>
        private void SearchConfig(int x, int y)
        {
            if (state != PathState.Empty)
            {
                cancelPosition.RemoveXmlFile(x, y);
                state = PathState.Started;
            }
        }

        /// <summary>
        /// Other states are left unchanged.
        /// </summary>
        internal void EnableDevice()
        {
            if (state == PathState.Started)
            {
                cancelPosition.RemoveXmlFile(startX, startY);
                state = PathState.Closed;
            }
        }

        /// <summary>
        /// Clips the segment from the previous point to (x, y) against clipBox and passes only the
        /// visible points on, starting a contour if none is open.
        /// </summary>
        internal void ChangePlugin(int x, int y)
        {
            int outcode = EditFunction(x, y, clipBox);
            // Equal region codes mean both ends lie in the same region. Code 0 means both are
            // inside, and the end point is emitted directly. Any equal nonzero code means both
            // ends lie beyond the same side of the box, so nothing is emitted.
            if (lastOutcode == outcode)
            {
                if (outcode == 0)
                {
                    if (state == PathState.Empty)
                    {
                        FreeSelection(x, y);
                    }
                    else
                    {
                        SearchConfig(x, y);
                    }
                }
            }
            else
            {
                // ShowToolbox writes at most three points, so four slots are enough.
                int[] xs = new int[4];
                int[] ys = new int[4];
                int count = ShowToolbox(lastX, lastY, x, y, clipBox, xs, ys);
                int index = 0;
                
                while (count-- > 0)
                {
                    if (state == PathState.Empty)
                    {
                        FreeSelection(xs[index], ys[index]);
                    }
                    else
                    {
                        SearchConfig(xs[index], ys[index]);
                    }

                    index++;
                }
            }

            // The end point becomes the start of the next segment whether or not any of the
            // segment was visible.
            lastOutcode = outcode;
            lastX = x;
            lastY = y;
        }

        /// <summary>
        /// Region code of a point relative to the box: 1 right, 2 above, 4 left, 8 below, and 0
        /// inside, with the edges counted as inside. With box (0, 0)–(2560, 2560), the point (-10,
        /// 3000) gives 4 | 2 = 6.
        /// </summary>
        internal int EditFunction(int x, int y, MivaFen.Rendering.Core.BoundingBox box)
        {
            int left = x < box.X1 ? 1 : 0;
            int below = y < box.Y1 ? 1 : 0;
            bool right = x > box.X2;
            int above = y > box.Y2 ? 1 : 0;
            return (right ? 1 : 0) | (above << 1) | (left << 2) | (below << 3);
        }

        /// <summary>
        /// Compares entry and exit parameters along the segment to find its visible pieces. Writes
        /// up to three points to xs and ys and returns how many. The start point is never written,
        /// since the caller already emitted it.
        /// </summary>
        internal int ShowToolbox(int x1, int y1, int x2, int y2, BoundingBox box, int[] xs, int[] ys)
        {
            int index = 0;
            double dx = x2 - x1;
            double dy = y2 - y1;
            int count = 0;

            // A vertical segment gets a tiny signed dx instead of zero. The divisions then give
            // huge parameters for x that never win the comparisons.
            if (dx == 0.0)
            {
                dx = x1 > box.X1 ? -1E-30f : 1E-30f;
            }

            // The entry edge is the one met first when travelling along the segment: X1 for
            // rightward motion and X2 for leftward, with the other edge as the exit.
            float xIn, xOut;
            if (dx > 0.0)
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
            if (dy == 0.0)
            {
                dy = y1 > box.Y1 ? -1E-30f : 1E-30f;
            }

            double yIn, yOut;
            if (dy > 0.0)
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
            // tInFirst and tInSecond are the earlier and later entry parameters; the segment can
            // only be inside after both.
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

            // When the first entry lies after the start, the corner (xIn, yIn) is emitted so the
            // outline keeps following the box.
            if (tInFirst <= 1.0)
            {
                if (0.0 < tInFirst)
                {
                    xs[index] = (int)xIn;
                    ys[index] = (int)yIn;
                    index++;
                    count++;
                }

                if (tInSecond <= 1.0)
                {
                    double tOutX = (xOut - x1) / dx;
                    double tOutY = (yOut - y1) / dy;
                    double tOut = tOutX < tOutY ? tOutX : tOutY;
                    // Nothing more is emitted when both the later entry and the exit come at or
                    // before the start point.
                    if (tInSecond > 0.0 || tOut > 0.0)
                    {
                        // The segment really passes through the box: an entry point is emitted if
                        // it lies after the start, then the exit point, or (x2, y2) if the segment
                        // ends inside. Box (0, 0)–(2560, 2560) with segment (-1280, 1280)–(1280,
                        // 1280) gives tInX 0.5, tOut 1.5 and the points (0, 1280) and (1280,
                        // 1280), so count is 2.
                        if (tInSecond <= tOut)
                        {
                            if (tInSecond > 0.0)
                            {
                                if (tInX > tInY)
                                {
                                    xs[index] = (int)(xIn + 0.5);
                                    ys[index] = (int)(y1 + (dy * tInX) + 0.5);
                                }
                                else
                                {
                                    xs[index] = (int)(x1 + (dx * tInY) + 0.5);
                                    ys[index] = (int)(yIn + 0.5);
                                }

                                index++;
                                count++;
                            }

                            if (tOut < 1.0)
                            {
                                if (tOutX < tOutY)
                                {
                                    xs[index] = (int)(xOut + 0.5);
                                    ys[index] = (int)(y1 + (dy * tOutX) + 0.5);
                                }
                                else
                                {
                                    xs[index] = (int)(x1 + (dx * tOutY) + 0.5);
                                    ys[index] = (int)(yOut + 0.5);
                                }
                            }
                            else
                            {
                                xs[index] = x2;
                                ys[index] = y2;
                            }

                            index++;
                            count++;
                        }
                        else
                        {
                            if (tInX > tInY)
                            {
                                xs[index] = (int)(xIn + 0.5);
                                ys[index] = (int)(yOut + 0.5);
                            }
                            else
                            {
                                xs[index] = (int)(xOut + 0.5);
                                ys[index] = (int)(yIn + 0.5);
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
        /// Strokes path with the width, join, cap, miter limit and optional dash pattern from
        /// stroke, then rasterizes the outline through matrix. Scale comes from
        /// MenuItemLoader.DetachFunction applied to the matrix.
        /// </summary>
        internal double AllocateActivator(GroupHelper path, StrokeContext stroke, PdfMatrix matrix, double dashScale = 1.0, bool reserved = false, bool thinLines = false)
        {
            double scale = MenuItemLoader.DetachFunction(matrix);
            double lineWidth = stroke.LineWidth;
            // Widths under 0.3 after scaling become exactly one scaled unit. Width 0.1 at scale 2
            // gives 0.2, so the width becomes 0.5, which is 1.0 after scaling.
            if ((lineWidth * scale) < 0.3)
            {
                lineWidth = 1 / scale;
            }

            // thinLines narrows widths of 1 or more by 30 percent.
            if (lineWidth >= 1 && thinLines)
            {
                lineWidth *= 0.7;
            }

            if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
            {
                strokeGenerator.ExitEditor();
                strokeGenerator.DisablePage = stroke.LineJoin;
                strokeGenerator.ListComponent = stroke.LineCap;
                strokeGenerator.ShowToolbox = (float)stroke.MiterLimit;
                strokeGenerator.EditFunction = (float)lineWidth;
                strokePath.ClearDirectory(path, strokeGenerator);
                ListTextFile(strokePath, matrix);
            }
            else
            {
                TemplateConverter dasher = new TemplateConverter();
                double[] dashes = stroke.DashPattern;
                
                // An odd-length pattern is repeated once so it splits into dash/gap pairs: [3]
                // becomes [3, 3] and [2, 1, 4] becomes [2, 1, 4, 2, 1, 4].
                if (dashes.Length % 2 == 1)
                {
                    double[] doubled = new double[dashes.Length * 2];
                    Array.Copy(dashes, 0, doubled, 0, dashes.Length);
                    Array.Copy(dashes, 0, doubled, dashes.Length, dashes.Length);
                    dashes = doubled;
                }
                
                for (int i = 0; i < dashes.Length; i += 2)
                {
                    double dash = dashes[i];
                    // Dashes of at most 1e-6 are lengthened to 0.1 and negative gaps become 0;
                    // both are then scaled by dashScale.
                    if (dash <= 1E-06f)
                    {
                        dash = 0.1f;
                    }

                    double gap = dashes[i + 1];
                    if (gap < 0.0)
                    {
                        gap = 0.0;
                    }

                    dasher.FreeSelection(dash * dashScale, gap * dashScale);
                }

                dasher.SearchConfig(stroke.DashPhase * dashScale);
                strokeGenerator.ExitEditor();
                strokeGenerator.DisablePage = stroke.LineJoin;
                strokeGenerator.ListComponent = stroke.LineCap;
                strokeGenerator.ShowToolbox = (float)stroke.MiterLimit;
                strokeGenerator.EditFunction = (float)lineWidth;
                // The dasher output goes into a new path, which is then stroked into the reused
                // strokePath.
                TeltanexLayout dashedPath = new TeltanexLayout();
                dashedPath.ClearDirectory(path, dasher);
                strokePath.ClearDirectory(dashedPath, strokeGenerator);
                ListTextFile(strokePath, matrix);
            }

            // Returns 2.5 only when the requested width is under 0.1, its scaled width after the
            // adjustments above stays below 0.75, and thinLines is off; width 0.05 at scale 10
            // gives 0.5, for example. Otherwise returns 1.0. A width raised at the 0.3 step lands
            // at exactly 1.0 and returns 1.0.
            if (stroke.LineWidth < 0.1 && (lineWidth * scale) < 0.75 && !thinLines)
            {
                return 2.5;
            }

            return 1.0;
        }
    }

    /// <summary>
    /// Base renderer whose virtual methods ReferenceList calls per row or per span; here they do
    /// nothing, TestStream returns no mask and QuotePage returns its argument.
    /// </summary>
    internal class FunctionEventArgs
    {
        /// <summary>
        /// Blender that PaneLoader calls to write pixels; the constructor does not set it.
        /// </summary>
        internal StreamTree lineAvailable;

        public FunctionEventArgs()
        {
        }

        internal virtual void AttachStream(GroupLoader scanline)
        {
        }

        /// <summary>
        /// Receives one span with a per-pixel color array and a coverage array, each read from its
        /// own offset.
        /// </summary>
        internal virtual void EditOptions(
            int x,
            int y,
            int length,
            int[] colors,
            int colorOffset,
            byte[] covers,
            int coverOffset)
        {
        }

        /// <summary>
        /// Receives a block of rows to copy from source to the target position, with an optional
        /// mask.
        /// </summary>
        internal virtual void JoinPage(
            PdfRenderingSurface source,
            int sourceX,
            int sourceY,
            int length,
            int rows,
            int targetX,
            int targetY,
            IMaskRenderingSurface mask,
            int maskOffset)
        {
        }

        internal virtual IMaskRenderingSurface TestStream()
        {
            return null;
        }

        internal virtual int QuotePage(int value)
        {
            return value;
        }
    }

    /// <summary>
    /// Drives a NodeDictionary's row loop into a renderer; valuesCount is the per-pixel color
    /// buffer that DisposePackage fills for each span.
    /// </summary>
    internal class ReferenceList
    {
        internal int[] valuesCount;

        internal ReferenceList(int[] colors)
        {
            this.valuesCount = colors;
        }

        /// <summary>
        /// Sizes the scanline to the DockingPaneInvoker's horizontal range with no mask. Every row
        /// ConnectBookmark fills then goes to renderer.AttachStream, with binary and alpha already
        /// applied to coverage. Nothing happens when SaveIcon finds nothing to render.
        /// </summary>
        internal void RebuildFunction(NodeDictionary rasterizer, GroupLoader scanline, FunctionEventArgs renderer, bool binary, double alpha)
        {
            if (rasterizer.SaveIcon())
            {
                scanline.RegisterDialog(rasterizer.cancelPosition.lastCaption, rasterizer.cancelPosition.nextMessage, null);
                while (rasterizer.ConnectBookmark(scanline, binary, alpha))
                {
                    renderer.AttachStream(scanline);
                }
            }
        }

        /// <summary>
        /// colorSource.SearchConfig runs once before the sweep. Rows are produced anti-aliased at
        /// full opacity, and each is rendered span by span through ClearPath.
        /// </summary>
        internal void DisposePackage(NodeDictionary rasterizer, GroupLoader scanline, FunctionEventArgs renderer, ConfigTree colorSource)
        {
            if (rasterizer.SaveIcon())
            {
                scanline.RegisterDialog(rasterizer.cancelPosition.lastCaption, rasterizer.cancelPosition.nextMessage, null);
                colorSource.SearchConfig();
                while (rasterizer.ConnectBookmark(scanline, false, 1.0))
                {
                    ClearPath(scanline, renderer, colorSource);
                }
            }
        }

        /// <summary>
        /// For each span, colorSource writes colors into valuesCount from index 0, and
        /// renderer.EditOptions blends them using the span's coverage bytes. Spans are numbered
        /// from 1, and the color buffer is reused for every span.
        /// </summary>
        internal void ClearPath(GroupLoader scanline, FunctionEventArgs renderer, ConfigTree colorSource)
        {
            int y = scanline.ShowPage;
            int spanCount = scanline.QuoteMethod();
            for (int i = 1; i <= spanCount; i++)
            {
                colorSource.FreeSelection(this.valuesCount, 0, scanline.lockToken[i].valuesCount, y, scanline.lockToken[i].handlerCollection);
                renderer.EditOptions(scanline.lockToken[i].valuesCount, y, scanline.lockToken[i].handlerCollection, this.valuesCount, 0, scanline.rootQuery, scanline.lockToken[i].userDataLength);
            }
        }
    }

    /// <summary>
    /// Holds one row of coverage as spans. Coverage bytes go into rootQuery, indexed relative to
    /// minX, or into a mask surface. lockToken[1..spanCount] records each span's absolute start x,
    /// pixel length and offset into rootQuery.
    /// </summary>
    internal class GroupLoader
    {
        private int minX;
        private int capacity;
        private int lastX;
        private int currentY;
        private int spanCount;
        private int coverOffset;
        private IMaskRenderingSurface mask;
        /// <summary>
        /// When true, every written pixel and run gets coverage 255.
        /// </summary>
        internal bool captionLength;
        /// <summary>
        /// Optional clip source whose row values AttachBuilder multiplies into finished spans.
        /// </summary>
        internal DirectoryContext parentHandler;
        internal byte[] rootQuery;
        internal ConditionInfo[] lockToken;
        /// <summary>
        /// Solid color that PaneLoader.AttachStream blends for every span.
        /// </summary>
        internal int reasonInitialized;

        internal GroupLoader()
        {
            minX = 0;
            capacity = 0;
            // lastX starts at a sentinel far from any real x, so the first pixel of a row opens a
            // new span, and lastX + 1 does not overflow.
            lastX = int.MaxValue - 15;
            rootQuery = null;
            lockToken = null;
            spanCount = 0;
            coverOffset = 0;
        }

        /// <summary>
        /// Must run before rows are filled. length is the width plus two, so minX 10 and maxX 109
        /// give 101. Arrays grow only when needed: existing span objects are kept and new ones are
        /// created only for the added slots. The cover buffer is allocated only when there is no
        /// mask.
        /// </summary>
        internal void RegisterDialog(int minX, int maxX, IMaskRenderingSurface mask)
        {
            this.mask = mask;
            coverOffset = 0;
            int length = maxX - minX + 2;
            if (length > capacity)
            {
                rootQuery = mask == null ? new byte[length] : (byte[])null;
                ConditionInfo[] spans = new ConditionInfo[length];
                if (lockToken == null)
                {
                    lockToken = spans;
                }
                else
                {
                    Array.Copy(lockToken, spans, lockToken.Length);
                    lockToken = spans;
                }
                for (int i = capacity; i < length; i++)
                {
                    lockToken[i] = new ConditionInfo();
                }

                capacity = length;
            }
            else if (rootQuery == null && mask == null)
            {
                rootQuery = new byte[length];
            }

            lastX = int.MaxValue - 15;
            this.minX = minX;
            spanCount = 0;
        }

        /// <summary>
        /// Writes one pixel's coverage at absolute x and records it in the span list. Merging
        /// relies on pixels arriving in increasing x: a pixel directly after the previous one
        /// lengthens the current span.
        /// </summary>
        internal void ClearDirectory(int x, int cover)
        {
            if (captionLength)
            {
                cover = 255;
            }

            x -= minX;
            if (mask != null)
            {
                int index = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - minX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                mask.GetMaskLine(x, currentY)[index] = (byte)cover;
            }
            else
            {
                rootQuery[coverOffset + x] = (byte)cover;
            }

            // spanCount starts at 0, so the first span goes into slot 1 and slot 0 is never used.
            if (x == lastX + 1)
            {
                lockToken[spanCount].handlerCollection++;
            }
            else
            {
                spanCount++;
                lockToken[spanCount].valuesCount = x + minX;
                lockToken[spanCount].handlerCollection = 1;
                lockToken[spanCount].userDataLength = x;
            }

            lastX = x;
        }

        /// <summary>
        /// Like ClearDirectory, but fills length pixels with one coverage value. lastX becomes the
        /// run's last pixel, so an adjacent pixel or run that follows extends the same span.
        /// </summary>
        internal void DisconnectImage(int x, int length, int cover)
        {
            if (captionLength)
            {
                cover = 255;
            }

            x -= minX;
            if (mask != null)
            {
                int index = mask.GetIndexForPixel(x, currentY, mask.MaskBounds.X1 - minX, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                BookmarkInvoker.DetachFunction(mask.GetMaskLine(x, currentY), index, (byte)cover, length);
            }
            else
            {
                BookmarkInvoker.DetachFunction(rootQuery, coverOffset + x, (byte)cover, length);
            }

            if (x == lastX + 1)
            {
                lockToken[spanCount].handlerCollection += length;
            }
            else
            {
                spanCount++;
                lockToken[spanCount].valuesCount = x + minX;
                lockToken[spanCount].handlerCollection = length;
                lockToken[spanCount].userDataLength = x;
            }

            lastX = x + length - 1;
        }

        /// <summary>
        /// Sets the row and, when a clip source is present, scales each span's coverage by the clip
        /// row as (255 + a * b) &gt;&gt; 8. So 255 with 255 stays 255, and 128 with 128 gives 64.
        /// Mask coverage is addressed by absolute x against the mask bounds; buffer coverage sits
        /// at each span's userDataLength.
        /// </summary>
        internal void AttachBuilder(int y)
        {
            currentY = y;
            if (parentHandler != null)
            {
                int clipOffset;
                byte[] clipLine;
                int maskIndex, span, i;
                byte[] maskLine;
                if (mask != null)
                {
                    span = 1;
                    while (span <= QuoteMethod())
                    {
                        maskIndex = mask.GetIndexForPixel(lockToken[span].valuesCount, y, mask.MaskBounds.X1, mask.MaskBounds.Y1, mask.MaskBounds.Width);
                        maskLine = mask.GetMaskLine(lockToken[span].valuesCount, y);
                        clipOffset = parentHandler.FormatNetwork(lockToken[span].valuesCount, y);
                        clipLine = parentHandler.AttachStream(y);
                        for (i = 0; i < lockToken[span].handlerCollection; i++)
                        {
                            maskLine[maskIndex + i] = (byte)(((255 + (maskLine[maskIndex + i] * clipLine[clipOffset + i])) >> 8) & 255);
                        }

                        span++;
                    }
                }
                else
                {
                    int rowSpan = 1;
                    
                    while (rowSpan <= QuoteMethod())
                    {
                        clipOffset = parentHandler.FormatNetwork(lockToken[rowSpan].valuesCount, y);
                        clipLine = parentHandler.AttachStream(y);
                        for (int j = 0; j < lockToken[rowSpan].handlerCollection; j++)
                        {
                            rootQuery[coverOffset + lockToken[rowSpan].userDataLength + j] = (byte)(((255 + (rootQuery[coverOffset + lockToken[rowSpan].userDataLength + j] * clipLine[clipOffset + j])) >> 8) & 255);
                        }

                        rowSpan++;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the span list for row y. Coverage bytes are not cleared, since spans only cover
        /// bytes written for the current row.
        /// </summary>
        internal void IncreaseTemplate(int y)
        {
            lastX = int.MaxValue - 15;
            spanCount = 0;
            currentY = y;
        }

        /// <summary>
        /// Row the current spans belong to.
        /// </summary>
        internal int ShowPage
        {
            get
            {
                return currentY;
            }
        }

        /// <summary>
        /// Number of spans in the row; zero means no pixel was written.
        /// </summary>
        internal int QuoteMethod()
        {
            return spanCount;
        }
    }

    /// <summary>
    /// Writes into an int pixel surface through lineAvailable, turning absolute pixel positions
    /// into bitmap indexes relative to the surface bounds.
    /// </summary>
    internal class PaneLoader : FunctionEventArgs
    {
        private PdfIntRenderingSurface surface;
        internal PaneLoader(PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        }

        /// <summary>
        /// Blends the scanline's solid color over each span. The index is (y - Y1) * Width + (x -
        /// X1): with bounds starting at (100, 50) and width 400, a span at (110, 52) starts at
        /// index 810.
        /// </summary>
        internal override void AttachStream(GroupLoader scanline)
        {
            int y = scanline.ShowPage;
            int spanCount = scanline.QuoteMethod();
            int i;
            ConditionInfo span;
            for (i = 1; i <= spanCount; i++)
            {
                span = scanline.lockToken[i];
                lineAvailable.DetachFunction(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width) + (span.valuesCount - surface.Bounds.X1), span.handlerCollection, scanline.reasonInitialized, scanline.rootQuery, span.userDataLength);
            }
        }

        internal override void EditOptions(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
            this.lineAvailable.DetachFunction(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width) + (x - this.surface.Bounds.X1), length, colors, colorOffset, covers, coverOffset);
        }

        /// <summary>
        /// Copies rows from an int source surface onto this one. Row i takes length pixels from
        /// (sourceX, sourceY + i) to (targetX, targetY + i).
        /// </summary>
        internal override void JoinPage(PdfRenderingSurface source, int sourceX, int sourceY, int length, int rows, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            int[] sourcePixels = (source as PdfIntRenderingSurface).Bitmap;
            int maskStart = sourceX;
            int maskStride = source.Width;
            byte[] maskBytes;
            int i;
            // Without a mask, one row of 255s is built, and stride 0 makes every row reuse it, so
            // the copy is fully opaque.
            if (mask == null)
            {
                maskStart = 0;
                maskStride = 0;
                maskBytes = new byte[source.Width];
                for (i = 0; i < source.Width; i++)
                {
                    maskBytes[i] = 255;
                }
            }
            else
            {
                // With a mask, its bytes are read as rows of source.Width, starting at column
                // sourceX in row i of the copy.
                maskBytes = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (i = 0; i < rows; i++)
            {
                this.lineAvailable.DetachFunction(this.surface.Bitmap, ((i + targetY - this.surface.Bounds.Y1) * this.surface.Width) + (targetX - this.surface.Bounds.X1), length, sourcePixels, ((i + sourceY - source.Bounds.Y1) * source.Width) + sourceX, maskBytes, (i * maskStride) + maskStart);
            }
        }
    }
}
