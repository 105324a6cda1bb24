/*
 * Turns path commands into rows of coverage values for a scanline fill. Coordinates are scaled by
 * 256 to fixed point, optionally clipped against a box, and passed to messageCache as move, line
 * and close edges. After QuoteRegistry ends the path, each HideDockingPane call turns the cells of
 * the next non-empty scanline into pixels and spans on a row. FreeProject strokes a path, dashed
 * if a pattern is set, and feeds the transformed result through the same commands.
 */
using System;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ReferenceManager
    {
        const int VECTOR_UNINIT = 0;
        const int VECTOR_CURVE = 1;
        const int VECTOR_LINE = 2;

        enum VectorResolver
        {
            STROKE_ONE = 256,
            FILL_ONE = 255,
            STROKE_DOUBLE = 512,
            FILL_DOUBLE = 511
        }

        AssemblyLayout _flattener;
        ToolboxEventArgs _path;
        DatabaseService _pipe;
        FunctionEventArgs _pen;

        /// <summary>
        /// Fill rule that LoadMenu applies; ListEmulator resets it to NonZero.
        /// </summary>
        PdfFillMode _windingType = PdfFillMode.NonZero;
        /// <summary>
        /// Start of the subpath currently open in messageCache, which is the target of the closing
        /// edge in ExitPlugin.
        /// </summary>
        int _startX = 0;
        int _startY = 0;


        /// <summary>
        /// None before any subpath starts, Open after a move or line, and Closed after the closing
        /// edge; the emit methods check it to decide what to send.
        /// </summary>
        FormSettings _lastAddSegmentType = FormSettings.None;

        /// <summary>
        /// Clip box in 1/256 units, consulted only while _hasXPath is true.
        /// </summary>
        BoundingBox _clipKey;

        enum FormSettings
        {
            None,
            Open,
            Closed
        }


        bool _hasXPath = false;

        /// <summary>
        /// Clip outcode of the previous point, compared with the new point's outcode in
        /// ClearSelection.
        /// </summary>
        int _currentVectorState;


        /// <summary>
        /// Last move point in clipped mode, which ResolveMenu closes back to through the clipper.
        /// </summary>
        int _moveX;
        int _moveY;

        int _lastX;
        int _lastY;

        int _scanline;


        internal ConditionSettings messageCache;

        internal ReferenceManager(ConditionSettings cache)
        {
            _clipKey = new BoundingBox();
            messageCache = cache;

            _flattener = new AssemblyLayout();
            _path = new ToolboxEventArgs();

            _pipe = new DatabaseService(_flattener, _path);
            _pen = new FunctionEventArgs();
        }

        internal void DetachFunction(PdfFillMode windingType)
        {
            _windingType = windingType;
        }

        /// <summary>
        /// Clears messageCache and all path state, including _hasXPath, so a clip box must be set
        /// again afterwards; the flattener and path stages are reset too.
        /// </summary>
        internal void ListEmulator()
        {
            messageCache.DetachFunction();

            _windingType = PdfFillMode.NonZero;
            _startX = 0;
           
            _startY = 0;

           
            _lastAddSegmentType = FormSettings.None;

            _hasXPath = false;

            _lastAddSegmentType = FormSettings.None;

            _flattener.OpenDatabase(); 
            _path.OpenDatabase();
        }

        /// <summary>
        /// Example: x1 = 1.5 stores 384; any part below 1/256 is truncated.
        /// </summary>
        internal void LoadReference(double x1, double y1, double x2, double y2)
        {
            _clipKey.X1 = (int)(x1*256);  
            _clipKey.Y1 = (int)(y1*256);  
            _clipKey.X2 = (int)(x2*256);  
            _clipKey.Y2 = (int)(y2*256);  

            _hasXPath = true;
        }

        /// <summary>
        /// Dispatches one command by its kind v: the first PageList test closes the subpath, the
        /// second moves and the third draws a line, each after scaling by 256.
        /// </summary>
        internal void EditProject(double x, double y, int v)
        {
            if (PageList.EditProject(v))
            {
                ResolveMenu();
                return;
            }
            if (PageList.RebuildSymbol(v))
            {
                SearchQueue((int)(x*256), (int)(y*256));
                return;
            }
            if (PageList.CopyBitmap(v))
            {
                DisableControl((int)(x*256), (int)(y*256));
            }
        }

        internal void SearchQueue(int x, int y)
        {
            if (_hasXPath)
            {
                // Resets the path while keeping the fill rule and the clip flag, which
                // ListEmulator would otherwise clear.
                if (messageCache.LoadAction)
                {
                    PdfFillMode windingType = _windingType;
                    ListEmulator();
                    _windingType = windingType;
                    _hasXPath = true;
                }

                // A new move implicitly closes an open subpath first.
                if (_lastAddSegmentType == FormSettings.Open)
                {
                    ResolveMenu();
                }

                // The move is recorded even when it lies outside the clip, so the next line can be
                // clipped from it. An outside move starts no subpath, and ClearSelection then
                // starts one at the first point the clipper yields.
                _lastX = _moveX = x; 
                _lastY = _moveY = y;

                _lastAddSegmentType = FormSettings.None;
                _currentVectorState = Clip(x, y, _clipKey);
                if (_currentVectorState == 0)
                {
                    // inside the clip, the move can be emitted
                    AddControl(x, y);
                }
            }
            else
            {
                AddControl(x, y);
            }

        }

        internal void DisableControl(int x, int y)
        {
            if (_hasXPath)
            {
                ClearSelection(x, y);
            }
            else
            {
                ExitDrive(x, y);
            }
        }

        internal void ResolveMenu()
        {
            if (_lastAddSegmentType != FormSettings.Open)
                return;

            // In clipped mode the line back to the move point goes through the clipper first;
            // ExitPlugin then closes to _startX/_startY, the first emitted point, which can be a
            // clip point rather than the move point.
            if (_hasXPath)
            {
                ClearSelection(_moveX, _moveY);
            }

            ExitPlugin();
        }


        /// <summary>
        /// Turns a value with 9 fractional bits into a coverage from 0 to 255. The sign is dropped,
        /// so winding direction does not matter. Even-odd folds the value every 0x200, so 0x180
        /// gives 0x80. In tiled mode values above 127 become 255 and all others become 0.
        /// </summary>
        internal int LoadMenu(int x, bool tiled)
        {
            int covDiv16 = (x >> 9);

            if (covDiv16 < 0)
                covDiv16 = -covDiv16;

            if (_windingType == PdfFillMode.EvenOdd)
            {
                covDiv16 = covDiv16 & 0x1ff;
                if (covDiv16 > 0x100)
                    covDiv16 = 0x200 - covDiv16;
            }

            if (tiled)
            {
                covDiv16 = (covDiv16 > 127 ? 255 : 0);
            }

            if (covDiv16 > 0xff)
                covDiv16 = 0xff;

            return (covDiv16);
        }

        /// <summary>
        /// Must run before HideDockingPane: it closes any open subpath, lets messageCache finish
        /// its edge data and sets the starting row. It returns false when ClearProject is null, and
        /// then no row is set.
        /// </summary>
        internal bool QuoteRegistry()
        {
            ResolveMenu();
            
            messageCache.EditProject();

            if (messageCache.ClearProject == null)
            {
                return false;
            }

            _scanline = messageCache.addressCache;

            return true;
        }

        /// <summary>
        /// Returns true after emitting one non-empty row and stepping past it, skipping rows with
        /// no output; returns false once _scanline passes messageCache.timerHandle, so callers loop
        /// until false.
        /// </summary>
        internal bool HideDockingPane(MenuInvoker row, bool tiled)
        {
            bool finished = true;
            while (finished)
            {
                if (_scanline > messageCache.timerHandle)
                {
                    finished = false;
                }
                else
                {
                    row.RebuildSymbol(_scanline);

                    ServerOptions spline = messageCache.SearchQueue((uint)_scanline);

                    int covDiv16 = 0;
                    // Cells arrive as a list linked through namesList. Cells sharing an x are
                    // merged: their firstLine values are summed into xacc and their previousUrl
                    // values are added to covDiv16, which keeps running across the whole row.
                    while (spline != null)
                    {
                        int xstart = spline.parentMessage;
                        int xacc = spline.firstLine;
                        covDiv16 = covDiv16 + spline.previousUrl;

                        while ((spline = spline.namesList) != null)
                        {
                            if (spline.parentMessage != xstart)
                                break;

                            xacc = xacc + spline.firstLine;
                            covDiv16 = covDiv16 + spline.previousUrl;
                        }

                        if (xacc != 0)
                        {
                            // The pixel holding the cells gets the running cover, shifted to the
                            // same 9-bit scale, minus the summed area; the span start then moves
                            // one pixel right.
                            int m = LoadMenu((covDiv16 << 9) - xacc, tiled);
                            if (m != 0)
                            {
                                row.CopyBitmap(xstart, m);
                            }
                            xstart++;
                        }
                        // The gap up to the next cell's x is filled at the full running cover.
                        if (spline != null && spline.parentMessage > xstart)
                        {
                            int m = LoadMenu(covDiv16 << 9, tiled);
                            if (m != 0)
                            {
                                row.ClearProject(xstart, spline.parentMessage - xstart, m);
                            }
                        }
                    }
                    // Stops at the first row that produced output; the code after the loop then
                    // finishes that row and advances _scanline.
                    if (row.OpenAssembly() != 0)
                        break;

                    _scanline++;
                }
               
            }
            if (finished)
            {
                row.CheckDatabase(_scanline);
                _scanline++;
            }
            return finished;
        }

        internal void ViewStream(FunctionEventArgs iterator, int bw = 0)
        {
            double x = 0.0, y = 0.0;

            iterator.EnableTeltanex(bw);
            int seg_type;

            // Reads segments until PageList.CheckDatabase flags the end kind, passing each point
            // and its kind on unchanged.
            while (!PageList.CheckDatabase(seg_type = iterator.SaveDevice(ref x, ref y)))
            {
                EditProject(x, y, seg_type);
            }
        }

        internal void ViewStream(ConnectionEventArgs iterator, int bw = 0)
        {
            double x = 0.0, y = 0.0;

            iterator.EnableTeltanex(bw);
            int seg_type;

            while (!PageList.CheckDatabase(seg_type = iterator.SaveDevice(ref x, ref y)))
            {
                EditProject(x, y, seg_type);
            }
        }

        internal void ViewMethod(FunctionEventArgs flat, PdfMatrix ctm, int bw = 0)
        {
            double x = 0.0, y = 0.0;

            flat.EnableTeltanex(bw);
            int seg_type;

            // Same loop, but each point is mapped through ctm before EditProject scales it to
            // fixed point.
            while(!PageList.CheckDatabase(seg_type = flat.SaveDevice(ref x, ref y)))
            {
                ctm.TransformPoint(ref x, ref y);

                EditProject(x, y, seg_type);
            }
        }


        /// <summary>
        /// Starts a subpath at (x, y), first closing any open one, and records the start for the
        /// later close.
        /// </summary>
        void AddControl(int x, int y)
        {
            if (_lastAddSegmentType == FormSettings.Open)
                ExitPlugin();

            messageCache.ListEmulator(x, y);

            _startX = x;
            _startY = y;

            _lastAddSegmentType = FormSettings.Open;
        }

        /// <summary>
        /// Ignored until a subpath has been started; a line after a close marks the subpath open
        /// again.
        /// </summary>
        void ExitDrive(int x, int y)
        {
            if (_lastAddSegmentType == FormSettings.None)
                return;

            messageCache.LoadReference(x, y);

            _lastAddSegmentType = FormSettings.Open;
        }

        internal void ExitPlugin()
        {
            if (_lastAddSegmentType != FormSettings.Open)
                return;

            messageCache.LoadReference(_startX, _startY);

            _lastAddSegmentType = FormSettings.Closed;
        }

        internal void ClearSelection(int x, int y)
        {
            // Both points share an outcode. If both are inside they are emitted as a plain
            // segment; if both share an outside region, the whole segment lies beyond that edge
            // and is dropped.
            int currentVectorState = Clip(x, y, _clipKey);

            if (_currentVectorState == currentVectorState)
            {
                if (currentVectorState == 0)
                {
                    if (_lastAddSegmentType == FormSettings.None)
                        AddControl(x, y);
                    else
                        ExitDrive(x, y);
                }

                _currentVectorState = currentVectorState;

                _lastX = x;
                _lastY = y;

                return; // vector segment clipped completely, do not interrupt chain
            }

            int[] xpoints = new int[4];
            int[] ypoints = new int[4];

            // Cutter yields at most three points that stand in for the segment; the first starts a
            // subpath if none is open, and the rest become lines.
            int npoints = Cutter(_lastX, _lastY, x, y, _clipKey, xpoints, ypoints);

            int i = 0;
            while (npoints-- > 0)
            {
                if (_lastAddSegmentType == FormSettings.None)
                {
                    AddControl(xpoints[i], ypoints[i]);
                }
                else
                {
                    ExitDrive(xpoints[i], ypoints[i]);
                }

                i++;
            }

            _currentVectorState = currentVectorState;
            _lastX = x;
            _lastY = y;
        }

        /// <summary>
        /// Outcode bits are 1 for x &gt; X2, 2 for y &gt; Y2, 4 for x &lt; X1 and 8 for y &lt; Y1,
        /// and 0 means inside or on an edge; for example, x &lt; X1 with y &gt; Y2 gives 6.
        /// </summary>
        internal int Clip(int x, int y, BoundingBox b)
        {
            int c = x < b.X1 ? 1 : 0;
            int d = y < b.Y1 ? 1 : 0;
            int e = x > b.X2 ? 1 : 0;
            int f = y > b.Y2 ? 1 : 0;

            return e | (f << 1) | (c << 2) | (d << 3);
        }

        /// <summary>
        /// Works in the parameter t, which is 0 at (x0,y0) and 1 at (x1,y1); t0 and t1 are the
        /// smaller and larger near-edge parameters. It writes a near corner, the entry point, and
        /// the exit or end point, or a box corner when the segment misses the box, and returns how
        /// many points it wrote.
        /// </summary>
        internal int Cutter(int x0, int y0, int x1, int y1, BoundingBox clip, int[] xpoints, int[] ypoints)
        {
            int count = 0;
            double dx = x1 - x0, dy = y1 - y0;
            int crossed = 0;

            if (dx == 0)
            {
                // Chebychev x-norm is empty, so perturb it a bit
                dx = x0 > clip.X1 ? -1e-30f : 1e-30f;
            }

            float xleft, xright;

            if (dx > 0)
            {
                xleft = clip.X1;
                xright = clip.X2;
            }
            else
            {
                xleft = clip.X2;
                xright = clip.X1;
            }

            double t0x = (xleft - x0) / dx;

            if (dy == 0)
            {
                // Chebychev y-norm is empty, so perturb it a bit
                dy = y0 > clip.Y1 ? -1e-30f : 1e-30f;
            }

            double ytop;
            double ybot;

            if (dy > 0)
            {
                ytop = clip.Y1;
                ybot = clip.Y2;
            }
            else
            {
                ytop = clip.Y2;
                ybot = clip.Y1;
            }

            double t0y = (ytop - y0) / dy;

            //swap the bounds if needed
            double t0, t1;
            if (t0x < t0y)
            {
                t0 = t0x;
                t1 = t0y;
            }
            else
            {
                t0 = t0y;
                t1 = t0x;
            }


            // A positive smaller entry t means the start lies beyond both near edges, so the near
            // corner (xleft, ytop) is written first.
            if (t0 <= 1 && 0 < t0)//p0 outside clip
            {
                xpoints[count] = (int)xleft;
                ypoints[count] = (int)ytop;

                count++;
                crossed++;
            }

            // Example: box 0..1000 with the segment (-500,500) to (500,500) gives t0x = 0.5 and a
            // hugely negative t0y, so the test above fails. The entry (0,500) is written, and
            // since t1_2 = 1.5 the end point (500,500) follows, for a count of 2.
            if (t1 <= 1)//p1 intersects clip window
            {
                double t1x = ((xright - x0) / dx);
                double t1y = ((ybot - y0) / dy);

                double t1_2 = (t1x < t1y ? t1x : t1y);//the nearest point to intersect the clip wind

                if (t1 > 0 || t1_2 > 0)
                {
                    if (t1 <= t1_2)
                    {
                        if (t1 > 0)
                        {

                            if (t0x > t0y)
                            {
                                xpoints[count] = (int)(xleft + 0.5);
                                ypoints[count] = (int)(y0 + dy * t0x + 0.5);
                            }
                            else
                            {
                                xpoints[count] = (int)(x0 + dx * t0y + 0.5);
                                ypoints[count] = (int)(ytop + 0.5);
                            }

                            count++;
                            crossed++;
                        }

                        if (t1_2 < 1)
                        {
                            if (t1x < t1y)
                            {
                                xpoints[count] = (int)(xright + 0.5);
                                ypoints[count] = (int)(y0 + dy * t1x + 0.5);
                            }
                            else
                            {
                                xpoints[count] = (int)(x0 + dx * t1y + 0.5);
                                ypoints[count] = (int)(ybot + 0.5);
                            }
                        }
                        else
                        {
                            xpoints[count] = (int)(x1);
                            ypoints[count] = (int)(y1);
                        }

                        count++;
                        crossed++;
                    }
                    else
                    {
                        // The segment leaves through one edge line before reaching the other, so
                        // it misses the box, and a corner on the side it passes is written
                        // instead.
                        if (t0x > t0y)
                        {
                            xpoints[count] = (int)(xleft + 0.5);
                            ypoints[count] = (int)(ybot + 0.5);
                        }
                        else
                        {
                            xpoints[count] = (int)(xright + 0.5);
                            ypoints[count] = (int)(ytop + 0.5);
                        }

                        count++;
                        crossed++;
                    }
                }
            }
            return crossed;
        }

        /// <summary>
        /// Sets join, cap, miter limit and width on _pipe, puts a dasher in front when a dash
        /// pattern exists, and sends the pen's output through ViewMethod with the matrix.
        /// </summary>
        internal void FreeProject(ConnectionEventArgs iter, StrokeContext strokeState, PdfMatrix cmp, double flatness = 1, bool accumulate = false, bool isImage = false)
        {
            PdfMatrix ctm = cmp;
            double expansion = CommandStream.RebuildCondition(ctm);

            double width = strokeState.LineWidth;

            // Widths thinner than 0.3 after scaling are widened to one scaled unit; for example,
            // expansion 2 and width 0.1 give 0.2, so the width becomes 0.5.
            if (((width) * expansion < 0.3))
            {
                width = 1.0f / expansion;
            }

            if (width >= 1 && isImage)
            {
                width = width * 0.7;
            }

           
            if (strokeState.DashPattern == null || strokeState.DashPattern.Length == 0)
            {
                _pipe.ExitStore();
                _pipe.BatchBuildDirectory = strokeState.LineJoin;
                _pipe.JoinBuilder = strokeState.LineCap;
                _pipe.CleanTeltanex = (float)strokeState.MiterLimit;
                _pipe.UnregisterImage = (float)width;

                _pen.LoadAction(iter, _pipe);
                
            }
            else
            {
                PageDictionary dasher = new PageDictionary();

                double[] dashlist = strokeState.DashPattern;

                // An odd-length pattern is repeated once so that entries pair as dash and gap; for
                // example, [2,1,4] becomes [2,1,4,2,1,4].
                if (dashlist.Length % 2 == 1)
                {
                    double[] tmpDashList = new double[dashlist.Length * 2];
                    Array.Copy(dashlist, 0, tmpDashList, 0, dashlist.Length);
                    Array.Copy(dashlist, 0, tmpDashList, dashlist.Length, dashlist.Length);
                    dashlist = tmpDashList;
                }

                for(int i = 0; i < dashlist.Length; i+=2)
                {
                    double dash = dashlist[i];

                    if (dash <= 1e-6f)
                        dash = 0.1f;

                    double gap = dashlist[i + 1];

                    if (gap < 0)
                        gap = 0;

                    dasher.ReplaceControl(dash * flatness, gap * flatness);
                }

                dasher.ExitDrive(strokeState.DashPhase * flatness);

                _pipe.ExitStore();
                _pipe.BatchBuildDirectory = strokeState.LineJoin;
                _pipe.JoinBuilder = strokeState.LineCap;
                _pipe.CleanTeltanex = (float)strokeState.MiterLimit;
                _pipe.UnregisterImage = (float)width;

                // The chain runs iter, dasher, _pipe, then _pen, which ViewMethod reads.
                FunctionEventArgs dashed = new FunctionEventArgs();
                dashed.LoadAction(iter, dasher);
                _pen.LoadAction(dashed, _pipe);
            }

            ViewMethod(_pen, ctm); 
            
        }
    }
}
