/*
 * Computes drawing geometry and writes it as text and bytes into a caller-supplied Stream. The
 * geometry helpers rotate points about an origin, build six-value transforms for quarter-turn
 * rotations, clip polygons against an axis-aligned rectangle, and split elliptical arcs into cubic
 * Bézier pieces of at most 90 degrees. The writers put numbers on the stream through the Stream
 * extension ExtractWindow, then a fixed token looked up by numeric key through
 * FileCollection.DetachQueue. The shape routines rotate every point with GeneratePlugin, then emit
 * it through the one-token writers ViewMemory, DisposeXmlFile, UpdateDisk, ClearDisk and QuoteNode
 * in a set order. The class has no fields, so calls share nothing except the stream they write to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Every member is static and all output goes to the Stream argument, so the writers can be
    /// called in any sequence the caller needs without setup.
    /// </summary>
    internal class DirectoryDictionary
    {
        /// <summary>
        /// Rotates (x, y) about (centerX, centerY) by rotation degrees in a frame whose y axis
        /// points down. For example, centre (0,0), point (10,0) and rotation 90 give hypotenuse 10
        /// and angle 0+90, so the result is (≈0, -10). If the point equals the centre, hypotenuse
        /// is 0 and the centre comes back unchanged.
        /// </summary>
        internal static void GeneratePlugin(double centerX, double centerY, double x, double y,
          double rotation, out double rotatedX, out double rotatedY)
        {
            // The out parameters must be assigned before the method returns. These values are
            // overwritten below, so they do not affect the result.
            rotatedX = x;
            rotatedY = y;
            var hypotenuse = Math.Sqrt((x - centerX) * (x - centerX) + (y - centerY) * (y - centerY));
            // The y difference is taken as centerY - y so the angle is measured as if y pointed
            // up. The subtraction on the final y line undoes that flip.
            var angle = Math.Atan2(centerY - y, x - centerX) * 180.0 / Math.PI;
            angle = angle + rotation;

            rotatedX = centerX + hypotenuse * Math.Cos(angle * Math.PI / 180.0);
            rotatedY = centerY - hypotenuse * Math.Sin(angle * Math.PI / 180.0);
        }

        /// <summary>
        /// Wraps the six values in a PdfMatrix and returns the single number its BuildActivity
        /// produces.
        /// </summary>
        internal static double DetachQueue(double[] values)
        {
            var matrix = new PdfMatrix(values);
            return matrix.BuildActivity();
        }

        /// <summary>
        /// Returns a six-value transform for a page rotation of exactly 0, 90, 180 or 270 degrees,
        /// built from a four-value box. Any other value, -90 included, leaves the result null. For
        /// example, box {10, 20, 110, 220} at rotation 0 gives {1, 0, 0, 1, -10, -20}, which moves
        /// the box corner (10, 20) to the origin.
        /// </summary>
        internal static double[] ExtractWindow(double[] box, int rotation)
        {
            double[] instance = null;
            switch (rotation)
            {
                case 0:
                    instance = new double[] { 1, 0, 0, 1, -box[0], -box[1] };
                    break;
                case 90:
                    instance = new double[] { 0, 1, -1, 0, box[3], -box[0] };
                    break;
                case 180:
                    instance = new double[] { -1, 0, 0, -1, box[2], box[3] };
                    break;
                case 270:
                    instance = new double[] { 0, -1, 1, 0, -box[1], box[2] };
                    break;
            }
            return instance;
        }

        /// <summary>
        /// True only if rectangle.IsPointInRectangle accepts every point; an empty array gives
        /// true. Because &amp;&amp; short-circuits, the containment test is not run again once one
        /// point fails.
        /// </summary>
        internal static bool JoinPlugin(PdfStandardRectangle rectangle, PdfPoint[] points)
        {
            var result = true;

            for (var i = 0; i < points.Length; i++)
            {
                result = result && rectangle.IsPointInRectangle(points[i]);
            }
            return result;
        }

        /// <summary>
        /// True when the rectangle's PrintDockingPane returns at least one element for these
        /// points.
        /// </summary>
        internal static bool PrintDockingPane(PdfStandardRectangle rectangle, PdfPoint[] points)
        {
            return rectangle.PrintDockingPane(points).Length > 0;
        }

        /// <summary>
        /// Clips the polygon against the rectangle spanned by clipCorners[0] (lower bounds) and
        /// clipCorners[1] (upper bounds) using four Sutherland–Hodgman passes: Y &lt;= max, X &lt;=
        /// max, Y &gt;= min, X &gt;= min. Each pass works on the previous pass's output. For
        /// example, square (0,0),(10,0),(10,10),(0,10) clipped by corners (0,0)-(5,20) becomes
        /// (0,0),(5,0),(5,10),(0,10). An empty polygon stays empty.
        /// </summary>
        internal static PdfPoint[] ChangeNode(PdfPoint[] clipCorners, PdfPoint[] polygon)
        {
            var polygonPoints = PrintServer(clipCorners[1].Y, new List<PdfPoint>(polygon));
            polygonPoints = ConnectActivity(clipCorners[1].X, polygonPoints);
            polygonPoints = ProcessLine(clipCorners[0].Y, polygonPoints);
            polygonPoints = BuildActivity(clipCorners[0].X, polygonPoints);
            return polygonPoints.ToArray();
        }

        /// <summary>
        /// Keeps each vertex with Y &lt;= limit and adds the crossing point of every edge that
        /// passes strictly through the line Y = limit. A vertex lying exactly on the limit is kept,
        /// and no extra crossing point is added for it.
        /// </summary>
        private static List<PdfPoint> PrintServer(double limit, List<PdfPoint> points)
        {
            var result = new List<PdfPoint>();

            int i = 0;

            while (i < points.Count)
            {
                PdfPoint point1 = points[i];
                // The last vertex pairs with the first, so the closing edge of the polygon is also
                // clipped.
                PdfPoint point2 = i == points.Count - 1 ? points[0] : points[i + 1];

                if (point1.Y <= limit)
                    result.Add(point1);

                if ((point1.Y < limit && point2.Y > limit)
                    || (point1.Y > limit && point2.Y < limit))
                {
                    // A vertical edge has no finite slope, so its crossing is taken directly at
                    // point1.X instead of going through DisconnectPlugin. Because the test above
                    // is strict, the two Y values differ here, which keeps that slope nonzero.
                    if (point1.X == point2.X)
                    {
                        result.Add(new PdfPoint(point1.X, limit));
                    }
                    else
                    {
                        PdfPoint point = DisconnectPlugin(limit, point1, point2);
                        result.Add(point);
                    }
                }
                i++;
            }
            return result;
        }

        /// <summary>
        /// Same pass on X, keeping vertices with X &lt;= limit. Tracing the square
        /// (0,0),(10,0),(10,10),(0,10) with limit 5 keeps (0,0), adds (5,0), skips (10,0) and
        /// (10,10), adds (5,10), keeps (0,10).
        /// </summary>
        private static List<PdfPoint> ConnectActivity(double limit, List<PdfPoint> points)
        {
            var result = new List<PdfPoint>();

            int i = 0;
            while (i < points.Count)
            {
                PdfPoint point1 = points[i];
                PdfPoint point2 = i == points.Count - 1 ? points[0] : points[i + 1];

                if (point1.X <= limit)
                    result.Add(point1);

                if ((point1.X < limit && point2.X > limit)
                    || (point1.X > limit && point2.X < limit))
                {
                    // A horizontal edge crosses at its own Y, so the exact value is used instead
                    // of the slope formula.
                    if (point1.Y == point2.Y)
                    {
                        result.Add(new PdfPoint(limit, point1.Y));
                    }
                    else
                    {
                        PdfPoint point = DisconnectCommand(limit, point1, point2);
                        result.Add(point);
                    }
                }
                i++;
            }
            return result;
        }

        /// <summary>
        /// Mirror of PrintServer for the lower bound: keeps vertices with Y &gt;= limit and adds
        /// crossings of edges that pass strictly through Y = limit.
        /// </summary>
        private static List<PdfPoint> ProcessLine(double limit, List<PdfPoint> points)
        {
            var result = new List<PdfPoint>();

            int i = 0;
            while (i < points.Count)
            {
                PdfPoint point1 = points[i];
                PdfPoint point2 = i == points.Count - 1 ? points[0] : points[i + 1];

                if (point1.Y >= limit)
                    result.Add(point1);

                if ((point1.Y > limit && point2.Y < limit)
                    || (point1.Y < limit && point2.Y > limit))
                {
                    if (point1.X == point2.X)
                    {
                        result.Add(new PdfPoint(point1.X, limit));
                    }
                    else
                    {
                        PdfPoint point = DisconnectPlugin(limit, point1, point2);
                        result.Add(point);
                    }
                }
                i++;
            }
            return result;
        }

        /// <summary>
        /// Mirror of ConnectActivity for the lower bound: keeps vertices with X &gt;= limit and
        /// adds the crossings at X = limit.
        /// </summary>
        private static List<PdfPoint> BuildActivity(double limit, List<PdfPoint> points)
        {
            var result = new List<PdfPoint>();

            int i = 0;
            while (i < points.Count)
            {
                PdfPoint point1 = points[i];
                PdfPoint point2 = i == points.Count - 1 ? points[0] : points[i + 1];

                if (point1.X >= limit)
                    result.Add(point1);

                if ((point1.X < limit && point2.X > limit)
                    || (point1.X > limit && point2.X < limit))
                {
                    if (point1.Y == point2.Y)
                    {
                        result.Add(new PdfPoint(limit, point1.Y));
                    }
                    else
                    {
                        PdfPoint point = DisconnectCommand(limit, point1, point2);
                        result.Add(point);
                    }
                }
                i++;
            }
            return result;
        }

        /// <summary>
        /// Point at the given x on the line through start and end. Callers reach it only when the
        /// two X values lie strictly on either side of x, so end.X - start.X is not zero.
        /// </summary>
        private static PdfPoint DisconnectCommand(double x, PdfPoint start, PdfPoint end)
        {
            double m, b;
            ListDatabase(start, end, out m, out b);
            return new PdfPoint { X = x, Y = m * x + b };
        }

        /// <summary>
        /// Point at the given y on the same line, solving x = (y - b) / m. Callers have already
        /// ruled out vertical edges and equal Y values, so m is finite and nonzero.
        /// </summary>
        private static PdfPoint DisconnectPlugin(double y, PdfPoint start, PdfPoint end)
        {
            double m, b;
            ListDatabase(start, end, out m, out b);
            return new PdfPoint { X = (y - b) / m, Y = y };
        }

        /// <summary>
        /// Slope and y-intercept of the line through two points; both divide by end.X - start.X.
        /// For example, (2,1) and (4,5) give slope 4/2 = 2 and intercept (1·4 − 5·2)/2 = -3, and
        /// 2·2 − 3 = 1 reproduces the start point.
        /// </summary>
        private static void ListDatabase(PdfPoint start, PdfPoint end, out double slope, out double intercept)
        {
            slope = (end.Y - start.Y) / (end.X - start.X);
            intercept = (start.Y * end.X - end.Y * start.X) / (end.X - start.X);
        }

        /// <summary>
        /// Approximates an arc of the ellipse inscribed in (x, y, width, height) with cubic Bézier
        /// pieces. It returns 8 values per piece: start, first control, second control and end,
        /// each as an x, y pair. Angles are in degrees, counter-clockwise on screen because y
        /// values are subtracted from the centre.
        /// </summary>
        internal static double[] PrintActivity(double x, double y, double width,
            double height, double startAngle, double sweepAngle)
        {
            double delta;
            int segmentsCount;

            if (Math.Abs(sweepAngle) <= 90)
            {
                delta = sweepAngle;
                segmentsCount = 1;
            }
            else
            {
                // Sweeps over 90 degrees are split into equal pieces of at most 90. For example,
                // 200 degrees gives Ceiling(2.22) = 3 pieces of 66.67 degrees each, and -200 gives
                // 3 pieces of -66.67.
                segmentsCount = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90);
                delta = sweepAngle / segmentsCount;
            }

            double[] points = new double[segmentsCount * 8];

            double maxRx = width / 2;
            double maxRy = height / 2;
            // Half of one piece's angle, in radians: the /360 is degrees-to-radians (/180)
            // combined with halving.
            double delta2 = delta * Math.PI / 360.0;
            // Control-arm length as a fraction of the radius, 4/3·(1−cos h)/sin h with h the
            // half-angle. A 90-degree piece gives 4/3·tan(22.5°) ≈ 0.5523.
            double accuracy = Math.Abs(4.0 / 3 * (1 - Math.Cos(delta2)) / Math.Sin(delta2));

            for (int i = 0; i < segmentsCount; i++)
            {
                double cx = x + width / 2;
                double cy = y + height / 2;

                double angle1 = (startAngle + i * delta) * Math.PI / 180.0;
                double angle2 = (startAngle + (i + 1) * delta) * Math.PI / 180.0;
                double cosAngle1 = Math.Cos(angle1);
                double cosAngle2 = Math.Cos(angle2);
                double sinAngle1 = Math.Sin(angle1);
                double sinAngle2 = Math.Sin(angle2);

                // Abs() above drops the sign, so the direction of the sweep decides which side of
                // each radius the control points lie on. The else branch flips the sign of the
                // tangent offset for clockwise arcs.
                if (delta > 0)
                {
                    points[8 * i] = cx + maxRx * cosAngle1;
                    points[8 * i + 1] = cy - maxRy * sinAngle1;
                    points[8 * i + 2] = cx + maxRx * (cosAngle1 - accuracy * sinAngle1);
                    points[8 * i + 3] = cy - maxRy * (sinAngle1 + accuracy * cosAngle1);
                    points[8 * i + 4] = cx + maxRx * (cosAngle2 + accuracy * sinAngle2);
                    points[8 * i + 5] = cy - maxRy * (sinAngle2 - accuracy * cosAngle2);
                    points[8 * i + 6] = cx + maxRx * cosAngle2;
                    points[8 * i + 7] = cy - maxRy * sinAngle2;
                }
                else
                {
                    points[8 * i] = cx + maxRx * cosAngle1;
                    points[8 * i + 1] = cy - maxRy * sinAngle1;
                    points[8 * i + 2] = cx + maxRx * (cosAngle1 + accuracy * sinAngle1);
                    points[8 * i + 3] = cy - maxRy * (sinAngle1 - accuracy * cosAngle1);
                    points[8 * i + 4] = cx + maxRx * (cosAngle2 - accuracy * sinAngle2);
                    points[8 * i + 5] = cy - maxRy * (sinAngle2 + accuracy * cosAngle2);
                    points[8 * i + 6] = cx + maxRx * cosAngle2;
                    points[8 * i + 7] = cy - maxRy * sinAngle2;
                }
            }

            return points;
        }

        /// <summary>
        /// Writes the fixed token under key 24979, one corner of the rectangle, and the token under
        /// 24996, then one or two further tokens that depend on rotation. The corner is (x1, y2)
        /// for 0, (x1, y1) for 90, (x2, y1) for 180, and (x2, y2) for 270 or -90. Rotations 0, 90
        /// and 270 end with the token under 25003. Any other rotation writes nothing.
        /// </summary>
        internal static void TestStub(Stream stream, double x1, double y1,
            double x2, double y2, int rotation)
        {
            if (rotation == 0)
            {
                stream.DetachQueue(FileCollection.DetachQueue(24979));
                stream.ExtractWindow(x1, y2);
                stream.DetachQueue(FileCollection.DetachQueue(24996));
                stream.DetachQueue(FileCollection.DetachQueue(25003));
            }
            if (rotation == 90)
            {
                stream.DetachQueue(FileCollection.DetachQueue(24979));
                stream.ExtractWindow(x1, y1);
                stream.DetachQueue(FileCollection.DetachQueue(24996));
                stream.DetachQueue(FileCollection.DetachQueue(25036));
                stream.DetachQueue(FileCollection.DetachQueue(25003));
            }
            if (rotation == 180)
            {
                stream.DetachQueue(FileCollection.DetachQueue(24979));
                stream.ExtractWindow(x2, y1);
                stream.DetachQueue(FileCollection.DetachQueue(24996));
                stream.DetachQueue(FileCollection.DetachQueue(25069));
            }
            if (rotation == 270 || rotation == -90)
            {
                stream.DetachQueue(FileCollection.DetachQueue(24979));
                stream.ExtractWindow(x2, y2);
                stream.DetachQueue(FileCollection.DetachQueue(24996));
                stream.DetachQueue(FileCollection.DetachQueue(25102));
                stream.DetachQueue(FileCollection.DetachQueue(25003));
            }
        }

        /// <summary>
        /// Writes one number and then its fixed token. AllocateResource, AllocateReference and
        /// EnableMemory follow the same pattern with their own tokens; the last two take an int.
        /// </summary>
        internal static void ToggleForm(Stream stream, double value)
        {
            stream.ExtractWindow(value);
            stream.DetachQueue(FileCollection.DetachQueue(25135));
        }

        internal static void AllocateResource(Stream stream, double value)
        {
            stream.ExtractWindow(value);
            stream.DetachQueue(FileCollection.DetachQueue(25140));
        }

        internal static void AllocateReference(Stream stream, int value)
        {
            stream.ExtractWindow(value);
            stream.DetachQueue(FileCollection.DetachQueue(25145));
        }

        internal static void EnableMemory(Stream stream, int value)
        {
            stream.ExtractWindow(value);
            stream.DetachQueue(FileCollection.DetachQueue(25150));
        }

        /// <summary>
        /// A null pattern writes only the token under key 25155 and returns. An empty array is not
        /// null, so it still takes the full sequence of token, array, token, phase, token.
        /// </summary>
        internal static void BatchBuildTemplate(Stream stream, double[] pattern, double phase)
        {
            if (pattern == null)
            {
                stream.DetachQueue(FileCollection.DetachQueue(25155));
                return;
            }

            stream.DetachQueue(FileCollection.DetachQueue(25170));
            stream.ExtractWindow(pattern);
            stream.DetachQueue(FileCollection.DetachQueue(25173));
            stream.ExtractWindow(phase);
            stream.DetachQueue(FileCollection.DetachQueue(25178));
        }

        /// <summary>
        /// Writes the six values in the order given, followed by the same token under key 24996
        /// that TestStub and SelectDialog write after their six-value transforms.
        /// </summary>
        internal static void NavigateConnection(Stream stream, double m11, double m12,
           double m21, double m22, double offsetX, double offsetY)
        {
            stream.ExtractWindow(m11, m12, m21, m22, offsetX, offsetY);
            stream.DetachQueue(FileCollection.DetachQueue(24996));
        }

        /// <summary>
        /// The name is written exactly as passed, unlike FormatTeltanex, which first runs it
        /// through ReferenceSite.ChangeNode. LoadImage, CheckDatabase and EnablePartition behave
        /// the same way with their own tokens.
        /// </summary>
        internal static void CloseResource(Stream stream, string name)
        {
            stream.DetachQueue(name);
            stream.DetachQueue(FileCollection.DetachQueue(25183));
        }

        /// <summary>
        /// Writes the same token under key 25192 that SelectDialog writes before anything else.
        /// </summary>
        internal static void ProcessMenu(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25192));
        }

        internal static void BuildConnection(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(24974));
        }

        internal static void ReduceMenu(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25197));
        }

        internal static void ReplaceMenuItem(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25206));
        }

        internal static void LoadImage(Stream stream, string name)
        {
            stream.DetachQueue(name);
            stream.DetachQueue(FileCollection.DetachQueue(25217));
        }

        internal static void CheckDatabase(Stream stream, string name)
        {
            stream.DetachQueue(name);
            stream.DetachQueue(FileCollection.DetachQueue(25226));
        }

        /// <summary>
        /// Writes the count components that start at offset, then one string made of the colour
        /// space's ListSelection text joined to the token under key 25235. QuoteImage is identical
        /// except that it uses the colour space's ToggleXmlFile text.
        /// </summary>
        internal static void OpenStream(Stream stream, PdfColorSpace colorSpace, double[] components, int offset, int count)
        {
            stream.ExtractWindow(components, offset, count);
            stream.DetachQueue(colorSpace.ListSelection + FileCollection.DetachQueue(25235));
        }

        /// <summary>
        /// Components and the pattern name are each optional: null skips that part, but the final
        /// token under key 25238 is always written. A pattern name is followed by the token under
        /// key 18973, the same separator that follows font and resource names elsewhere in this
        /// class.
        /// </summary>
        internal static void CheckAssistant(Stream stream, PdfColorSpace colorSpace, string patternName, double[] components, int offset, int count)
        {
            if (components != null)
                stream.ExtractWindow(components, offset, count);
            if (patternName != null)
                stream.DetachQueue(patternName + FileCollection.DetachQueue(18973));
            stream.DetachQueue(FileCollection.DetachQueue(25238));
        }

        internal static void QuoteImage(Stream stream, PdfColorSpace colorSpace, double[] components, int offset, int count)
        {
            stream.ExtractWindow(components, offset, count);
            stream.DetachQueue(colorSpace.ToggleXmlFile + FileCollection.DetachQueue(25235));
        }

        /// <summary>
        /// Same sequence as CheckAssistant, ending in the token under key 25247 instead.
        /// </summary>
        internal static void ListSelection(Stream stream, PdfColorSpace colorSpace, string patternName, double[] components, int offset, int count)
        {
            if (components != null)
                stream.ExtractWindow(components, offset, count);
            if (patternName != null)
                stream.DetachQueue(patternName + FileCollection.DetachQueue(18973));
            stream.DetachQueue(FileCollection.DetachQueue(25247));
        }

        internal static void ToggleXmlFile(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25256));
        }

        internal static void RegisterCondition(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25261));
        }

        internal static void CopyToolbar(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25266));
        }

        internal static void OpenView(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25273));
        }

        internal static void UnregisterXmlFile(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25278));
        }

        internal static void RebuildIcon(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25285));
        }

        internal static void EnablePartition(Stream stream, string name)
        {
            stream.DetachQueue(name);
            stream.DetachQueue(FileCollection.DetachQueue(25290));
        }

        /// <summary>
        /// Used to finish the outlines written by TestAssistant, LoadToolbox, DetachConnection and
        /// some modes of DisconnectSymbol.
        /// </summary>
        internal static void QuoteNode(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25299));
        }

        /// <summary>
        /// Writes one point with the token under key 25304. The shape routines use it for the first
        /// point of each outline.
        /// </summary>
        internal static void ViewMemory(Stream stream, double x, double y)
        {
            stream.ExtractWindow(x, y);
            stream.DetachQueue(FileCollection.DetachQueue(25304));
        }

        /// <summary>
        /// Writes one point with the token under key 25309. LoadToolbox uses it for every polygon
        /// vertex after the first.
        /// </summary>
        internal static void DisposeXmlFile(Stream stream, double x, double y)
        {
            stream.ExtractWindow(x, y);
            stream.DetachQueue(FileCollection.DetachQueue(25309));
        }

        /// <summary>
        /// Writes three points (two Bézier control points and an end point in every caller here)
        /// with the token under key 25314.
        /// </summary>
        internal static void UpdateDisk(Stream stream, double x1, double y1, double x2,
           double y2, double x3, double y3)
        {
            stream.ExtractWindow(x1, y1, x2, y2, x3, y3);
            stream.DetachQueue(FileCollection.DetachQueue(25314));
        }

        internal static void SortWindow(Stream stream, double x1, double y1,
           double x2, double y2)
        {
            stream.ExtractWindow(x1, y1, x2, y2);
            stream.DetachQueue(FileCollection.DetachQueue(25319));
        }

        /// <summary>
        /// Writes two points with the token under key 25324. ResolveControl passes a rectangle
        /// corner and then the point just past it on the next edge.
        /// </summary>
        internal static void ClearDisk(Stream stream, double x1, double y1,
           double x2, double y2)
        {
            stream.ExtractWindow(x1, y1, x2, y2);
            stream.DetachQueue(FileCollection.DetachQueue(25324));
        }

        /// <summary>
        /// Two points only. No QuoteNode follows, so the outline is left open.
        /// </summary>
        internal static void DeleteXmlFile(Stream stream, double x1, double y1, double x2, double y2)
        {
            ViewMemory(stream, x1, y1);
            DisposeXmlFile(stream, x2, y2);
        }

        /// <summary>
        /// Rectangle outline turned by rotation degrees about its corner (x, y). The corner itself
        /// stays fixed, so it is written unrotated. For example, with rotation 90 and width 10, the
        /// corner (x+10, y) moves to (x, y−10).
        /// </summary>
        internal static void TestAssistant(Stream stream, double x, double y,
            double width, double height, double rotation)
        {
            double x1, y1, x2, y2, x3, y3;

            GeneratePlugin(x, y, x + width, y, rotation, out x1, out y1);
            GeneratePlugin(x, y, x + width, y + height, rotation, out x2, out y2);
            GeneratePlugin(x, y, x, y + height, rotation, out x3, out y3);

            ViewMemory(stream, x, y);
            DisposeXmlFile(stream, x1, y1);
            DisposeXmlFile(stream, x2, y2);
            DisposeXmlFile(stream, x3, y3);
            QuoteNode(stream);
        }

        /// <summary>
        /// Rectangle whose corners are cut: the outline starts half a cornerWidth along the top
        /// edge, and at each corner ClearDisk receives the corner and the point cornerWidth/2 or
        /// cornerHeight/2 along the next edge. No QuoteNode is written at the end.
        /// </summary>
        internal static void ResolveControl(Stream stream, double x, double y, double width,
          double height, double cornerWidth, double cornerHeight, double rotation)
        {
            double x0 = x;
            double y0 = y;
            double x1 = x + width;
            double y1 = y;
            double x2 = x + width;
            double y2 = y + height;
            double x3 = x;
            double y3 = y + height;

            // The corner points are derived from the unrotated x1..x3 and y1..y3, so they must be
            // computed before the rotation calls below overwrite those variables.
            double cx1 = x0 + cornerWidth / 2;
            double cy1 = y0;
            double cx2 = x1 - cornerWidth / 2;
            double cy2 = y1;
            double cx0 = x1;
            double cy0 = y1 + cornerHeight / 2;
            double cx3 = x2;
            double cy3 = y2 - cornerHeight / 2;
            double cx4 = x2 - cornerWidth / 2;
            double cy4 = y2;
            double cx5 = x3 + cornerWidth / 2;
            double cy5 = y3;
            double cx7 = x3;
            double cy7 = y3 - cornerHeight / 2;
            double cx6 = x0;
            double cy6 = y0 + cornerHeight / 2;

            GeneratePlugin(x, y, x1, y1, rotation, out x1, out y1);
            GeneratePlugin(x, y, x2, y2, rotation, out x2, out y2);
            GeneratePlugin(x, y, x3, y3, rotation, out x3, out y3);

            GeneratePlugin(x, y, cx1, cy1, rotation, out cx1, out cy1);
            GeneratePlugin(x, y, cx2, cy2, rotation, out cx2, out cy2);
            GeneratePlugin(x, y, cx0, cy0, rotation, out cx0, out cy0);
            GeneratePlugin(x, y, cx3, cy3, rotation, out cx3, out cy3);
            GeneratePlugin(x, y, cx4, cy4, rotation, out cx4, out cy4);
            GeneratePlugin(x, y, cx5, cy5, rotation, out cx5, out cy5);
            GeneratePlugin(x, y, cx7, cy7, rotation, out cx7, out cy7);
            GeneratePlugin(x, y, cx6, cy6, rotation, out cx6, out cy6);
            // (x0, y0) is the rotation centre, so this call returns it unchanged.
            GeneratePlugin(x, y, x0, y0, rotation, out x0, out y0);

            ViewMemory(stream, cx1, cy1);
            DisposeXmlFile(stream, cx2, cy2);
            ClearDisk(stream, x1, y1, cx0, cy0);
            DisposeXmlFile(stream, cx3, cy3);
            ClearDisk(stream, x2, y2, cx4, cy4);
            DisposeXmlFile(stream, cx5, cy5);
            ClearDisk(stream, x3, y3, cx7, cy7);
            DisposeXmlFile(stream, cx6, cy6);
            ClearDisk(stream, x0, y0, cx1, cy1);
        }

        /// <summary>
        /// Rounded rectangle: four straight sides joined by cubic corners with horizontal radius
        /// cornerWidth/2 and vertical radius cornerHeight/2. The arm factor 0.55 is close to the
        /// 0.5523 circle constant. For example, x=0, y=0, width 100, height 50, corner 20×10 gives
        /// start (10,0), then (90,0), then a curve with controls (95.5,0) and (100,2.25) ending at
        /// (100,5).
        /// </summary>
        internal static void FormatConfig(Stream stream, double x, double y, double width,
          double height, double cornerWidth, double cornerHeight, double rotation)
        {
            double factor = 0.55;

            double r = cornerWidth / 2;
            double desiredLength = cornerHeight / 2;

            double cx0 = x + r;
            double cy0 = y;
            double cx1 = x + width - r;
            double cy1 = y;
            double cx11 = cx1 + factor * r;
            double cy11 = y;
            double cx1Top = x + width;
            double cy1Top = y + desiredLength - factor * desiredLength;
            double cx2 = x + width;
            double cy2 = y + desiredLength;
            double cx2Top = x + width;
            double cy2Top = y + height - desiredLength;

            double cx3 = x + width;
            double cy3 = cy2Top + factor * desiredLength;
            double cx33 = x + width - r + factor * r;
            double cy33 = y + height;
            double cx3Top = x + width - r;
            double cy3Top = y + height;
            double cx4 = x + r;
            double cy4 = y + height;
            double cx4Top = cx4 - factor * r;
            double cy4Top = y + height;
            double cx5 = x;
            double cy5 = y + height - desiredLength + factor * desiredLength;
            double cx5Top = x;
            double cy5Top = y + height - desiredLength;
            double cx6 = x;
            double cy6 = y + desiredLength;
            double cx6Top = x;
            double cy6Top = y + desiredLength - factor * desiredLength;
            double cx00 = x + r - factor * r;
            double cy00 = y;
            // A copy of the unrotated start point. It is rotated separately and closes the last
            // corner curve, so the outline ends where it began.
            double cxStart = cx0;
            double cyStart = cy0;

            GeneratePlugin(x, y, cx0, cy0, rotation, out cx0, out cy0);
            GeneratePlugin(x, y, cx1, cy1, rotation, out cx1, out cy1);
            GeneratePlugin(x, y, cx11, cy11, rotation, out cx11, out cy11);
            GeneratePlugin(x, y, cx1Top, cy1Top, rotation, out cx1Top, out cy1Top);
            GeneratePlugin(x, y, cx2, cy2, rotation, out cx2, out cy2);
            GeneratePlugin(x, y, cx2Top, cy2Top, rotation, out cx2Top, out cy2Top);
            GeneratePlugin(x, y, cx3, cy3, rotation, out cx3, out cy3);
            GeneratePlugin(x, y, cx33, cy33, rotation, out cx33, out cy33);
            GeneratePlugin(x, y, cx3Top, cy3Top, rotation, out cx3Top, out cy3Top);
            GeneratePlugin(x, y, cx4, cy4, rotation, out cx4, out cy4);
            GeneratePlugin(x, y, cx4Top, cy4Top, rotation, out cx4Top, out cy4Top);
            GeneratePlugin(x, y, cx5, cy5, rotation, out cx5, out cy5);
            GeneratePlugin(x, y, cx5Top, cy5Top, rotation, out cx5Top, out cy5Top);
            GeneratePlugin(x, y, cx6, cy6, rotation, out cx6, out cy6);
            GeneratePlugin(x, y, cx6Top, cy6Top, rotation, out cx6Top, out cy6Top);
            GeneratePlugin(x, y, cx00, cy00, rotation, out cx00, out cy00);
            GeneratePlugin(x, y, cxStart, cyStart, rotation, out cxStart, out cyStart);

            ViewMemory(stream, cx0, cy0);
            DisposeXmlFile(stream, cx1, cy1);
            UpdateDisk(stream, cx11, cy11, cx1Top, cy1Top, cx2, cy2);
            DisposeXmlFile(stream, cx2Top, cy2Top);
            UpdateDisk(stream, cx3, cy3, cx33, cy33, cx3Top, cy3Top);
            DisposeXmlFile(stream, cx4, cy4);
            UpdateDisk(stream, cx4Top, cy4Top, cx5, cy5, cx5Top, cy5Top);
            DisposeXmlFile(stream, cx6, cy6);
            UpdateDisk(stream, cx6Top, cy6Top, cx00, cy00, cxStart, cyStart);
        }

        /// <summary>
        /// Writes the first pair as the start and every later pair as a vertex, then closes with
        /// QuoteNode. An empty or odd-length array indexes past its end.
        /// </summary>
        internal static void LoadToolbox(Stream stream, double[] points)
        {
            ViewMemory(stream, points[0], points[1]);
            for (int i = 2; i < points.Length; i += 2)
                DisposeXmlFile(stream, points[i], points[i + 1]);
            QuoteNode(stream);
        }

        /// <summary>
        /// Each sub-array becomes its own closed outline.
        /// </summary>
        internal static void ShowAspect(Stream stream, double[][] polygons)
        {
            for (int i = 0; i < polygons.Length; i++)
                LoadToolbox(stream, polygons[i]);
        }

        /// <summary>
        /// Ellipse made of four cubic quarters starting at the middle of the right side, each
        /// control arm 0.55 of the half-axis. For example, x=0, y=0, width 100, height 60 starts at
        /// (100,30), and the first quarter has controls (100,46.5) and (77.5,60) and ends at
        /// (50,60).
        /// </summary>
        internal static void Allocate(Stream stream, double x, double y,
            double width, double height, double rotation)
        {
            double factor = 0.55;

            double desiredWidth = width / 2;
            double desiredHeight = height / 2;

            double cx1 = x + width;
            double cy1 = y + desiredHeight;
            double cx1Top = x + width;
            double cy1Top = y + desiredHeight + factor * desiredHeight;
            double cx2 = x + desiredWidth + factor * desiredWidth;
            double cy2 = y + height;
            double cx2Top = x + desiredWidth;
            double cy2Top = y + height;
            double cx2Top2 = x + desiredWidth - factor * desiredWidth;
            double cy2Top2 = y + height;
            double cx3 = x;
            double cy3 = y + desiredHeight + factor * desiredHeight;
            double cx3Top = x;
            double cy3Top = y + desiredHeight;
            double cx3Top2 = x;
            double cy3Top2 = y + desiredHeight - factor * desiredHeight;
            double cx4 = x + desiredWidth - factor * desiredWidth;
            double cy4 = y;
            double cx4Top = x + desiredWidth;
            double cy4Top = y;
            double cx4Top2 = x + desiredWidth + factor * desiredWidth;
            double cy4Top2 = y;
            double cx0 = x + width;
            double cy0 = y + desiredHeight - factor * desiredHeight;
            double cx0Top = x + width;
            double cy0Top = y + desiredHeight;

            GeneratePlugin(x, y, cx1, cy1, rotation, out cx1, out cy1);
            GeneratePlugin(x, y, cx1Top, cy1Top, rotation, out cx1Top, out cy1Top);
            GeneratePlugin(x, y, cx2, cy2, rotation, out cx2, out cy2);
            GeneratePlugin(x, y, cx2Top, cy2Top, rotation, out cx2Top, out cy2Top);
            GeneratePlugin(x, y, cx2Top2, cy2Top2, rotation, out cx2Top2, out cy2Top2);
            GeneratePlugin(x, y, cx3, cy3, rotation, out cx3, out cy3);
            GeneratePlugin(x, y, cx3Top, cy3Top, rotation, out cx3Top, out cy3Top);
            GeneratePlugin(x, y, cx3Top2, cy3Top2, rotation, out cx3Top2, out cy3Top2);
            GeneratePlugin(x, y, cx4, cy4, rotation, out cx4, out cy4);
            GeneratePlugin(x, y, cx4Top, cy4Top, rotation, out cx4Top, out cy4Top);
            GeneratePlugin(x, y, cx4Top2, cy4Top2, rotation, out cx4Top2, out cy4Top2);
            GeneratePlugin(x, y, cx0, cy0, rotation, out cx0, out cy0);
            GeneratePlugin(x, y, cx0Top, cy0Top, rotation, out cx0Top, out cy0Top);

            // No QuoteNode follows the fourth quarter; it already ends at the start point (cx0Top,
            // cy0Top).
            ViewMemory(stream, cx1, cy1);
            UpdateDisk(stream, cx1Top, cy1Top, cx2, cy2, cx2Top, cy2Top);
            UpdateDisk(stream, cx2Top2, cy2Top2, cx3, cy3, cx3Top, cy3Top);
            UpdateDisk(stream, cx3Top2, cy3Top2, cx4, cy4, cx4Top, cy4Top);
            UpdateDisk(stream, cx4Top2, cy4Top2, cx0, cy0, cx0Top, cy0Top);
        }

        /// <summary>
        /// Writes an elliptical arc in the same pieces as PrintActivity, with every point rotated
        /// about (x, y). The mode decides how the outline begins and whether it is finished with
        /// QuoteNode. Only the first piece writes a start point; every piece writes one UpdateDisk.
        /// </summary>
        internal static void DisconnectSymbol(Stream stream, double x, double y,
            double width, double height, double startAngle, double sweepAngle, double rotation, int mode, bool connect)
        {
            double delta;
            int segmentsCount;

            if (Math.Abs(sweepAngle) <= 90)
            {
                delta = sweepAngle;
                segmentsCount = 1;
            }
            else
            {
                segmentsCount = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90);
                delta = sweepAngle / segmentsCount;
            }

            double desiredWidth = width / 2;
            double desiredHeight = height / 2;

            double delta2 = delta * Math.PI / 360;
            // A zero sweep would make the arm formula 0/0, so it is forced to 0. A zero sweep
            // still yields one piece whose four points all coincide.
            double accuracy = delta2 == 0 ? 0 : Math.Abs(4.0 / 3 * (1 - Math.Cos(delta2)) / Math.Sin(delta2));

            bool first = true;

            double[] points = null;

            for (int i = 0; i < segmentsCount; i++)
            {
                double cx = x + width / 2;
                double cy = y + height / 2;

                double angle1 = (startAngle + i * delta) * Math.PI / 180.0;
                double angle2 = (startAngle + (i + 1) * delta) * Math.PI / 180.0;
                double cosAngle1 = Math.Cos(angle1);
                double cosAngle2 = Math.Cos(angle2);
                double sinAngle1 = Math.Sin(angle1);
                double sinAngle2 = Math.Sin(angle2);

                if (delta > 0)
                {
                    points = new double[] {
                        cx + desiredWidth * cosAngle1, cy - desiredHeight * sinAngle1,
                        cx + desiredWidth * (cosAngle1 - accuracy * sinAngle1), cy - desiredHeight * (sinAngle1 + accuracy * cosAngle1),
                        cx + desiredWidth * (cosAngle2 + accuracy * sinAngle2), cy - desiredHeight * (sinAngle2 - accuracy * cosAngle2),
                        cx + desiredWidth * cosAngle2, cy - desiredHeight * sinAngle2 };
                }
                else
                {
                    points = new double[] {
                        cx + desiredWidth * cosAngle1, cy - desiredHeight * sinAngle1,
                        cx + desiredWidth * (cosAngle1 + accuracy * sinAngle1), cy - desiredHeight * (sinAngle1 - accuracy * cosAngle1),
                        cx + desiredWidth * (cosAngle2 - accuracy * sinAngle2), cy - desiredHeight * (sinAngle2 + accuracy * cosAngle2),
                        cx + desiredWidth * cosAngle2, cy - desiredHeight * sinAngle2 };
                }

                // The centre is rotated only because mode 1 writes it as the first point.
                GeneratePlugin(x, y, cx, cy, rotation, out cx, out cy);

                GeneratePlugin(x, y, points[0], points[1], rotation, out points[0], out points[1]);
                GeneratePlugin(x, y, points[2], points[3], rotation, out points[2], out points[3]);
                GeneratePlugin(x, y, points[4], points[5], rotation, out points[4], out points[5]);
                GeneratePlugin(x, y, points[6], points[7], rotation, out points[6], out points[7]);

                if (first)
                {
                    // Modes 0, 2 and 3 begin at the arc start. Mode 3 with connect writes that
                    // point with DisposeXmlFile instead of ViewMemory, so it joins whatever the
                    // stream already holds. Mode 1 writes the centre first and then the arc start.
                    // Any other mode writes no start point, only the curves.
                    switch (mode)
                    {
                        case 0:
                        case 2:
                        case 3:

                            if (mode == 3 && connect == true)
                                DisposeXmlFile(stream, points[0], points[1]);
                            else
                                ViewMemory(stream, points[0], points[1]);
                            break;
                        case 1:
                            ViewMemory(stream, cx, cy);
                            DisposeXmlFile(stream, points[0], points[1]);
                            break;
                    }
                    first = false;
                }

                UpdateDisk(stream, points[2], points[3], points[4], points[5], points[6], points[7]);
            }

            // Modes 1 and 2, and mode 3 with connect, finish the outline with QuoteNode. Mode 0
            // and mode 3 without connect leave it open.
            if (mode == 1 || mode == 2 || (mode == 3 && connect == true))
                QuoteNode(stream);
        }

        /// <summary>
        /// Writes the same rotated arc as DisconnectSymbol, but traced from its end back to its
        /// start.
        /// </summary>
        internal static void AttachTreeNode(Stream stream, double x, double y,
            double width, double height, double startAngle, double sweepAngle, double rotation, bool continuePath)
        {
            double delta;
            int segmentsCount;

            if (Math.Abs(sweepAngle) <= 90)
            {
                delta = sweepAngle;
                segmentsCount = 1;
            }
            else
            {
                segmentsCount = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90);
                delta = sweepAngle / segmentsCount;
            }

            double desiredWidth = width / 2;
            double desiredHeight = height / 2;

            double delta2 = delta * Math.PI / 360;
            double accuracy = delta2 == 0 ? 0 : Math.Abs(4.0 / 3 * (1 - Math.Cos(delta2)) / Math.Sin(delta2));

            List<double> points2 = new List<double>();

            bool first = true;

            double[] points = null;

            for (int i = 0; i < segmentsCount; i++)
            {
                double cx = x + width / 2;
                double cy = y + height / 2;

                double angle1 = (startAngle + i * delta) * Math.PI / 180.0;
                double angle2 = (startAngle + (i + 1) * delta) * Math.PI / 180.0;
                double cosAngle1 = Math.Cos(angle1);
                double cosAngle2 = Math.Cos(angle2);
                double sinAngle1 = Math.Sin(angle1);
                double sinAngle2 = Math.Sin(angle2);

                if (delta > 0)
                {
                    points = new double[]
                        {
                              cx + desiredWidth * cosAngle1, cy - desiredHeight * sinAngle1,
                              cx + desiredWidth * (cosAngle1 - accuracy * sinAngle1), cy - desiredHeight * (sinAngle1 + accuracy * cosAngle1),
                              cx + desiredWidth * (cosAngle2 + accuracy * sinAngle2), cy - desiredHeight * (sinAngle2 - accuracy * cosAngle2),
                              cx + desiredWidth * cosAngle2, cy - desiredHeight * sinAngle2
                        };
                }
                else
                {
                    points = new double[]
                        {
                              cx + desiredWidth * cosAngle1, cy - desiredHeight * sinAngle1,
                              cx + desiredWidth * (cosAngle1 + accuracy * sinAngle1), cy - desiredHeight * (sinAngle1 - accuracy * cosAngle1),
                              cx + desiredWidth * (cosAngle2 - accuracy * sinAngle2), cy - desiredHeight * (sinAngle2 + accuracy * cosAngle2),
                              cx + desiredWidth * cosAngle2, cy - desiredHeight * sinAngle2
                        };
                }

                GeneratePlugin(x, y, cx, cy, rotation, out cx, out cy);

                GeneratePlugin(x, y, points[0], points[1], rotation, out points[0], out points[1]);
                GeneratePlugin(x, y, points[2], points[3], rotation, out points[2], out points[3]);
                GeneratePlugin(x, y, points[4], points[5], rotation, out points[4], out points[5]);
                GeneratePlugin(x, y, points[6], points[7], rotation, out points[6], out points[7]);

                // Coordinates are stored y-before-x and each piece's points in forward order, so
                // one Reverse() later yields x, y pairs running backwards along the arc. Each
                // piece then reads end, second control, first control, start, which is the correct
                // reversed Bézier.
                if (first)
                {
                    points2.Add(points[1]);
                    points2.Add(points[0]);

                    first = false;

                }
                points2.Add(points[3]);
                points2.Add(points[2]);
                points2.Add(points[5]);
                points2.Add(points[4]);
                points2.Add(points[7]);
                points2.Add(points[6]);
            }

            // The last two entries are the final end point. Removing them before the reversal
            // drops the leading start point, so a continued path begins directly with the control
            // points of its first curve.
            if (continuePath)
                points2.RemoveRange(points2.Count - 2, 2);

            // For one piece the list [y0,x0,y1,x1,y2,x2,y3,x3] becomes [x3,y3,x2,y2,x1,y1,x0,y0].
            points2.Reverse();

            int j = 0;
            // C# evaluates arguments left to right, so this passes entries 0 and 1 and leaves j at
            // 2, aligned with the first group of six.
            if (continuePath == false)
                ViewMemory(stream, points2[j++], points2[j++]);

            while (j < points2.Count)
            {
                UpdateDisk(stream, points2[j], points2[j + 1], points2[j + 2], points2[j + 3], points2[j + 4], points2[j + 5]);
                j += 6;
            }
        }

        internal static void DeployActivity(Stream stream, double x0, double y0,
            double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ViewMemory(stream, x0, y0);
            UpdateDisk(stream, x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// Expects a start pair followed by groups of six values, one cubic piece per group. For
        /// example, 14 values give two UpdateDisk calls, at i = 2 and i = 8. A length other than 2
        /// + 6k runs past the end of the array.
        /// </summary>
        internal static void DetachConnection(Stream stream, double[] points)
        {
            ViewMemory(stream, points[0], points[1]);
            for (int i = 2; i < points.Length; i += 6)
                UpdateDisk(stream, points[i], points[i + 1], points[i + 2],
                    points[i + 3], points[i + 4], points[i + 5]);
            QuoteNode(stream);
        }

        /// <summary>
        /// Writes the fixed token under key 25192, optionally resets colours, writes a rotation
        /// transform and then a scale-and-flip transform, and finally writes name joined to the
        /// token under key 25329.
        /// </summary>
        internal static void SelectDialog(Stream stream, string name, double x,
            double y, double width, double height, double angle, double scaleX, double scaleY,
            int verticalDirection, int horizontalDirection, bool resetColors)
        {
            angle = -angle;

            double sin_phi = Math.Sin(Math.PI * angle / 180.0);
            double cos_phi = Math.Cos(Math.PI * angle / 180.0);
            // The default origin (du, dv) is the corner (x, y+height) turned about (x, y) by the
            // caller's angle. For example, angle 0 gives (x, y+height).
            double du = x - height * sin_phi;
            double dv = y + height * cos_phi;
            // Negative directions move the origin to another rotated corner: both directions -1
            // use (x+width, y), only vertical -1 uses (x, y), and only horizontal -1 uses
            // (x+width, y+height).
            if (verticalDirection == -1 && horizontalDirection == -1)
                GeneratePlugin(x, y, x + width, y, -angle, out du, out dv);
            else
            {
                if (verticalDirection == -1)
                {
                    du = x;
                    dv = y;
                }
                else
                {
                    if (horizontalDirection == -1)
                    {
                        GeneratePlugin(x, y, x + width, y + height, -angle, out du, out dv);
                    }
                }
            }

            stream.DetachQueue(FileCollection.DetachQueue(25192));

            // Writes the name from key 15574 through CheckDatabase and LoadImage, and gray
            // component 0 through QuoteImage and OpenStream, before the transforms.
            if (resetColors == true)
            {
                CheckDatabase(stream, FileCollection.DetachQueue(15574));
                QuoteImage(stream, PdfGrayColorSpace.Instance, new double[] { 0 }, 0, 1);
                LoadImage(stream, FileCollection.DetachQueue(15574));
                OpenStream(stream, PdfGrayColorSpace.Instance, new double[] { 0 }, 0, 1);
            }

            stream.ExtractWindow(cos_phi, sin_phi, -sin_phi, cos_phi, du, dv);
            stream.DetachQueue(FileCollection.DetachQueue(24996));
            // The second transform multiplies by the direction values. The y scale is negated, so
            // verticalDirection 1 flips the y axis and -1 leaves it unflipped.
            stream.ExtractWindow(scaleX * horizontalDirection, 0, 0, -scaleY * verticalDirection, 0, 0);
            stream.DetachQueue(FileCollection.DetachQueue(24996));

            stream.DetachQueue(name + FileCollection.DetachQueue(25329));
        }

        /// <summary>
        /// The order is fixed: PublishPage sets position and spacing, RegisterConfig writes font
        /// and size, SearchResource writes the text, and SortPage writes the closing token.
        /// </summary>
        internal static void TestToolbox(Stream stream, byte[] text,
            string fontName, double fontSize, int renderMode, double characterSpacing, double wordSpacing,
            double x, double y, double angle)
        {
            PublishPage(stream, renderMode, characterSpacing, wordSpacing, x, y, angle);

            RegisterConfig(stream, fontName, fontSize);

            SearchResource(stream, text);

            SortPage(stream);
        }

        /// <summary>
        /// Writes the token under key 25342, then the transform [cos, sin, sin, −cos, x, y], which
        /// rotates by the negated angle and flips y; angle 0 gives [1, 0, 0, −1, x, y]. It then
        /// writes the render mode with its token, followed by the character and word spacing.
        /// </summary>
        internal static void PublishPage(Stream stream, int renderMode, double characterSpacing,
            double wordSpacing, double x, double y, double angle)
        {
            angle = -angle;

            double sin = Math.Sin(Math.PI * angle / 180.0);
            double cos = Math.Cos(Math.PI * angle / 180.0);

            stream.DetachQueue(FileCollection.DetachQueue(25342));

            stream.ExtractWindow(cos, sin, sin, -cos, x, y);
            stream.DetachQueue(FileCollection.DetachQueue(25349));

            stream.DetachQueue(renderMode.ToString() + FileCollection.DetachQueue(25356));
            IncreaseFile(stream, characterSpacing);
            CloneEmulator(stream, wordSpacing);
        }

        /// <summary>
        /// The int goes through the Stream extension JoinPlugin instead of ExtractWindow.
        /// </summary>
        internal static void AddProcess(Stream stream, int value)
        {
            stream.JoinPlugin(value);
            stream.DetachQueue(FileCollection.DetachQueue(25365));
        }

        internal static void SearchResource(Stream stream, byte[] data)
        {
            SearchResource(stream, data, data.Length);
        }

        /// <summary>
        /// Writes one fixed byte, then the first length bytes of data unchanged, then the token
        /// under key 25372. Length must not exceed data.Length, or Stream.Write throws.
        /// </summary>
        internal static void SearchResource(Stream stream, byte[] data, int length)
        {
            stream.WriteByte(91);
            stream.Write(data, 0, length);
            stream.DetachQueue(FileCollection.DetachQueue(25372));
        }

        internal static void DeployConnection(Stream stream, double value)
        {
            stream.ExtractWindow(value);
            stream.DetachQueue(FileCollection.DetachQueue(25383));
        }

        internal static void FreeDialog(Stream stream, double x, double y)
        {
            stream.ExtractWindow(x, y);
            stream.DetachQueue(FileCollection.DetachQueue(25390));
        }

        /// <summary>
        /// The font name is followed by the separator token under key 18973, then the size, then
        /// the token under key 25397.
        /// </summary>
        internal static void RegisterConfig(Stream stream, string fontName, double fontSize)
        {
            stream.DetachQueue(fontName + FileCollection.DetachQueue(18973));
            stream.ExtractWindow(fontSize);
            stream.DetachQueue(FileCollection.DetachQueue(25397));
        }

        internal static void SortPage(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25404));
        }

        internal static void IncreaseFile(Stream stream, double value)
        {
            stream.ExtractWindow(value);
            stream.DetachQueue(FileCollection.DetachQueue(25411));
        }

        internal static void CloneEmulator(Stream stream, double value)
        {
            stream.ExtractWindow(value);
            stream.DetachQueue(FileCollection.DetachQueue(25418));
        }

        /// <summary>
        /// The name is first converted by ReferenceSite.ChangeNode, with a flag telling it whether
        /// the name already begins with the text under key 131.
        /// </summary>
        internal static void FormatTeltanex(Stream stream, string name)
        {
            string cosName = ReferenceSite.ChangeNode(name, name.StartsWith(FileCollection.DetachQueue(131)));
            stream.DetachQueue(cosName + FileCollection.DetachQueue(25425));
        }

        internal static void FormatTeltanex(Stream stream, string name, PdfCosDictionary properties)
        {
            string cosName = ReferenceSite.ChangeNode(name, name.StartsWith(FileCollection.DetachQueue(131)));
            stream.DetachQueue(cosName + FileCollection.DetachQueue(18973));
            // The dictionary is written into the same stream through a QueueInvoker created with
            // offset 0. The closing token is written only after it finishes.
            QueueInvoker offsetsBuffer = new QueueInvoker(0, stream, new BuilderLayout(), false);
            properties.UpdateDisk(offsetsBuffer, 0L);
            stream.DetachQueue(FileCollection.DetachQueue(25436));
        }

        /// <summary>
        /// Joins the token under key 25447, the tag and the token under key 25436 into one string,
        /// so the tag sits between the same closing token FormatTeltanex uses and its opener.
        /// </summary>
        internal static void UnregisterAddin(Stream stream, string tag)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25447) + tag + FileCollection.DetachQueue(25436));
        }

        internal static void OrderStub(Stream stream)
        {
            stream.DetachQueue(FileCollection.DetachQueue(25456));
        }
    }
}
