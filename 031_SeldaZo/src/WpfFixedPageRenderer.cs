/*
 * Turns path geometry into a flat list of coded points. ConnectionHelper walks a GraphicPath's
 * operators and coordinates, optionally transforming them by a PdfMatrix. It records straight
 * segments directly and hands each cubic curve to a StreamManager, which subdivides it recursively
 * until each piece is flat enough and then yields the points one by one. The points
 * ConnectionHelper keeps come from a ToolbarProvider, a linked pool whose nodes are overwritten
 * after it is rewound, so a rewind changes points still held from the previous pass. The collected
 * points can be read back through PrintToolbar from the position set by Change, while SymbolInfo
 * separately binds a mask surface to a rectangle and forwards pixel and row lookups to it.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Ties a mask surface to a rectangle (offset and size) so pixel and row lookups need no
    /// geometry arguments from the caller.
    /// </summary>
    internal class SymbolInfo
    {
        #region Fields

        private int offsetX;

        private int offsetY;

        private int width;

        /// <summary>
        /// Stored but never passed on: neither lookup method forwards the height to the surface.
        /// </summary>
        private int height;

        internal IMaskRenderingSurface syncObjectHeader;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Leaves the surface null, so NavigateMemory and UnregisterBuilder throw
        /// NullReferenceException until DisablePackage supplies one.
        /// </summary>
        internal SymbolInfo()
        {
            offsetX = 0;
            offsetY = 0;
            width = 0;
            height = 0;
            syncObjectHeader = null;
        }

        internal SymbolInfo(IMaskRenderingSurface surface, int offsetX, int offsetY, int width, int height)
        {
            DisablePackage(surface, offsetX, offsetY, width, height);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Delegates the index computation to the surface, passing the stored offsets and width
        /// along with the pixel position.
        /// </summary>
        internal int NavigateMemory(int x, int y)
        {
            return syncObjectHeader.GetIndexForPixel(x, y, offsetX, offsetY, width);
        }

        /// <summary>
        /// Only offsetY is forwarded; the horizontal offset and the width are not applied to the
        /// returned line.
        /// </summary>
        internal byte[] UnregisterBuilder(int row)
        {
            return syncObjectHeader.GetMaskLine(row, offsetY);
        }

        /// <summary>
        /// Rebinds the instance in place, so one object can be reused for other surfaces or
        /// rectangles; the five-argument constructor calls it too.
        /// </summary>
        internal void DisablePackage(IMaskRenderingSurface surface, int offsetX, int offsetY, int width, int height)
        {
            this.syncObjectHeader = surface;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
            this.width = width;
            this.height = height;
        }

        #endregion Methods
    }

    /// <summary>
    /// Flattens one cubic Bézier curve into a list of points by recursive midpoint subdivision,
    /// then serves those points through a read cursor.
    /// </summary>
    internal class StreamManager
    {
        #region Fields

        /// <summary>
        /// Threshold under which a cross-product magnitude in LoadMemory counts as zero, meaning
        /// that control point lies on the chord line.
        /// </summary>
        private const double CollinearityEpsilon = 1.0000000031710769e-30;

        /// <summary>
        /// Set to 0.25 by DisablePackage; since the test compares squared cross products against
        /// this times the squared chord length, a piece passes when its control points lie within
        /// 0.5 units of the chord.
        /// </summary>
        private double distanceToleranceSquare;

        /// <summary>
        /// Limit, set to 4, on the summed absolute second differences used when all four points are
        /// collinear.
        /// </summary>
        private double manhattanTolerance;

        /// <summary>
        /// Read position into points for UncheckBookmark and ListMenu; AllocateAction,
        /// UnregisterBuilder and DisablePackage reset it to 0.
        /// </summary>
        private int pointIndex;

        private List<LineCollection> points;

        private DeviceTable pointFactory;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The arguments are ignored and pointFactory stays null, so DisablePackage has to run
        /// before any flattening.
        /// </summary>
        internal StreamManager(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, DeviceTable factory)
        {
            points = new List<LineCollection>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Empties the point list and rewinds the cursor, leaving the factory and tolerances
        /// unchanged.
        /// </summary>
        internal void UnregisterBuilder()
        {
            points.Clear();
            pointIndex = 0;
        }

        /// <summary>
        /// Flattens the curve in coordinates multiplied by scale, so the fixed tolerances act in
        /// scaled units and a larger scale yields more, finer segments. Example: with scale 4 the
        /// 0.5-unit tolerance equals 0.125 original units. With scale above 1, the results are
        /// divided back afterwards.
        /// </summary>
        internal void DisablePackage(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, DeviceTable factory)
        {
            pointFactory = factory;
            points.Clear();
            distanceToleranceSquare = 0.25;
            manhattanTolerance = 4;
            PrintToolbar(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);
            if (scale > 1)
            {
                int i = 0;
                while (i < points.Count)
                {
                    // The reader methods return dataPosition as x and activeNode as y, so both
                    // coordinates are restored here.
                    points[i].dataPosition = points[i].dataPosition / scale;
                    points[i].activeNode = points[i].activeNode / scale;
                    i++;
                }
            }
            pointIndex = 0;
        }

        internal void AllocateAction()
        {
            pointIndex = 0;
        }

        /// <summary>
        /// Returns 0 when no points remain, 1 for the first point of the list and 2 for every later
        /// one; once exhausted it keeps returning 0 until the cursor is rewound.
        /// </summary>
        internal int UncheckBookmark(ref double x, ref double y)
        {
            if (pointIndex >= points.Count)
            {
                return 0;
            }
            LineCollection aPoint = points[pointIndex++];
            x = aPoint.dataPosition;
            y = aPoint.activeNode;
            if (pointIndex != 1)
            {
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// Same protocol as UncheckBookmark, but also copies the point's previousVersion into
        /// flags; AttachAssistant merges that value into the code it records.
        /// </summary>
        internal int ListMenu(ref double x, ref double y, ref int flags)
        {
            if (pointIndex >= points.Count)
            {
                return 0;
            }
            LineCollection aPoint = points[pointIndex++];
            x = aPoint.dataPosition;
            y = aPoint.activeNode;
            flags = aPoint.previousVersion;
            if (pointIndex != 1)
            {
                return 2;
            }
            return 1;
        }

        internal int Change()
        {
            return points.Count;
        }

        /// <summary>
        /// Brackets the subdivision output with the exact start and end points, so the list starts
        /// at p1 and ends at p4 even where recursion stops at its depth cap.
        /// </summary>
        internal void PrintToolbar(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            points.Add(pointFactory.UncheckActivity(x1, y1, 0));
            LoadMemory(x1, y1, x2, y2, x3, y3, x4, y4, 0);
            points.Add(pointFactory.UncheckActivity(x4, y4, 0));
        }

        /// <summary>
        /// Splits the curve at t = 0.5 with de Casteljau midpoints: x12 to x34 are first-level
        /// midpoints, x123 and x234 second-level, and x1234 is the curve point shared by both
        /// halves. A piece that passes its flatness test adds one point and stops; otherwise both
        /// halves recurse.
        /// </summary>
        internal void LoadMemory(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
        {
            // Levels 0 to 12 may subdivide, giving at most 2^13 pieces; a call past the cap
            // returns without adding any point.
            if (level > 12)
            {
                return;
            }
            double x12 = (x1 + x2) / 2;
            double y12 = (y1 + y2) / 2;
            double x23 = (x2 + x3) / 2;
            double y23 = (y2 + y3) / 2;
            double x34 = (x3 + x4) / 2;
            double y34 = (y3 + y4) / 2;
            double x123 = (x12 + x23) / 2;
            double y123 = (y12 + y23) / 2;
            double x234 = (x23 + x34) / 2;
            double y234 = (y23 + y34) / 2;
            double x1234 = (x123 + x234) / 2;
            double y1234 = (y123 + y234) / 2;
            double dx = x4 - x1;
            double dy = y4 - y1;
            // Cross products of the chord (p1 to p4) with the vectors from p4 to each control
            // point: each control point's distance from the chord line times the chord length.
            double d2 = Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
            double d3 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
            // The case number marks which control points leave the chord line: 2 for p2, 1 for p3.
            // Example: chord (0,0) to (10,0) with p2 = (3,0.4) gives d2 = |(3-10)*0 - 0.4*10| = 4;
            // with p3 on the chord, case 2 applies and 16 <= 0.25*100 accepts the piece.
            switch (((d2 > CollinearityEpsilon) ? 2 : 0) + ((d3 > CollinearityEpsilon) ? 1 : 0))
            {
                case 0:
                    // All four points are on one line, which includes a zero-length chord where dx
                    // = dy = 0; the sum of second differences is zero for evenly spaced points,
                    // and when within tolerance only the curve midpoint is emitted.
                    if (Math.Abs(x1 + x3 - x2 - x2) + Math.Abs(y1 + y3 - y2 - y2) + Math.Abs(x2 + x4 - x3 - x3) + Math.Abs(y2 + y4 - y3 - y3) <= manhattanTolerance)
                    {
                        points.Add(pointFactory.UncheckActivity(x1234, y1234, 128));
                        return;
                    }
                    break;

                case 1:
                    // Only p3 deviates; dividing both sides by the squared chord length turns this
                    // into p3's distance from the chord being at most 0.5. The accepted point is
                    // the midpoint of the two control points, not of the curve.
                    if (d3 * d3 <= distanceToleranceSquare * (dx * dx + dy * dy))
                    {
                        points.Add(pointFactory.UncheckActivity(x23, y23, 128));
                        return;
                    }
                    break;

                case 2:
                    if (d2 * d2 <= distanceToleranceSquare * (dx * dx + dy * dy))
                    {
                        points.Add(pointFactory.UncheckActivity(x23, y23, 128));
                        return;
                    }
                    break;

                case 3:
                    // Both control points deviate, so their distances are summed before the
                    // comparison, which is stricter than testing each alone.
                    if ((d2 + d3) * (d2 + d3) <= distanceToleranceSquare * (dx * dx + dy * dy))
                    {
                        points.Add(pointFactory.UncheckActivity(x23, y23, 128));
                        return;
                    }
                    break;
            }
            // Left half first, then right half, so emitted points come out in curve order from p1
            // to p4.
            LoadMemory(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
            LoadMemory(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
        }

        #endregion Methods
    }

    /// <summary>
    /// Builds reasonHandle from GraphicPath data, flattening curves with its own StreamManager and
    /// taking point objects from a shared ToolbarProvider; the result is read back through the
    /// AddinDictionary overrides.
    /// </summary>
    internal class ConnectionHelper : AddinDictionary
    {
        #region Fields

        private StreamManager curveFlattener;

        private ToolbarProvider pointPool;

        private double flatnessScale;

        /// <summary>
        /// Recorded points in path order; AddRegistry reads activeNode as x, previousVersion as y
        /// and dataPosition as the code, matching how ToolbarProvider fills a reused point.
        /// </summary>
        internal List<TemplateConverter> reasonHandle;

        /// <summary>
        /// Cursor for PrintToolbar; it starts at 0 and changes only through reads and Change.
        /// </summary>
        private int readIndex;

        #endregion Fields

        #region Constructors

        internal ConnectionHelper(double scale, ToolbarProvider pool)
        {
            reasonHandle = new List<TemplateConverter>();
            flatnessScale = scale;
            pointPool = pool;
            // Created with dummy coordinates and no factory; each curve case calls DisablePackage
            // with real values before reading from it.
            curveFlattener = new StreamManager(0, 0, 0, 0, 0, 0, 0, 0, scale, null);
        }

        #endregion Constructors

        #region Methods

        private int AddRegistry(int index, ref double x, ref double y)
        {
            x = reasonHandle[index].activeNode;
            y = reasonHandle[index].previousVersion;
            return reasonHandle[index].dataPosition;
        }

        private int AddPackage(int index)
        {
            return reasonHandle[index].dataPosition;
        }

        /// <summary>
        /// Starts a new collection at a new flatness scale; readIndex and the pool are not rewound
        /// here, only by Change and ToolbarProvider.BatchBuildTemplate.
        /// </summary>
        internal void BatchBuildProject(double scale)
        {
            reasonHandle.Clear();
            flatnessScale = scale;
        }

        /// <summary>
        /// Returns 0 past the last point; otherwise fills x and y, returns the stored code and
        /// advances.
        /// </summary>
        internal override int PrintToolbar(ref double x, ref double y)
        {
            if (readIndex >= reasonHandle.Count)
            {
                return 0;
            }
            return AddRegistry(readIndex++, ref x, ref y);
        }

        /// <summary>
        /// Every recorded point comes from the pool, so its values change if the pool is rewound
        /// and that node is handed out again.
        /// </summary>
        internal void OrderMenu(double x, double y, int flags)
        {
            reasonHandle.Add(pointPool.UncheckActivity(x, y, flags));
        }

        /// <summary>
        /// Records a point with code 1; the path walkers use it for operator 0.
        /// </summary>
        internal void DisposeTextFile(double x, double y)
        {
            OrderMenu(x, y, 1);
        }

        /// <summary>
        /// Records a point with code 2; the path walkers use it for operator 1.
        /// </summary>
        internal void FormatTextFile(double x, double y)
        {
            OrderMenu(x, y, 2);
        }

        internal override void Change(int index)
        {
            readIndex = index;
        }

        /// <summary>
        /// Copies the flattener's points into reasonHandle, ORing each ListMenu result (1 for the
        /// curve's first point, 2 afterwards) with that point's own code. The reserved argument is
        /// not read.
        /// </summary>
        private void AttachAssistant(StreamManager flattener, int reserved = 0, bool joinFirst = true)
        {
            double x = 0;
            double y = 0;
            int flags;
            int pointFlags = 0;

            flattener.AllocateAction();

            // The loop's only exit is AssemblyList.AddPackage returning true for the code ListMenu
            // produced.
            while (!AssemblyList.AddPackage(flags = flattener.ListMenu(ref x, ref y, ref pointFlags)))
            {
                // When AssemblyList.BatchBuildProject accepts the code and joinFirst is set, a
                // point that follows already recorded points gets code 2 instead; the single &
                // evaluates both operands.
                if (AssemblyList.BatchBuildProject(flags) & joinFirst)
                {
                    if (reasonHandle.Count > 0)
                    {
                        flags = 2 | pointFlags;
                    }
                }
                OrderMenu(x, y, flags | pointFlags);
            }
        }

        internal void AttachFunction()
        {
            if (reasonHandle.Count > 0)
            {
                // Acts only on a non-empty list, and only when AssemblyList.LoadMemory accepts the
                // last recorded point's code.
                if (AssemblyList.LoadMemory(AddPackage(reasonHandle.Count - 1)))
                {
                    OrderMenu(0, 0, 79);
                }
            }
        }

        /// <summary>
        /// Walks gp's operators from OperatorsStart for OperatorsCount entries while a separate
        /// index consumes gp.Points from PointsStart: operators 0 and 1 take two values, 2 takes
        /// six, 3 and 4 take four, 5 takes none. Each point is transformed by matrix before use;
        /// operator values outside 0 to 5 consume nothing.
        /// </summary>
        internal void PrintMemory(GraphicPath gp, PdfMatrix matrix, bool closePath, DeviceTable pointFactory)
        {
            double curPtX = 0, curPtY = 0;
            double ctrlPt1X, ctrlPt1Y, ctrlPt2X, ctrlPt2Y, destPtX, destPtY;

            int i = gp.PointsStart;
            int j;

            for (j = gp.OperatorsStart; j < gp.OperatorsStart + gp.OperatorsCount; j++)
            {
                switch (gp.Operators[j])
                {
                    case 0:
                        // The current point is kept in transformed coordinates, because the curve
                        // cases pass it to the flattener without transforming it again.
                        curPtX = gp.Points[i++];
                        curPtY = gp.Points[i++];
                        matrix.TransformPoint(ref curPtX, ref curPtY);
                        DisposeTextFile(curPtX, curPtY);
                        break;

                    case 1:
                        curPtX = gp.Points[i++];
                        curPtY = gp.Points[i++];
                        matrix.TransformPoint(ref curPtX, ref curPtY);
                        FormatTextFile(curPtX, curPtY);
                        break;

                    case 2:
                        ctrlPt1X = gp.Points[i++];
                        ctrlPt1Y = gp.Points[i++];
                        ctrlPt2X = gp.Points[i++];
                        ctrlPt2Y = gp.Points[i++];
                        destPtX = gp.Points[i++];
                        destPtY = gp.Points[i++];

                        matrix.TransformPoint(ref ctrlPt1X, ref ctrlPt1Y);
                        matrix.TransformPoint(ref ctrlPt2X, ref ctrlPt2Y);
                        matrix.TransformPoint(ref destPtX, ref destPtY);

                        curveFlattener.DisablePackage(curPtX, curPtY, ctrlPt1X, ctrlPt1Y, ctrlPt2X, ctrlPt2Y, destPtX, destPtY, flatnessScale, pointFactory);
                        AttachAssistant(curveFlattener, 0, true);
                        curPtX = destPtX;
                        curPtY = destPtY;
                        break;

                    case 3:
                        ctrlPt2X = gp.Points[i++];
                        ctrlPt2Y = gp.Points[i++];
                        destPtX = gp.Points[i++];
                        destPtY = gp.Points[i++];

                        matrix.TransformPoint(ref ctrlPt2X, ref ctrlPt2Y);
                        matrix.TransformPoint(ref destPtX, ref destPtY);

                        // Operator 3 uses the current point as the first control point, so only
                        // the second control point and the destination are read.
                        curveFlattener.DisablePackage(curPtX, curPtY, curPtX, curPtY, ctrlPt2X, ctrlPt2Y, destPtX, destPtY, flatnessScale, pointFactory);
                        AttachAssistant(curveFlattener, 0, true);

                        curPtX = destPtX;
                        curPtY = destPtY;
                        break;

                    case 4:
                        ctrlPt1X = gp.Points[i++];
                        ctrlPt1Y = gp.Points[i++];
                        destPtX = gp.Points[i++];
                        destPtY = gp.Points[i++];
                        matrix.TransformPoint(ref ctrlPt1X, ref ctrlPt1Y);
                        matrix.TransformPoint(ref destPtX, ref destPtY);
                        // Operator 4 repeats the destination as the second control point.
                        curveFlattener.DisablePackage(curPtX, curPtY, ctrlPt1X, ctrlPt1Y, destPtX, destPtY, destPtX, destPtY, flatnessScale, pointFactory);
                        AttachAssistant(curveFlattener, 0, true);

                        curPtX = destPtX;
                        curPtY = destPtY;
                        break;

                    case 5:
                        AttachFunction();
                        break;
                }
            }

            // When closePath is set, the end handling of operator 5 runs once more after all
            // operators.
            if (closePath)
            {
                AttachFunction();
            }
        }

        /// <summary>
        /// Same walk as PrintMemory without a matrix, so coordinates are recorded exactly as stored
        /// in gp.
        /// </summary>
        internal void ShowBuilder(GraphicPath gp, bool closePath, DeviceTable pointFactory)
        {
            double curPtX = 0, curPtY = 0;
            double ctrlPt1X, ctrlPt1Y, ctrlPt2X, ctrlPt2Y, destPtX, destPtY;

            int i = gp.PointsStart;
            int j = gp.OperatorsStart;

            while (j < gp.OperatorsStart + gp.OperatorsCount)
            {
                switch (gp.Operators[j])
                {
                    case 0:
                        curPtX = gp.Points[i++];
                        curPtY = gp.Points[i++];
                        DisposeTextFile(curPtX, curPtY);
                        break;

                    case 1:
                        curPtX = gp.Points[i++];
                        curPtY = gp.Points[i++];
                        FormatTextFile(curPtX, curPtY);
                        break;

                    case 2:
                        ctrlPt1X = gp.Points[i++];
                        ctrlPt1Y = gp.Points[i++];
                        ctrlPt2X = gp.Points[i++];
                        ctrlPt2Y = gp.Points[i++];
                        destPtX = gp.Points[i++];
                        destPtY = gp.Points[i++];

                        curveFlattener.DisablePackage(curPtX, curPtY, ctrlPt1X, ctrlPt1Y, ctrlPt2X, ctrlPt2Y, destPtX, destPtY, flatnessScale, pointFactory);
                        AttachAssistant(curveFlattener, 0, true);
                        curPtX = destPtX;
                        curPtY = destPtY;
                        break;

                    case 3:
                        ctrlPt2X = gp.Points[i++];
                        ctrlPt2Y = gp.Points[i++];
                        destPtX = gp.Points[i++];
                        destPtY = gp.Points[i++];

                        curveFlattener.DisablePackage(curPtX, curPtY, curPtX, curPtY, ctrlPt2X, ctrlPt2Y, destPtX, destPtY, flatnessScale, pointFactory);
                        AttachAssistant(curveFlattener, 0, true);

                        curPtX = destPtX;
                        curPtY = destPtY;
                        break;

                    case 4:
                        ctrlPt1X = gp.Points[i++];
                        ctrlPt1Y = gp.Points[i++];
                        destPtX = gp.Points[i++];
                        destPtY = gp.Points[i++];
                        curveFlattener.DisablePackage(curPtX, curPtY, ctrlPt1X, ctrlPt1Y, destPtX, destPtY, destPtX, destPtY, flatnessScale, pointFactory);
                        AttachAssistant(curveFlattener, 0, true);
                        curPtX = destPtX;
                        curPtY = destPtY;
                        break;

                    case 5:
                        AttachFunction();
                        break;
                }

                j++;
            }

            if (closePath)
            {
                AttachFunction();
            }
        }

        #endregion Methods
    }

    /// <summary>
    /// Pool of linked TemplateConverter points that are reused between runs.
    /// </summary>
    internal class ToolbarProvider
    {
        #region Fields

        /// <summary>
        /// Sentinel node built as (0,0,0); it is never returned, and the reusable chain hangs from
        /// its firstUserData.
        /// </summary>
        private TemplateConverter head;

        /// <summary>
        /// Last node handed out; the next request returns its successor.
        /// </summary>
        private TemplateConverter current;

        #endregion Fields

        #region Constructors

        internal ToolbarProvider()
        {
            CloneSelection();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns the next point of the pool, creating it when the pool is exhausted.
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <param name="flags">flags</param>
        /// <returns>The point set to (x, y, flags).</returns>
        internal TemplateConverter UncheckActivity(double x, double y, int flags)
        {
            TemplateConverter point = current.firstUserData;
            if (point == null)
            {
                point = new TemplateConverter(x, y, flags);
                current.firstUserData = point;
            }
            else
            {
                // A node left from an earlier pass is overwritten in place, so anyone still
                // holding it sees the new values.
                point.activeNode = x;
                point.previousVersion = y;
                point.dataPosition = flags;
            }
            current = current.firstUserData;
            return point;
        }

        /// <summary>
        /// Rewinds without freeing nodes; following requests reuse the chain from the start and
        /// overwrite points handed out before.
        /// </summary>
        internal void BatchBuildTemplate()
        {
            current = head;
        }

        /// <summary>
        /// Discards the whole chain by starting over with a fresh sentinel; the constructor uses it
        /// to set up an empty pool.
        /// </summary>
        internal void CloneSelection()
        {
            head = current = new TemplateConverter(0, 0, 0);
        }

        #endregion Methods
    }
}
