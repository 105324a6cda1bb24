/*
 * Computes plane geometry and writes drawing commands to a Stream. One group of static methods
 * only calculates: rotating a point around a pivot, splitting an elliptical arc into cubic Bezier
 * segments of at most 90 degrees, building quarter-turn six-value arrays and clipping a closed
 * polygon to an axis-aligned box one side at a time. The other group writes numbers and fixed
 * token strings through ActionDictionary, and each token comes from FunctionResolver.OpenNode.
 * Most shape writers first compute their outline in unrotated box coordinates and then rotate
 * every point around the box's start corner with FreeDialog. They then write IncreaseIcon for the
 * first point, ConnectRegistry for straight runs, and ResolveOutline or SortProject for curve
 * segments. The class has no fields, so all state lives in the Stream, and the order of calls is
 * the order of output.
 */
using System.IO;
using System;
using MivaFen.Graphics;
using System.Collections.Generic;
using MivaFen;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Stateless static class: each method depends only on its arguments and on what it writes to
    /// the Stream it is given.
    /// </summary>
    internal class ActivityContext
    {
        /// <summary>
        /// Calculates the coordinate of finish point if it was rotated the specified angle around start point.
        /// </summary>
        static internal void FreeDialog(
            double startX, double startY,
            double endX, double endY,
            double angle,
            out double rotatedEndX, out double rotatedEndY)
        {
            // Rotates (endX, endY) around (startX, startY) by angle degrees in a y-down system.
            // The Y difference is taken as startY - endY, so a positive angle turns the point
            // toward smaller Y. The point is converted to distance and angle, the rotation is
            // added, and the point is converted back. Example: start (0,0), end (10,0), angle 90
            // gives distance 10 and angle 90, so X = 10·cos 90° ≈ 0 and Y = 0 - 10·sin 90° = -10.
            rotatedEndX = endX;
            rotatedEndY = endY;

            //determine distance
            double distance = Math.Sqrt((endX - startX) * (endX - startX) + (endY - startY) * (endY - startY));

            //calculate current angle
            double currentAngle = Math.Atan2(startY - endY, endX - startX) * 180 / Math.PI;
            //calculate new angle
            currentAngle += angle;

            // A point equal to the pivot has distance 0, so it comes back unchanged whatever the
            // angle; the shape writers rely on this when they leave their start corner unrotated.
            rotatedEndX = startX + distance * Math.Cos(currentAngle * Math.PI / 180);
            rotatedEndY = startY - distance * Math.Sin(currentAngle * Math.PI / 180);
        }

        /// <summary>
        /// Wraps the array in a PdfMatrix and returns whatever its RemoveStream computes; the
        /// array's length is not checked here.
        /// </summary>
        static internal double OpenNode(
            double[] m)
        {
            // calculate the parameter of matrix.
            PdfMatrix matrix = new PdfMatrix(m);
            return matrix.RemoveStream();
        }

        /// <summary>
        /// Builds six values: the first four are a rotation by the quarter turn in angle and the
        /// last two come from the four-entry src. Only 0, 90, 180 and 270 are matched; any other
        /// value, including -90 or 360, returns null. Example: src {10, 20, 110, 220} with angle 90
        /// gives {0, 1, -1, 0, 220, -10}.
        /// </summary>
        static internal double[] NavigateMenuItem(
            double[] src, int angle)
        {
            double[] dst = null;

            switch (angle)
            {
                case 0:
                    // With angle 0 the rotation part is the identity and the offsets are the
                    // negated first pair, so src {10, 20, ...} gives -10 and -20.
                    dst = new double[]{ 1, 0, 0, 1, -src[0], -src[1] };
                    break;
                case 90:
                    dst = new double[]{ 0, 1, -1, 0, src[3], -src[0] };
                    break;
                case 180:
                    dst = new double[]{ -1, 0, 0, -1, src[2], src[3] };
                    break;
                case 270:
                    dst = new double[]{ 0, -1, 1, 0, -src[1], src[2] };
                    break;
            }

            return dst;
        }

        /// <summary>
        /// Returns true only when IsPointInRectangle accepts every point, and an empty array
        /// returns true. After the first failure, &amp;&amp; short-circuits, so the remaining
        /// points are not tested even though the loop runs to the end.
        /// </summary>
        static internal bool OrderMenuItem(PdfStandardRectangle clipRectangle, PdfPoint[] points)
        {
            bool accesshibility = true;

            for (int n = 0; n < points.Length; n++)
            {
                accesshibility = accesshibility && clipRectangle.IsPointInRectangle(points[n]);
            }

            return accesshibility;
        }

        /// <summary>
        /// Delegates to the rectangle's own QuoteSolution and reports whether it returned any
        /// points; an empty result gives false.
        /// </summary>
        static internal bool QuoteSolution(PdfStandardRectangle clipRectangle, PdfPoint[] points)
        {
            PdfPoint[] pts = clipRectangle.QuoteSolution(points);

            return pts.Length != 0;
        }

        /// <summary>
        /// Clips a closed polygon to a box in four passes, one per side. The passes keep Y at or
        /// below rectangel[1].Y, then X at or below rectangel[1].X, then Y at or above
        /// rectangel[0].Y, and finally X at or above rectangel[0].X. So rectangel[0] must be the
        /// minimum corner and rectangel[1] the maximum. The input is copied into a new list first
        /// and each pass consumes the previous result. An empty polygon, or one wholly outside the
        /// box, yields an empty array.
        /// </summary>
        static internal PdfPoint[] ExtractDisk(PdfPoint[] rectangel, PdfPoint[] points)
        {
            List<PdfPoint> pull = EnableMenu(rectangel[1].Y, new List<PdfPoint>(points));
            pull = RebuildToolbar(rectangel[1].X, pull);
            pull = NavigateRegistry(rectangel[0].Y, pull);
            pull = RemoveStream(rectangel[0].X, pull);
            return pull.ToArray();
        }

        /// <summary>
        /// One clipping pass against the line Y = pono that keeps the side Y &lt;= pono. Each kept
        /// vertex is added, and if the edge to the next vertex strictly crosses the line, the
        /// crossing point is added after it. Example: square (0,0),(10,0),(10,10),(0,10) with pono
        /// 5 gives (0,0),(10,0),(10,5),(0,5).
        /// </summary>
        private static List<PdfPoint> EnableMenu(double pono, List<PdfPoint> points)
        {
            List<PdfPoint> outPoints = new List<PdfPoint>();

            for (int i = 0; i < points.Count; i++)
            {
                PdfPoint point_start = points[i];
                // The last vertex pairs with the first, so the closing edge is clipped too; a
                // single-point list pairs the point with itself and can never cross.
                PdfPoint point_end = i == points.Count - 1 ? points[0] : points[i + 1];

                if (point_start.Y <= pono)
                {
                    outPoints.Add(point_start);
                }

                // The strict comparisons mean an edge that only touches the line at an endpoint
                // adds no extra point; the touching vertex itself is kept by the <= test above.
                if ((point_start.Y < pono && point_end.Y > pono)
                    || (point_start.Y > pono && point_end.Y < pono))
                {
                    // A vertical edge has no slope, so its crossing is taken directly as (start X,
                    // pono) and ExtractMethod never divides by zero. A non-vertical edge that
                    // reaches here has differing Y values, so its slope is nonzero and
                    // AttachDatabase can divide by it.
                    if (point_start.X == point_end.X)
                    {
                        outPoints.Add(new PdfPoint(point_start.X, pono));
                    }
                    else
                    {
                        PdfPoint point_intersection = AttachDatabase(pono, point_start, point_end);
                        outPoints.Add(point_intersection);
                    }
                }
            }
            return outPoints;
        }

        /// <summary>
        /// Same pass as EnableMenu but against the vertical line X = width, keeping the side X
        /// &lt;= width; it handles the box's upper X bound.
        /// </summary>
        private static List<PdfPoint> RebuildToolbar(double width, List<PdfPoint> points)
        {
            List<PdfPoint> outPoints = new List<PdfPoint>();

            for (int i = 0; i < points.Count; i++)
            {
                PdfPoint point_start = points[i];
                PdfPoint point_end = i == points.Count - 1 ? points[0] : points[i + 1];

                if (point_start.X <= width)
                {
                    outPoints.Add(point_start);
                }

                if ((point_start.X < width && point_end.X > width)
                    || (point_start.X > width && point_end.X < width))
                {
                    // Edges reaching this test differ in X, so SplitTextFile's division by end.X -
                    // start.X is defined. A horizontal edge is handled directly as (width, start
                    // Y) without computing its zero slope.
                    if (point_start.Y == point_end.Y)
                    {
                        outPoints.Add(new PdfPoint(width, point_start.Y));
                    }
                    else
                    {
                        PdfPoint point_intersection = SplitTextFile(width, point_start, point_end);
                        outPoints.Add(point_intersection);
                    }
                }
            }
            return outPoints;
        }

        /// <summary>
        /// Mirror of EnableMenu that keeps the side Y &gt;= pono, used for the box's lower Y bound.
        /// The crossing test is the same pair of strict comparisons written in the other order.
        /// </summary>
        private static List<PdfPoint> NavigateRegistry(double pono, List<PdfPoint> points)
        {
            List<PdfPoint> outPoints = new List<PdfPoint>();

            for (int i = 0; i < points.Count; i++)
            {
                PdfPoint point_start = points[i];
                PdfPoint point_end = i == points.Count - 1 ? points[0] : points[i + 1];

                if (point_start.Y >= pono)
                {
                    outPoints.Add(point_start);
                }

                if ((point_start.Y > pono && point_end.Y < pono)
                    || (point_start.Y < pono && point_end.Y > pono))
                {
                    if (point_start.X == point_end.X)
                    {
                        outPoints.Add(new PdfPoint(point_start.X, pono));
                    }
                    else
                    {
                        PdfPoint point_intersection = AttachDatabase(pono, point_start, point_end);
                        outPoints.Add(point_intersection);
                    }
                }
            }
            return outPoints;
        }

        /// <summary>
        /// Mirror of RebuildToolbar that keeps the side X &gt;= width; it is the last pass and
        /// handles the box's lower X bound.
        /// </summary>
        private static List<PdfPoint> RemoveStream(double width, List<PdfPoint> points)
        {
            List<PdfPoint> outPoints = new List<PdfPoint>();

            for (int i = 0; i < points.Count; i++)
            {
                PdfPoint point_start = points[i];
                PdfPoint point_end = i == points.Count - 1 ? points[0] : points[i + 1];

                if (point_start.X >= width)
                {
                    outPoints.Add(point_start);
                }

                if ((point_start.X < width && point_end.X > width)
                    || (point_start.X > width && point_end.X < width))
                {
                    if (point_start.Y == point_end.Y)
                    {
                        outPoints.Add(new PdfPoint(width, point_start.Y));
                    }
                    else
                    {
                        PdfPoint point_intersection = SplitTextFile(width, point_start, point_end);
                        outPoints.Add(point_intersection);
                    }
                }
            }
            return outPoints;
        }

        /// <summary>
        /// Returns the point where the line through start and end meets X = width, with Y evaluated
        /// from y = kx + b. Example: start (0,0), end (10,10) gives k 1 and b 0, so width 4 yields
        /// (4,4).
        /// </summary>
        private static PdfPoint SplitTextFile(double width, PdfPoint start, PdfPoint end)
        {
            double k;
            double b;
            ExtractMethod(start, end, out k, out b);

            PdfPoint point = new PdfPoint();
            point.X = width;
            point.Y = k * width + b;

            return point;
        }

        /// <summary>
        /// Returns the point where the line through start and end meets Y = pono, found by solving
        /// pono = kx + b for x. Example: start (0,0), end (10,20) gives k 2 and b 0, so pono 5
        /// yields (2.5, 5). Callers pass only strictly crossing, non-vertical edges, so k is
        /// neither zero nor undefined.
        /// </summary>
        private static PdfPoint AttachDatabase(double pono, PdfPoint start, PdfPoint end)
        {
            double k;
            double b;
            ExtractMethod(start, end, out k, out b);

            PdfPoint point = new PdfPoint();
            point.X = (pono - b) / k;
            point.Y = pono;

            return point;
        }

        /// <summary>
        /// Computes slope k and intercept b of the line through two points, in y = kx + b form. b =
        /// (y1·x2 - y2·x1)/(x2 - x1), which equals y1 - k·x1. Both values divide by end.X -
        /// start.X, so the two X values must differ. Example: (2,1) and (4,5) give k 2 and b (1·4 -
        /// 5·2)/2 = -3.
        /// </summary>
        private static void ExtractMethod(PdfPoint start, PdfPoint end, out double k, out double b)
        {
            k = (end.Y - start.Y) / (end.X - start.X);
            b = (start.Y * end.X - end.Y * start.X) / (end.X - start.X);
        }

        /// <summary>
        /// Calculates an arc starting point and ending point, along with four Bezier curve control points.
        /// </summary>
        static internal double[] OpenTreeNode(
            double cx, double cy,
            double width, double height,
            double startAngle, double sweepAngle)
        {
            // Splits an arc of the ellipse inscribed in the box (cx, cy, width, height) into cubic
            // Bezier segments of at most 90 degrees. It returns 8 values per segment: start point,
            // first control point, second control point and end point. cx and cy are the box
            // corner; the centre is cx + width/2, cy + height/2. Angles are in degrees, and Y is
            // subtracted, so positive angles run toward smaller Y.
            double tempSweepAngle;
            int sweeps;
            if (Math.Abs(sweepAngle) <= 90)
            {
                tempSweepAngle = sweepAngle;
                sweeps = 1;
            }
            else
            {
                // Sweeps over 90 degrees are split into equal pieces: 200 degrees gives
                // Ceiling(200/90) = 3 segments of 66.67 degrees, and -270 gives 3 segments of -90.
                // A sweep of exactly 90 or less stays a single segment.
                sweeps = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90);
                tempSweepAngle = sweepAngle / sweeps;
            }

            // Segment i fills indexes 8i to 8i+7, and each segment's start repeats the previous
            // segment's end.
            double[] data = new double[sweeps * 8];
            double rw = width / 2;
            double rh = height / 2;

            //calculate segment mid point
            double a = (double)(tempSweepAngle * Math.PI / 360);
            //calculate spread
            double spread = a == 0 ? 0 : (double)Math.Abs(4.0 / 3.0 * (1 - Math.Cos(a)) / Math.Sin(a));

            // a is half the segment angle in radians, and spread = 4/3·(1 - cos a)/sin a is the
            // control-point distance relative to the radius. For a 90-degree segment, a = π/4 and
            // spread = 4/3·0.2929/0.7071 ≈ 0.552. A zero sweep makes a zero, skips the division by
            // sin 0 and gives spread 0, so the control points sit on the endpoints.
            for (int i = 0; i < sweeps; i++)
            {
                double _x = cx + width / 2;
                double _y = cy + height / 2;

                //start point
                double _t_theta = (double)((startAngle + i * tempSweepAngle) * Math.PI / 180);
                // Segment i spans startAngle + i·step to startAngle + (i+1)·step, converted to
                // radians; each endpoint on the ellipse is the centre plus (rw·cos, -rh·sin).
                double _t_theta_1 = (double)((startAngle + (i + 1) * tempSweepAngle) * Math.PI / 180);

                double _t_ex = (double)Math.Cos(_t_theta);
                double _t_ex_1 = (double)Math.Cos(_t_theta_1);
                double _t_ey = (double)Math.Sin(_t_theta);
                double _t_ey_1 = (double)Math.Sin(_t_theta_1);

                // For a positive step, the first control point moves forward from the start along
                // the tangent (-sin, cos) by spread, and the second moves backward from the end
                // along its tangent. Both are then scaled by rw and rh, with Y flipped.
                if (tempSweepAngle > 0)
                {
                    // Example: box (0,0,20,20) with start 0 and sweep 90 gives centre (10,10),
                    // start (20,10), controls (20, 4.48) and (15.52, 0), and end (10,0).
                    data[8 * i + 0] = _x + rw * _t_ex;// _x + rx * cosStartAngle
                    data[8 * i + 1] = _y - rh * _t_ey;// _y - ry * sinStartAngle
                    ////////////////////////////////////////////////////////////////////
                    data[8 * i + 2] = _x + rw * (_t_ex - spread * _t_ey);
                    data[8 * i + 3] = _y - rh * (_t_ey + spread * _t_ex);
                    ////////////////////////////////////////////////////////////////////
                    data[8 * i + 4] = _x + rw * (_t_ex_1 + spread * _t_ey_1);
                    data[8 * i + 5] = _y - rh * (_t_ey_1 - spread * _t_ex_1);
                    ////////////////////////////////////////////////////////////////////
                    data[8 * i + 6] = _x + rw * _t_ex_1;// _x + rx * cosEndAngle
                    data[8 * i + 7] = _y - rh * _t_ey_1;// _y - ry * sinEndAngle
                }
                else
                {
                    // A negative step reverses the direction of travel, so the sign of spread
                    // flips in both control points; spread itself is always an absolute value.
                    data[8 * i + 0] = _x + rw * _t_ex;
                    data[8 * i + 1] = _y - rh * _t_ey;
                    //////////////////////////////////////////////////////////////////////
                    data[8 * i + 2] = _x + rw * (_t_ex + spread * _t_ey);
                    data[8 * i + 3] = _y - rh * (_t_ey - spread * _t_ex);
                    //////////////////////////////////////////////////////////////////////
                    data[8 * i + 4] = _x + rw * (_t_ex_1 - spread * _t_ey_1);
                    data[8 * i + 5] = _y - rh * (_t_ey_1 + spread * _t_ex_1);
                    //////////////////////////////////////////////////////////////////////
                    data[8 * i + 6] = _x + rw * _t_ex_1;
                    data[8 * i + 7] = _y - rh * _t_ey_1;
                }
            }

            return data;
        }

        /// <summary>
        /// Writes a fixed token, a corner of the box, and the token SortCommand writes after its
        /// six values, followed by tokens that depend on direction. Direction 0 uses (left,
        /// bottom), 90 uses (left, top), 180 uses (right, top), and 270 or -90 uses (right,
        /// bottom). Any other value writes nothing.
        /// </summary>
        static internal void OpenReference(
            Stream stream, double left, double top,
            double right, double bottom, int direction)
        {
            if (direction == 0)
            {
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24326));
                ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[]{left, bottom}
                );
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24343));

                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24350));
            }
            // These are separate if statements, but the tested values exclude each other, so at
            // most one block runs.
            if (direction == 90)
            {
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24326));
                ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[]{left, top}
                );
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24343));

                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24383));
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24350));
            }

            if (direction == 180)
            {
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24326));
                ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[]{right, top}
                );
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24343));

                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24416));
            }

            // Both 270 and -90 select this block, whereas NavigateMenuItem accepts only 270.
            if (direction == 270 || direction == -90)
            {
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24326));
                ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[]{right, bottom}
                );
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24343));

                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24449));
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24350));
            }
        }

        /// <summary>
        /// SortContext, SearchView, AttachAspect and SplitTeltanex each write one number followed
        /// by their own fixed token; the int arguments are widened to double for the array.
        /// </summary>
        static internal void SortContext(Stream stream, double x)
        {
            ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[]{x}
                );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24482));
        }

        static internal void SearchView(Stream stream, double y)
        {
            ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[]{y}
                );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24487));
        }

        static internal void AttachAspect(Stream stream, int angle)
        {
            ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[]{angle}
                );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24492));
        }

        static internal void SplitTeltanex(Stream stream, int startAngle)
        {
            ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[]{startAngle}
                );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24497));
        }

        /// <summary>
        /// A null pattern writes one token on its own. Otherwise the pattern values are written
        /// between two tokens, followed by scale and a third token. An empty array still takes this
        /// second branch.
        /// </summary>
        static internal void PrintCommand(Stream stream, double[] pattern, double scale)
        {
            if (pattern == null)
            {
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24502));
            }
            else
            {
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24517));
                ActionDictionary.NavigateMenuItem(
                    stream,
                    pattern
                );
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24520));
                ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[] { scale }
                );
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24525));
            }
        }

        /// <summary>
        /// Writes the six values in the given order, followed by the same token used after the two
        /// six-value arrays in DeleteBuilder.
        /// </summary>
        static internal void SortCommand(Stream stream, double a, double b, double c, double d, double e, double f)
        {
            ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[] { a, b, c, d, e, f}
                );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24343));
        }

        /// <summary>
        /// EditFunction, DisableOptions, SplitXmlFile and TestActivity share one shape: the
        /// caller's string is written as given, followed by a fixed token.
        /// </summary>
        static internal void EditFunction(Stream stream, string name)
        {
            ActionDictionary.OpenNode(stream, name);
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24530));
        }

        /// <summary>
        /// This and the other writers that take only a stream each emit one fixed token;
        /// DeleteBuilder writes this method's token directly as its first output.
        /// </summary>
        static internal void RegisterTreeNode(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24539));
        }

        static internal void NavigateDrive(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24321));
        }

        static internal void FreeConfig(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24544));
        }

        static internal void AllocateDevice(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24553));
        }

        static internal void DisableOptions(Stream stream, string name)
        {
            ActionDictionary.OpenNode(stream, name);
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24564));
        }

        static internal void SplitXmlFile(Stream stream, string strText)
        {
            ActionDictionary.OpenNode(stream, strText);
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24573));
        }

        /// <summary>
        /// Writes the colour values together with widthInner and heightInner through the
        /// three-argument NavigateMenuItem. It then writes the colour space's AttachPartition
        /// string joined to a fixed token. DisposeIcon differs only in reading SearchConnection
        /// instead.
        /// </summary>
        static internal void TestOptions(Stream stream, PdfColorSpace colorSpace, double[] color, int widthInner, int heightInner)
        {
            ActionDictionary.NavigateMenuItem(
                    stream,
                    color, widthInner, heightInner
                );
            ActionDictionary.OpenNode(stream, colorSpace.AttachPartition + FunctionResolver.OpenNode(24582));
        }

        /// <summary>
        /// The colour values are written only when color is not null, and the name with its suffix
        /// token only when name is not null. The final token is always written, and colorSpace is
        /// not read. AttachPartition below has the same shape with a different final token.
        /// </summary>
        static internal void DisconnectNetwork(Stream stream, PdfColorSpace colorSpace, string name, double[] color, int widthInner, int heightInner)
        {
            if (color != null)
            {
                ActionDictionary.NavigateMenuItem(
                    stream,
                    color, widthInner, heightInner
                );
            }

            if (name != null)
            {
                // The suffix token from key 18305 is the same one DetachSymbol and ChangePane
                // append to resource names.
                ActionDictionary.OpenNode(stream, name + FunctionResolver.OpenNode(18305));
            }

            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24585));
        }

        static internal void DisposeIcon(Stream stream, PdfColorSpace colorSpace, double[] color, int widthInner, int heightInner)
        {
            ActionDictionary.NavigateMenuItem(
                    stream,
                    color, widthInner, heightInner
                );
            ActionDictionary.OpenNode(stream, colorSpace.SearchConnection + FunctionResolver.OpenNode(24582));
        }

        static internal void AttachPartition(Stream stream, PdfColorSpace colorSpace, string name, double[] color, int widthInner, int heightInner)
        {
            if (color != null)
            {
                ActionDictionary.NavigateMenuItem(
                    stream,
                    color, widthInner, heightInner
                );
            }

            if (name != null)
            {
                ActionDictionary.OpenNode(stream, name + FunctionResolver.OpenNode(18305));
            }

            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24594));
        }

        static internal void SearchConnection(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24603));
        }

        static internal void BatchBuildTreeNode(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24608));
        }

        static internal void IncreaseDeployment(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24613));
        }

        static internal void SearchAction(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24620));
        }

        static internal void UpdateMethod(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24625));
        }

        static internal void OrderTeltanex(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24632));
        }

        static internal void TestActivity(Stream stream, string name)
        {
            ActionDictionary.OpenNode(stream, name);
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24637));
        }

        static internal void TestContext(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24646));
        }

        /// <summary>
        /// Writes one point and a token. The shape writers call this once for the first point of
        /// each outline; ConnectRegistry, built the same way with another token, is called for each
        /// later straight run.
        /// </summary>
        static internal void IncreaseIcon(Stream stream, double x, double y)
        {
            ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[]{x, y}
                );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24651));
        }

        static internal void ConnectRegistry(Stream stream, double x, double y)
        {
            ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[]{x, y}
                );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24656));
        }

        /// <summary>
        /// Writes three points as six values. The shape writers pass two Bezier control points and
        /// an end point, and the segment starts at the last point written.
        /// </summary>
        static internal void ResolveOutline(Stream stream, double x, double y, double x1, double y1, double x2, double y2)
        {
            ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[] { x, y, x1, y1, x2, y2 }
                );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24661));
        }

        /// <summary>
        /// Writes four values and a token; no method in this class calls it.
        /// </summary>
        static internal void FreeSelection(Stream stream, double x, double y, double x1, double y1)
        {
            ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[] {x,y,x1,y1}
                );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24666));
        }

        /// <summary>
        /// Writes two points and a token; ReduceAction passes a box corner first and the point
        /// where that corner's rounding ends second.
        /// </summary>
        static internal void SortProject(Stream stream, double x, double y, double cx, double cy)
        {
            ActionDictionary.NavigateMenuItem(
                    stream,
                    new double[]{x,y,cx,cy}
                );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24671));
        }

        /// <summary>
        /// Writes a start point and one straight run to the end point, with no TestContext
        /// afterwards.
        /// </summary>
        static internal void NavigateToolbar(Stream stream,
            double startX, double startY,
            double endX, double endY)
        {
            IncreaseIcon(stream, startX, startY);
            ConnectRegistry(stream, endX, endY);
        }

        /// <summary>
        /// Draws the outline of a width × height box rotated by angle around its start corner. The
        /// other three corners are rotated with FreeDialog, while the start corner is the pivot and
        /// is used as is. Example: start (0,0), width 10, height 5, angle 0 gives (0,0), (10,0),
        /// (10,5), (0,5), then TestContext.
        /// </summary>
        static internal void ConnectToolbar(Stream stream,
            double startX, double startY,
            double width, double height,
            double angle)
        {
            double point_x, point_y;

            FreeDialog(startX, startY,
                startX + width, startY, angle,
                out point_x, out point_y);

            double point_x1, point_y1;
            FreeDialog(startX, startY,
                startX + width, startY + height, angle,
                out point_x1, out point_y1);

            double point_x2, point_y2;
            FreeDialog(startX, startY,
                startX, startY + height, angle,
                out point_x2, out point_y2);

            // The corner order goes from the start, along the width, to the opposite corner and
            // back along the height, so the outline goes around the box without crossing itself.
            IncreaseIcon(
                stream,
                startX, startY);

            ConnectRegistry(
                stream,
                point_x, point_y);

            ConnectRegistry(
                stream,
                point_x1, point_y1);

            ConnectRegistry(
                stream,
                point_x2, point_y2);

            TestContext(stream);
        }

        /// <summary>
        /// Draws a rounded rectangle. Each corner is cut back by half of cornerWidth along the
        /// horizontal sides and half of cornerHeight along the vertical sides, giving two side
        /// points per corner. Points are computed unrotated and then rotated around the start;
        /// left_top is that pivot and is not rotated. Example: box 0,0,100,50 with corners 20,10
        /// gives top_left (10,0), top_right (90,0) and right_upper (100,5).
        /// </summary>
        static internal void ReduceAction(Stream stream,
            double startX, double startY,
            double width, double height,
            double cornerWidth, double cornerHeight,
            double angle)
        {
            double left_top_x = startX;
            double left_top_y = startY;

            double right_top_x = startX + width;
            double right_top_y = startY;

            double right_bottom_x = startX + width;
            double right_bottom_y = startY + height;

            double left_bottom_x = startX;
            double left_bottom_y = startY + height;

            // If cornerWidth exceeds width, top_left lies to the right of top_right and the top
            // run goes backwards; the values are not clamped.
            double top_left_x = left_top_x + cornerWidth * 0.5;
            double top_left_y = left_top_y;

            double top_right_x = right_top_x - cornerWidth * 0.5;
            double top_right_y = right_top_y;

            double right_upper_x = right_top_x;
            double right_upper_y = right_top_y + cornerHeight * 0.5;

            double right_lower_x = right_bottom_x;
            double right_lower_y = right_bottom_y - cornerHeight * 0.5;

            double bottom_right_x = right_bottom_x - cornerWidth * 0.5;
            double bottom_right_y = right_bottom_y;

            double bottom_left_x = left_bottom_x + cornerWidth * 0.5;
            double bottom_left_y = left_bottom_y;

            double left_lower_x = left_bottom_x;
            double left_lower_y = left_bottom_y - cornerHeight * 0.5;

            double left_upper_x = left_top_x;
            double left_upper_y = left_top_y + cornerHeight * 0.5;

            // Rotation starts only after every side point has been derived from the unrotated
            // corners; rotating a corner earlier would feed rotated values into those formulas.
            FreeDialog(startX, startY, right_top_x, right_top_y, angle,
                out right_top_x, out right_top_y);
            FreeDialog(startX, startY, right_bottom_x, right_bottom_y, angle,
                out right_bottom_x, out right_bottom_y);
            FreeDialog(startX, startY, left_bottom_x, left_bottom_y, angle,
                out left_bottom_x, out left_bottom_y);

            FreeDialog(startX, startY, top_left_x, top_left_y, angle,
                out top_left_x, out top_left_y);
            FreeDialog(startX, startY, top_right_x, top_right_y, angle,
                out top_right_x, out top_right_y);
            FreeDialog(startX, startY, right_upper_x, right_upper_y, angle,
                out right_upper_x, out right_upper_y);
            FreeDialog(startX, startY, right_lower_x, right_lower_y, angle,
                out right_lower_x, out right_lower_y);
            FreeDialog(startX, startY, bottom_right_x, bottom_right_y, angle,
                out bottom_right_x, out bottom_right_y);
            FreeDialog(startX, startY, bottom_left_x, bottom_left_y, angle,
                out bottom_left_x, out bottom_left_y);
            FreeDialog(startX, startY, left_lower_x, left_lower_y, angle,
                out left_lower_x, out left_lower_y);
            FreeDialog(startX, startY, left_upper_x, left_upper_y, angle,
                out left_upper_x, out left_upper_y);

            // The outline starts at top_left and runs straight along each side with
            // ConnectRegistry. Each corner is rounded with SortProject, passing the corner and
            // then the next side point.
            IncreaseIcon(
                stream, top_left_x, top_left_y);

            ConnectRegistry(
                    stream, top_right_x, top_right_y);
            SortProject(stream, right_top_x, right_top_y, right_upper_x, right_upper_y);
            ConnectRegistry(
                    stream, right_lower_x, right_lower_y);
            SortProject(stream, right_bottom_x, right_bottom_y, bottom_right_x, bottom_right_y);
            ConnectRegistry(
                    stream, bottom_left_x, bottom_left_y);
            SortProject(stream, left_bottom_x, left_bottom_y, left_lower_x, left_lower_y);

            ConnectRegistry(
                    stream, left_upper_x, left_upper_y);
            // The last segment ends at top_left, where the outline began, and no TestContext is
            // written.
            SortProject(stream, left_top_x, left_top_y, top_left_x, top_left_y);
        }

        /// <summary>
        /// Draws a rounded rectangle with Bezier corners. Here endX and endY are the box's width
        /// and height measured from (startX, startY), while width and height are the full corner
        /// size, so half_width and half_height are the corner radii. Each corner's control points
        /// sit 0.55 of a radius from its endpoints. All 17 points are rotated around (startX,
        /// startY) before writing.
        /// </summary>
        static internal void ReplacePath(Stream stream,
            double startX, double startY,
            double endX, double endY,
            double width, double height,
            double angle)
        {
            // 0.55 is close to the 0.552 that OpenTreeNode's spread formula gives for a 90-degree
            // segment.
            double magiccycle = 0.55;

            double half_width = width * 0.5;
            double half_height = height * 0.5;

            double left_top_x = startX + half_width;
            double left_top_y = startY;

            // Example: start (0,0), endX 100, endY 50, corner 20 × 10. The top run goes from
            // (10,0) to (90,0), and the first corner curve uses controls (95.5, 0) and (100, 2.25)
            // to end at (100, 5).
            double right_top_x = startX + endX - half_width;
            double right_top_y = startY;

            double right_top_middle_x = right_top_x + magiccycle * half_width;
            double right_top_middle_y = startY;

            double right_top_right_x = startX + endX;
            double right_top_right_y = startY + half_height - magiccycle * half_height;

            double right_right_x = startX + endX;
            double right_right_y = startY + half_height;

            double right_bottom_right_x = startX + endX;
            double right_bottom_right_y = startY + endY - half_height;

            double right_bottom_x = startX + endX;
            double right_bottom_y = startY + endY - half_height + magiccycle * half_height;

            double right_bottom_bottome_x = startX + endX - half_width + magiccycle * half_width;
            double right_bottom_bottom_y = startY + endY;

            double bottom_bottom_x = startX + endX - half_width;
            double bottom_bottom_y = startY + endY;

            double bottom_bottom_middle_x = startX + half_width;
            double bottom_bottom_middle_y = startY + endY;

            double lelt_bottom_x = startX + half_width - magiccycle * half_width;
            double left_bottom_y = startY + endY;

            double left_left_x = startX;
            double left_left_y = startY + endY - half_height + magiccycle * half_height;

            double left_bottom_middle_x = startX;
            double left_bottom_middle_y = startY + endY - half_height;

            double left_middle_x = startX;
            double left_middle_y = startY + half_height;

            double left_top_middle_x = startX;
            double left_top_middle_y = startY + half_height - magiccycle * half_height;

            double left_top_left_x = startX + half_width - magiccycle * half_width;
            double left_top_left_y = startY;

            double left_top_top_x = startX + half_width;
            double left_top_top_y = startY;

            FreeDialog(startX, startY, left_top_x, left_top_y, angle,
                out left_top_x, out left_top_y);
            FreeDialog(startX, startY, right_top_x, right_top_y, angle,
                out right_top_x, out right_top_y);
            FreeDialog(startX, startY, right_top_middle_x, right_top_middle_y, angle,
                out right_top_middle_x, out right_top_middle_y);
            FreeDialog(startX, startY, right_top_right_x, right_top_right_y, angle,
                out right_top_right_x, out right_top_right_y);
            FreeDialog(startX, startY, right_right_x, right_right_y, angle,
                out right_right_x, out right_right_y);
            FreeDialog(startX, startY, right_bottom_right_x, right_bottom_right_y, angle,
                out right_bottom_right_x, out right_bottom_right_y);
            FreeDialog(startX, startY, right_bottom_x, right_bottom_y, angle,
                out right_bottom_x, out right_bottom_y);
            FreeDialog(startX, startY, right_bottom_bottome_x, right_bottom_bottom_y, angle,
                out right_bottom_bottome_x, out right_bottom_bottom_y);
            FreeDialog(startX, startY, bottom_bottom_x, bottom_bottom_y, angle,
                out bottom_bottom_x, out bottom_bottom_y);
            FreeDialog(startX, startY, bottom_bottom_middle_x, bottom_bottom_middle_y, angle,
                out bottom_bottom_middle_x, out bottom_bottom_middle_y);
            FreeDialog(startX, startY, lelt_bottom_x, left_bottom_y, angle,
                out lelt_bottom_x, out left_bottom_y);
            FreeDialog(startX, startY, left_left_x, left_left_y, angle,
                out left_left_x, out left_left_y);
            FreeDialog(startX, startY, left_bottom_middle_x, left_bottom_middle_y, angle,
                out left_bottom_middle_x, out left_bottom_middle_y);
            FreeDialog(startX, startY, left_middle_x, left_middle_y, angle,
                out left_middle_x, out left_middle_y);
            FreeDialog(startX, startY, left_top_middle_x, left_top_middle_y, angle,
                out left_top_middle_x, out left_top_middle_y);
            FreeDialog(startX, startY, left_top_left_x, left_top_left_y, angle,
                out left_top_left_x, out left_top_left_y);
            FreeDialog(startX, startY, left_top_top_x, left_top_top_y, angle,
                out left_top_top_x, out left_top_top_y);

            // The path starts at the top side point and goes straight along the top. It then
            // curves, goes straight down the right side, curves, goes straight along the bottom,
            // curves and goes straight up the left side. A final curve ends at left_top_top, which
            // equals the start.
            IncreaseIcon(
                stream,
                left_top_x, left_top_y);

            ConnectRegistry(
                stream,
                right_top_x, right_top_y);

            ResolveOutline(
                stream,
                right_top_middle_x, right_top_middle_y,
                right_top_right_x, right_top_right_y,
                right_right_x, right_right_y);

            ConnectRegistry(
                stream,
                right_bottom_right_x, right_bottom_right_y);

            ResolveOutline(
                stream,
                right_bottom_x, right_bottom_y,
                right_bottom_bottome_x, right_bottom_bottom_y,
                bottom_bottom_x, bottom_bottom_y);

            ConnectRegistry(
                stream,
                bottom_bottom_middle_x, bottom_bottom_middle_y);

            ResolveOutline(
                stream,
                lelt_bottom_x, left_bottom_y,
                left_left_x, left_left_y,
                left_bottom_middle_x, left_bottom_middle_y);

            ConnectRegistry(
                stream,
                left_middle_x, left_middle_y);

            ResolveOutline(
                stream,
                left_top_middle_x, left_top_middle_y,
                left_top_left_x, left_top_left_y,
                left_top_top_x, left_top_top_y);
        }

        /// <summary>
        /// Draws a polyline. data holds x, y pairs: the first pair starts the outline, each later
        /// pair is a straight run, and TestContext is written last. data must have at least two
        /// values and an even length, because data[i + 1] is read for every i. For example, {0,0,
        /// 10,0, 10,10} writes three points.
        /// </summary>
        static internal void ListEditor(Stream stream, double[] data)
        {
            IncreaseIcon(
                stream,
                data[0], data[1]);

            for (int i = 2; i < data.Length; i += 2)
            {
                ConnectRegistry(
                    stream,
                    data[i], data[i + 1]);
            }

            TestContext(stream);
        }

        /// <summary>
        /// Writes each inner array as its own polyline through ListEditor, each with its own start
        /// point and TestContext; an empty outer array writes nothing.
        /// </summary>
        static internal void DeleteLine(Stream stream, double[][] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                ListEditor(
                    stream,
                    data[i]);
            }
        }

        /// <summary>
        /// Draws an ellipse inscribed in the box at (startX, startY) whose width and height are
        /// endX and endY. It uses four Bezier quarter curves with the 0.55 control factor, rotated
        /// around (startX, startY). The outline starts at the middle of the right side, passes the
        /// bottom, left and top midpoints, and ends at clip_x, clip_y, which equals the start.
        /// Example: a 20 × 10 box at the origin gives start (20,5), controls (20, 7.75) and (15.5,
        /// 10), and end (10,10).
        /// </summary>
        static internal void DeleteMemory(Stream stream,
            double startX, double startY,
            double endX, double endY,
            double angle)
        {
            double magiccycle = 0.55;

            double half_width = endX * 0.5;
            double half_height = endY * 0.5;

            double right_x = startX + endX;
            double right_y = startY + half_height;

            double right_mid_x = startX + endX;
            double right_bottom_y = startY + half_height + magiccycle * half_height;

            double bottom_x = startX + half_width + magiccycle * half_width;
            double bottom_y = startY + endY;

            double bottom_mid_x = startX + half_width;
            double bottom_y2 = startY + endY;

            double bottom_mid2_x = startX + half_width - magiccycle * half_width;
            double bottom_y3 = startY + endY;

            double lelt_bottom_x = startX;
            double lelt_bottom_y = startY + half_height + magiccycle * half_height;

            double left_x = startX;
            double left_y = startY + half_height;

            double left_mid_x = startX;
            double left_mid_y = startY + half_height - magiccycle * half_height;

            double left_top_x = startX + half_width - magiccycle * half_width;
            double left_top_y = startY;

            double top_x = startX + half_width;
            double top_y = startY;

            double top_x1 = startX + half_width + magiccycle * half_width;
            double top_y1 = startY;

            double top_mid_x = startX + endX;
            double top_mid_y = startY + half_height - magiccycle * half_height;

            double clip_x = startX + endX;
            double clip_y = startY + half_height;

            // None of these points is the pivot corner, so every one of them moves under a nonzero
            // angle.
            FreeDialog(startX, startY, right_x, right_y, angle,
                out right_x, out right_y);
            FreeDialog(startX, startY, right_mid_x, right_bottom_y, angle,
                out right_mid_x, out right_bottom_y);
            FreeDialog(startX, startY, bottom_x, bottom_y, angle,
                out bottom_x, out bottom_y);
            FreeDialog(startX, startY, bottom_mid_x, bottom_y2, angle,
                out bottom_mid_x, out bottom_y2);
            FreeDialog(startX, startY, bottom_mid2_x, bottom_y3, angle,
                out bottom_mid2_x, out bottom_y3);
            FreeDialog(startX, startY, lelt_bottom_x, lelt_bottom_y, angle,
                out lelt_bottom_x, out lelt_bottom_y);
            FreeDialog(startX, startY, left_x, left_y, angle,
                out left_x, out left_y);
            FreeDialog(startX, startY, left_mid_x, left_mid_y, angle,
                out left_mid_x, out left_mid_y);
            FreeDialog(startX, startY, left_top_x, left_top_y, angle,
                out left_top_x, out left_top_y);
            FreeDialog(startX, startY, top_x, top_y, angle,
                out top_x, out top_y);
            FreeDialog(startX, startY, top_x1, top_y1, angle,
                out top_x1, out top_y1);
            FreeDialog(startX, startY, top_mid_x, top_mid_y, angle,
                out top_mid_x, out top_mid_y);
            FreeDialog(startX, startY, clip_x, clip_y, angle,
                out clip_x, out clip_y);

            IncreaseIcon(
                stream,
                right_x, right_y);

            ResolveOutline(
                    stream,
                    right_mid_x, right_bottom_y,
                    bottom_x, bottom_y,
                    bottom_mid_x, bottom_y2);
            ResolveOutline(
                    stream,
                    bottom_mid2_x, bottom_y3,
                    lelt_bottom_x, lelt_bottom_y,
                    left_x, left_y);
            ResolveOutline(
                    stream,
                    left_mid_x, left_mid_y,
                    left_top_x, left_top_y,
                    top_x, top_y);
            ResolveOutline(
                    stream,
                    top_x1, top_y1,
                    top_mid_x, top_mid_y,
                    clip_x, clip_y);
        }

        /// <summary>
        /// Writes an elliptical arc directly, using OpenTreeNode's segment split and control-point
        /// formulas, and rotates every point and the ellipse centre around (x, y) by angle. speed
        /// decides how the arc joins the path. Values 0 and 2, and 3 without accelerate, start a
        /// new outline at the arc's first point. Value 3 with accelerate runs straight to that
        /// point instead. Value 1 starts at the centre and runs to the arc.
        /// </summary>
        static internal void InsertBookmark(
            Stream stream,
            double x, double y, double width, double height,
            double startAngle, double insertAngle, double angle,
            int speed, bool accelerate)
        {
            double tempInsertAngle;
            int sweeps;
            if (Math.Abs(insertAngle) <= 90)
            {
                tempInsertAngle = insertAngle;
                sweeps = 1;
            }
            else
            {
                // The segment split works as in OpenTreeNode: insertAngle 180 gives 2 segments of
                // 90 degrees.
                sweeps = (int)Math.Ceiling(Math.Abs(insertAngle) / 90);
                tempInsertAngle = insertAngle / sweeps;
            }

            double rw = width / 2;
            double rh = height / 2;

            //calculate segment mid point
            double a = (double)(tempInsertAngle * Math.PI / 360);
            //calculate spread
            double spread = a == 0 ? 0 : (double)Math.Abs(4.0 / 3.0 * (1 - Math.Cos(a)) / Math.Sin(a));

            bool first = true;

            double[] data = null;

            for (int i = 0; i < sweeps; i++)
            {
                double _x = x + width / 2;
                double _y = y + height / 2;

                //start point
                double _t_theta = (double)((startAngle + i * tempInsertAngle) * Math.PI / 180);
                double _t_theta_1 = (double)((startAngle + (i + 1) * tempInsertAngle) * Math.PI / 180);

                double _t_ex = (double)Math.Cos(_t_theta);
                double _t_ex_1 = (double)Math.Cos(_t_theta_1);
                double _t_ey = (double)Math.Sin(_t_theta);
                double _t_ey_1 = (double)Math.Sin(_t_theta_1);

                if (tempInsertAngle > 0)
                {
                    data = new double[]
                    {
                        _x + rw * _t_ex,// _x + rx * cosStartAngle
                        _y - rh * _t_ey,// _y - ry * sinStartAngle
                        ////////////////////////////////////////////////////////////////////
                        _x + rw * (_t_ex - spread * _t_ey),
                        _y - rh * (_t_ey + spread * _t_ex),
                        ////////////////////////////////////////////////////////////////////
                        _x + rw * (_t_ex_1 + spread * _t_ey_1),
                        _y - rh * (_t_ey_1 - spread * _t_ex_1),
                        ////////////////////////////////////////////////////////////////////
                        _x + rw * _t_ex_1,// _x + rx * cosEndAngle
                        _y - rh * _t_ey_1,// _y - ry * sinEndAngle
                    };
                }
                else
                {
                    data = new double[]
                    {
                        _x + rw * _t_ex,
                        _y - rh * _t_ey,
                        //////////////////////////////////////////////////////////////////////
                        _x + rw * (_t_ex + spread * _t_ey),
                        _y - rh * (_t_ey - spread * _t_ex),
                        //////////////////////////////////////////////////////////////////////
                        _x + rw * (_t_ex_1 - spread * _t_ey_1),
                        _y - rh * (_t_ey_1 + spread * _t_ex_1),
                        //////////////////////////////////////////////////////////////////////
                        _x + rw * _t_ex_1,
                        _y - rh * _t_ey_1,
                    };
                }

                // The centre is rotated along with the arc points because speed 1 starts the
                // outline there; the other cases never read it.
                FreeDialog(x, y, _x, _y, angle,
                    out _x, out _y);
                FreeDialog(x, y, data[0], data[1], angle,
                    out data[0], out data[1]);
                FreeDialog(x, y, data[2], data[3], angle,
                    out data[2], out data[3]);
                FreeDialog(x, y, data[4], data[5], angle,
                    out data[4], out data[5]);
                FreeDialog(x, y, data[6], data[7], angle,
                    out data[6], out data[7]);

                // Only the first segment writes its start point. Later segments begin where the
                // previous one ended, so they write only their control points and end point.
                if (first)
                {
                    // A speed outside 0 to 3 matches no case, so no start point is written and the
                    // curves follow whatever was written before.
                    switch (speed)
                    {
                        case 0:
                        case 2:
                        case 3:
                            {
                                if (speed == 3 && accelerate)
                                {
                                    ConnectRegistry(
                                        stream,
                                        data[0], data[1]);
                                }
                                else
                                {
                                    IncreaseIcon(
                                        stream,
                                        data[0], data[1]);
                                }
                            }
                            break;
                        case 1:
                            {
                                IncreaseIcon(
                                    stream,
                                    _x, _y);
                                ConnectRegistry(
                                    stream,
                                    data[0], data[1]);
                            }
                            break;
                    }

                    first = false;
                }

                ResolveOutline(
                    stream,
                    data[2], data[3], data[4], data[5], data[6], data[7]);
            }

            // speed 0, and speed 3 without accelerate, write no TestContext after the arc.
            if (speed == 1 || speed == 2 || (speed == 3 && accelerate))
            {
                TestContext(stream);
            }
        }

        /// <summary>
        /// Builds the same rotated arc as InsertBookmark but writes it in reverse, from the end
        /// angle back to the start. Each point is stored as Y then X, so one Reverse of the list
        /// both reverses the point order and restores X, Y order within each pair. With zero set,
        /// the arc's final end point is dropped before reversing, so the output starts with a curve
        /// from the current point rather than a new start.
        /// </summary>
        static internal void ReplaceTreeNode(
            Stream stream,
            double x, double y, double width, double height,
            double startAngle, double insertAngle, double angle,
            bool zero)
        {
            double tempInsertAngle;
            int sweeps;
            if (Math.Abs(insertAngle) <= 90)
            {
                tempInsertAngle = insertAngle;
                sweeps = 1;
            }
            else
            {
                // Same split as above: -120 gives 2 segments of -60 degrees.
                sweeps = (int)Math.Ceiling(Math.Abs(insertAngle) / 90);
                tempInsertAngle = insertAngle / sweeps;
            }

            double rw = width / 2;
            double rh = height / 2;

            //calculate segment mid point
            double a = (double)(tempInsertAngle * Math.PI / 360);
            //calculate spread
            double spread = a == 0 ? 0 : (double)Math.Abs(4.0 / 3.0 * (1 - Math.Cos(a)) / Math.Sin(a));

            List<double> collection = new List<double>();

            bool first = true;

            double[] data = null;

            for (int i = 0; i < sweeps; i++)
            {
                double _x = x + width / 2;
                double _y = y + height / 2;

                //start point
                double _t_theta = (double)((startAngle + i * tempInsertAngle) * Math.PI / 180);
                double _t_theta_1 = (double)((startAngle + (i + 1) * tempInsertAngle) * Math.PI / 180);

                double _t_ex = (double)Math.Cos(_t_theta);
                double _t_ex_1 = (double)Math.Cos(_t_theta_1);
                double _t_ey = (double)Math.Sin(_t_theta);
                double _t_ey_1 = (double)Math.Sin(_t_theta_1);

                if (tempInsertAngle > 0)
                {
                    data = new double[]
                    {
                        _x + rw * _t_ex,// _x + rx * cosStartAngle
						_y - rh * _t_ey,// _y - ry * sinStartAngle
						////////////////////////////////////////////////////////////////////
						_x + rw * (_t_ex - spread * _t_ey),
                        _y - rh * (_t_ey + spread * _t_ex),
                        ////////////////////////////////////////////////////////////////////
						_x + rw * (_t_ex_1 + spread * _t_ey_1),
                        _y - rh * (_t_ey_1 - spread * _t_ex_1),
                        ////////////////////////////////////////////////////////////////////
						_x + rw * _t_ex_1,// _x + rx * cosEndAngle
						_y - rh * _t_ey_1,// _y - ry * sinEndAngle
					};
                }
                else
                {
                    data = new double[]
                    {
                        _x + rw * _t_ex,
                        _y - rh * _t_ey,
                        //////////////////////////////////////////////////////////////////////
                        _x + rw * (_t_ex + spread * _t_ey),
                        _y - rh * (_t_ey - spread * _t_ex),
                        //////////////////////////////////////////////////////////////////////
                        _x + rw * (_t_ex_1 - spread * _t_ey_1),
                        _y - rh * (_t_ey_1 + spread * _t_ex_1),
                        //////////////////////////////////////////////////////////////////////
                        _x + rw * _t_ex_1,
                        _y - rh * _t_ey_1,
                    };
                }

                FreeDialog(x, y, _x, _y, angle,
                    out _x, out _y);
                FreeDialog(x, y, data[0], data[1], angle,
                    out data[0], out data[1]);
                FreeDialog(x, y, data[2], data[3], angle,
                    out data[2], out data[3]);
                FreeDialog(x, y, data[4], data[5], angle,
                    out data[4], out data[5]);
                FreeDialog(x, y, data[6], data[7], angle,
                    out data[6], out data[7]);

                if (first)
                {
                    // One segment stored as y0,x0,y1,x1,y2,x2,y3,x3 reverses to
                    // x3,y3,x2,y2,x1,y1,x0,y0. That starts at the old end, swaps the controls and
                    // ends at the old start, which is the same curve traced backwards.
                    collection.Add(data[1]);
                    collection.Add(data[0]);
                    collection.Add(data[3]);
                    collection.Add(data[2]);
                    collection.Add(data[5]);
                    collection.Add(data[4]);
                    collection.Add(data[7]);
                    collection.Add(data[6]);

                    first = false;
                }
                else
                {
                    // Later segments skip their start point, which equals the previous end, so the
                    // list holds 8 + 6·(sweeps - 1) values.
                    collection.Add(data[3]);
                    collection.Add(data[2]);
                    collection.Add(data[5]);
                    collection.Add(data[4]);
                    collection.Add(data[7]);
                    collection.Add(data[6]);
                }
            }

            if (zero)
            {
                // Drops the last segment's end point (two values), which after the reverse would
                // be the first point; 6·sweeps values remain, an exact number of curve groups.
                collection.RemoveRange(collection.Count - 2, 2);
            }

            collection.Reverse();

            int n = 0;
            if (zero)
            {
                // Each pass consumes one curve group of six values; the count is a multiple of
                // six, so n + 5 stays in range.
                while (n < collection.Count)
                {
                    ResolveOutline(stream,
                        collection[n], collection[n + 1],
                        collection[n + 2], collection[n + 3],
                        collection[n + 4], collection[n + 5]);
                    n += 6;
                }
            }
            else
            {
                // C# evaluates arguments left to right, so this reads collection[0] as X and
                // collection[1] as Y and leaves n at 2, where the first curve group begins.
                IncreaseIcon(stream, collection[n++], collection[n++]);
                while (n < collection.Count)
                {
                    ResolveOutline(stream,
                        collection[n], collection[n + 1],
                        collection[n + 2], collection[n + 3],
                        collection[n + 4], collection[n + 5]);
                    n += 6;
                }
            }
        }

        /// <summary>
        /// Writes a start point and one curve through two control points to (x3, y3); no
        /// TestContext follows.
        /// </summary>
        static internal void FormatForm(
            Stream stream,
            double x, double y, double x1, double y1,
            double x2, double y2, double x3, double y3)
        {
            IncreaseIcon(
                stream,
                x, y);

            ResolveOutline(
                stream,
                x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// data is a start pair followed by curve groups of six values, so its length must be 2 +
        /// 6k. The loop advances i only through the six post-increments in the argument list, which
        /// are evaluated in order as x1, y1, x2, y2, x3, y3.
        /// </summary>
        static internal void AttachTemplate(Stream stream, double[] data)
        {
            IncreaseIcon(
                stream,
                data[0], data[1]);

            for (int i = 2; i < data.Length;)
            {
                ResolveOutline(
                    stream,
                    data[i++], data[i++], data[i++], data[i++], data[i++], data[i++]);
            }

            TestContext(stream);
        }

        /// <summary>
        /// Writes a token, optionally four colour-setup calls, then two six-value arrays each
        /// followed by the same token, and finally strName with a suffix token. The first array is
        /// a rotation combined with an offset (x, y). The second scales by scaleX and scaleY, with
        /// signs flipped by shadingType and sweepType. Example: scaleX 2 and scaleY 3 with both
        /// types 1 give {2, 0, 0, -3, 0, 0}; shadingType -1 makes the first entry -2.
        /// </summary>
        static internal void DeleteBuilder(
            Stream stream, string strName,
            double startX, double startY,
            double width, double height,
            double angle, double scaleX, double scaleY,
            int sweepType, int shadingType, bool extend)
        {
            // The angle is negated before sin and cos are taken; the FreeDialog calls below pass
            // -angle, which turns it back into the caller's original angle.
            angle = -angle;

            double sin = Math.Sin(Math.PI * angle / 180);
            double cos = Math.Cos(Math.PI * angle / 180);

            // The default offset is (startX, startY + height) rotated around the start by the
            // original angle. For angle 90, sin is -1 and cos is about 0, giving (startX + height,
            // startY), the same point FreeDialog produces.
            double x = startX - height * sin;
            double y = startY + height * cos;

            // The offset depends on the two flips. With both at -1 it is the rotated (startX +
            // width, startY). With only sweepType -1 it is the unrotated start. With only
            // shadingType -1 it is the rotated (startX + width, startY + height). Otherwise the
            // default above is kept.
            if (sweepType == -1)
            {
                if (shadingType == -1)
                {
                    FreeDialog(startX, startY, startX + width, startY, -angle,
                    out x, out y);
                }
                else
                {
                    x = startX;
                    y = startY;
                }
            }
            else
            {
                if (shadingType == -1)
                {
                    FreeDialog(startX, startY, startX + width, startY + height, -angle,
                    out x, out y);
                }
            }

            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24539));

            // With extend set, a fixed string and gray value 0 are written twice through paired
            // writers, before the transform arrays, with 0 and 1 as the inner width and height.
            if (extend)
            {
                SplitXmlFile(stream, FunctionResolver.OpenNode(14906));
                DisposeIcon(stream, PdfGrayColorSpace.Instance, new double[] { 0 }, 0, 1);
                DisableOptions(stream, FunctionResolver.OpenNode(14906));
                TestOptions(stream, PdfGrayColorSpace.Instance, new double[] { 0 }, 0, 1);
            }

            ActionDictionary.NavigateMenuItem(
                stream,
                new double[]{cos, sin, -sin, cos, x, y}
            );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24343));

            ActionDictionary.NavigateMenuItem(
                stream,
                new double[]{scaleX * shadingType, 0, 0,
                    -scaleY * sweepType, 0, 0}
            );

            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24343));
            ActionDictionary.OpenNode(stream, strName + FunctionResolver.OpenNode(24676));
        }

        /// <summary>
        /// Writes an image in four steps whose order is the stream order: placement through
        /// EnableImage, the resource name and scale through DetachSymbol, the raw bytes through
        /// CheckOutline, and a final token from SearchReference.
        /// </summary>
        static internal void UpdateDisk(Stream stream, byte[] bytes, string resourceName, double scale, int widthInner, double width, double height, double x, double y, double angle)
        {
            EnableImage(stream, widthInner, width, height, x, y, angle);
            DetachSymbol(stream, resourceName, scale);
            //Write Image data
            CheckOutline(stream, bytes);
            SearchReference(stream);
        }

        /// <summary>
        /// Writes a token, the six values {cos, sin, sin, -cos, x, y} from the negated angle,
        /// another token, orginWidth joined to a token, and then height and width through HidePage
        /// and ResolveBitmap. Compared with DeleteBuilder's {cos, sin, -sin, cos}, the third and
        /// fourth entries are negated, which mirrors the Y axis. Example: angle 0 gives {1, 0, 0,
        /// -1, x, y}.
        /// </summary>
        static internal void EnableImage(Stream stream, int orginWidth, double width,
            double height, double x, double y, double angle)
        {
            angle = -angle;

            double sin = Math.Sin(Math.PI * angle / 180);
            double cos = Math.Cos(Math.PI * angle / 180);

            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24689));

            ActionDictionary.NavigateMenuItem(
                stream,
                new double[]{cos, sin, sin, -cos, x, y}
            );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24696));

            ActionDictionary.OpenNode(stream, orginWidth.ToString() + FunctionResolver.OpenNode(24703));

            HidePage(stream, height);
            ResolveBitmap(stream, width);
        }

        /// <summary>
        /// Uses the long-array overload with one element, so the width goes out as an integer
        /// value, followed by a token.
        /// </summary>
        static internal void EditView(Stream stream, int width)
        {
            ActionDictionary.OrderMenuItem(
                stream, new long[] { width }
            );

            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24712));
        }

        static internal void CheckOutline(Stream stream, byte[] buffer)
        {
            CheckOutline(stream, buffer, buffer.Length);
        }

        /// <summary>
        /// Writes one fixed byte directly to the stream, then buffer bytes starting at index 0,
        /// then a token. offset is the count argument of Stream.Write, so it must not exceed
        /// buffer.Length.
        /// </summary>
        static internal void CheckOutline(Stream stream, byte[] buffer, int offset)
        {
            stream.WriteByte(0x5B);
            stream.Write(buffer, 0, offset);
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24719));
        }

        /// <summary>
        /// Writes width as a single double value and then a token.
        /// </summary>
        static internal void RebuildDatabase(Stream stream, double width)
        {
            ActionDictionary.NavigateMenuItem(
                stream, new double[] { width });
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24730));
        }

        /// <summary>
        /// Writes dashPattern and phase as two values in that order, then a token.
        /// </summary>
        static internal void HidePackage(Stream stream, double dashPattern, double phase)
        {
            ActionDictionary.NavigateMenuItem(
                stream,
                new double[]{dashPattern, phase}
            );
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24737));
        }

        /// <summary>
        /// Writes resourceName with the same suffix token DisconnectNetwork and ChangePane use,
        /// then value, then a token.
        /// </summary>
        static internal void DetachSymbol(Stream stream, string resourceName, double value)
        {
            ActionDictionary.OpenNode(
                stream,
                resourceName + FunctionResolver.OpenNode(18305));

            ActionDictionary.NavigateMenuItem(
                stream,
                new double[] { value }
            );

            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24744));
        }

        static internal void SearchReference(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24751));
        }

        /// <summary>
        /// HidePage and ResolveBitmap each write one value and a token; EnableImage calls them with
        /// height first and width second.
        /// </summary>
        static internal void HidePage(Stream stream, double height)
        {
            ActionDictionary.NavigateMenuItem(
                stream,
                new double[] { height }
            );

            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24758));
        }

        static internal void ResolveBitmap(Stream stream, double width)
        {
            ActionDictionary.NavigateMenuItem(
                stream,
                new double[] { width }
            );

            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24765));
        }

        /// <summary>
        /// Converts resourceName through FunctionSettings.ExtractDisk, passing whether the name
        /// starts with the string from key 131. It then writes the result followed by a token.
        /// StartsWith is called on resourceName, so a null name throws.
        /// </summary>
        static internal void ChangePane(Stream stream, string resourceName)
        {
            string escapedName = FunctionSettings.ExtractDisk(
                resourceName,
                resourceName.StartsWith(FunctionResolver.OpenNode(131)));

            ActionDictionary.OpenNode(
                stream,
                escapedName + FunctionResolver.OpenNode(24772));
        }

        /// <summary>
        /// Writes the converted name with a suffix token, then lets the dictionary write itself
        /// through a new CommandConverter bound to this same stream, then a final token. The three
        /// writes share one stream, so their order is the output order.
        /// </summary>
        static internal void ChangePane(Stream stream, string resourceName, Core.Cos.PdfCosDictionary resource)
        {
            string escapedName = FunctionSettings.ExtractDisk(
                resourceName,
                resourceName.StartsWith(FunctionResolver.OpenNode(131)));

            ActionDictionary.OpenNode(
                stream,
                escapedName + FunctionResolver.OpenNode(18305));

            CommandConverter writer = new CommandConverter(0, stream, new ResourceProvider(), false);
            resource.ResolveOutline(writer, 0);

            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24783));
        }

        /// <summary>
        /// Builds one string from a token, resourceName and the final token of ChangePane's
        /// dictionary overload, and writes it in a single call.
        /// </summary>
        static internal void ListRegistry(Stream stream, string resourceName)
        {
            ActionDictionary.OpenNode(stream,
                    FunctionResolver.OpenNode(24794) + resourceName + FunctionResolver.OpenNode(24783));
        }

        /// <summary>
        /// Writes a single fixed token.
        /// </summary>
        static internal void PublishPartition(Stream stream)
        {
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24803));
        }
    }
}
