/*
 * Flattens one cubic Bézier segment into a list of points by recursive midpoint subdivision,
 * drawing every point from a ResourceEventArgs pool. Replace loads a curve and fills the list.
 * ShowControl or AttachControl then read the points in order, and CloneDockingPane rewinds the
 * reading. End points carry flags 0 and interior points flags 128.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Android
{
    internal class DialogInvoker
    {
        private const double CollinearityEpsilon = 1.0000000031710769e-30;
        /// <summary>
        /// Compared with the squared chord length. 0.25 lets a control point sit up to 0.5 scaled
        /// units from the chord, because d² ≤ 0.25·L² means distance ≤ 0.5.
        /// </summary>
        private double distanceToleranceSquare;
        /// <summary>
        /// Limit on the summed absolute second differences, used when both control points lie on
        /// the chord.
        /// </summary>
        private double flatnessTolerance;
        private int vertexIndex;
        private List<BookmarkSet> points;
        /// <summary>
        /// Only Replace sets this pool, and ReduceTreeNode needs it, so Replace must run before any
        /// points are produced.
        /// </summary>
        private ResourceEventArgs pointPool;
        internal DialogInvoker(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, ResourceEventArgs pool)
        {
            this.points = new List<BookmarkSet>();
        }
        internal void CheckComponent()
        {
            points.Clear();
            vertexIndex = 0;
        }
        internal void Replace(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, ResourceEventArgs pool)
        {
            this.pointPool = pool;
            this.points.Clear();
            distanceToleranceSquare = 0.25;
            flatnessTolerance = 4;
            // Coordinates are multiplied by scale first, so the fixed tolerances apply in scaled
            // units. With scale 4, a control point may be at most 0.125 original units from the
            // chord.
            ReduceTreeNode(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);
            // Points are divided back only when scale is above 1. For a scale of 1 or less they
            // stay as computed in scaled units.
            if (scale > 1)
            {
                int i = 0;
                while (i < this.points.Count)
                {
                    this.points[i].rootSyncObject = this.points[i].rootSyncObject / scale;
                    this.points[i].childReason = this.points[i].childReason / scale;
                    i++;
                }
            }
            this.vertexIndex = 0;
        }
        internal void CloneDockingPane()
        {
            vertexIndex = 0;
        }
        internal int AttachControl(ref double x, ref double y)
        {
            if (vertexIndex >= points.Count)
                return(0);
            BookmarkSet point = points[vertexIndex++];
            x = point.rootSyncObject;
            y = point.childReason;
            // The first point read after a rewind returns 1 and each later one returns 2. A return
            // of 0 means the list is exhausted and x, y are left unchanged.
            if (vertexIndex != 1) return(2);
            return(1);
        }
        internal int ShowControl(ref double x, ref double y, ref int flags)
        {
            if (vertexIndex >= points.Count)
                return(0);
            BookmarkSet point = points[vertexIndex++];
            x = point.rootSyncObject;
            y = point.childReason;
            flags = point.uriLength;
            if (vertexIndex != 1) return(2);
            return(1);
        }
        internal int FormatAssembly()
        {
            return(points.Count);
        }
        /// <summary>
        /// Adds the start point, then the subdivided interior, then the end point; both ends get
        /// flags 0.
        /// </summary>
        internal void ReduceTreeNode(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            this.points.Add(this.pointPool.UpdateWindow(x1, y1, 0));
            FreeXmlFile(x1, y1, x2, y2, x3, y3, x4, y4, 0);
            this.points.Add(this.pointPool.UpdateWindow(x4, y4, 0));
        }
        internal void FreeXmlFile(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
        {
            double x12;
            double y12;
            double x23;
            double y23;
            double x34;
            double y34;
            double x123;
            double y123;
            double x234;
            double y234;
            double x1234;
            double y1234;
            // Calls past level 12 return without adding a point, so a curve yields at most 4096
            // interior points.
            if (level > 12) return;
            // De Casteljau split at t = 0.5: (x1234, y1234) is the curve point at the midpoint.
            // The two halves are 1-12-123-1234 and 1234-234-34-4.
            x12 = (x1 + x2) / 2;
            y12 = (y1 + y2) / 2;
            x23 = (x2 + x3) / 2;
            y23 = (y2 + y3) / 2;
            x34 = (x3 + x4) / 2;
            y34 = (y3 + y4) / 2;
            x123 = (x12 + x23) / 2;
            y123 = (y12 + y23) / 2;
            x234 = (x23 + x34) / 2;
            y234 = (y23 + y34) / 2;
            x1234 = (x123 + x234) / 2;
            y1234 = (y123 + y234) / 2;
            double dx = x4 - x1;
            double dy = y4 - y1;
            // d2 and d3 are cross products of each control point against the chord from point 1 to
            // point 4. Each equals the point's distance from the chord times the chord length.
            double d2 = System.Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
            double d3 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
            // Case 0: both control points lie on the chord; case 1: only point 3 is off it; case
            // 2: only point 2 is off it; case 3: both are off it.
            switch ((d2 > CollinearityEpsilon ? 2 : 0) + (d3 > CollinearityEpsilon ? 1 : 0))
            {
            case 0:
                // Example: (0,0), (1,0), (2,0), (3,0) are collinear with zero second differences,
                // so the single point (1.5, 0) is added and recursion ends.
                if (Math.Abs(x1 + x3 - x2 - x2) + Math.Abs(y1 + y3 - y2 - y2) + Math.Abs(x2 + x4 - x3 - x3) + Math.Abs(y2 + y4 - y3 - y3) <= this.flatnessTolerance)
                {
                    this.points.Add(this.pointPool.UpdateWindow(x1234, y1234, 128));
                    return;
                }
                break;
            case 1:
                if (d3 * d3 <= this.distanceToleranceSquare * (dx * dx + dy * dy))
                {
                    this.points.Add(this.pointPool.UpdateWindow(x23, y23, 128));
                    return;
                }
                break;
            case 2:
                if (d2 * d2 <= this.distanceToleranceSquare * (dx * dx + dy * dy))
                {
                    this.points.Add(this.pointPool.UpdateWindow(x23, y23, 128));
                    return;
                }
                break;
            case 3:
                {
                    double sum = d2 + d3;
                    if (sum * sum <= this.distanceToleranceSquare * (dx * dx + dy * dy))
                    {
                        this.points.Add(this.pointPool.UpdateWindow(x23, y23, 128));
                        return;
                    }
                    break;
                }
            default:
                break;
            }
            // Not flat enough: recurse on the first half and then the second, so points are
            // emitted in order along the curve.
            FreeXmlFile(x1, y1, x12, y12, x123, y123, x1234, y1234, level + 1);
            FreeXmlFile(x1234, y1234, x234, y234, x34, y34, x4, y4, level + 1);
        }
    }
}
