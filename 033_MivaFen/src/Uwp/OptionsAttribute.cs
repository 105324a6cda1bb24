/*
 * Writes PDF content-stream operators to a caller-owned Stream and computes the geometry behind
 * them. Most methods append one operator with its operands: DeviceCollection.LoadDrive writes text
 * and DeviceCollection.IncreaseFunction writes numbers. Callers must therefore keep valid operator
 * order, such as q before Q, BT before the text operators and ET, and a path built before it is
 * painted or clipped. The shape builders (rectangles, rounded rectangles, ellipses, arcs) compute
 * their points from x, y, w and h, rotate them about the (x, y) corner with JoinTemplate, and emit
 * m, l, c and y segments. A separate group clips a polygon against an axis-aligned box, one edge
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    /// <summary>
    /// No fields are declared, so calls share nothing through this class; each method works from
    /// its arguments and the stream it is given.
    /// </summary>
    internal class OptionsAttribute
    {
        public OptionsAttribute()
        {
        }

        /// <summary>
        /// Rotates point (a, b) about centre (x, y) by rotation degrees and returns the result in
        /// (x1, y1). The Atan2 y difference is taken as y - b and the sine term is subtracted, so a
        /// positive rotation turns toward smaller y. Example: centre (0, 0), point (10, 0),
        /// rotation 90: l = 10, angle 0 becomes 90, giving x1 ≈ 0 and y1 = -10. A point equal to
        /// the centre gives l = 0 and stays where it is.
        /// </summary>
        internal static void JoinTemplate(double x, double y, double a, double b, double rotation, out double x1, out double y1)
        {
            x1 = a;
            y1 = b;

            var l = Math.Sqrt((a - x) * (a - x) + (b - y) * (b - y));

            var angle = Math.Atan2(y - b, a - x) * 180.0 / Math.PI;

            angle = angle + rotation;

            x1 = x + l * Math.Cos(angle * Math.PI / 180.0);
            y1 = y - l * Math.Sin(angle * Math.PI / 180.0);
        }

        /// <summary>
        /// Wraps the array in a PdfMatrix and returns whatever its CopyImage yields, cast to
        /// double.
        /// </summary>
        internal static double LoadDrive(double[] matrix)
        {
            var m = new PdfMatrix(matrix);
            return (double)m.CopyImage();
        }

        /// <summary>
        /// Returns a new six-entry [a b c d e f] matrix for a rotation of 0, 90, 180 or 270, with
        /// its last two entries taken from the input array. Any other rotation returns null, so
        /// callers must check. Rotation 0 reads only the first two input entries; the others need
        /// at least four. Example: rotation 0 with input {10, 20, ...} yields {1, 0, 0, 1, -10,
        /// -20}, a translation by (-10, -20).
        /// </summary>
        internal static double[] IncreaseFunction(double[] matrix, int rotation)
        {
            double[] result = null;

            switch (rotation)
            {
                case 0:
                    result = new double[] { 1.0, 0.0, 0.0, 1.0, -matrix[0], -matrix[1] };
                    break;
                case 90:
                    result = new double[] { 0.0, 1.0, -1.0, 0.0, matrix[3], -matrix[0] };
                    break;
                case 180:
                    result = new double[] { -1.0, 0.0, 0.0, -1.0, matrix[2], matrix[3] };
                    break;
                case 270:
                    result = new double[] { 0.0, -1.0, 1.0, 0.0, -matrix[1], matrix[2] };
                    break;
            }

            return result;
        }

        /// <summary>
        /// Reports whether every point lies in the rectangle according to IsPointInRectangle; an
        /// empty array yields true. Because &amp;&amp; short-circuits, once one point fails the
        /// rest are not tested, though the loop still runs to the end.
        /// </summary>
        internal static bool DisconnectProject(PdfStandardRectangle rectangle, PdfPoint[] points)
        {
            var result = true;

            for (var i = 0; i < points.Length; i++)
            {
                result = result && rectangle.IsPointInRectangle(points[i]);
            }

            return result;
        }

        /// <summary>
        /// True when the rectangle's SaveIcon returns at least one element for these points.
        /// </summary>
        internal static bool SaveIcon(PdfStandardRectangle rectangle, PdfPoint[] points)
        {
            return rectangle.SaveIcon(points).Length > 0;
        }

        /// <summary>
        /// Clips a polygon against an axis-aligned box, one edge per pass, each pass feeding the
        /// next. The passes keep points with Y &lt;= bounds[1].Y, X &lt;= bounds[1].X, Y &gt;=
        /// bounds[0].Y and X &gt;= bounds[0].X, so bounds[0] must hold the smaller coordinates.
        /// Example: bounds (0,0)-(10,10) and triangle (5,5),(15,5),(5,15) yield the square
        /// (5,5),(10,5),(10,10),(5,10).
        /// </summary>
        internal static PdfPoint[] DeleteNetwork(PdfPoint[] bounds, PdfPoint[] points)
        {
            var newPoints = ClipBottom(bounds[1].Y, new List<PdfPoint>(points));
            newPoints = ClipLeft(bounds[1].X, newPoints);
            newPoints = ClipTop(bounds[0].Y, newPoints);
            newPoints = ClipRight(bounds[0].X, newPoints);

            return newPoints.ToArray();
        }

        /// <summary>
        /// One clipping pass. It walks each edge from points[i] to the next point, wrapping the
        /// last back to the first. The start point is kept when its Y is at or below the limit, and
        /// the crossing point is added when the edge strictly crosses the limit. A point lying
        /// exactly on the line is kept as a vertex, and an edge that only touches the line adds
        /// nothing more. An empty list returns empty; a single point pairs with itself.
        /// </summary>
        static List<PdfPoint> ClipBottom(double bottom, List<PdfPoint> points)
        {
            var intersectedPoints = new List<PdfPoint>();

            var i = 0;
            while (i < points.Count)
            {
                var previous = points[i];
                var current = i == points.Count - 1 ? points[0] : points[i + 1];

                if (previous.Y <= bottom)
                {
                    intersectedPoints.Add(previous);
                }


                // Strict comparisons on both sides: the edge must pass from one side to the other,
                // in either direction.
                if (previous.Y < bottom && current.Y > bottom || previous.Y > bottom && current.Y < bottom)
                {
                    // A vertical edge has no finite slope, so its crossing is taken directly
                    // rather than through GetLineEquation, which would divide by zero.
                    if (previous.X == current.X)
                    {
                        intersectedPoints.Add(new PdfPoint(previous.X, bottom));
                    }
                    else
                    {
                        var int1 = IntersectAtY(bottom, previous, current);
                        intersectedPoints.Add(int1);
                    }
                }

                i++;
            }

            return intersectedPoints;
        }

        /// <summary>
        /// Same walk as ClipBottom but against a vertical line, keeping points with X at or below
        /// the limit.
        /// </summary>
        static List<PdfPoint> ClipLeft(double left, List<PdfPoint> points)
        {
            var intersectedPoints = new List<PdfPoint>();

            var i = 0;
            while (i < points.Count)
            {
                var previous = points[i];
                var current = i == points.Count - 1 ? points[0] : points[i + 1];

                if (previous.X <= left)
                {
                    intersectedPoints.Add(previous);
                }


                if (previous.X < left && current.X > left || previous.X > left && current.X < left)
                {
                    // A horizontal edge crosses at its own Y, so the slope computation is skipped.
                    if (previous.Y == current.Y)
                    {
                        intersectedPoints.Add(new PdfPoint(left, previous.Y));
                    }
                    else
                    {
                        var int1 = IntersectAtX(left, previous, current);
                        intersectedPoints.Add(int1);
                    }
                }

                i++;
            }

            return intersectedPoints;
        }

        /// <summary>
        /// Mirror of ClipBottom that keeps points with Y at or above the limit.
        /// </summary>
        static List<PdfPoint> ClipTop(double top, List<PdfPoint> points)
        {
            var intersectedPoints = new List<PdfPoint>();

            var i = 0;
            while (i < points.Count)
            {
                var previous = points[i];
                var current = i == points.Count - 1 ? points[0] : points[i + 1];

                if (previous.Y >= top)
                {
                    intersectedPoints.Add(previous);
                }


                if (previous.Y > top && current.Y < top || previous.Y < top && current.Y > top)
                {
                    if (previous.X == current.X)
                    {
                        intersectedPoints.Add(new PdfPoint(previous.X, top));
                    }
                    else
                    {
                        var int1 = IntersectAtY(top, previous, current);
                        intersectedPoints.Add(int1);
                    }
                }

                i++;
            }

            return intersectedPoints;
        }

        /// <summary>
        /// Mirror of ClipLeft that keeps points with X at or above the limit.
        /// </summary>
        static List<PdfPoint> ClipRight(double right, List<PdfPoint> points)
        {
            var intersectedPoints = new List<PdfPoint>();

            var i = 0;
            while (i < points.Count)
            {
                var previous = points[i];
                var current = i == points.Count - 1 ? points[0] : points[i + 1];

                if (previous.X >= right)
                {
                    intersectedPoints.Add(previous);
                }


                if (previous.X < right && current.X > right || previous.X > right && current.X < right)
                {
                    if (previous.Y == current.Y)
                    {
                        intersectedPoints.Add(new PdfPoint(right, previous.Y));
                    }
                    else
                    {
                        var int1 = IntersectAtX(right, previous, current);
                        intersectedPoints.Add(int1);
                    }
                }

                i++;
            }

            return intersectedPoints;
        }

        /// <summary>
        /// Evaluates the line through the two points at the given X. The callers reach it only for
        /// edges that cross that X, so the points' X values differ and the slope is finite.
        /// </summary>
        static PdfPoint IntersectAtX(double x, PdfPoint point1, PdfPoint point2)
        {
            var m = 0.0;
            var c = 0.0;
            GetLineEquation(point1, point2, out m, out c);
            return new PdfPoint()
            {
                X = x,
                Y = m * x + c
            };
        }

        /// <summary>
        /// Solves y = m x + c for x. Vertical edges are routed elsewhere, and an edge crossing a
        /// horizontal line changes Y, so m is finite and nonzero here.
        /// </summary>
        static PdfPoint IntersectAtY(double y, PdfPoint point1, PdfPoint point2)
        {
            var m = 0.0;
            var c = 0.0;
            GetLineEquation(point1, point2, out m, out c);

            return new PdfPoint()
            {
                X = (y - c) / m,
                Y = y
            };
        }

        /// <summary>
        /// Slope-intercept form of the line through two points. Example: (0, 2) and (4, 10) give m
        /// = 8 / 4 = 2 and c = (2·4 - 10·0) / 4 = 2, so y = 2x + 2.
        /// </summary>
        static void GetLineEquation(PdfPoint point1, PdfPoint point2, out double m, out double c)
        {
            m = (point2.Y - point1.Y) / (point2.X - point1.X);

            c = (point1.Y * point2.X - point2.Y * point1.X) / (point2.X - point1.X);
        }

        /// <summary>
        /// Approximates an elliptical arc inside the box (x, y, a, b) with cubic Béziers, starting
        /// at angle degrees and turning through sweepAngle degrees. It returns eight numbers per
        /// piece: start point, two control points and end point. Sweeps above 90 degrees in
        /// magnitude are split into equal pieces of at most 90; for example, 270 gives three pieces
        /// of 90 and 100 gives two of 50. Sine terms are subtracted from the centre Y, so positive
        /// angles move toward smaller y.
        /// </summary>
        internal static double[] SplitTemplate(double x, double y, double a, double b, double angle, double sweepAngle)
        {
            double partAngle;
            int numSectors;


            if (Math.Abs(sweepAngle) <= 90.0)
            {
                partAngle = sweepAngle;
                numSectors = 1;
            }
            else
            {
                // Ceiling keeps every piece at or below 90 degrees, and dividing the signed sweep
                // keeps the direction.
                numSectors = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90.0);
                partAngle = sweepAngle / numSectors;
            }

            var result = new double[numSectors * 8];
            double rx = a / 2;
            double ry = b / 2;

            // phi is half the piece's angle in radians, and k is the control-arm length as a
            // fraction of the radius. For a 90-degree piece, phi = π/4 and k = 4/3·(1 -
            // 0.7071)/0.7071 ≈ 0.5523. Abs keeps k positive; the direction is handled by the
            // branch below.
            double phi = partAngle * Math.PI / 360;
            double k = Math.Abs(4.0 / 3.0 * (1 - Math.Cos(phi)) / Math.Sin(phi));

            for (var i = 0; i < numSectors; i++)
            {
                double cx = x + a / 2;
                double cy = y + b / 2;

                // Piece i spans angle + i·partAngle to angle + (i+1)·partAngle, so each piece
                // starts where the previous one ends.
                var a00 = (angle + i * partAngle) * Math.PI / 180;
                var a01 = (angle + (i + 1) * partAngle) * Math.PI / 180;

                var cos0 = (double)Math.Cos(a00);
                var cos1 = (double)Math.Cos(a01);

                var sin0 = (double)Math.Sin(a00);
                var sin1 = (double)Math.Sin(a01);


                // Control points lie on the tangents at the two ends, and the tangent direction
                // depends on which way the arc turns. A negative piece angle therefore flips the
                // sign of every k term.
                if (partAngle > 0)
                {
                    result[8 * i + 0] = cx + rx * cos0;
                    result[8 * i + 1] = cy - ry * sin0;

                    result[8 * i + 2] = cx + rx * (cos0 - k * sin0);
                    result[8 * i + 3] = cy - ry * (sin0 + k * cos0);

                    result[8 * i + 4] = cx + rx * (cos1 + k * sin1);
                    result[8 * i + 5] = cy - ry * (sin1 - k * cos1);

                    result[8 * i + 6] = cx + rx * cos1;
                    result[8 * i + 7] = cy - ry * sin1;
                }
                else
                {
                    result[8 * i + 0] = cx + rx * cos0;
                    result[8 * i + 1] = cy - ry * sin0;

                    result[8 * i + 2] = cx + rx * (cos0 + k * sin0);
                    result[8 * i + 3] = cy - ry * (sin0 - k * cos0);

                    result[8 * i + 4] = cx + rx * (cos1 - k * sin1);
                    result[8 * i + 5] = cy - ry * (sin1 + k * cos1);

                    result[8 * i + 6] = cx + rx * cos1;
                    result[8 * i + 7] = cy - ry * sin1;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes cm operators that move the origin to one corner of the left/top/right/bottom box
        /// and turn and flip the axes, for a rotation of 0, 90, 180, 270 or -90. Any other value
        /// writes nothing. Each case translates first, then rotates, then negates y, because each
        /// cm acts in the frame already changed by the previous ones.
        /// </summary>
        internal static void UncheckNetwork(Stream stream, double left, double top, double right, double bottom, int rotationAngle)
        {
            if (rotationAngle == 0)
            {
                // These three writes form one operator, "1 0 0 1 tx ty cm".
                DeviceCollection.LoadDrive(stream, "1 0 0 1 ");
                DeviceCollection.IncreaseFunction(stream, new double[] { left, bottom });
                DeviceCollection.LoadDrive(stream, "cm\n");

                // Negates the y axis for all drawing that follows.
                DeviceCollection.LoadDrive(stream, "1 0 0 -1 0 0 cm\n");
            }

            if (rotationAngle == 90)
            {
                DeviceCollection.LoadDrive(stream, "1 0 0 1 ");
                DeviceCollection.IncreaseFunction(stream, new double[] { left, top });
                DeviceCollection.LoadDrive(stream, "cm\n");

                DeviceCollection.LoadDrive(stream, "0 1 -1 0 0 0 cm\n");

                DeviceCollection.LoadDrive(stream, "1 0 0 -1 0 0 cm\n");
            }

            if (rotationAngle == 180)
            {
                DeviceCollection.LoadDrive(stream, "1 0 0 1 ");
                DeviceCollection.IncreaseFunction(stream, new double[] { right, top });
                DeviceCollection.LoadDrive(stream, "cm\n");

                // For 180 degrees, the rotation [-1 0 0 -1] and the y negation [1 0 0 -1] combine
                // into this single x negation.
                DeviceCollection.LoadDrive(stream, "-1 0 0 1 0 0 cm\n");
            }

            // -90 is handled as the same turn as 270.
            if (rotationAngle == 270 || rotationAngle == -90)
            {
                DeviceCollection.LoadDrive(stream, "1 0 0 1 ");
                DeviceCollection.IncreaseFunction(stream, new double[] { right, bottom });
                DeviceCollection.LoadDrive(stream, "cm\n");

                DeviceCollection.LoadDrive(stream, "0 -1 1 0 0 0 cm\n");

                DeviceCollection.LoadDrive(stream, "1 0 0 -1 0 0 cm\n");
            }
        }

        internal static void QuoteResource(Stream stream, double lineWidth)
        {
            DeviceCollection.IncreaseFunction(stream, new double[] { lineWidth });
            DeviceCollection.LoadDrive(stream, "w\n");// set line width
        }

        internal static void BatchBuildComponent(Stream stream, double miterLimit)
        {
            DeviceCollection.IncreaseFunction(stream, new double[] { miterLimit });
            DeviceCollection.LoadDrive(stream, "M\n");//set miter 
        }

        /// <summary>
        /// Writes the cap style before J; the int goes through the double-array writer.
        /// </summary>
        internal static void OrderPage(Stream stream, int lineCap)
        {
            DeviceCollection.IncreaseFunction(stream, new double[] { lineCap });
            DeviceCollection.LoadDrive(stream, "J\n");
        }

        /// <summary>
        /// Same as OrderPage, for the join style with j.
        /// </summary>
        internal static void SearchPlugin(Stream stream, int lineJoin)
        {
            DeviceCollection.IncreaseFunction(stream, new double[] { lineJoin });
            DeviceCollection.LoadDrive(stream, "j\n");
        }

        /// <summary>
        /// Sets the dash pattern with d. A null pattern writes "[] 0 d", a solid line. Otherwise
        /// the array values go between brackets, followed by the phase. A non-null empty array
        /// writes empty brackets, which also means solid.
        /// </summary>
        internal static void BuildActivator(Stream stream, double[] dashPattern, double dashPhase)
        {
            if (dashPattern == null)
            {
                DeviceCollection.LoadDrive(stream, "[] 0 d\n");
            }
            else
            {
                DeviceCollection.LoadDrive(stream, "[");
                DeviceCollection.IncreaseFunction(stream, dashPattern);

                DeviceCollection.LoadDrive(stream, "] ");
                DeviceCollection.IncreaseFunction(stream, new double[] { dashPhase });

                DeviceCollection.LoadDrive(stream, "d\n");
            }
        }

        /// <summary>
        /// Writes the six values in the given order as the operands of cm.
        /// </summary>
        internal static void UpdateFile(Stream stream, double a, double b, double cosA, double sinA, double x, double y)
        {
            DeviceCollection.IncreaseFunction(stream, new double[] { a, b, cosA, sinA, x, y });
            DeviceCollection.LoadDrive(stream, "cm\n");
        }

        /// <summary>
        /// Applies the named graphics-state resource. name is written verbatim, so it must already
        /// carry its leading slash.
        /// </summary>
        internal static void SelectFile(Stream stream, string name)
        {
            DeviceCollection.LoadDrive(stream, name);
            DeviceCollection.LoadDrive(stream, " gs\n");
        }

        /// <summary>
        /// Saves the graphics state; each call needs a matching OrderDevice (Q) later in the same
        /// stream.
        /// </summary>
        internal static void DisposeClient(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "q\n");
        }

        internal static void OrderDevice(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "Q\n");
        }

        /// <summary>
        /// Clips to the current path with the nonzero rule and ends the path unpainted. The path
        /// must be built before this call.
        /// </summary>
        internal static void SelectEmulator(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "W\nn\n");
        }

        /// <summary>
        /// Even-odd version of SelectEmulator.
        /// </summary>
        internal static void OrderReference(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "W*\nn\n");
        }

        /// <summary>
        /// Sets the stroking colour space; name is written verbatim.
        /// </summary>
        internal static void ChangeView(Stream stream, string name)
        {
            DeviceCollection.LoadDrive(stream, name);
            DeviceCollection.LoadDrive(stream, " CS\n");
        }

        /// <summary>
        /// Sets the fill colour space; name is written verbatim.
        /// </summary>
        internal static void OpenMemory(Stream stream, string name)
        {
            DeviceCollection.LoadDrive(stream, name);
            DeviceCollection.LoadDrive(stream, " cs\n");
        }

        /// <summary>
        /// Writes the colour components, then the operator text held in colorSpace.OrderDevice.
        /// ChangeIcon calls it right after ChangeView (CS), pairing it with the stroking side.
        /// </summary>
        internal static void ConnectAspect(Stream stream, PdfColorSpace colorSpace, double[] componentValues, int componentCount, int pattern)
        {
            DeviceCollection.IncreaseFunction(stream, componentValues, componentCount, pattern);
            DeviceCollection.LoadDrive(stream, colorSpace.OrderDevice + "\n");
        }

        /// <summary>
        /// Stroking colour ending in SCN. Components are written only when given, then the pattern
        /// name only when given. A coloured pattern can therefore be set by name alone, and plain
        /// colours by components alone.
        /// </summary>
        internal static void SortPackage(Stream stream, PdfColorSpace colorSpace, string patternName, double[] componentValues, int componentCount, int patternType)
        {
            if (componentValues != null)
            {
                DeviceCollection.IncreaseFunction(stream, componentValues, componentCount, patternType);
            }

            if (patternName != null)
            {
                DeviceCollection.LoadDrive(stream, patternName + " ");
            }

            DeviceCollection.LoadDrive(stream, "SCN\n");
        }

        /// <summary>
        /// Fill-side counterpart of ConnectAspect, taking its operator text from
        /// colorSpace.SelectEmulator; ChangeIcon calls it after OpenMemory (cs).
        /// </summary>
        internal static void SortAssembly(Stream stream, PdfColorSpace colorSpace, double[] componentValues, int componentCount, int pattern)
        {
            DeviceCollection.IncreaseFunction(stream, componentValues, componentCount, pattern);
            DeviceCollection.LoadDrive(stream, colorSpace.SelectEmulator + "\n");
        }

        /// <summary>
        /// Fill-side counterpart of SortPackage, ending with scn.
        /// </summary>
        internal static void ClearControl(Stream stream, PdfColorSpace colorSpace, string patternName, double[] componentValues, int componentCount, int patternType)
        {
            if (componentValues != null)
            {
                DeviceCollection.IncreaseFunction(stream, componentValues, componentCount, patternType);
            }

            if (patternName != null)
            {
                DeviceCollection.LoadDrive(stream, patternName + " ");
            }

            DeviceCollection.LoadDrive(stream, "scn\n");
        }

        /// <summary>
        /// These one-operator methods paint or end the current path: S strokes; f and f* fill with
        /// the nonzero and even-odd rules; B and B* fill then stroke; n ends the path unpainted.
        /// Each consumes the path, so a new one must be built before the next paint.
        /// </summary>
        internal static void ListFile(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "S\n");
        }

        internal static void SearchAddin(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "f\n");
        }

        internal static void ExtractDrive(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "f*\n");
        }

        internal static void DetachDirectory(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "B\n");
        }

        internal static void DeployActivity(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "B*\n");
        }

        internal static void DetachActivator(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "n\n");
        }

        /// <summary>
        /// Paints the named shading resource with sh, which needs no current path.
        /// </summary>
        internal static void ResolveAction(Stream stream, string name)
        {
            DeviceCollection.LoadDrive(stream, name);
            DeviceCollection.LoadDrive(stream, " sh\n");
        }

        /// <summary>
        /// Closes the current subpath with a straight line back to its start.
        /// </summary>
        internal static void DeleteEditor(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "h\n");
        }

        internal static void RegisterPath(Stream stream, double x, double y)
        {
            DeviceCollection.IncreaseFunction(stream, new double[] { x, y });
            DeviceCollection.LoadDrive(stream, "m\n");
        }

        internal static void BatchBuildDevice(Stream stream, double x, double y)
        {
            DeviceCollection.IncreaseFunction(stream, new double[] { x, y });
            DeviceCollection.LoadDrive(stream, "l\n");
        }

        /// <summary>
        /// Cubic curve from the current point, with controls (x1, y1) and (x2, y2), ending at (x3,
        /// y3).
        /// </summary>
        internal static void DeployGroup(Stream stream, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            DeviceCollection.IncreaseFunction(stream, new double[] { x1, y1, x2, y2, x3, y3 });
            DeviceCollection.LoadDrive(stream, "c\n");
        }

        /// <summary>
        /// v curve: the first control point is the current point, so only the second control and
        /// the end are written.
        /// </summary>
        internal static void DisconnectIcon(Stream stream, double x2, double y2, double x3, double y3)
        {
            DeviceCollection.IncreaseFunction(stream, new double[] { x2, y2, x3, y3 });
            DeviceCollection.LoadDrive(stream, "v\n");
        }

        /// <summary>
        /// y curve: the second control point coincides with the end point (x3, y3).
        /// </summary>
        internal static void EnablePane(Stream stream, double x1, double y1, double x3, double y3)
        {
            DeviceCollection.IncreaseFunction(stream, new double[] { x1, y1, x3, y3 });
            DeviceCollection.LoadDrive(stream, "y\n");
        }

        /// <summary>
        /// Starts a new subpath with one line segment; it is neither closed nor painted.
        /// </summary>
        internal static void SortOptions(Stream stream, double x1, double y1, double x2, double y2)
        {
            RegisterPath(stream, x1, y1);
            BatchBuildDevice(stream, x2, y2);
        }

        /// <summary>
        /// Builds a closed w-by-h rectangle rotated by angle degrees about its (x, y) corner. That
        /// corner does not move, so only the other three go through JoinTemplate. Example: x = 0, y
        /// = 0, w = 10, h = 5, angle 0 gives m 0 0, l 10 0, l 10 5, l 0 5, h.
        /// </summary>
        internal static void ExtractProject(Stream stream, double x, double y, double w, double h, double angle)
        {
            double x1, y1;
            JoinTemplate(x, y, x + w, y, angle, out x1, out y1);

            double x2, y2;
            JoinTemplate(x, y, x + w, y + h, angle, out x2, out y2);

            double x3, y3;
            JoinTemplate(x, y, x, y + h, angle, out x3, out y3);

            RegisterPath(stream, x, y);
            BatchBuildDevice(stream, x1, y1);
            BatchBuildDevice(stream, x2, y2);
            BatchBuildDevice(stream, x3, y3);

            DeleteEditor(stream);
        }

        /// <summary>
        /// Builds a rectangle whose corners are rounded with the y operator. Each side is a line
        /// between points inset by rx on the horizontal sides and ry on the vertical ones. Each
        /// corner is a y curve whose single control point is the original corner. Example: w = 100,
        /// h = 50, rx = 10, ry = 5 gives a top side from x + 10 to x + 90. No h is written; the
        /// last curve ends at the start point.
        /// </summary>
        internal static void ToggleBuilder(Stream stream, double x, double y, double w, double h, double rx, double ry, double angle)
        {
            var topLeftX = x;
            var topLeftY = y;
            var topRightX = x + w;
            var topRightY = y;
            var bottomRightX = x + w;
            var bottomRightY = y + h;
            var bottomLeftX = x;
            var bottomLeftY = y + h;

            // The inset points are derived from the unrotated corners, so they must be computed
            // before the corners are overwritten below.
            var topStartX = topLeftX + rx;
            var topStartY = topLeftY;
            var topEndX = topRightX - rx;
            var topEndY = topRightY;
            var rightStartX = topRightX;
            var rightStartY = topRightY + ry;
            var rightEndX = bottomRightX;
            var rightEndY = bottomRightY - ry;
            var bottomStartX = bottomRightX - rx;
            var bottomStartY = bottomRightY;
            var bottomEndX = bottomLeftX + rx;
            var bottomEndY = bottomLeftY;
            var leftStartX = bottomLeftX;
            var leftStartY = bottomLeftY - ry;
            var leftEndX = topLeftX;
            var leftEndY = topLeftY + ry;


            // Every point is rotated about (x, y); the top-left corner equals (x, y) and would not
            // move, so it is not passed through.
            JoinTemplate(x, y, topRightX, topRightY, angle, out topRightX, out topRightY);
            JoinTemplate(x, y, bottomRightX, bottomRightY, angle, out bottomRightX, out bottomRightY);
            JoinTemplate(x, y, bottomLeftX, bottomLeftY, angle, out bottomLeftX, out bottomLeftY);
            JoinTemplate(x, y, topStartX, topStartY, angle, out topStartX, out topStartY);
            JoinTemplate(x, y, topEndX, topEndY, angle, out topEndX, out topEndY);
            JoinTemplate(x, y, rightStartX, rightStartY, angle, out rightStartX, out rightStartY);
            JoinTemplate(x, y, rightEndX, rightEndY, angle, out rightEndX, out rightEndY);
            JoinTemplate(x, y, bottomStartX, bottomStartY, angle, out bottomStartX, out bottomStartY);
            JoinTemplate(x, y, bottomEndX, bottomEndY, angle, out bottomEndX, out bottomEndY);
            JoinTemplate(x, y, leftStartX, leftStartY, angle, out leftStartX, out leftStartY);
            JoinTemplate(x, y, leftEndX, leftEndY, angle, out leftEndX, out leftEndY);


            RegisterPath(stream, topStartX, topStartY);
            BatchBuildDevice(stream, topEndX, topEndY);
            EnablePane(stream, topRightX, topRightY, rightStartX, rightStartY);
            BatchBuildDevice(stream, rightEndX, rightEndY);
            EnablePane(stream, bottomRightX, bottomRightY, bottomStartX, bottomStartY);
            BatchBuildDevice(stream, bottomEndX, bottomEndY);
            EnablePane(stream, bottomLeftX, bottomLeftY, leftStartX, leftStartY);
            BatchBuildDevice(stream, leftEndX, leftEndY);
            EnablePane(stream, topLeftX, topLeftY, topStartX, topStartY);
        }

        /// <summary>
        /// Builds a rounded rectangle with cubic corners whose radii are half of cornerWidth and
        /// cornerHeight. k = 0.55 sets each control arm as a fraction of the radius, close to the
        /// 0.5523 used for quarter circles. Example: cornerWidth 20 gives rx = 10, so the top-right
        /// first control sits 5.5 to the right of the top side's end.
        /// </summary>
        internal static void DisconnectDomain(Stream stream, double x, double y, double w, double h, double cornerWidth, double cornerHeight, double angle)
        {
            var k = 0.55;

            var rx = cornerWidth / 2;
            var ry = cornerHeight / 2;

            var topStartX = x + rx;
            var topStartY = y;
            var topEndX = x + w - rx;
            var topEndY = y;
            var topRightCp1X = topEndX + k * rx;
            var topRightCp1Y = y;
            var topRightCp2X = x + w;
            var topRightCp2Y = y + ry - k * ry;
            var rightStartX = x + w;
            var rightStartY = y + ry;
            var rightEndX = x + w;
            var rightEndY = y + h - ry;
            var bottomRightCp1X = x + w;
            var bottomRightCp1Y = rightEndY + k * ry;
            var bottomRightCp2X = x + w - rx + k * rx;
            var bottomRightCp2Y = y + h;
            var bottomStartX = x + w - rx;
            var bottomStartY = y + h;
            var bottomEndX = x + rx;
            var bottomEndY = y + h;
            var bottomLeftCp1X = bottomEndX - k * rx;
            var bottomLeftCp1Y = y + h;
            var bottomLeftCp2X = x;
            var bottomLeftCp2Y = y + h - ry + k * ry;
            var leftStartX = x;
            var leftStartY = y + h - ry;
            var leftEndX = x;
            var leftEndY = y + ry;
            var topLeftCp1X = x;
            var topLeftCp1Y = y + ry - k * ry;
            var topLeftCp2X = x + rx - k * rx;
            var topLeftCp2Y = y;
            // The closing point is copied from the top start before that point is rotated, and is
            // rotated on its own below. Copying it after rotation would rotate it twice.
            var closeX = topStartX;
            var closeY = topStartY;


            JoinTemplate(x, y, topStartX, topStartY, angle, out topStartX, out topStartY);
            JoinTemplate(x, y, topEndX, topEndY, angle, out topEndX, out topEndY);
            JoinTemplate(x, y, topRightCp1X, topRightCp1Y, angle, out topRightCp1X, out topRightCp1Y);
            JoinTemplate(x, y, topRightCp2X, topRightCp2Y, angle, out topRightCp2X, out topRightCp2Y);
            JoinTemplate(x, y, rightStartX, rightStartY, angle, out rightStartX, out rightStartY);
            JoinTemplate(x, y, rightEndX, rightEndY, angle, out rightEndX, out rightEndY);
            JoinTemplate(x, y, bottomRightCp1X, bottomRightCp1Y, angle, out bottomRightCp1X, out bottomRightCp1Y);
            JoinTemplate(x, y, bottomRightCp2X, bottomRightCp2Y, angle, out bottomRightCp2X, out bottomRightCp2Y);
            JoinTemplate(x, y, bottomStartX, bottomStartY, angle, out bottomStartX, out bottomStartY);
            JoinTemplate(x, y, bottomEndX, bottomEndY, angle, out bottomEndX, out bottomEndY);
            JoinTemplate(x, y, bottomLeftCp1X, bottomLeftCp1Y, angle, out bottomLeftCp1X, out bottomLeftCp1Y);
            JoinTemplate(x, y, bottomLeftCp2X, bottomLeftCp2Y, angle, out bottomLeftCp2X, out bottomLeftCp2Y);
            JoinTemplate(x, y, leftStartX, leftStartY, angle, out leftStartX, out leftStartY);
            JoinTemplate(x, y, leftEndX, leftEndY, angle, out leftEndX, out leftEndY);
            JoinTemplate(x, y, topLeftCp1X, topLeftCp1Y, angle, out topLeftCp1X, out topLeftCp1Y);
            JoinTemplate(x, y, topLeftCp2X, topLeftCp2Y, angle, out topLeftCp2X, out topLeftCp2Y);
            JoinTemplate(x, y, closeX, closeY, angle, out closeX, out closeY);


            // Lines run along the sides and c curves turn the corners, ending at the starting
            // point; no h is written.
            RegisterPath(stream, topStartX, topStartY);
            BatchBuildDevice(stream, topEndX, topEndY);
            DeployGroup(stream, topRightCp1X, topRightCp1Y, topRightCp2X, topRightCp2Y, rightStartX, rightStartY);
            BatchBuildDevice(stream, rightEndX, rightEndY);
            DeployGroup(stream, bottomRightCp1X, bottomRightCp1Y, bottomRightCp2X, bottomRightCp2Y, bottomStartX, bottomStartY);
            BatchBuildDevice(stream, bottomEndX, bottomEndY);
            DeployGroup(stream, bottomLeftCp1X, bottomLeftCp1Y, bottomLeftCp2X, bottomLeftCp2Y, leftStartX, leftStartY);
            BatchBuildDevice(stream, leftEndX, leftEndY);
            DeployGroup(stream, topLeftCp1X, topLeftCp1Y, topLeftCp2X, topLeftCp2Y, closeX, closeY);
        }

        /// <summary>
        /// Writes a closed polygon from a flat array x0, y0, x1, y1, ...: the first pair starts the
        /// subpath, each later pair adds a line, and h closes it. The array needs an even length of
        /// at least two; with an odd length, point[i + 1] reads past the end and throws.
        /// </summary>
        internal static void EditPackage(Stream stream, double[] point)
        {
            RegisterPath(stream, point[0], point[1]);

            for (var i = 2; i < point.Length; i += 2)
            {
                BatchBuildDevice(stream, point[i], point[i + 1]);
            }

            DeleteEditor(stream);
        }

        /// <summary>
        /// Writes each inner array as its own closed subpath, so one following paint operator
        /// covers all of them together.
        /// </summary>
        internal static void ViewFunction(Stream stream, double[][] points)
        {
            for (var i = 0; i < points.Length; i++)
            {
                EditPackage(stream, points[i]);
            }
        }

        /// <summary>
        /// Builds an ellipse inscribed in the box (x, y, w, h) from four cubic curves with a 0.55
        /// arm factor, all points rotated about (x, y). It starts at (x + w, y + ry), passes
        /// through (x + rx, y + h), (x, y + ry) and (x + rx, y), and returns to the start. No h is
        /// written.
        /// </summary>
        internal static void IncreaseGroup(Stream stream, double x, double y, double w, double h, double angle)
        {
            var k = 0.55;

            var rx = w / 2;
            var ry = h / 2;

            var startresidX1 = x + w;
            var startresidY1 = y + ry;
            var startresidX2 = x + w;
            var startresidY2 = y + ry + k * ry;
            var residCuAX1 = x + rx + k * rx;
            var residCuAY1 = y + h;
            var residCuAX2 = x + rx;
            var residCuAY2 = y + h;
            var residCuAX3 = x + rx - k * rx;
            var residCuAY3 = y + h;
            var residualBMX1 = x;
            var residualBMY1 = y + ry + k * ry;
            var residualBMX2 = x;
            var residualBMY2 = y + ry;
            var residualBMX3 = x;
            var residualBMY3 = y + ry - k * ry;
            var residualMEX1 = x + rx - k * rx;
            var residualMEY1 = y;
            var residualMEX2 = x + rx;
            var residualMEY2 = y;
            var residual2BSX1 = x + rx + k * rx;
            var residual2BSY1 = y;
            var startresidBSX1 = x + w;
            var startresidBSY1 = y + ry - k * ry;
            var startresidBSX2 = x + w;
            var startresidBSY2 = y + ry;


            // The values assigned above are replaced here; each call recomputes the unrotated
            // point inline and receives the rotated one.
            JoinTemplate(x, y, x + w, y + ry, angle, out startresidX1, out startresidY1);
            JoinTemplate(x, y, x + w, y + ry + k * ry, angle, out startresidX2, out startresidY2);
            JoinTemplate(x, y, x + rx + k * rx, y + h, angle, out residCuAX1, out residCuAY1);
            JoinTemplate(x, y, x + rx, y + h, angle, out residCuAX2, out residCuAY2);
            JoinTemplate(x, y, x + rx - k * rx, y + h, angle, out residCuAX3, out residCuAY3);
            JoinTemplate(x, y, x, y + ry + k * ry, angle, out residualBMX1, out residualBMY1);
            JoinTemplate(x, y, x, y + ry, angle, out residualBMX2, out residualBMY2);
            JoinTemplate(x, y, x, y + ry - k * ry, angle, out residualBMX3, out residualBMY3);
            JoinTemplate(x, y, x + rx - k * rx, y, angle, out residualMEX1, out residualMEY1);
            JoinTemplate(x, y, x + rx, y, angle, out residualMEX2, out residualMEY2);
            JoinTemplate(x, y, x + rx + k * rx, y, angle, out residual2BSX1, out residual2BSY1);
            JoinTemplate(x, y, x + w, y + ry - k * ry, angle, out startresidBSX1, out startresidBSY1);
            JoinTemplate(x, y, x + w, y + ry, angle, out startresidBSX2, out startresidBSY2);

            RegisterPath(stream, startresidX1, startresidY1);

            DeployGroup(stream, startresidX2, startresidY2, residCuAX1, residCuAY1, residCuAX2, residCuAY2);
            DeployGroup(stream, residCuAX3, residCuAY3, residualBMX1, residualBMY1, residualBMX2, residualBMY2);
            DeployGroup(stream, residualBMX3, residualBMY3, residualMEX1, residualMEY1, residualMEX2, residualMEY2);
            DeployGroup(stream, residual2BSX1, residual2BSY1, startresidBSX1, startresidBSY1, startresidBSX2, startresidBSY2);
        }

        /// <summary>
        /// Writes an elliptical arc in the box (x, y, w, h), split into Bézier pieces as in
        /// SplitTemplate, with every point rotated by rotation degrees about (x, y). paintType 0, 2
        /// and 3 move to the arc's start. paintType 1 moves to the centre and draws a line to the
        /// start, making a pie. paintType 3 with clipPath instead continues the current path with a
        /// line. Other values write no starting operator.
        /// </summary>
        internal static void SelectBookmark(Stream stream, double x, double y, double w, double h, double angle, double sweepAngle, double rotation, int paintType, bool clipPath)
        {
            double partAngle;
            int numSectors;

            if (Math.Abs(sweepAngle) <= 90.0)
            {
                partAngle = sweepAngle;
                numSectors = 1;
            }
            else
            {
                numSectors = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90.0);
                partAngle = sweepAngle / numSectors;
            }

            double rx = w / 2;
            double ry = h / 2;


            double phi = partAngle * Math.PI / 360;
            double k = Math.Abs(4.0 / 3.0 * (1 - Math.Cos(phi)) / Math.Sin(phi));


            var needMove = true;
            double[] p = null;
            for (var i = 0; i < numSectors; i++)
            {
                double cx = x + w / 2;
                double cy = y + h / 2;

                var a0 = (angle + i * partAngle) * Math.PI / 180;
                var a1 = (angle + (i + 1) * partAngle) * Math.PI / 180;

                var cos0 = (double)Math.Cos(a0);
                var cos1 = (double)Math.Cos(a1);

                var sin0 = (double)Math.Sin(a0);
                var sin1 = (double)Math.Sin(a1);

                if (partAngle > 0)
                {
                    p = new double[] { cx + rx * cos0, cy - ry * sin0, cx + rx * (cos0 - k * sin0), cy - ry * (sin0 + k * cos0), cx + rx * (cos1 + k * sin1), cy - ry * (sin1 - k * cos1), cx + rx * cos1, cy - ry * sin1 };
                }
                else
                {
                    p = new double[] { cx + rx * cos0, cy - ry * sin0, cx + rx * (cos0 + k * sin0), cy - ry * (sin0 - k * cos0), cx + rx * (cos1 - k * sin1), cy - ry * (sin1 + k * cos1), cx + rx * cos1, cy - ry * sin1 };
                }


                // The centre is rotated as well because a pie starts there. It is recomputed
                // unrotated at the top of each pass, so the rotation is never applied twice.
                JoinTemplate(x, y, cx, cy, rotation, out cx, out cy);
                JoinTemplate(x, y, p[0], p[1], rotation, out p[0], out p[1]);
                JoinTemplate(x, y, p[2], p[3], rotation, out p[2], out p[3]);
                JoinTemplate(x, y, p[4], p[5], rotation, out p[4], out p[5]);
                JoinTemplate(x, y, p[6], p[7], rotation, out p[6], out p[7]);


                // Only the first piece needs a starting operator; later pieces begin where the
                // previous curve ended.
                if (needMove)
                {
                    switch (paintType)
                    {
                        case 0:
                        case 2:
                        case 3:
                            // & is the non-short-circuit and of two bools; with clipPath the arc
                            // is joined by a line to the path already in progress.
                            if (paintType == 3 & clipPath)
                            {
                                BatchBuildDevice(stream, p[0], p[1]);
                            }
                            else
                            {
                                RegisterPath(stream, p[0], p[1]);
                            }
                            break;

                        case 1:
                            RegisterPath(stream, cx, cy);
                            BatchBuildDevice(stream, p[0], p[1]);
                            break;
                    }

                    needMove = false;
                }

                DeployGroup(stream, p[2], p[3], p[4], p[5], p[6], p[7]);
            }

            // Precedence groups this as 1, 2, or (3 and clipPath), each closed with h; 0, and 3
            // without clipPath, leave the path open.
            if (paintType == 1 || paintType == 2 || paintType == 3 & clipPath)
            {
                DeleteEditor(stream);
            }
        }

        /// <summary>
        /// Writes the same arc as SelectBookmark, but traversed from its end back to its start.
        /// Coordinates are queued as y then x for each point, so reversing the whole list yields x,
        /// y pairs in reverse point order. Example with one piece: y0 x0 y1 x1 y2 x2 y3 x3 reverses
        /// to x3 y3 x2 y2 x1 y1 x0 y0. The m then goes to the end point, and c takes the controls
        /// swapped, tracing the same curve backward.
        /// </summary>
        internal static void ChangeMethod(Stream stream, double x, double y, double w, double h, double angle, double sweepAngle, double rotation, bool useClipPath)
        {
            double partAngle;
            int numSectors;

            if (Math.Abs(sweepAngle) <= 90.0)
            {
                partAngle = sweepAngle;
                numSectors = 1;
            }
            else
            {
                numSectors = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90.0);
                partAngle = sweepAngle / numSectors;
            }

            double rx = w / 2;
            double ry = h / 2;


            double phi = partAngle * Math.PI / 360;
            double k = Math.Abs(4.0 / 3.0 * (1 - Math.Cos(phi)) / Math.Sin(phi));

            var points = new List<double>();


            var needMove = true;

            double[] p = null;
            for (var i = 0; i < numSectors; i++)
            {
                double cx = x + w / 2;
                double cy = y + h / 2;

                var a0 = (angle + i * partAngle) * Math.PI / 180;
                var a1 = (angle + (i + 1) * partAngle) * Math.PI / 180;

                var cos0 = (double)Math.Cos(a0);
                var cos1 = (double)Math.Cos(a1);

                var sin0 = (double)Math.Sin(a0);
                var sin1 = (double)Math.Sin(a1);

                if (partAngle > 0)
                {
                    p = new double[] { cx + rx * cos0, cy - ry * sin0, cx + rx * (cos0 - k * sin0), cy - ry * (sin0 + k * cos0), cx + rx * (cos1 + k * sin1), cy - ry * (sin1 - k * cos1), cx + rx * cos1, cy - ry * sin1 };
                }
                else
                {
                    p = new double[] { cx + rx * cos0, cy - ry * sin0, cx + rx * (cos0 + k * sin0), cy - ry * (sin0 - k * cos0), cx + rx * (cos1 - k * sin1), cy - ry * (sin1 + k * cos1), cx + rx * cos1, cy - ry * sin1 };
                }

                JoinTemplate(x, y, cx, cy, rotation, out cx, out cy);
                JoinTemplate(x, y, p[0], p[1], rotation, out p[0], out p[1]);
                JoinTemplate(x, y, p[2], p[3], rotation, out p[2], out p[3]);
                JoinTemplate(x, y, p[4], p[5], rotation, out p[4], out p[5]);
                JoinTemplate(x, y, p[6], p[7], rotation, out p[6], out p[7]);


                // The start point is queued once; every later piece starts at the previous end,
                // which is already queued.
                if (needMove)
                {
                    points.Add(p[1]);
                    points.Add(p[0]);

                    needMove = false;
                }

                points.Add(p[3]);
                points.Add(p[2]);

                points.Add(p[5]);
                points.Add(p[4]);

                points.Add(p[7]);
                points.Add(p[6]);
            }


            // In clip mode the last queued pair, the arc's end point, is dropped before reversing.
            // No m is then written, and the first curve starts from the stream's current point,
            // which must already be at that end.
            if (useClipPath)
            {
                points.RemoveRange(points.Count - 2, 2);
            }

            points.Reverse();


            var index = 0;

            if (!useClipPath)
            {
                // Arguments are evaluated left to right, so this reads points[0] as x and
                // points[1] as y and leaves index at 2.
                RegisterPath(stream, points[index++], points[index++]);
            }

            // The remaining count is a multiple of six in both modes, giving three points per
            // curve.
            while (index < points.Count)
            {
                DeployGroup(stream, points[index], points[index + 1], points[index + 2], points[index + 3], points[index + 4], points[index + 5]);
                index += 6;
            }
        }

        /// <summary>
        /// A single cubic segment as its own subpath: move to (x1, y1), then curve with controls
        /// (x2, y2) and (x3, y3) to (x4, y4).
        /// </summary>
        internal static void RegisterDrive(Stream stream, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
        {
            RegisterPath(stream, x1, y1);
            DeployGroup(stream, x2, y2, x3, y3, x4, y4);
        }

        /// <summary>
        /// Writes a closed path of cubic curves from a flat array: a start pair, then six numbers
        /// per curve. The length must be 2 + 6n, or the last pass reads past the end.
        /// </summary>
        internal static void UpdatePackage(Stream stream, double[] points)
        {
            RegisterPath(stream, points[0], points[1]);

            for (var i = 2; i < points.Length; i += 6)
            {
                DeployGroup(stream, points[i], points[i + 1], points[i + 2], points[i + 3], points[i + 4], points[i + 5]);
            }

            DeleteEditor(stream);
        }

        /// <summary>
        /// Draws the named image XObject inside its own q/Q pair, using two cm operators to place
        /// it. The first rotates and moves the origin to an anchor corner; the second scales by
        /// imageChangeX and imageChangeY and applies the flips. angle is negated first, so the
        /// matrix [cosA sinA -sinA cosA] uses the opposite sign of the caller's angle.
        /// </summary>
        internal static void ChangeIcon(Stream stream, string imageName, double x, double y, double w, double h, double angle, double imageChangeX, double imageChangeY, int yFlip, int xFlip, bool saveImageColors)
        {
            angle = -angle;

            var sinA = Math.Sin(Math.PI * angle / 180.0);
            var cosA = Math.Cos(Math.PI * angle / 180.0);

            // Default anchor when neither flip is -1: the corner (x, y + h) rotated about (x, y)
            // by the caller's angle. The flip cases pick another corner, passing -angle to
            // JoinTemplate to undo the negation.
            var wx = x - h * sinA;
            var wy = y + h * cosA;

            if (yFlip == -1 && xFlip == -1)
            {
                JoinTemplate(x, y, x + w, y, -angle, out wx, out wy);
            }
            else if (yFlip == -1)
            {
                // With only a vertical flip the anchor is (x, y) itself, which rotation leaves in
                // place.
                wx = x;
                wy = y;

            }
            else if (xFlip == -1)
            {
                JoinTemplate(x, y, x + w, y + h, -angle, out wx, out wy);
            }

            DeviceCollection.LoadDrive(stream, "q\n");

            // Sets fill and stroke to DeviceGray with a zero component; these last only until the
            // Q written with the image.
            if (saveImageColors)
            {
                OpenMemory(stream, "/DeviceGray");
                SortAssembly(stream, PdfGrayColorSpace.Instance, new double[] { 0.0 }, 0, 1);
                ChangeView(stream, "/DeviceGray");
                ConnectAspect(stream, PdfGrayColorSpace.Instance, new double[] { 0.0 }, 0, 1);
            }

            DeviceCollection.IncreaseFunction(stream, new[] { cosA, sinA, -sinA, cosA, wx, wy });

            DeviceCollection.LoadDrive(stream, "cm\n");
            // With both flips at 1 the scale is imageChangeX by -imageChangeY, and a flip of -1
            // reverses that axis's sign. The anchor chosen above moves to the matching corner, so
            // with imageChangeX = w and imageChangeY = h the image covers the box in every case.
            DeviceCollection.IncreaseFunction(stream, new double[] { imageChangeX * xFlip, 0, 0, -imageChangeY * yFlip, 0, 0 });
            DeviceCollection.LoadDrive(stream, "cm\n");

            // Name, Do, and the Q closing the q written above go out in a single write.
            DeviceCollection.LoadDrive(stream, imageName + " Do\nQ\n");
        }

        /// <summary>
        /// Writes one complete text object in the order the text operators need. BT comes first
        /// with matrix, render mode, character spacing and horizontal scaling, then the font, the
        /// shown text and ET. The text bytes are written raw, so they must already be valid TJ
        /// array content.
        /// </summary>
        internal static void EditBitmap(Stream stream, byte[] textBytes, string fontName, double fontSize, int fillType, double charSpacing, double horizontalScaling, double left, double bottom, double angle)
        {
            EnableCondition(stream, fillType, charSpacing, horizontalScaling, left, bottom, angle);

            FindAction(stream, fontName, fontSize);

            FindDisk(stream, textBytes);

            ChangeServer(stream);
        }

        /// <summary>
        /// Opens a text object and sets its state; ET must follow later, as ChangeServer writes it.
        /// For angle 0 the text matrix is [1 0 0 -1 left bottom], a y negation like the one
        /// UncheckNetwork writes, so the two cancel when both are in effect.
        /// </summary>
        internal static void EnableCondition(Stream stream, int textRenderMode, double charSpacing, double horizontalScaling, double left, double bottom, double angle)
        {
            angle = -angle;

            var sinA = Math.Sin(Math.PI * angle / 180.0);

            var cosA = Math.Cos(Math.PI * angle / 180.0);

            DeviceCollection.LoadDrive(stream, "BT\n");

            DeviceCollection.IncreaseFunction(stream, new double[] { cosA, sinA, sinA, -cosA, left, bottom });

            DeviceCollection.LoadDrive(stream, "Tm\n");

            DeviceCollection.LoadDrive(stream, textRenderMode.ToString() + " Tr\n");

            ProcessReference(stream, charSpacing);

            ClearBitmap(stream, horizontalScaling);
        }

        /// <summary>
        /// Writes the int through DeviceCollection's long-array writer, then the Tr render-mode
        /// operator.
        /// </summary>
        internal static void DeleteToolbox(Stream stream, int interpolationMode)
        {
            DeviceCollection.DisconnectProject(stream, new long[] { interpolationMode });
            DeviceCollection.LoadDrive(stream, "Tr\n");
        }

        /// <summary>
        /// Writes the whole byte array as the content of a TJ array.
        /// </summary>
        internal static void FindDisk(Stream stream, byte[] textBytes)
        {
            FindDisk(stream, textBytes, textBytes.Length);
        }

        /// <summary>
        /// Writes '[', the first length bytes unchanged, and "] TJ". No escaping or string
        /// delimiters are added, so the bytes must already be TJ array items. A length beyond
        /// textBytes.Length makes Stream.Write throw.
        /// </summary>
        internal static void FindDisk(Stream stream, byte[] textBytes, int length)
        {
            stream.WriteByte((byte)'[');
            stream.Write(textBytes, 0, length);
            DeviceCollection.LoadDrive(stream, "] TJ\n");
        }

        /// <summary>
        /// Sets word spacing with Tw; valid only inside BT/ET.
        /// </summary>
        internal static void SearchResource(Stream stream, double pdfWordSpacing)
        {
            DeviceCollection.IncreaseFunction(stream, new double[] { pdfWordSpacing });
            DeviceCollection.LoadDrive(stream, "Tw\n");
        }

        /// <summary>
        /// Moves to the start of the next line, offset by (x, y) from the current line start; only
        /// valid inside BT/ET.
        /// </summary>
        internal static void AddStore(Stream stream, double x, double y)
        {
            DeviceCollection.IncreaseFunction(stream, new double[] { x, y });
            DeviceCollection.LoadDrive(stream, "Td\n");
        }

        /// <summary>
        /// Selects the font resource and size; fontName is written verbatim and needs its leading
        /// slash.
        /// </summary>
        internal static void FindAction(Stream stream, string fontName, double fontSize)
        {
            DeviceCollection.LoadDrive(stream, fontName + " ");
            DeviceCollection.IncreaseFunction(stream, new double[] { fontSize });
            DeviceCollection.LoadDrive(stream, "Tf\n");
        }

        internal static void ChangeServer(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "ET\n");
        }

        /// <summary>
        /// Sets character spacing with Tc.
        /// </summary>
        internal static void ProcessReference(Stream stream, double charSpacing)
        {
            DeviceCollection.IncreaseFunction(stream, new[] { charSpacing });
            DeviceCollection.LoadDrive(stream, "Tc\n");
        }

        /// <summary>
        /// Tz takes a percentage, so 100 leaves glyph widths unchanged; the value is written as
        /// given.
        /// </summary>
        internal static void ClearBitmap(Stream stream, double horizontalStretchRatio)
        {
            DeviceCollection.IncreaseFunction(stream, new[] { horizontalStretchRatio });
            DeviceCollection.LoadDrive(stream, "Tz\n");
        }

        /// <summary>
        /// Opens a marked-content sequence with the tag escaped by AssistantDesigner.DeleteNetwork.
        /// Its second argument says whether the name already begins with a slash. The sequence must
        /// be closed by ReduceView.
        /// </summary>
        internal static void ClearSelection(Stream stream, string name)
        {
            var escapedName = AssistantDesigner.DeleteNetwork(name, name.StartsWith("/"));
            DeviceCollection.LoadDrive(stream, escapedName + " BMC\n");
        }

        /// <summary>
        /// BDC form of the above: the property dictionary is serialised inline through a
        /// CommandInvoker between the tag and the operator.
        /// </summary>
        internal static void ClearSelection(Stream stream, string name, PdfCosDictionary dictionary)
        {
            var escapedName = AssistantDesigner.DeleteNetwork(name, name.StartsWith("/"));
            DeviceCollection.LoadDrive(stream, escapedName + " ");

            var commands = new CommandInvoker(0, stream, new PluginSerializer(), false);
            dictionary.DeployGroup(commands, 0L);

            DeviceCollection.LoadDrive(stream, " BDC\n");
        }

        /// <summary>
        /// Opens optional content with the /OC tag and the given properties name, written verbatim;
        /// it must also be closed by ReduceView.
        /// </summary>
        internal static void DisposeDevice(Stream stream, string name)
        {
            DeviceCollection.LoadDrive(stream, "/OC " + name + " BDC\n");
        }

        /// <summary>
        /// Closes the innermost open marked-content sequence, so BMC/BDC and EMC calls must balance
        /// one for one.
        /// </summary>
        internal static void ReduceView(Stream stream)
        {
            DeviceCollection.LoadDrive(stream, "EMC\n");
        }
    }
}
