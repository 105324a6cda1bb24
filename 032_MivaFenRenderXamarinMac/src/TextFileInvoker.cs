/*
 * Flattens one cubic Bézier curve at a time into pooled points that callers read back in order.
 * SplitAspect scales the control points and stores the start point. It then lets the recursive
 * CheckServer add one point per flat enough piece, stores the end point, and divides the
 * coordinates back by the scale. InsertPlugin and ProcessPackage step through the result with a
 * read cursor that SplitAspect, ExtractStore and SelectProcess reset.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Разбивает кубическую кривую Безье на отрезки рекурсивным делением пополам.
    /// </summary>
    internal class TextFileInvoker
    {
        private const double CollinearityEpsilon = 1e-30f;

        /// <summary>
        /// Set by SplitAspect to 0.25 and 4.0 and applied to scaled coordinates.
        /// </summary>
        double distanceToleranceSquare;
        double distanceToleranceManhattan;

        // Индекс следующей точки для чтения.
        int readIndex;

        private List<GroupProvider> points = new List<GroupProvider>();

        /// <summary>
        /// Only SplitAspect sets this pool, so it must run before RebuildDirectory or CheckServer
        /// is called directly.
        /// </summary>
        BitmapTable pointPool;

        internal TextFileInvoker(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, BitmapTable pool)
        {
        }

        internal void SelectProcess()
        {
            points.Clear();
            readIndex = 0;
        }

        /// <summary>
        /// Разбивает кривую, заданную четырьмя точками, на отрезки.
        /// </summary>
        /// <param name="scale">Масштаб, в котором выполняется разбиение.</param>
        /// <param name="pool">Пул точек.</param>
        internal void SplitAspect(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, double scale, BitmapTable pool)
        {
            this.pointPool = pool;

            this.points.Clear();

            distanceToleranceSquare = 0.25;
            distanceToleranceManhattan = 4.0;
            // Scaling up first tightens the fixed tolerances in the caller's units. With scale 4,
            // for example, the 0.5 flatness distance becomes 0.125.
            RebuildDirectory(x1 * scale, y1 * scale, x2 * scale, y2 * scale, x3 * scale, y3 * scale, x4 * scale, y4 * scale);

            // Points are mapped back to the original coordinates for any scale other than 1.0 or 0.
            if (scale != 1.0 && scale != 0.0)
            {
                for (int i = 0; i < this.points.Count; i++)
                {
                    this.points[i].x = this.points[i].x / scale;
                    this.points[i].y = this.points[i].y / scale;
                }
            }

            readIndex = 0;
        }

        internal void ExtractStore()
        {
            readIndex = 0;
        }

        /// <summary>
        /// Returns 0 when every point has been read, leaving x and y unchanged. It returns 1 for
        /// the first point and 2 for each later one.
        /// </summary>
        internal int InsertPlugin(ref double x, ref double y)
        {
            if (readIndex >= points.Count)
            {
                return 0;
            }

            GroupProvider holder = points[readIndex++];
            x = holder.x;
            y = holder.y;

			if(readIndex == 1)
			{
            	return 1;
			}
            return 2;
        }

        /// <summary>
        /// Same as InsertPlugin, but it also writes the stored type: 0 for the two end points and
        /// 0x80 for subdivision points.
        /// </summary>
        internal int ProcessPackage(ref double x, ref double y, ref int type)
        {
            if(readIndex >= points.Count)
            {
                return 0;
            }

            GroupProvider holder = points[readIndex++];
            x = holder.x;
            y = holder.y;
            type = holder.type;

            if(readIndex == 1)
            {
                return 1;
            }
            return 2;
        }

        internal int DetachContext()
        {
            return points.Count;
        }

        internal void RebuildDirectory(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            // The list ends up in curve order: the start point, the points CheckServer adds from
            // left to right, then the end point.
            this.points.Add(this.pointPool.BatchBuildSelection(x1, y1, 0));
			
            CheckServer(x1, y1, x2, y2, x3, y3, x4, y4, 0);

            this.points.Add(this.pointPool.BatchBuildSelection(x4, y4, 0));
        }
        internal void CheckServer(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, int level)
        {
            // Ограничение глубины рекурсии.
            if (level > 12)
            {
                return;
            }

            // De Casteljau split at t = 0.5. Midpoints of the control segments, then of those
            // midpoints, give xc5,yc5, the curve point shared by both halves.
            double cx1 = (x1 + x2) / 2.0;

            double cy1 = (y1 + y2) / 2.0;

            double xoc = (x2 + x3) / 2.0;

            double yoc = (y2 + y3) / 2.0;

            double xc2 = (x3 + x4) / 2.0;

            double yc2 = (y3 + y4) / 2.0;

            double xc3 = (cx1 + xoc) / 2.0;

            double yc3 = (cy1 + yoc) / 2.0;

            double xc4 = (xoc + xc2) / 2.0;

            double yc4 = (yoc + yc2) / 2.0;

            double xc5 = (xc3 + xc4) / 2.0;

            double yc5 = (yc3 + yc4) / 2.0;

            double dx = x4 - x1;
            double dy = y4 - y1;

            // Cross products with the chord P1–P4 give each inner control point's distance from
            // the chord, multiplied by the chord's length.
            double ax = System.Math.Abs((x2 - x4) * dy - (y2 - y4) * dx);
            double ay = System.Math.Abs((x3 - x4) * dy - (y3 - y4) * dx);

            switch ((ax > CollinearityEpsilon ? 2 : 0) + (ay > CollinearityEpsilon ? 1 : 0))
            {
                // все точки лежат на одной прямой
                case 0:
                    // When all four points are collinear, the curve midpoint is accepted if the
                    // summed absolute second differences of the control polygon are at most 4.
                    if (System.Math.Abs(x1 + x3 - x2 - x2) + System.Math.Abs(y1 + y3 - y2 - y2) + System.Math.Abs(x2 + x4 - x3 - x3) + System.Math.Abs(y2 + y4 - y3 - y3) <= this.distanceToleranceManhattan)
                    {
                        this.points.Add(this.pointPool.BatchBuildSelection(xc5, yc5, 0x80));
                        return;
                    }
                    break;
                case 1:
                    // This accepts a distance of 0.5 or less and stores the midpoint of the inner
                    // control points. For example, with chord (0,0)-(10,0) and P3 at (5,0.4), ay =
                    // 4 and 16 <= 25 passes.
                    if (ay * ay <= this.distanceToleranceSquare * (dx * dx + dy * dy))
                    {
                        this.points.Add(this.pointPool.BatchBuildSelection(xoc, yoc, 0x80));
                        return;
                    }
                    break;
                case 2:
                    if (ax * ax <= this.distanceToleranceSquare * (dx * dx + dy * dy))
                    {
                        this.points.Add(this.pointPool.BatchBuildSelection(xoc, yoc, 0x80));
                        return;
                    }
                    break;
                case 3:
                    if ((ax + ay) * (ax + ay) <= this.distanceToleranceSquare * (dx * dx + dy * dy))
                    {
                        this.points.Add(this.pointPool.BatchBuildSelection(xoc, yoc, 0x80));
                        return;
                    }
                    break;
                default:
                    break;
            }

            // Left half first keeps the points in order. Depth is capped at level 12, so a piece
            // still not flat at level 13 adds no point.
            CheckServer(x1, y1, cx1, cy1, xc3, yc3, xc5, yc5, level + 1);
            CheckServer(xc5, yc5, xc4, yc4, xc2, yc2, x4, y4, level + 1);
    }
}
}
