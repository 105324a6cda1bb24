/*
 * Turns path commands into coverage cells and then reads those cells back as anti-aliased scanline
 * spans. Coordinates arrive as doubles and are stored as integers scaled by 256. Moves, lines and
 * closes pass through an optional rectangular clipper before they reach the categoryEnabled
 * accumulator. After a path is fed in with AllocateView, FindDialog or HideContext, callers call
 * SearchComponent once and then InsertPartition repeatedly; each call fills the scanline with the
 * next non-empty row. SortEditor resets the accumulator, fill mode, clipping and stroke helpers so
 * the object can be reused.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class ComponentEventArgs
    {
        #region Variables

        /// <summary>
        /// Cell accumulator: it receives the move (GenerateXmlFile) and line (SortEditor) calls,
        /// and InsertPartition sweeps it row by row.
        /// </summary>
        internal StreamScope categoryEnabled;

        #region Path Related

        /// <summary>
        /// Outcode that SelectDisk gave for the last point seen by the clipper; AddControl compares
        /// it with the outcode of each new point.
        /// </summary>
        private int clipCode;

        /// <summary>
        /// Row that the next InsertPartition call processes; SearchComponent sets it to the
        /// accumulator's first row.
        /// </summary>
        private int currentRow;

        private PathState pathState;

        /// <summary>
        /// Clip rectangle, in the same ×256 units as path points.
        /// </summary>
        private BoundingBox clipBox;

        private bool clipEnabled;

        #endregion Path Related

        #region Line Related

        /// <summary>
        /// Start of the current subpath, which CleanEmulator uses as the target of the closing
        /// line.
        /// </summary>
        private int subpathX;

        private int subpathY;

        #region Move To Related

        /// <summary>
        /// Unclipped move-to point; SelectStub uses it to send the closing edge through the
        /// clipper.
        /// </summary>
        private int clipStartX;

        private int clipStartY;

        /// <summary>
        /// Previous unclipped point; OrderConnection clips the segment from here to each new point.
        /// </summary>
        private int clipLastX;

        private int clipLastY;

        #endregion

        #endregion Line Related

        private PdfFillMode fillMode;

        /// <summary>
        /// Stroke converter reused across calls; HideContext reconfigures strokeStyle before each
        /// use.
        /// </summary>
        private CommandType strokeConverter;

        private TemplateSite strokeTarget;

        private ClientSet strokeStyle;

        private DatabaseType strokeSource;

        #endregion

        #region Const

        private const int StateNone = 0;

        private const int StateOpen = 1;

        private const int StateClosed = 2;

        #endregion

        internal ComponentEventArgs(StreamScope scope)
        {
            // Defaults are nonzero winding fill, no clipping and no current point; strokeStyle is
            // built over strokeSource and strokeTarget, which SortEditor resets later.
            fillMode = PdfFillMode.Winding;

            subpathX = 0;
            subpathY = 0;

            pathState = PathState.None;

            clipEnabled = false;

            clipBox = new BoundingBox();

            categoryEnabled = scope;

            strokeSource = new DatabaseType();
            strokeTarget = new TemplateSite();
            strokeStyle = new ClientSet(strokeSource, strokeTarget);
            strokeConverter = new CommandType();
        }

        #region FillMode

        internal void GenerateXmlFile(PdfFillMode mode)
        {
            this.fillMode = mode;
        }

        #endregion FillMode

        internal void SortEditor()
        {
            // Resets for a new path. It clears the accumulator, restores winding fill, drops the
            // current point and turns clipping off, so JoinToolbox must be called again afterwards
            // if clipping is wanted.
            categoryEnabled.SelectMenu();

            fillMode = PdfFillMode.Winding;

            subpathX = 0;
            subpathY = 0;

            pathState = PathState.None;
            clipEnabled = false;

            pathState = PathState.None;
            strokeSource.BatchBuildStub();

            strokeTarget.BatchBuildStub();
        }

        #region Clip Methods

        internal void JoinToolbox(double x1, double y1, double x2, double y2)
        {
            // Scales by 256 and truncates toward zero, so 10.7 becomes 2739; SelectDisk treats
            // points on these edges as inside.
            clipBox.X1 = (int)(x1 * 256.0);
            clipBox.Y1 = (int)(y1 * 256.0);
            clipBox.X2 = (int)(x2 * 256.0);
            clipBox.Y2 = (int)(y2 * 256.0);
            clipEnabled = true;
        }
        #endregion Clip methods

        #region Path processing

        /// <summary>
        /// Handles one path command. The first test that matches closes the subpath, the second
        /// starts one and the third adds a line; a command that matches none is ignored.
        /// Coordinates become ×256 integers here, so (1.5, 2.25) becomes (384, 576).
        /// </summary>
        internal void EnableMenu(double x, double y, int command)
        {
            if (DriveInvoker.JoinToolbox(command))
            {
                SelectStub();
            }
            else if (DriveInvoker.SaveDisk(command))
            {
                ToggleAction((int)(x * 256.0), (int)(y * 256.0));
            }
            else if (DriveInvoker.ReduceClient(command))
            {
                EditProcess((int)(x * 256.0), (int)(y * 256.0));
            }
        }

        /// <summary>
        /// Move-to. With clipping, any open subpath is closed first and the point is stored as both
        /// clip start and last point. The subpath only starts here when the point is inside the
        /// box; otherwise it starts at the first point that a later clipped segment produces.
        /// </summary>
        internal void ToggleAction(int x, int y)
        {
            if (clipEnabled)
            {
                // When the accumulator reports UpdateDialog, the whole state is reset before the
                // new subpath begins.
                if (categoryEnabled.UpdateDialog)
                {
                    SortEditor();
                }

                if (pathState == PathState.Open)
                {
                    SelectStub();
                }

                clipLastX = clipStartX = x;
                clipLastY = clipStartY = y;
                // None means there is no current point, so NavigateActivator ignores lines until
                // RemoveMethod runs.
                pathState = PathState.None;

                clipCode = SelectDisk(x, y, clipBox);
                if (clipCode == 0)
                {
                    RemoveMethod(x, y);
                }
            }
            else
            {
                RemoveMethod(x, y);
            }
        }

        #region Line Methods

        /// <summary>
        /// Line-to; it goes through the clipper only when a clip box is set.
        /// </summary>
        internal void EditProcess(int x, int y)
        {
            if (clipEnabled)
            {
                AddControl(x, y);
            }
            else
            {
                NavigateActivator(x, y);
            }
        }

        /// <summary>
        /// Closes the subpath and does nothing unless one is open. With clipping, the closing edge
        /// back to the move-to point is clipped first, and then CleanEmulator adds the final edge
        /// to the subpath start.
        /// </summary>
        internal void SelectStub()
        {
            if (pathState != PathState.Open)
            {
                return;
            }

            if (clipEnabled)
            {
                AddControl(clipStartX, clipStartY);
            }

            CleanEmulator();
        }
        #endregion

        #region Coverage

        /// <summary>
        /// Converts an accumulated area into an alpha from 0 to 255. Shifting by 9 maps a coverage
        /// sum of 256 to 256, and the sign only reflects edge direction, so it is dropped. Even-odd
        /// fill folds the value with period 512, so 300 becomes 212 and 600 becomes 88. Without
        /// anti-aliasing the value is thresholded at 127, and winding overlaps above 255 are
        /// clamped.
        /// </summary>
        internal int BuildDomain(int area, bool noAntialias)
        {
            var alpha = area >> 9;
            if (alpha < 0)
                alpha = -alpha;

            if (fillMode == PdfFillMode.Alternate)
            {
                alpha &= 511;
                if (alpha > 256)
                    alpha = 512 - alpha;
            }

            if (noAntialias)
                alpha = alpha > 127 ? 255 : 0;

            if (alpha > 255)
                alpha = 255;

            return alpha;
        }

        #endregion Coverage

        #region Bitmap methods

        /// <summary>
        /// Prepares the sweep. It closes any open subpath, lets the accumulator finish through
        /// JoinToolbox and returns false when that yields no cells, in which case InsertPartition
        /// must not be called. Otherwise the first row to emit is the accumulator's previousOutput.
        /// </summary>
        internal bool SearchComponent()
        {
            SelectStub();
            categoryEnabled.JoinToolbox();
            if (categoryEnabled.BuildNetwork == null)
            {
                return false;
            }

            currentRow = categoryEnabled.previousOutput;

            return true;
        }

        #region DrawBitmap

        /// <summary>
        /// Fills scanline with the next non-empty row and returns true, or returns false once
        /// currentRow passes the accumulator's last row, timerList. Rows whose cells produce no
        /// spans are skipped inside the loop.
        /// </summary>
        internal bool InsertPartition(ConfigDesigner scanline, bool noAntialias)
        {
            bool cont = true;
            while (cont)
            {
                if (currentRow > categoryEnabled.timerList)
                {
                    cont = false;
                    break;
                }

                scanline.SaveDisk(currentRow);

                // The row's cells are linked through address; consecutive cells that share an x
                // are merged below.
                var pixel = categoryEnabled.EnableMenu((uint)currentRow);

                // coverage is a running total across the whole row, so each cell's wrapperHandle
                // affects every pixel to its right.
                int coverage = 0;

                while (pixel != null)
                {
                    int x = pixel.dataEnabled;
                    int cover = pixel.wrapperList;
                    coverage += pixel.wrapperHandle;
                    while ((pixel = pixel.address) != null)
                    {
                        if (pixel.dataEnabled != x)
                            break;
                        cover += pixel.wrapperList;
                        coverage += pixel.wrapperHandle;
                    }

                    // The merged cell's own pixel gets the running total minus its wrapperList
                    // share. For example, coverage 256 and a wrapperList sum of 65536 give (131072
                    // - 65536) >> 9 = 128.
                    if (cover != 0)
                    {
                        int alpha1 = BuildDomain((coverage << (8 + 1)) - cover, noAntialias);
                        if (alpha1 != 0)
                            scanline.ReduceClient(x, alpha1);
                        x++;
                    }

                    // Pixels strictly between this cell and the next one get the plain running
                    // total as one solid run.
                    if (pixel != null && pixel.dataEnabled > x)
                    {
                        int alpha2 = BuildDomain(coverage << (8 + 1), noAntialias);
                        if (alpha2 != 0)
                            scanline.BuildNetwork(x, pixel.dataEnabled - x, alpha2);
                    }
                }

                // Stops at the first row that produced spans; currentRow is advanced after the
                // loop, so the next call resumes at the following row.
                if (scanline.SelectNode() != 0)
                    break;
                currentRow ++;
            }

            if (cont)
            {
                // Hands the row number to the scanline before the row counter moves on.
                scanline.TestCommand(currentRow);
                currentRow ++;
            }

            return cont;
        }
        #endregion

        /// <summary>
        /// Rewinds the path with HideNode(dx) and feeds every vertex to EnableMenu until
        /// DriveInvoker.TestCommand recognizes the stop command.
        /// </summary>
        internal void AllocateView(CommandType path, int dx = 0)
        {
            double x, y;
            x = y = 0;

            path.HideNode(dx);
            int command;

            while (!DriveInvoker.TestCommand(command = path.UpdateDialog(ref x, ref y)))
            {
                EnableMenu(x, y, command);
            }
        }

        /// <summary>
        /// Runs the same loop for the BuilderManager path source.
        /// </summary>
        internal void AllocateView(BuilderManager path, int dx = 0)
        {
            double x, y;
            x = y = 0;

            path.HideNode(dx);
            int command;

            while (!DriveInvoker.TestCommand(command = path.UpdateDialog(ref x, ref y)))
            {
                EnableMenu(x, y, command);
            }
        }

        /// <summary>
        /// Works like AllocateView, but maps each vertex through ctm first, so the path can be
        /// given in user space.
        /// </summary>
        internal void FindDialog(CommandType path, PdfMatrix ctm, int dx = 0)
        {
            double x, y;
            x = y = 0;

            path.HideNode(dx);
            int command;

            while (!DriveInvoker.TestCommand(command = path.UpdateDialog(ref x, ref y)))
            {
                ctm.TransformPoint(ref x, ref y);
                EnableMenu(x, y, command);
            }
        }
        #endregion

        #endregion

        #region Private methods


        /// <summary>
        /// None: no current point. Open: a subpath has started and is receiving lines. Closed: the
        /// last subpath was closed, and a later line-to reopens it without a new move.
        /// </summary>
        private enum PathState
        {
            None,
            Open,
            Closed
        }

        private enum AlphaLimits
        {
            Full = 256,
            Max = 255,
            Period = 512,
            PeriodMask = 511
        }

        /// <summary>
        /// Starts a subpath: it closes any open subpath, sends a move to the accumulator and
        /// records the start for the eventual closing edge.
        /// </summary>
        private void RemoveMethod(int x, int y)
        {
            if (pathState == PathState.Open)
            {
                CleanEmulator();
            }

            categoryEnabled.GenerateXmlFile(x, y);

            subpathX = x;
            subpathY = y;

            pathState = PathState.Open;
        }

        /// <summary>
        /// Adds a line to the accumulator. The line is ignored when there is no current point, and
        /// after a close it marks the subpath open again.
        /// </summary>
        private void NavigateActivator(int x, int y)
        {
            if (pathState == PathState.None)
            {
                return;
            }

            categoryEnabled.SortEditor(x, y);
            pathState = PathState.Open;
        }

        /// <summary>
        /// Sends the closing line back to the subpath start and marks the subpath Closed; repeated
        /// calls add nothing.
        /// </summary>
        internal void CleanEmulator()
        {
            if (pathState == PathState.Open)
            {
                categoryEnabled.SortEditor(subpathX, subpathY);
                pathState = PathState.Closed;
            }
        }

        /// <summary>
        /// Clipped line-to. With equal outcodes, a segment inside the box is passed through, and
        /// one that stays in the same outside region adds nothing. With different outcodes, the
        /// segment from the last point is clipped and each resulting point starts or continues the
        /// subpath. The last point and outcode are updated in every case, so the next segment
        /// starts from the unclipped end.
        /// </summary>
        internal void AddControl(int x2, int y2)
        {
            int code = SelectDisk(x2, y2, clipBox);

            if (clipCode == code)
            {
                if (code == 0)
                {
                    if (pathState == PathState.None)
                    {
                        RemoveMethod(x2, y2);
                    }
                    else
                    {
                        NavigateActivator(x2, y2);
                    }
                }
            }
            else
            {
                // OrderConnection writes at most three points, so four slots are enough.
                int[] x = new int[4];
                int[] y = new int[4];

                int count = OrderConnection(clipLastX, clipLastY, x2, y2, clipBox, x, y);
                int index = 0;
                while (count-- > 0)
                {
                    if (pathState == PathState.None)
                    {
                        RemoveMethod(x[index], y[index]);
                    }
                    else
                    {
                        NavigateActivator(x[index], y[index]);
                    }

                    index++;
                }
            }

            clipCode = code;
            clipLastX = x2;
            clipLastY = y2;
        }

        #endregion Private methods

        #region Liang - Barsky

        /// <summary>
        /// Builds the outcode: 1 means x &gt; X2, 2 means y &gt; Y2, 4 means x &lt; X1 and 8 means
        /// y &lt; Y1. A point with x &lt; X1 and y &lt; Y1 gives 4 | 8 = 12, and 0 means inside or
        /// on an edge.
        /// </summary>
        internal int SelectDisk(int x, int y, BoundingBox box)
        {
            int x1code = (x < box.X1) ? 1 : 0;
            int y1code = (y < box.Y1) ? 1 : 0;

            int x2code = (x > box.X2) ? 1 : 0;
            int y2code = (y > box.Y2) ? 1 : 0;

            int code = x2code | (y2code << 1) | (x1code << 2) | (y1code << 3);

            return code;
        }

        /// <summary>
        /// Clips the segment from (x11, y11) to (x22, y22) against box in Liang–Barsky fashion,
        /// writes the points to emit into x and y and returns how many there are. Along P1 + t·(dx,
        /// dy), tl and tb are where the segment reaches the near vertical and horizontal edges.
        /// Besides true entry and exit points, it emits box corners when the segment passes a
        /// corner region. For a box from 0 to 100 and the segment (-50, 50) to (150, 50): tl =
        /// 0.25, tb is hugely negative and t3 = 0.75, which gives (0, 50) and (100, 50).
        /// </summary>
        internal int OrderConnection(int x11, int y11, int x22, int y22, BoundingBox box, int[] x, int[] y)
        {
            double dx = x22 - x11;
            double dy = y22 - y11;

            double top = box.Y1;
            double bottom = box.Y2;
            double left = box.X1;
            double right = box.X2;

            int ret_val = 0;
            int index = 0;

            // A zero delta becomes ±1e-30, so the division yields a huge parameter instead of
            // dividing by zero, and that axis then does not limit the clip.
            if (dx == 0)
            {
                // vertical line
                dx = ((x11 > left) ? -1e-30F : 1e-30F);
            }

            float txl, txr;
            double tyb, tyt;

            if (dx > 0)
            {
                txl = (float)left;
                txr = (float)right;
            }
            else
            {
                txl = (float)right;
                txr = (float)left;
            }

            double tl = (txl - x11) / dx;

            if (dy == 0)
            {
                // horizontal line
                dy = ((y11 > top) ? -1e-30F : 1e-30F);
            }

            if (dy > 0)
            {
                tyb = top;
                tyt = bottom;
            }
            else
            {
                tyb = bottom;
                tyt = top;
            }

            double tb = (tyb - y11) / dy;

            double t1, t2;

            if (tl < tb)
            {
                t1 = tl;
                t2 = tb;
            }
            else
            {
                t1 = tb;
                t2 = tl;
            }

            // t1 > 1 means the segment ends before reaching either near edge, so nothing is
            // emitted.
            if (t1 <= 1)
            {
                // When 0 < t1 ≤ 1 the segment crosses the first near edge line, and the near
                // corner (txl, tyb) is emitted.
                if (0 < t1)
                {
                    x[index] = (int)txl;
                    y[index] = (int)tyb;
                    index++;
                    ret_val++;
                }

                if (t2 <= 1)
                {
                    double txr1 = (txr - x11) / dx;
                    double tyt1 = (tyt - y11) / dy;

                    // t3 is the earlier far-edge parameter; t2 ≤ t3 means the segment actually
                    // passes through the box.
                    double t3 = (txr1 < tyt1) ? txr1 : tyt1;

                    if (t2 > 0 || t3 > 0)
                    {
                        if (t2 <= t3)
                        {
                            if (t2 > 0)
                            {
                                // The entry lies on whichever near edge is reached later. Adding
                                // 0.5 before the int cast rounds non-negative values to the
                                // nearest integer.
                                if (tl > tb)
                                {
                                    x[index] = (int)(txl + 0.5);
                                    y[index] = (int)(y11 + dy * tl + 0.5);
                                }
                                else
                                {
                                    x[index] = (int)(x11 + dx * tb + 0.5);
                                    y[index] = (int)(tyb + 0.5);
                                }
                                index++;
                                ret_val++;
                            }

                            // The exit lies on the nearer far edge, or is the segment's own end
                            // point when the segment finishes inside.
                            if (t3 < 1)
                            {
                                if (txr1 < tyt1)
                                {
                                    x[index] = (int)(txr + 0.5);
                                    y[index] = (int)(y11 + dy * txr1 + 0.5);
                                }
                                else
                                {
                                    x[index] = (int)(x11 + dx * tyt1 + 0.5);
                                    y[index] = (int)(tyt + 0.5);
                                }
                            }
                            else
                            {
                                x[index] = x22;
                                y[index] = y22;
                            }

                            index++;
                            ret_val++;
                        }
                        else
                        {
                            // The segment passes outside the box, so a single box corner is
                            // emitted instead.
                            if (tl > tb)
                            {
                                x[index] = (int)(txl + 0.5);
                                y[index] = (int)(tyt + 0.5);
                            }
                            else
                            {
                                x[index] = (int)(txr + 0.5);
                                y[index] = (int)(tyb + 0.5);
                            }

                            index++;
                            ret_val++;
                        }
                    }
                }
            }

            return ret_val;
        }

        #endregion Liang - Barsky

        #region Pen

        /// <summary>
        /// Strokes path with the pen settings in context and rasterizes the outline transformed by
        /// ctm. Widths are in user space. If the width times the ctm factor from
        /// SymbolStream.ReduceTreeNode is below 0.3, the width is raised so that the product is 1;
        /// factor 2 and width 0.1 give 0.5. With shrinkWidth, widths of 1 or more are cut to 70%.
        /// </summary>
        internal void HideContext(BuilderManager path, StrokeContext context, PdfMatrix ctm,
            double scale = 1.0, bool line = false, bool shrinkWidth = false)
        {
            double scalingVector = SymbolStream.ReduceTreeNode(ctm);

            double width = context.LineWidth;

            if (width * scalingVector < 0.3)
            {
                width = 1.0 / scalingVector;
            }
            if (width >= 1.0 && shrinkWidth) width *= 0.7;

            // Solid line: the stroke converter reads the path directly.
            if (context.DashPattern == null || context.DashPattern.Length == 0)
            {
                strokeStyle.ReduceFunction();
                strokeStyle.DisconnectSelection = context.LineJoin;
                strokeStyle.RegisterResource = context.LineCap;
                strokeStyle.SelectDisk = (float)context.MiterLimit;
                strokeStyle.AddControl = (float)width;

                strokeConverter.ReduceClient(path, strokeStyle);
                FindDialog(strokeConverter, ctm);
                return;
            }

            MemoryList strokePath = new MemoryList();
            double[] dashPattern = context.DashPattern;
            
            // An odd-length array is repeated once, so [3] becomes [3, 3] and [2, 1, 4] becomes
            // [2, 1, 4, 2, 1, 4], which gives every dash an off length.
            if (dashPattern.Length % 2 == 1)
            {
                // if list of dash array is odd repeat the values for correct results
                double[] newDashPattern = new double[dashPattern.Length * 2];
                System.Array.Copy(dashPattern, 0, newDashPattern, 0, dashPattern.Length);
                System.Array.Copy(dashPattern, 0, newDashPattern, dashPattern.Length, dashPattern.Length);
                dashPattern = newDashPattern;
            }

            for (var index = 0; index < dashPattern.Length; index += 2)
            {
                double on = dashPattern[index];
                // Near-zero dashes become 0.1 and negative gaps become 0 before both are
                // multiplied by scale.
                if (on <= 0.000001f)
                    on = 0.1f;
                double off = dashPattern[index + 1];
                if (off < 0)
                    off = 0;
                strokePath.FindDialog(on * scale, off * scale);
            }

            // The phase is scaled the same way as the lengths.
            strokePath.RemoveMethod(context.DashPhase * scale);

            strokeStyle.ReduceFunction();
            strokeStyle.DisconnectSelection = context.LineJoin;
            strokeStyle.RegisterResource = context.LineCap;
            strokeStyle.SelectDisk = (float)context.MiterLimit;
            strokeStyle.AddControl = (float)width;

            // Dashing is applied to the path first and stroking to the dashed result;
            // strokeConverter stays the outer stage that is passed to FindDialog.
            var dashedPath = new CommandType();
            dashedPath.ReduceClient(path, strokePath);
            strokeConverter.ReduceClient(dashedPath, strokeStyle);
            FindDialog(strokeConverter, ctm); 
        }

        #endregion Pen
    }
}
