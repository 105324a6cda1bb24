/*
 * Turns path operators into flat vertex streams and can cut those streams into dashes.
 * ServerEditor walks a GraphicPath's operators, optionally maps points through a PdfMatrix, and
 * appends records to its data list through a MemoryLayout node pool. It flattens cubic curves with
 * ControlHelper, which subdivides recursively and takes its points from a QueueEditor pool. Each
 * stage is read back one vertex per call as an integer code tested by Activator: 0 ends the
 * stream, 1 starts a subpath, 2 continues it, a low nibble of 0xF closes it, and bit 0x80 marks a
 * subdivision point. EditorLoader pulls one subpath at a time from a source, hands it to a
 * TeltanexType such as DriveEditor, and relays that object's output, so the polyline comes back as
 * drawn and skipped runs of a dash pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Flattens one cubic curve at a time into a list of points. SplitBookmark fills the list, and
    /// BatchBuildTreeNode or UpdateOptions then read it back one point per call, with ReplaceFile
    /// rewinding the cursor. The constructor stores nothing, so pointPool stays null until the
    /// first SplitBookmark call.
    /// </summary>
    internal class ControlHelper
    {
        /// <summary>
        /// Cross-product magnitude at or below which a control point counts as lying on the chord
        /// from the first point to the last.
        /// </summary>
        private const double dEpsilon = 1.0000000031710769e-30;

        /// <summary>
        /// Bound on each control point's squared distance from the chord relative to the squared
        /// chord length; 0.25 allows a distance of at most 0.5 units after scaling by z.
        /// </summary>
        private double curveTolerance;
        /// <summary>
        /// Bound on the summed second differences of the control points, used only when both
        /// control points lie on the chord.
        /// </summary>
        private double lineTolerance;
        /// <summary>
        /// Read cursor into points, shared by both reader methods; at zero, the next read returns
        /// the first point.
        /// </summary>
        private int vertexCount;
        /// <summary>
        /// Holds nodes handed out by pointPool rather than private copies, so once that pool is
        /// rewound, later requests can overwrite them.
        /// </summary>
        private readonly List<DeviceDesigner> points = new List<DeviceDesigner>();
        private QueueEditor pointPool;

        internal ControlHelper(double x, double y, double xMedian, double yMedian, double xNormal, double yNormal, double xNormalMedian, double yNormalMedian, double z, QueueEditor pen)
        {
        }

        /// <summary>
        /// Drops the flattened points and rewinds the cursor; the nodes stay in their pool.
        /// </summary>
        internal void BuildPage()
        {
            points.Clear();
            vertexCount = 0;
        }

        internal void SplitBookmark(double x, double y, double xMedian, double yMedian, double xNormal, double yNormal, double xNormalMedian,
            double yNormalMedian, double z, QueueEditor pen)
        {
            // The pool must be set before flattening, because DisconnectPartition takes every
            // point from it.
            pointPool = pen;

            points.Clear();

            // The tolerances are reset on every call and are compared in scaled units.
            this.curveTolerance = 0.25;
            this.lineTolerance = 4;

            // Coordinates are scaled by z before flattening, so the fixed tolerances apply in
            // scaled units and a larger z yields more points. For any nonzero z other than 1 the
            // results are divided back.
            DisconnectPartition(x * z, y * z, xMedian * z, yMedian * z, xNormal * z, yNormal * z, xNormalMedian * z, yNormalMedian * z);

            if (z != 0 && z != 1)
            {
                for (int index = 0; index < points.Count; index++)
                {
                    // A DeviceDesigner keeps x in nodeInitialized and y in nextData, so this
                    // undoes the scaling; for example, z = 2 turns a scaled point (10, 6) back
                    // into (5, 3).
                    points[index].nodeInitialized /= z;
                    points[index].nextData /= z;
                }
            }

            // Leaves the cursor at the first point, so reading can begin without a ReplaceFile
            // call.
            vertexCount = 0;
        }

        internal void ReplaceFile()
        {
            vertexCount = 0;
        }

        /// <summary>
        /// Returns the next point through x and y, with code 1 for the first point and 2 for each
        /// later one. Once all points are read it returns 0 and leaves x and y untouched.
        /// </summary>
        internal int BatchBuildTreeNode(ref double x, ref double y)
        {
            if (vertexCount >= points.Count)
                return 0;

            var lineStart = points[vertexCount++];
            x = lineStart.nodeInitialized;
            y = lineStart.nextData;

            // vertexCount was already advanced, so a value of 1 here means the point just read is
            // the first one.
            if ((vertexCount == 1))
            {
                return (int)(Activator.nodeInitialized | Activator.nextData);
            }
            return (int)Activator.childId;
        }

        /// <summary>
        /// Works like BatchBuildTreeNode but also hands back the point's stored code in n: 0 for
        /// the two curve ends and 0x80 for points added by subdivision.
        /// </summary>
        internal int UpdateOptions(ref double x, ref double y, ref int n)
        {
            if (vertexCount >= points.Count)
                return 0;

            var lineStart = points[vertexCount++];
            x = lineStart.nodeInitialized;
            y = lineStart.nextData;
            n = lineStart.childId;

            if ((vertexCount == 1))
            {
                return (int)(Activator.nodeInitialized | Activator.nextData);
            }
            return (int)Activator.childId;
        }

        /// <summary>
        /// Number of points produced by the last flattening, end points included.
        /// </summary>
        internal int DisableDrive()
        {
            return points.Count;
        }

        /// <summary>
        /// Emits the start point, then the subdivided interior, then the end point, with code 0 on
        /// the two ends. Going by the call to CloseMenuItem, (x3, y3) is the second control point
        /// and (xMid, yMid) is the curve's end point.
        /// </summary>
        internal void DisconnectPartition(double x1, double y1, double x2, double y2,
            double x3, double y3, double xMid, double yMid)
        {
            points.Add(pointPool.DisconnectForm(x1, y1, (int)Activator.nodeInitialized));
            CloseMenuItem(x1, y1, x2, y2, x3, y3, xMid, yMid, (int)Activator.nodeInitialized);
            points.Add(pointPool.DisconnectForm(xMid, yMid, (int)Activator.nodeInitialized));
        }

        /// <summary>
        /// Splits the cubic from (x1, y1) to (x4, y4) at t = 0.5 using midpoints and appends one
        /// point for each piece it accepts. Points come out in curve order because the first half
        /// recurses before the second. Past level 12 it returns without adding anything, so a call
        /// from level 0 adds at most 2^13 = 8192 points.
        /// </summary>
        internal void CloseMenuItem(double x1, double y1, double x2, double y2,
            double x3, double y3, double x4, double y4, int level)
        {
            if (level > 12)
                return;

            double xmid1 = (x1 + x2) / 2;
            double ymid1 = (y1 + y2) / 2;
            double xmid2 = (x2 + x3) / 2;
            double ymid2 = (y2 + y3) / 2;
            double xmid3 = (x3 + x4) / 2;
            double ymid3 = (y3 + y4) / 2;
            // xmid6 is the curve point at t = 0.5. The two halves have control points (x1, xmid1,
            // xmid4, xmid6) and (xmid6, xmid5, xmid3, x4).
            double xmid4 = (xmid1 + xmid2) / 2;
            double ymid4 = (ymid1 + ymid2) / 2;
            double xmid5 = (xmid2 + xmid3) / 2;
            double ymid5 = (ymid2 + ymid3) / 2;
            double xmid6 = (xmid4 + xmid5) / 2;
            double ymid6 = (ymid4 + ymid5) / 2;
            // (v12, w12) is the chord vector. z12 and z13 are cross products, each equal to a
            // control point's distance from the chord line multiplied by the chord length.
            double v12 = x4 - x1;
            double w12 = y4 - y1;
            double z12 = Math.Abs((x4 - x2) * w12 - (y4 - y2) * v12);
            double z13 = Math.Abs((x4 - x3) * w12 - (y4 - y3) * v12);
            // use2 + use3 selects the case: 0 when both control points are on the chord, 1 when
            // only the second is off it, 2 when only the first is, and 3 when both are.
            int use2 = z12 > dEpsilon ? 2 : 0;
            int use3 = z13 > dEpsilon ? 1 : 0;
            switch (use2 + use3)
            {
                case 0:
                    // Each term is a second difference, so an evenly spaced straight control
                    // polygon sums to 0 and is accepted at once; x = 0, 1, 2, 3 on a horizontal
                    // line is an example.
                    if (Math.Abs(x1 + x3 - x2 - x2) + Math.Abs(y1 + y3 - y2 - y2) +
                        Math.Abs(x2 + x4 - x3 - x3) + Math.Abs(y2 + y4 - y3 - y3) <= lineTolerance)
                    {
                        points.Add(pointPool.DisconnectForm(xmid6, ymid6, (int)(Activator.nodeInitialized
                            | Activator.parentSession)));
                        return;
                    }
                    break;
                case 1:
                    // Comparing squares avoids a square root: z13² ≤ 0.25·L² holds exactly when
                    // the distance z13/L is at most 0.5. With a chord of length 10, z13 may reach
                    // 5.
                    if (z13 * z13 <= curveTolerance * (v12 * v12 + w12 * w12))
                    {
                        // An accepted piece adds the midpoint of its two control points, flagged
                        // with 0x80.
                        points.Add(pointPool.DisconnectForm(xmid2, ymid2, (int)(Activator.nodeInitialized
                            | Activator.parentSession)));
                        return;
                    }
                    break;
                case 2:
                    if (z12 * z12 <= curveTolerance * (v12 * v12 + w12 * w12))
                    {
                        points.Add(pointPool.DisconnectForm(xmid2, ymid2, (int)(Activator.nodeInitialized
                            | Activator.parentSession)));
                        return;
                    }
                    break;
                case 3:
                    // When both control points are off the chord, the sum of their scaled
                    // distances is tested against the same bound.
                    if ((z12 + z13) * (z12 + z13) <= curveTolerance * (v12 * v12 + w12 * w12))
                    {
                        points.Add(pointPool.DisconnectForm(xmid2, ymid2, (int)(Activator.nodeInitialized
                            | Activator.parentSession)));
                        return;
                    }

                    break;
            }

            /* Continue subdivision. */
            CloseMenuItem(x1, y1, xmid1, ymid1, xmid4, ymid4, xmid6, ymid6, level + 1);
            CloseMenuItem(xmid6, ymid6, xmid5, ymid5, xmid3, ymid3, x4, y4, level + 1);
        }
    }

    /// <summary>
    /// Cuts a polyline into dashes. AttachIcon builds the pattern, EnableForm sets the start
    /// offset, OpenPath collects vertices into lines, and RemoveCommand finalizes them. ReplaceStub
    /// then returns one point per call: 1 for the first vertex and for points reached inside an odd
    /// (skipped) entry, 2 for points reached inside an even (drawn) entry, and 0 once the polyline
    /// is used up.
    /// </summary>
    internal class DriveEditor : TeltanexType
    {
        /// <summary>
        /// Capacity of the pattern array. AttachIcon adds two entries at a time, so at most 16
        /// pairs fit.
        /// </summary>
        private const int kMaxContours = 32;

        private double[] contours = new double[kMaxContours];
        /// <summary>
        /// Running total of all pattern entries added by AttachIcon.
        /// </summary>
        private double average;
        private uint contourCount;
        /// <summary>
        /// Distance already used inside contours[index].
        /// </summary>
        private double delta;
        /// <summary>
        /// Current pattern entry, wrapping to 0 after contourCount - 1.
        /// </summary>
        private uint index;
        /// <summary>
        /// Distance EditActivity trims from the end of each polyline; the constructor sets it to 0.
        /// </summary>
        private double shortenLength;
        /// <summary>
        /// Length left on the current segment from line1 to line2.
        /// </summary>
        private double remaining;
        /// <summary>
        /// Signed start offset from EnableForm. ReplaceStub re-applies it for each polyline only
        /// when it is not negative.
        /// </summary>
        private double matrix;
        private ToolboxFactory line1;
        private ToolboxFactory line2;
        private readonly ConnectionTable lines = new ConnectionTable();
        /// <summary>
        /// Holds 0x40 after a close code arrives, which makes drawing wrap from the last vertex
        /// back to the first.
        /// </summary>
        private int contourLines;

        private DashState package = DashState.Start;
        /// <summary>
        /// Index in lines of the vertex line2 was taken from during drawing.
        /// </summary>
        private int reflow;

        private enum DashState
        {
            Start = 0,
            Ready = 1,
            Drawing = 2,
            Finished = 3
        }

        internal DriveEditor()
        {
            contours = new double[kMaxContours];
            lines = new ConnectionTable();
            this.package = DashState.Start;
            shortenLength = 0;
        }

        /// <summary>
        /// Empties the pattern and its position; matrix and the collected vertices are left as they
        /// are.
        /// </summary>
        internal void DetachActivator()
        {
            average = 0;
            contourCount = 0;
            delta = 0;
            index = 0;
        }

        /// <summary>
        /// Ignores the pair once contourCount reaches 32. Pairs keep the count even, so the two
        /// writes never pass the end of the array.
        /// </summary>
        internal void AttachIcon(double a0, double a1)
        {
            if (contourCount < 32)
            {
                average += a0 + a1;
                contours[contourCount++] = a0;
                contours[contourCount++] = a1;
            }
        }

        /// <summary>
        /// For example, a pattern of [3, 2] with value −4 keeps −4 in matrix while the position
        /// moves 4 units into the pattern.
        /// </summary>
        internal void EnableForm(double value)
        {
            matrix = value;
            ProcessNetwork(Math.Abs(value));
        }

        /// <summary>
        /// Moves index and delta value units into the pattern, wrapping past its end. With pattern
        /// [3, 2] and value 4, 4 &gt; 3 leaves 1 and sets index to 1; then 1 ≤ 2, so delta = 1, one
        /// unit into the first skipped entry. A value equal to an entry stays in that entry with
        /// delta equal to its full length.
        /// </summary>
        internal void ProcessNetwork(double value)
        {
            index = 0;
            delta = 0;
            while (value > 0)
            {
                if (value > this.contours[index])
                {
                    value -= this.contours[index];
                    index++;
                    delta = 0;
                    if (index >= contourCount)
                        index = 0;
                }
                else
                {
                    delta = value;
                    value = 0;
                }
            }
        }

        /// <summary>
        /// Starts a fresh polyline by dropping the collected vertices and the closed flag.
        /// Returning to Start makes the next ReplaceStub call run RemoveCommand again.
        /// </summary>
        internal override void ReduceOutline()
        {
            package = DashState.Start;
            lines.nodeInitialized.Clear();
            contourLines = 0;
        }

        /// <summary>
        /// Routes one incoming vertex by its code, with 0x80 ignored: 1 goes to
        /// lines.DisconnectForm and 2 to 14 go to lines.NavigateProcess. Any other code only sets
        /// contourLines to its 0x40 bit, so 0x4F gives 0x40.
        /// </summary>
        internal override void OpenPath(double x, double y, int ierr)
        {
            package = DashState.Start;
            if (Activator.OrderForm(ierr))
            {
                lines.DisconnectForm(new ToolboxFactory(x, y));
            }
            else
            {
                if (Activator.UpdateGroup(ierr))
                {
                    lines.NavigateProcess(new ToolboxFactory(x, y));
                }
                else
                {
                    contourLines = Activator.OpenPath(ierr);
                }
            }
        }

        /// <summary>
        /// Finalizes lines once for each return to Start. It passes the closed flag to
        /// ResolveServer, trims shortenLength off the end, then moves to Ready and rewinds reflow.
        /// </summary>
        internal override void RemoveCommand(int section)
        {
            if (package == DashState.Start)
            {
                lines.ResolveServer(contourLines != 0);
                EditActivity(lines, shortenLength, contourLines);
            }
            package = DashState.Ready;
            reflow = 0;
        }

        /// <summary>
        /// Shortens line by distance, working from its end; each point's sessionLength is read as
        /// the length of the segment that starts at it. Whole trailing segments no longer than the
        /// remaining distance are dropped, then the last point is pulled back along the final
        /// segment. The loop stops at iend = 1, so at least two points stay. A distance of 0, or
        /// fewer than two points, leaves line unchanged.
        /// </summary>
        internal void EditActivity(ConnectionTable line, double distance, int scan = 0)
        {
            // Work out the point at the required distance along the contour line.

            if ((distance > 0) && (line.nodeInitialized.Count > 1))
            {
                double segmentLen;
                var iend = line.nodeInitialized.Count - 2;
                for (; iend > 0; iend--)
                {
                    segmentLen = line.nodeInitialized[iend].sessionLength;
                    if (segmentLen > distance) break;
                    line.nodeInitialized.RemoveAt(line.nodeInitialized.Count - 1);
                    distance -= segmentLen;
                }

                if (line.nodeInitialized.Count < 2)
                {
                    // We have eaten all the segments in the contour line!
                    line.nodeInitialized.Clear();
                    return;
                }

                iend = line.nodeInitialized.Count - 1;

                var pt1 = line.nodeInitialized[iend - 1];
                var pt2 = line.nodeInitialized[iend];
                // For example, a final segment of length 10 with distance 4 gives a multiplier of
                // 0.6, so the new end sits 60% of the way from pt1 to pt2.
                double multiplier = (pt1.sessionLength - distance) / pt1.sessionLength;
                double endX = pt1.nextData + (pt2.nextData - pt1.nextData) * multiplier;
                double endY = pt1.childId + (pt2.childId - pt1.childId) * multiplier;

                pt2.nextData = endX;
                pt2.childId = endY;
                // pt2 is removed when pt1.BuildPage(pt2) returns false.
                if (!pt1.BuildPage(pt2))
                    line.nodeInitialized.RemoveAt(line.nodeInitialized.Count - 1);

                line.ResolveServer(scan != 0);
            }
        }

        /// <summary>
        /// Returns the next dash point through x and y together with its code, or 0 when no more
        /// points follow. A nonzero resultCode only keeps the loop running; each nonzero result is
        /// returned directly from a case.
        /// </summary>
        internal override int ReplaceStub(ref double x, ref double y)
        {
            int resultCode = (int)Activator.nextData;
            while (!Activator.PrintControl(resultCode))
            {
                switch (package)
                {
                    case DashState.Start:
                    case DashState.Ready:
                        if (package == DashState.Start)
                        {
                            RemoveCommand(0);
                        }

                        // A pattern with fewer than two entries, or a line with fewer than two
                        // points, produces no output.
                        if ((contourCount < 2) || (lines.nodeInitialized.Count < 2))
                        {
                            resultCode = 0;
                        }
                        else
                        {
                            package = DashState.Drawing;
                            reflow = 1;
                            // The first vertex is returned as a move, and the pattern position
                            // restarts from matrix when matrix is not negative.
                            line1 = lines.nodeInitialized[0];
                            line2 = lines.nodeInitialized[1];

                            remaining = line1.sessionLength;
                            x = line1.nextData;
                            y = line1.childId;

                            if ((matrix >= 0))
                            {
                                ProcessNetwork(matrix);
                            }
                            return (int)Activator.nextData;
                        }

                        break;

                    case DashState.Drawing:
                        {
                            // dashLeft is what remains of the current pattern entry. retVal is 2
                            // inside an even entry and 1 inside an odd one.
                            double dashLeft = contours[index] - delta;
                            int retVal = ((index & 1) > 0) ? 1 : 2;
                            // The entry ends inside this segment, so the point lies remaining
                            // units before line2. With pattern [3, 2] on a 10-unit segment from
                            // (0, 0) to (10, 0), successive calls give (3, 0) with 2, (5, 0) with
                            // 1, then (8, 0) with 2.
                            if (remaining > dashLeft)
                            {
                                remaining -= dashLeft;
                                index++;
                                if (index >= contourCount)
                                    index = 0;
                                delta = 0;
                                x = line2.nextData - (line2.nextData - line1.nextData) * remaining / line1.sessionLength;
                                y = line2.childId - (line2.childId - line1.childId) * remaining / line1.sessionLength;
                                return retVal;
                            }

                            // The segment ends first, so vertex line2 is returned with the current
                            // entry's code. The used length is added to delta, so the entry
                            // carries on into the next segment.
                            delta += remaining;
                            x = line2.nextData;
                            y = line2.childId;
                            reflow++;
                            line1 = line2;
                            remaining = line1.sessionLength;
                            // A closed line walks one extra segment: when reflow equals the count,
                            // line2 wraps to vertex 0, and drawing finishes only after that. An
                            // open line finishes as soon as line2 would pass its last vertex.
                            if (contourLines != 0)
                            {
                                if (reflow > lines.nodeInitialized.Count)
                                {
                                    package = DashState.Finished;
                                    return retVal;
                                }

                                line2 = lines.nodeInitialized[(reflow >= lines.nodeInitialized.Count) ? 0 : reflow];
                            }
                            else
                            {
                                if (reflow >= lines.nodeInitialized.Count)
                                {
                                    package = DashState.Finished;
                                    return retVal;
                                }

                                line2 = lines.nodeInitialized[reflow];
                            }
                            return retVal;
                        }

                    // Keeps returning 0 until ReduceOutline or OpenPath sets the state back to
                    // Start.
                    case DashState.Finished:
                        resultCode = 0;
                        break;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Every member has an empty body; EditAspect returns 0 and leaves x and y as they were.
    /// </summary>
    internal class ToolboxLayout
    {

        public ToolboxLayout()
        {
        }

        internal void BatchBuildLine()
        {
        }

        internal void NavigateProcess(double x, double y, int type) { }

        private void DisconnectForm()
        {
        }

        private void ResolveServer(int i)
        {
        }

        internal int EditAspect(ref double x, ref double y)
        {
            return 0;
        }
    }

    /// <summary>
    /// Chains a vertex source (delegateObj) to a TeltanexType (execObj). Each subpath read from the
    /// source is handed over whole, then execObj's output is returned one point per BuildFile call.
    /// UpdateGroup must set both objects before use.
    /// </summary>
    internal class EditorLoader : MethodInfo
    {
        private MethodInfo delegateObj;
        private TeltanexType execObj;
        private LoaderState package = LoaderState.Start;
        /// <summary>
        /// Code of the vertex that starts the next subpath, or 0 once the source is exhausted.
        /// </summary>
        private int count = 0;
        /// <summary>
        /// These fields hold that pending vertex between subpaths; inside BuildFile, the ref
        /// parameters of the same names hide them.
        /// </summary>
        private double x;
        private double y;

        private enum LoaderState
        {
            Start = 0,
            Collect = 1,
            Emit = 2
        }

        internal EditorLoader()
        {
        }

        internal void UpdateGroup(MethodInfo a, TeltanexType logger)
        {
            this.delegateObj = a;
            this.execObj = logger;
        }

        /// <summary>
        /// Rewinds the source to position v and makes the next BuildFile call read the first vertex
        /// again.
        /// </summary>
        internal override void CloseMenuItem(int v)
        {
            delegateObj.CloseMenuItem(v);
            package = LoaderState.Start;
        }

        internal override int BuildFile(ref double x, ref double y)
        {
            int code = 0;
            bool done = false;
            while (!done)
            {
                switch (package)
                {
                    case LoaderState.Start:
                        // Reads the first vertex into the fields so that Collect can open a
                        // subpath with it.
                        count = delegateObj.BuildFile(ref this.x, ref this.y);
                        package = LoaderState.Collect;
                        break;
                    case LoaderState.Collect:
                        if (Activator.PrintControl(count))
                            return 0;
                        execObj.ReduceOutline();
                        // The pending vertex is always passed on as a move (code 1), whatever code
                        // it was read with.
                        execObj.OpenPath(this.x, this.y, 1);
                        bool endFigure = false;
                        while (true)
                        {
                            // Reads until the next move, the end of data or a close marker. Codes
                            // 2 to 14 (0x80 ignored) are forwarded, and any other code is skipped.
                            code = delegateObj.BuildFile(ref x, ref y);
                            if (Activator.UpdateGroup(code))
                            {
                                count = code;
                                // A move belongs to the next subpath, so it is held in the fields
                                // and not forwarded.
                                if (Activator.OrderForm(code))
                                {
                                    this.x = x;
                                    this.y = y;
                                    break;
                                }
                                execObj.OpenPath(x, y, code);
                                continue;
                            }
                            else
                            {
                                if (Activator.PrintControl(code))
                                {
                                    count = 0;
                                    break;
                                }

                                if (Activator.InsertWindow(code))
                                {
                                    endFigure = true;
                                    break;
                                }
                                continue;
                            }
                        }
                        // The close code is passed to execObj so it marks the polyline as closed.
                        if (endFigure)
                            execObj.OpenPath(x, y, code);
                        execObj.RemoveCommand(0);

                        package = LoaderState.Emit;
                        break;
                    case LoaderState.Emit:
                        // A 0 means execObj has nothing more for this subpath, so control goes
                        // back to Collect for the next one.
                        code = execObj.ReplaceStub(ref x, ref y);
                        if (Activator.PrintControl(code))
                        {
                            package = LoaderState.Collect;
                            break;
                        }
                        done = true;
                        break;
                }
            }
            return code;
        }
    }


    /// <summary>
    /// Vertex codes and the tests on them. Every test first clears 0x80, so a code such as 0x82
    /// tests like 2. Values 0 to 4 name the vertex kind, a low nibble of 0xF marks a close, and
    /// 0x10, 0x20 and 0x40 are separate flag bits.
    /// </summary>
    internal class Activator
    {
        internal const int nodeInitialized = 0x0;

        internal const int nextData = 0x1;

        internal const int childId = 0x2;

        internal const int sessionLength = 0x3;

        internal const int containerSet = 0x4;

        internal const int syncObjectSet = 0xF;

        internal const int userDataHeader = 0xF;

        internal const int valuesEnabled = 0x0;

        internal const int parentCancel = 0x10;

        internal const int parentAddress = 0x20;

        internal const int filterAvailable = 0x40;

        internal const int parentSession = 0x80;

        internal const int valuesList = 240;

        /// <summary>
        /// True for 1 to 14; a code that carries 0x10, 0x20 or 0x40 fails.
        /// </summary>
        internal static bool UpdateGroup(int code)
        {
            code &= ~parentSession;
            return (code >= nextData) && (code < syncObjectSet);
        }

        /// <summary>
        /// True for 2 to 14, so moves are excluded.
        /// </summary>
        internal static bool ExitGroup(int code)
        {
            code &= ~parentSession;
            return (code >= childId) && (code < syncObjectSet);
        }

        internal static bool PrintControl(int code)
        {
            code &= ~parentSession;
            return (code == nodeInitialized);
        }

        internal static bool OrderForm(int code)
        {
            code &= ~parentSession;
            return code == nextData;
        }

        internal static bool ChangeResource(int code)
        {
            code &= ~parentSession;
            return code == childId;
        }

        internal static bool FreeAddin(int code)
        {
            code &= ~parentSession;
            return (code == sessionLength) || (code == containerSet);
        }

        internal static bool ConnectDeployment(int code)
        {
            code &= ~parentSession;
            return code == sessionLength;
        }

        internal static bool NavigateForm(int code)
        {
            code &= ~parentSession;
            return code == containerSet;
        }

        /// <summary>
        /// True when all four low bits are set, whatever the higher bits are; 0x4F and 0x1F both
        /// pass.
        /// </summary>
        internal static bool InsertWindow(int code)
        {
            code &= ~parentSession;
            return (code & userDataHeader) == userDataHeader;
        }

        /// <summary>
        /// 79 is 0x4F. Because 0x10 and 0x20 are ignored, 0x5F and 0x6F pass as well.
        /// </summary>
        internal static bool ViewTreeNode(int code)
        {
            code &= ~parentSession;
            return (code & ~(parentCancel | parentAddress)) == 79;
        }

        /// <summary>
        /// True for 0, 1 or a close marker.
        /// </summary>
        internal static bool CopyPartition(int code)
        {
            code &= ~parentSession;
            return PrintControl(code) || OrderForm(code) || InsertWindow(code);
        }

        internal static bool DisposeServer(int code)
        {
            code &= ~parentSession;
            return (code & parentAddress) != 0;
        }

        internal static bool HideTextFile(int code)
        {
            code &= ~parentSession;
            return (code & parentCancel) != 0;
        }

        internal static bool SortContext(int code)
        {
            code &= ~parentSession;
            return (code & (parentCancel | parentAddress)) != 0;
        }

        internal static bool ReduceOutline(int code)
        {
            code &= ~parentSession;
            return (code & filterAvailable) != 0;
        }

        internal static int OpenPath(int code)
        {
            code &= ~parentSession;
            return (code & filterAvailable);
        }

        /// <summary>
        /// Returns the code without 0x10 and 0x20, so 0x5F becomes 0x4F.
        /// </summary>
        internal static int RemoveCommand(int code)
        {
            code &= ~parentSession;
            return (code & ~(parentCancel | parentAddress));
        }

        internal static int ReplaceStub(int code)
        {
            code &= ~parentSession;
            return (code & (parentCancel | parentAddress));
        }

        /// <summary>
        /// Clears 0x80, 0x10 and 0x20 from block and ORs in color; block 0xB2 with color 0x10 gives
        /// 0x12.
        /// </summary>
        internal static int DetachActivator(int block, int color)
        {
            block &= ~parentSession;
            return RemoveCommand(block) | color;
        }
    }

    /// <summary>
    /// Builds and replays a vertex list. ViewTreeNode and CopyPartition append records through the
    /// polys pool, BuildFile returns them one per call from dataPos, and CloseMenuItem moves
    /// dataPos. Records hold a code of 1 for a move, 2 for a line, 0x82 for a subdivision point, or
    /// 0x4F for a close.
    /// </summary>
    internal class ServerEditor : MethodInfo
    {
        private ControlHelper renderer;
        private MemoryLayout polys;
        /// <summary>
        /// Scale passed to the renderer for each curve flattening.
        /// </summary>
        private double z;
        internal List<ActivityCollection> data;
        /// <summary>
        /// Read cursor into data; OrderForm clears data without resetting it.
        /// </summary>
        private int dataPos;

        private enum PathOperator : byte
        {
            MoveTo = 0,
            LineTo = 1,
            CurveTo = 2,
            CurveToFromStart = 3,
            CurveToEnd = 4,
            ClosePath = 5
        }

        internal ServerEditor(double z, MemoryLayout polys)
        {
            data = new List<ActivityCollection>();
            this.z = z;
            this.polys = polys;
            // The renderer receives its pool later, from the stencil passed to SplitBookmark.
            renderer = new ControlHelper(0, 0, 0, 0, 0, 0, 0, 0, z, null);
        }

        /// <summary>
        /// ActivityCollection keeps the code in nodeInitialized and x, y in nextData and childId,
        /// which differs from DeviceDesigner.
        /// </summary>
        private int ExitGroup(int i, ref double x, ref double y)
        {
            x = data[i].nextData;
            y = data[i].childId;
            return data[i].nodeInitialized;
        }

        private int PrintControl(int i)
        {
            return data[i].nodeInitialized;
        }

        /// <summary>
        /// Starts a new list at a new scale. polys is not rewound, so new records come from the
        /// nodes after its tail.
        /// </summary>
        internal void OrderForm(double z)
        {
            data.Clear();
            this.z = z;
        }

        /// <summary>
        /// Returns the next record's code and point, or 0 at the end without touching x and y.
        /// </summary>
        internal override int BuildFile(ref double x, ref double y)
        {
            if (dataPos >= data.Count)
                return 0;
            return ExitGroup(dataPos++, ref x, ref y);
        }

        internal void ChangeResource(double x, double y, int code)
        {
            data.Add(polys.DisconnectForm(x, y, code));
        }

        internal void FreeAddin(double x, double y)
        {
            ChangeResource(x, y, (int)Activator.nextData);
        }

        internal void ConnectDeployment(double x, double y)
        {
            ChangeResource(x, y, (int)Activator.childId);
        }

        internal override void CloseMenuItem(int v)
        {
            dataPos = v;
        }

        /// <summary>
        /// Copies the renderer's flattened curve into data. The curve's first point arrives as a
        /// move; when plot is set and data already holds records, it becomes a line (2), joining
        /// the curve to the current point instead of opening a subpath. Each record also takes the
        /// point's own code, so interior points end up as 0x82.
        /// </summary>
        private void NavigateForm(ControlHelper rend, int level = 0, bool plot = true)
        {
            double xx = 0, yy = 0;

            int lineState;
            int lev = 0;

            rend.ReplaceFile();

            while (!Activator.PrintControl(lineState = rend.UpdateOptions(ref xx, ref yy, ref lev)))
            {
                if (Activator.OrderForm(lineState) && plot)
                {
                    if (data.Count > 0)
                    {
                        lineState = (int)Activator.childId | lev;
                    }
                }
                ChangeResource(xx, yy, lineState | lev);
            }
        }

        /// <summary>
        /// Appends the close marker 0x4F at (0, 0) only when the last record's code is 1 to 14, so
        /// an empty list or a second close in a row adds nothing.
        /// </summary>
        internal void InsertWindow()
        {
            if (data.Count > 0)
            {
                if (Activator.UpdateGroup(PrintControl(data.Count - 1)))
                {
                    ChangeResource(0, 0, (int)(Activator.filterAvailable | Activator.userDataHeader));
                }
            }
        }

        /// <summary>
        /// Converts the operators from OperatorsStart to OperatorsStart + OperatorsCount, reading
        /// coordinate pairs from PointsStart onward and mapping each point through matrix. Moves
        /// and lines add one record each. The curve kinds are flattened from the current point:
        /// CurveToFromStart reuses the current point as the first control point, and CurveToEnd
        /// reuses the end point as the second.
        /// </summary>
        internal void ViewTreeNode(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Graphics.PdfMatrix matrix, bool close, QueueEditor stencil)
        {
            // (x, y) is the current point, already transformed; it starts at (0, 0).
            double x = 0d, y = 0d, x1, y1, x2, y2, x3, y3;

            int ptIndex = path.PointsStart;
            for (int opIndex = path.OperatorsStart; opIndex < path.OperatorsStart + path.OperatorsCount; opIndex++)
            {

                switch (path.Operators[opIndex])
                {
                    case (byte)PathOperator.MoveTo:
                        x = path.Points[ptIndex++];
                        y = path.Points[ptIndex++];
                        matrix.TransformPoint(ref x, ref y);
                        FreeAddin(x, y);
                        break;
                    case (byte)PathOperator.LineTo:
                        x = path.Points[ptIndex++];
                        y = path.Points[ptIndex++];
                        matrix.TransformPoint(ref x, ref y);
                        ConnectDeployment(x, y);
                        break;
                    case (byte)PathOperator.CurveTo:
                        x1 = path.Points[ptIndex++];
                        y1 = path.Points[ptIndex++];
                        x2 = path.Points[ptIndex++];
                        y2 = path.Points[ptIndex++];
                        x3 = path.Points[ptIndex++];
                        y3 = path.Points[ptIndex++];
                        matrix.TransformPoint(ref x1, ref y1);
                        matrix.TransformPoint(ref x2, ref y2);
                        matrix.TransformPoint(ref x3, ref y3);
                        // The start point (x, y) is already transformed, so only the three points
                        // just read need mapping.
                        renderer.SplitBookmark(x, y, x1, y1, x2, y2, x3, y3, z, stencil);
                        NavigateForm(renderer);
                        x = x3;
                        y = y3;
                        break;
                    case (byte)PathOperator.CurveToFromStart:
                        x2 = path.Points[ptIndex++];
                        y2 = path.Points[ptIndex++];
                        x3 = path.Points[ptIndex++];
                        y3 = path.Points[ptIndex++];
                        matrix.TransformPoint(ref x2, ref y2);
                        matrix.TransformPoint(ref x3, ref y3);
                        renderer.SplitBookmark(x, y, x, y, x2, y2, x3, y3, z, stencil);
                        NavigateForm(renderer);
                        x = x3;
                        y = y3;
                        break;
                    case (byte)PathOperator.CurveToEnd:
                        x1 = path.Points[ptIndex++];
                        y1 = path.Points[ptIndex++];
                        x3 = path.Points[ptIndex++];
                        y3 = path.Points[ptIndex++];
                        matrix.TransformPoint(ref x1, ref y1);
                        matrix.TransformPoint(ref x3, ref y3);
                        renderer.SplitBookmark(x, y, x1, y1, x3, y3, x3, y3, z, stencil);
                        NavigateForm(renderer);
                        x = x3;
                        y = y3;
                        break;
                    case (byte)PathOperator.ClosePath:
                        InsertWindow();
                        break;
                }
            }
            if (close)
            {
                InsertWindow();
            }
        }

        /// <summary>
        /// Follows the same walk as ViewTreeNode but without a matrix, so points are used as stored
        /// in the path.
        /// </summary>
        internal void CopyPartition(MivaFen.Rendering.Core.GraphicPath path, bool close, QueueEditor stencil)
        {
            double x = 0d, y = 0d, x1, y1, x2, y2, x3, y3;

            int ptIndex = path.PointsStart;
            for (int opIndex = path.OperatorsStart; opIndex < path.OperatorsStart + path.OperatorsCount; opIndex++)
            {

                switch (path.Operators[opIndex])
                {
                    case (byte)PathOperator.MoveTo:
                        x = path.Points[ptIndex++];
                        y = path.Points[ptIndex++];
                        FreeAddin(x, y);
                        break;
                    case (byte)PathOperator.LineTo:
                        x = path.Points[ptIndex++];
                        y = path.Points[ptIndex++];
                        ConnectDeployment(x, y);
                        break;
                    case (byte)PathOperator.CurveTo:
                        x1 = path.Points[ptIndex++];
                        y1 = path.Points[ptIndex++];
                        x2 = path.Points[ptIndex++];
                        y2 = path.Points[ptIndex++];
                        x3 = path.Points[ptIndex++];
                        y3 = path.Points[ptIndex++];
                        renderer.SplitBookmark(x, y, x1, y1, x2, y2, x3, y3, z, stencil);
                        NavigateForm(renderer);
                        x = x3;
                        y = y3;
                        break;
                    case (byte)PathOperator.CurveToFromStart:
                        x2 = path.Points[ptIndex++];
                        y2 = path.Points[ptIndex++];
                        x3 = path.Points[ptIndex++];
                        y3 = path.Points[ptIndex++];
                        renderer.SplitBookmark(x, y, x, y, x2, y2, x3, y3, z, stencil);
                        NavigateForm(renderer);
                        x = x3;
                        y = y3;
                        break;
                    case (byte)PathOperator.CurveToEnd:
                        x1 = path.Points[ptIndex++];
                        y1 = path.Points[ptIndex++];
                        x3 = path.Points[ptIndex++];
                        y3 = path.Points[ptIndex++];
                        renderer.SplitBookmark(x, y, x1, y1, x3, y3, x3, y3, z, stencil);
                        NavigateForm(renderer);
                        x = x3;
                        y = y3;
                        break;
                    case (byte)PathOperator.ClosePath:
                        InsertWindow();
                        break;
                }
            }
            if (close)
            {
                InsertWindow();
            }
        }
    }

    /// <summary>
    /// Reusable chain of ActivityCollection nodes linked through sessionLength, starting from a
    /// dummy head node. DisconnectForm returns the node after tail and creates it only when the
    /// chain ends there, so after ResolveServer the same objects are handed out again and
    /// overwritten. EditAspect replaces the whole chain.
    /// </summary>
    internal class MemoryLayout
    {
        private ActivityCollection head;
        private ActivityCollection tail;

        internal MemoryLayout()
        {
            EditAspect();
        }

        internal ActivityCollection DisconnectForm(double x, double y, int code)
        {
            // A node that already exists past the tail is reused with new values, and any earlier
            // reference to it sees the change.
            ActivityCollection tp = tail.sessionLength;
            if (tp == null)
            {
                tp = new ActivityCollection(x, y, code);
                tail.sessionLength = tp;
            }
            else
            {
                tp.nextData = x;
                tp.childId = y;
                tp.nodeInitialized = code;
            }
            tail = tail.sessionLength;
            return tp;
        }

        internal void ResolveServer()
        {
            tail = head;
        }

        internal void EditAspect()
        {
            head = tail = new ActivityCollection(0, 0, 0);
        }
    }

    /// <summary>
    /// Uses the same pool scheme as MemoryLayout, but for DeviceDesigner nodes.
    /// </summary>
    internal class QueueEditor
    {

        private DeviceDesigner head;
        private DeviceDesigner tail;

        internal QueueEditor()
        {
            EditAspect();
        }


        internal DeviceDesigner DisconnectForm(double x, double y, int code)
        {
            DeviceDesigner tp = tail.sessionLength;
            if (tp == null)
            {
                tp = new DeviceDesigner(x, y, code);
                tail.sessionLength = tp;
            }
            else
            {
                // In a DeviceDesigner, nodeInitialized and nextData hold x and y, and childId
                // holds the code.
                tp.nodeInitialized = x;
                tp.nextData = y;
                tp.childId = code;
            }
            tail = tail.sessionLength;
            return tp;
        }


        internal void ResolveServer()
        {
            tail = head;
        }

        internal void EditAspect()
        {
            head = tail = new DeviceDesigner(0, 0, 0);
        }
    }

    /// <summary>
    /// Pooled curve point holding x, y and a code; sessionLength links to the next node in its
    /// QueueEditor chain.
    /// </summary>
    internal class DeviceDesigner
    {
        internal double nodeInitialized;
        internal double nextData;
        internal int childId;
        internal DeviceDesigner sessionLength;

        internal DeviceDesigner(double nodeInitialized, double nextData, int childId)
        {
            this.nodeInitialized = nodeInitialized;
            this.nextData = nextData;
            this.childId = childId;
        }
    }
}
