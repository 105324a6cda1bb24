/*
 * Turns one cubic Bezier curve into a polyline by recursive midpoint subdivision. The constructor
 * scales the control points, subdivides until each piece is flat within fixed tolerances, then
 * divides the stored points by the scale again, so the tolerances act in scaled space. Callers
 * read the points in order through ListAssistant or UncheckView, which share currentIndex;
 * HideEmulator rewinds it and FreeForm empties the list.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Flattens a cubic Bezier curve into a list of points by recursive subdivision.
    /// </summary>
    internal class CommandStream
    {
        const double collinearityEpsilon = 1e-30f;

        /// <summary>
        /// A call past this level returns without adding a point, so JoinNode adds at most 4096
        /// interior points.
        /// </summary>
        const int maxRecursionLevel = 12;

        const int moveToCommand = 1;

        const int lineToCommand = 2;

        /// <summary>
        /// Stored on interior points; the two endpoints are stored with 0.
        /// </summary>
        const int curvePointFlag = 128;

        double distanceTolerance;

        double flatnessTolerance;

        int currentIndex;

        List<ViewManager> points;

        Partition pointFactory;

        internal CommandStream(double x1, double y1, double x2, double y2,
                               double x3, double y3, double x4, double y4,
                               double scale, Partition pointFactory)
        {
            this.points = new List<ViewManager>();
            this.pointFactory = pointFactory;

            Build(x1, y1, x2, y2, x3, y3, x4, y4, scale);
        }

        internal void FreeForm()
        {
            points.Clear();
            currentIndex = 0;
        }

        private void Build(double x1, double y1, double x2, double y2,
                           double x3, double y3, double x4, double y4,
                           double scale)
        {
            this.points.Clear();
            // Points are scaled before these apply, so they act in scaled units: with scale 10 the
            // 0.5-unit distance limit in JoinNode is 0.05 in source units.
            this.distanceTolerance = .25;
            this.flatnessTolerance = 4;
            CleanReference(x1*scale, y1*scale, x2*scale,
                           y2*scale, x3*scale, y3*scale,
                           x4*scale, y4*scale);

            // Points are mapped back to source space; a scale of 0 cannot be undone, so it leaves
            // them in scaled space.
            if (scale != 0)
            {
                for (int i = 0; i < this.points.Count; i++)
                {
                    this.points[i].versionMap = this.points[i].versionMap/scale;
                    this.points[i].uriLength = this.points[i].uriLength/scale;
                }
            }

            this.currentIndex = 0;
        }

        internal void HideEmulator()
        {
            currentIndex = 0;
        }

        internal int ListAssistant(ref double x, ref double y)
        {
            // Returns 0 once every point has been read, so callers loop until 0.
            if (currentIndex >= points.Count)
            {
                return 0;
            }

            ViewManager node = points[currentIndex++];
            x = node.versionMap;
            y = node.uriLength;

            // Only the first point after a rewind is a move; all later ones are lines.
            return currentIndex == 1 ? moveToCommand : lineToCommand;
        }

        internal int UncheckView(ref double x, ref double y, ref int command)
        {
            if (currentIndex >= points.Count)
            {
                return 0;
            }

            ViewManager node = points[currentIndex++];
            x = node.versionMap;
            y = node.uriLength;
            // Also hands back the stored flag: 0 for endpoints, 128 for interior points.
            command = node.rootVersion;

            return currentIndex == 1 ? moveToCommand : lineToCommand;
        }

        internal int SortMethod()
        {
            return points.Count;
        }

        internal void CleanReference(double x1, double y1, double x2, double y2,
                                     double x3, double y3, double x4, double y4)
        {
            // Start point, then interior points in curve order (the left half is always recursed
            // first), then the end point.
            this.points.Add(this.pointFactory.AddIcon(x1, y1, 0));
            JoinNode(x1, y1, x2, y2, x3, y3, x4, y4, 0);
            this.points.Add(this.pointFactory.AddIcon(x4, y4, 0));
        }

        internal void JoinNode(double x1, double y1, double x2,
                               double y2, double x3, double y3,
                               double x4, double y4, int level)
        {
            if (level > maxRecursionLevel)
            {
                return;
            }

            double x12 = (x1 + x2)/2;
            double y12 = (y1 + y2)/2;
            double x23 = (x2 + x3)/2;
            double y23 = (y2 + y3)/2;
            double x34 = (x3 + x4)/2;
            double y34 = (y3 + y4)/2;
            double x123 = (x12 + x23)/2;
            double y123 = (y12 + y23)/2;
            double x234 = (x23 + x34)/2;
            double y234 = (y23 + y34)/2;
            double x1234 = (x123 + x234)/2;
            double y1234 = (y123 + y234)/2;

            // d1 and d2 are cross products of each inner control point with the chord p1 to p4,
            // that is, the point's distance from the chord times the chord length.
            double vX = x4 - x1;
            double vY = y4 - y1;
            double d1 = Math.Abs((x2 - x4)*vY - (y2 - y4)*vX);
            double d2 = Math.Abs((x3 - x4)*vY - (y3 - y4)*vX);

            // Case 3 means both inner points lie off the chord, 2 only p2, 1 only p3, 0 neither; 0
            // also occurs when p1 and p4 coincide, since d1 and d2 are then 0.
            switch ((d1 > collinearityEpsilon ? 2 : 0) + (d2 > collinearityEpsilon ? 1 : 0))
            {
                case 0:
                    // With both inner points on the chord, flatness is judged by the summed second
                    // differences of the control polygon against flatnessTolerance (4).
                    if (Math.Abs(x1 + x3 - x2 - x2) +
                        Math.Abs(y1 + y3 - y2 - y2) +
                        Math.Abs(x2 + x4 - x3 - x3) +
                        Math.Abs(y2 + y4 - y3 - y3) <= this.flatnessTolerance)
                    {
                        this.points.Add(this.pointFactory.AddIcon(x1234, y1234, curvePointFlag));
                        return;
                    }

                    break;
                case 1:
                    // d2² ≤ 0.25·len² means p3 lies at most 0.5 units from the chord; a chord of
                    // length 8 allows d2 up to 4.
                    if (d2*d2 <= this.distanceTolerance*(vX*vX + vY*vY))
                    {
                        this.points.Add(this.pointFactory.AddIcon(x23, y23, curvePointFlag));
                        return;
                    }

                    break;
                case 2:
                    if (d1*d1 <= this.distanceTolerance*(vX*vX + vY*vY))
                    {
                        this.points.Add(this.pointFactory.AddIcon(x23, y23, curvePointFlag));
                        return;
                    }

                    break;
                case 3:
                    // The two offsets together must stay within the same 0.5-unit distance.
                    if ((d1 + d2)*(d1 + d2) <= this.distanceTolerance*(vX*vX + vY*vY))
                    {
                        this.points.Add(this.pointFactory.AddIcon(x23, y23, curvePointFlag));
                        return;
                    }

                    break;
            }

            // Not flat yet: split at t = 0.5 using the midpoints computed above and flatten each
            // half.
            JoinNode(x1, y1, x12, y12, x123, y123, x1234,
                     y1234, level + 1);
            JoinNode(x1234, y1234, x234, y234, x34, y34, x4,
                     y4, level + 1);
        }
    }
}
