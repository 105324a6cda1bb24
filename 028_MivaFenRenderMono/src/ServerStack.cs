/*
 * Flattens one cubic Bezier curve into a list of points by recursive midpoint subdivision, then
 * hands them out one at a time through a read cursor. Construction does the whole flattening:
 * control points are scaled up, subdivided against fixed tolerances and scaled back, with point
 * objects taken from the shared OutlineStack. The two endpoints carry flag 0 and every interior
 * point 0x080. BatchBuildActivity and GenerateComponent walk the list, RebuildTextFile rewinds it
 * and RegisterMethod empties it.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Render.Mono
{
    internal class ServerStack
    {
        /// <summary>
        /// A cross-product magnitude at or below this counts as a control point lying on the chord.
        /// </summary>
        private const double Epsilon = 1.0000000031710769e-30;
        private double distanceTolerance;
        private double collinearTolerance;
        /// <summary>
        /// Position of the next point to hand out; reset whenever the list is rebuilt or rewound.
        /// </summary>
        private int readIndex;
        private List<PaneSet> points;
        private OutlineStack pointPool;
        internal ServerStack(
            double x1, double y1,
            double x2, double y2,
            double x3, double y3,
            double x4, double y4, double scale, OutlineStack pool)
        {
            points = new List<PaneSet>();
            pointPool = pool;
            Delete(x1, y1, x2, y2, x3, y3, x4, y4, scale);
        }
        internal void RegisterMethod()
        {
            points.Clear();
            readIndex = 0;
        }
        void Delete(double x1, double y1, double x2,
            double y2, double x3, double y3, double x4,
            double y4, double scale)
        {
            this.points.Clear();
            this.distanceTolerance = 0.25;
            this.collinearTolerance = 4d;
            // Tolerances are fixed in scaled units, so a larger scale gives finer output: with
            // scale 4 the 0.5-unit flatness limit becomes 0.125 original units.
            ListView(x1 * scale, y1 * scale, x2 * scale, y2 * scale,
                x3 * scale, y3 * scale, x4 * scale, y4 * scale);
            // Points are divided back to original units only when scale exceeds 1.
            if (scale > 1)
            {
                for (int i = 0; i < this.points.Count; i++)
                {
                    this.points[i].namesAvailable =
                        this.points[i].namesAvailable/scale;
                    this.points[i].captionCache =
                        this.points[i].captionCache/scale;
                }
            }
            readIndex = 0;
        }
        internal void RebuildTextFile()
        {
            readIndex = 0;
        }
        /// <summary>
        /// Returns 0 once the list is exhausted, 1 for the first point after a rewind and 2 for
        /// each later one; GenerateComponent does the same and also reports the point's flags.
        /// </summary>
        internal int BatchBuildActivity(ref double x, ref double y)
        {
            if (readIndex >= points.Count) return 0;
            PaneSet p = points[readIndex++];
            x = p.namesAvailable;
            y = p.captionCache;
            return readIndex == 1 ? 1 : 2;
        }
        internal int GenerateComponent(ref double x, ref double y, ref int flags)
        {
            if (readIndex >= points.Count) return 0;
            PaneSet paneSet = points[readIndex++];
            x = paneSet.namesAvailable;
            y = paneSet.captionCache;
            flags = paneSet.namesID;
            return readIndex == 1 ? 1 : 2;
        }
        internal int SplitConnection()
        {
            return points.Count;
        }
        internal void ListView( double x1, double y1, double x2, double y2, double x3,
            double y3, double x4, double y4)
        {
            // Start and end points are added around the subdivision so interior points fall
            // between them in curve order.
            this.points.Add(pointPool.ListLine(x1, y1, 0));
            PublishFunction(x1, y1, x2,
                y2, x3, y3, x4, y4, 0);
            this.points.Add(pointPool.ListLine(x4, y4, 0));
        }
        internal void PublishFunction(double x1, double y1, double x2, double y2, double x3, double y3,
            double x4, double y4, int level)
        {
            // Beyond depth 12 a piece adds no point, which caps the recursion.
            if (level > 12) return;
            // De Casteljau midpoints: a123,b123 is the curve point at t = 0.5, where the curve
            // splits into two cubics sharing that point.
            double a1 = (x1 + x2)/2, 
                b1 = (y1 + y2)/2,
                a2 = (x2 + x3)/2, 
                b2 = (y2 + y3)/2,
                a3 = (x3 + x4)/2, 
                b3 = (y3 + y4)/2,
                a12 = (a1 + a2)/2, 
                b12 = (b1 + b2)/2, 
                a23 = (a2 + a3)/2, 
                b23 = (b2 + b3)/2,
                a123 = (a12 + a23)/2, 
                b123 = (b12 + b23)/2;
            double dx = x4 - x1,
                dy = y4 - y1;
            // d2 and d3 are the distances of the two inner control points from the chord x1,y1 to
            // x4,y4 multiplied by the chord length, so comparing d*d with distanceTolerance times
            // length squared tests a distance of at most 0.5.
            var d2 = Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
            var d3 = Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);
            // Case index: 2 when the second control point is off the chord, 1 when the third is, 3
            // when both are, 0 when neither is or the chord has zero length.
            switch ((d2 > Epsilon ? 2 : 0) + (d3 > Epsilon ? 1 : 0))
            {
                case 0:
                    // With both control points on the chord line, flatness is judged from the
                    // summed second differences of the control polygon against collinearTolerance.
                    if (Math.Abs(x1 + x3 - x2 - x2) +
                        Math.Abs(y1 + y3 - y2 - y2) +
                        Math.Abs(x2 + x4 - x3 - x3) +
                        Math.Abs(y2 + y4 - y3 - y3) <= this.collinearTolerance)
                    {
                        
                        this.points.Add(pointPool.ListLine(a123, b123,0x080));
                        return;
                    }
                    break;
                case 1:
                    if (d3 * d3 <= distanceTolerance * (dx * dx + dy * dy))
                    {
                        
                        this.points.Add(pointPool.ListLine(a2, b2,0x080));
                        return;
                    }
                    break;
                case 2:
                    if (d2 * d2 <= distanceTolerance * (dx * dx + dy * dy))
                    {
                        this.points.Add(pointPool.ListLine(a2, b2,0x080));
                        return;
                    }
                    break;
                case 3:
                    if ((d2 + d3) * (d2 + d3) <= distanceTolerance * (dx * dx + dy * dy))
                    {
                        this.points.Add(pointPool.ListLine(a2, b2,0x080));
                        return;
                    }
                    break;
            }
            // Left half first, then right, so points are appended in order along the curve.
            PublishFunction(x1, y1, a1, b1, a12, b12, a123, b123, level + 1);
            PublishFunction(a123, b123, a23, b23, a3, b3, x4, y4, level + 1);
        }
    }
}
