/*
 * Turns shapes, images and text into PDF content-stream operators written to a Stream, and
 * computes the plane geometry those operators need. The shape builders first work out corner, edge
 * and Bézier control points inside a local box. They then rotate each point about the box's origin
 * corner with ChangeGroup and emit the points through the small one-operator writers (m, l, c, y,
 * h and so on), which pass numbers to Resource.CloseEmulator and operator text to
 * Resource.ConnectView. Separate helpers clip a polygon to a rectangle one boundary at a time and
 * test points against a PdfStandardRectangle. Nothing is kept between calls, so callers must keep
 * paired operators balanced: q with Q, BT with ET, and BMC or BDC with EMC.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Every member is static and works only on its arguments and on the stream passed in.
    /// </summary>
    internal class AssistantScope
    {
        #region Internal Static Methods

        /// <summary>
        /// Rotates the point (currentUrl, filterSet) about the pivot (parentLine, childLock) by
        /// nextName degrees and returns the result through the two out parameters. The angle is
        /// measured with the y difference inverted (pivot y minus point y), so positive angles turn
        /// counterclockwise in a frame where y grows downward. Worked case: pivot (0, 0), point (1,
        /// 0) and 90 degrees give radius 1, start angle 0 and end angle 90, so the result is (0,
        /// -1). A point equal to the pivot has radius 0 and comes back unchanged.
        /// </summary>
        internal static void ChangeGroup(double parentLine, double childLock, double currentUrl,
            double filterSet, double nextName, out double nextReason, out double optionsCache)
        {
            nextReason = currentUrl;
            optionsCache = filterSet;

            // Distance from the pivot to the point. Rotation keeps it fixed, so it is the radius
            // used below.
            var tempComponents = Math.Sqrt((currentUrl - parentLine) * (currentUrl - parentLine) +
                                           (filterSet - childLock) * (filterSet - childLock));
            // Atan2 receives pivot y minus point y, which turns the y-down difference into a y-up
            // angle before the degrees are added.
            var initialAngle = Math.Atan2(childLock - filterSet, currentUrl - parentLine) * 180 / Math.PI;
            initialAngle += nextName;

            // Converts back with cos for x and a subtracted sin for y, which undoes the y
            // inversion used when the angle was taken.
            nextReason = parentLine + tempComponents * Math.Cos(initialAngle * Math.PI / 180);
            optionsCache = childLock - tempComponents * Math.Sin(initialAngle * Math.PI / 180);
        }

        /// <summary>
        /// Wraps the values in a PdfMatrix and returns whatever that matrix's IncreaseStub
        /// computes. The array must be laid out as PdfMatrix expects.
        /// </summary>
        internal static double ConnectView(double[] parentLine)
        {
            PdfMatrix matrix = new PdfMatrix(parentLine);
            return matrix.IncreaseStub();
        }

        /// <summary>
        /// Builds a six-value affine matrix [a b c d e f] for a box given as [x0, y0, x1, y1],
        /// turning its content by childLock degrees and shifting it so a box corner lands on the
        /// origin. Only 0, 90, 180 and 270 are handled; any other value, such as -90 or 360,
        /// returns null. The 90, 180 and 270 cases read four elements, while case 0 reads two.
        /// </summary>
        internal static double[] CloseEmulator(double[] parentLine, int childLock)
        {
            double[] matrix = null;
            switch (childLock)
            {
                case 0:
                    // Pure translation: with the box [10, 20, 110, 220] this maps (10, 20) to (0,
                    // 0).
                    matrix = new double[6] { 1, 0, 0, 1, -parentLine[0], -parentLine[1] };
                    break;
                case 90:
                    // Maps (x, y) to (y1 - y, x - x0). With the box [10, 20, 110, 220] the corner
                    // (10, 220) lands at (0, 0).
                    matrix = new double[6] { 0, 1, -1, 0, parentLine[3], -parentLine[0] };
                    break;
                case 270:
                    // Maps (x, y) to (y - y0, x1 - x). With the box [10, 20, 110, 220] the corner
                    // (110, 20) lands at (0, 0).
                    matrix = new double[6] { 0, -1, 1, 0, -parentLine[1], parentLine[2] };
                    break;
                case 180:
                    // Maps (x, y) to (x1 - x, y1 - y), so the corner (x1, y1) lands at (0, 0).
                    matrix = new double[6] { -1, 0, 0, -1, parentLine[2], parentLine[3] };
                    break;
            }
            return matrix;
        }

        /// <summary>
        /// Returns true only if every point lies inside the rectangle, by whatever
        /// IsPointInRectangle counts as inside. An empty array gives true. Because &amp;&amp;
        /// short-circuits, no later point is tested once one is outside.
        /// </summary>
        internal static bool QuotePlugin(PdfStandardRectangle parentLine, PdfPoint[] childLock)
        {
            bool result = true;

            for (int i = 0; i < childLock.Length; i++)
            {
                result = result && parentLine.IsPointInRectangle(childLock[i]);
            }

            return result;
        }

        /// <summary>
        /// Passes the points to the rectangle's own RegisterMemory and reports whether the returned
        /// array has any points. An empty result gives false.
        /// </summary>
        internal static bool RegisterMemory(PdfStandardRectangle parentLine, PdfPoint[] childLock)
        {
            PdfPoint[] clippedPoints = parentLine.RegisterMemory(childLock);

            return clippedPoints.Length != 0;
        }

        /// <summary>
        /// Clips a polygon to an axis-aligned rectangle with the Sutherland–Hodgman method: four
        /// passes, each keeping the part of the polygon on the inner side of one boundary line.
        /// parentLine[0] must be the minimum corner and parentLine[1] the maximum corner, because
        /// the passes keep y &lt;= max Y, x &lt;= max X, y &gt;= min Y and x &gt;= min X. The input
        /// is copied into a new list, so the caller's array is left unchanged. A polygon wholly
        /// outside returns an empty array, and an empty input stays empty through every pass.
        /// </summary>
        internal static PdfPoint[] ReduceOptions(PdfPoint[] parentLine, PdfPoint[] childLock)
        {
            // Each pass must receive the previous pass's output rather than the original polygon,
            // or the earlier clipping would be lost.
            List<PdfPoint> croppedPolygon = OpenCondition(parentLine[1].Y, new List<PdfPoint>(childLock));
            croppedPolygon = DisposeOutline(parentLine[1].X, croppedPolygon);
            croppedPolygon = RegisterConnection(parentLine[0].Y, croppedPolygon);
            croppedPolygon = DetachActivator(parentLine[0].X, croppedPolygon);
            return croppedPolygon.ToArray();
        }

        #endregion Internal Static Methods

        #region Private Static Methods

        /// <summary>
        /// One clipping pass against the horizontal line y = parentLine, keeping the side where y
        /// &lt;= parentLine. Each edge runs from a vertex to the next one, and the last vertex
        /// wraps to the first so the polygon stays closed.
        /// </summary>
        private static List<PdfPoint> OpenCondition(double parentLine, List<PdfPoint> childLock)
        {
            List<PdfPoint> vertices = new List<PdfPoint>();

            for (int i = 0; i < childLock.Count; i++)
            {
                PdfPoint v1 = childLock[i];
                PdfPoint v2 = (i == (childLock.Count - 1)) ? childLock[0] : childLock[i + 1];

                // A vertex lying on the line counts as inside and is kept. The crossing test below
                // is strict, so such a vertex never also produces an intersection point and no
                // duplicate is added.
                if (v1.Y <= parentLine)
                {
                    vertices.Add(v1);
                }

                // An intersection is added only when the edge goes strictly from one side of the
                // line to the other, in either direction.
                if ((v1.Y < parentLine && v2.Y > parentLine) || (v1.Y > parentLine && v2.Y < parentLine))
                {
                    // A vertical edge has no finite slope, so its crossing is taken directly as
                    // (x, limit) instead of going through the slope/intercept formula, which would
                    // divide by zero.
                    if (v1.X == v2.X)
                    {
                        vertices.Add(new PdfPoint(v1.X, parentLine));
                    }
                    else
                    {
                        // Non-vertical edges are solved from y = m x + b. The strict crossing
                        // guarantees the two y values differ, so m is never zero here. Example:
                        // edge (1, 3) to (3, 7) with limit 5 gives m = 2 and b = 1, so the point
                        // is (2, 5).
                        PdfPoint newPoint = AddContext(parentLine, v1, v2);
                        vertices.Add(newPoint);
                    }
                }
            }

            return vertices;
        }

        /// <summary>
        /// Same pass against the vertical line x = parentLine, keeping x &lt;= parentLine. The
        /// result feeds the next pass.
        /// </summary>
        private static List<PdfPoint> DisposeOutline(double parentLine, List<PdfPoint> childLock)
        {
            List<PdfPoint> vertices = new List<PdfPoint>();

            for (int i = 0; i < childLock.Count; i++)
            {
                PdfPoint v1 = childLock[i];
                PdfPoint v2 = (i == (childLock.Count - 1)) ? childLock[0] : childLock[i + 1];

                if (v1.X <= parentLine)
                {
                    vertices.Add(v1);
                }

                if ((v1.X < parentLine && v2.X > parentLine) || (v1.X > parentLine && v2.X < parentLine))
                {
                    // A strict crossing of a vertical line means the two x values differ, so the
                    // slope arithmetic is defined. A horizontal edge still takes its y straight
                    // from the vertex, which gives an exact value.
                    if (v1.Y == v2.Y)
                    {
                        vertices.Add(new PdfPoint(parentLine, v1.Y));
                    }
                    else
                    {
                        // Evaluates the edge's line at x = limit. Example: edge (0, 0) to (4, 2)
                        // at x = 2 gives m = 0.5 and b = 0, so the point is (2, 1).
                        PdfPoint newPoint = IncreaseStub(parentLine, v1, v2);
                        vertices.Add(newPoint);
                    }
                }
            }

            return vertices;
        }

        /// <summary>
        /// Pass against y = parentLine keeping y &gt;= parentLine, the lower boundary of the clip
        /// rectangle. It otherwise works exactly like OpenCondition.
        /// </summary>
        private static List<PdfPoint> RegisterConnection(double parentLine, List<PdfPoint> childLock)
        {
            List<PdfPoint> vertices = new List<PdfPoint>();

            for (int i = 0; i < childLock.Count; i++)
            {
                PdfPoint v1 = childLock[i];
                PdfPoint v2 = (i == (childLock.Count - 1)) ? childLock[0] : childLock[i + 1];

                if (v1.Y >= parentLine)
                {
                    vertices.Add(v1);
                }

                if ((v1.Y > parentLine && v2.Y < parentLine) || (v1.Y < parentLine && v2.Y > parentLine))
                {
                    if (v1.X == v2.X)
                    {
                        vertices.Add(new PdfPoint(v1.X, parentLine));
                    }
                    else
                    {
                        PdfPoint newPoint = AddContext(parentLine, v1, v2);
                        vertices.Add(newPoint);
                    }
                }
            }

            return vertices;
        }

        /// <summary>
        /// Pass against x = parentLine keeping x &gt;= parentLine, the left boundary. It otherwise
        /// works exactly like DisposeOutline.
        /// </summary>
        private static List<PdfPoint> DetachActivator(double parentLine, List<PdfPoint> childLock)
        {
            List<PdfPoint> vertices = new List<PdfPoint>();

            for (int i = 0; i < childLock.Count; i++)
            {
                PdfPoint v1 = childLock[i];
                PdfPoint v2 = (i == (childLock.Count - 1)) ? childLock[0] : childLock[i + 1];

                if (v1.X >= parentLine)
                {
                    vertices.Add(v1);
                }

                if ((v1.X < parentLine && v2.X > parentLine) || (v1.X > parentLine && v2.X < parentLine))
                {
                    if (v1.Y == v2.Y)
                    {
                        vertices.Add(new PdfPoint(parentLine, v1.Y));
                    }
                    else
                    {
                        PdfPoint newPoint = IncreaseStub(parentLine, v1, v2);
                        vertices.Add(newPoint);
                    }
                }
            }

            return vertices;
        }

        /// <summary>
        /// Returns the point at x = parentLine on the line through childLock and currentUrl.
        /// Callers only reach it when the two x values differ.
        /// </summary>
        private static PdfPoint IncreaseStub(double parentLine, PdfPoint childLock, PdfPoint currentUrl)
        {
            double filterSet; double nextName;

            OpenDrive(childLock, currentUrl, out filterSet, out nextName);

            return new PdfPoint()
            {
                X = parentLine,
                Y = filterSet * parentLine + nextName
            };
        }

        /// <summary>
        /// Returns the point at y = parentLine on the line through childLock and currentUrl, found
        /// as x = (y - b) / m. Callers use it only when both the x values and the y values differ,
        /// so neither the slope's denominator nor the slope itself is zero.
        /// </summary>
        private static PdfPoint AddContext(double parentLine, PdfPoint childLock, PdfPoint currentUrl)
        {
            double filterSet; double nextName;

            OpenDrive(childLock, currentUrl, out filterSet, out nextName);

            return new PdfPoint()
            {
                X = (parentLine - nextName) / filterSet,
                Y = parentLine
            };
        }

        /// <summary>
        /// Computes the slope (currentUrl) and y-intercept (filterSet) of the line through two
        /// points. Example: (1, 3) and (3, 7) give slope 4 / 2 = 2 and intercept (3*3 - 7*1) / 2 =
        /// 1, so the line is y = 2x + 1. The two x values must differ.
        /// </summary>
        private static void OpenDrive(PdfPoint parentLine, PdfPoint childLock, out double currentUrl, out double filterSet)
        {
            currentUrl = (childLock.Y - parentLine.Y) / (childLock.X - parentLine.X);
            filterSet = (parentLine.Y * childLock.X - childLock.Y * parentLine.X) / (childLock.X - parentLine.X);
        }

        #endregion Private Static Methods

        #region Internal Static Methods

        /// <summary>
        /// Approximates an arc of the ellipse inscribed in the box at (parentLine, childLock), with
        /// width currentUrl and height filterSet, as cubic Bézier segments. The arc starts at
        /// nextName degrees and sweeps nextReason degrees. The result holds eight values per
        /// segment: start point, first control, second control and end point. Angles grow
        /// counterclockwise in a y-down frame because y is centerY minus the sine term, and no
        /// rotation is applied, unlike the stream-writing arc methods.
        /// </summary>
        internal static double[] BuildTemplate(double parentLine, double childLock, double currentUrl, double filterSet, double nextName, double nextReason)
        {
            double localSweepAngle;
            int numberOfCurves;

            // A sweep of up to 90 degrees either way fits in one cubic. Larger sweeps are split
            // into equal pieces of at most 90 degrees each. Examples: 200 degrees gives ceil(2.22)
            // = 3 segments of 66.67 degrees, and -180 gives 2 segments of -90.
            if (Math.Abs(nextReason) <= 90)
            {
                localSweepAngle = nextReason;
                numberOfCurves = 1;
            }
            else
            {
                numberOfCurves = (int)Math.Ceiling(Math.Abs(nextReason) / 90);
                localSweepAngle = nextReason / numberOfCurves;
            }

            double[] result = new double[numberOfCurves * 8];

            double halfWidth = currentUrl / 2;
            double halfHeight = filterSet / 2;

            //refined approximation for curve with unit radius
            double k = localSweepAngle * Math.PI / 360;
            // k is half the segment sweep in radians, and 4/3 * (1 - cos k) / sin k is the handle
            // length for a unit-circle arc, about 0.5523 for a 90-degree segment. Taking the
            // absolute value makes it sign-free, so the branches below decide which way the
            // handles point.
            double localHandleLength = (double)Math.Abs((1.3333333333333333 * (1 - Math.Cos(k))) / Math.Sin(k));

            for (int i = 0; i < numberOfCurves; i++)
            {
                double centerX = parentLine + currentUrl / 2;
                double centerY = childLock + filterSet / 2;
                // Consecutive segments share angles: the end angle of segment i is the start angle
                // of segment i + 1, so the pieces join without gaps.
                double angle1 = (nextName + i * localSweepAngle) * Math.PI / 180;
                double angle2 = (nextName + (i + 1) * localSweepAngle) * Math.PI / 180;

                double cosAngle1 = (double)Math.Cos(angle1);
                double cosAngle2 = (double)Math.Cos(angle2);
                double sinAngle1 = (double)Math.Sin(angle1);
                double sinAngle2 = (double)Math.Sin(angle2);

                // For a positive sweep the first handle points along increasing angle and the
                // second points back against it. The else branch flips both signs for a negative
                // sweep. Scaling by the half width and half height stretches the circle
                // approximation into the ellipse.
                if (localSweepAngle > 0)
                {
                    result[8 * i] = centerX + halfWidth * cosAngle1;
                    result[8 * i + 1] = centerY - halfHeight * sinAngle1;
                    // The first control point is the start point plus the handle length times the
                    // tangent (-sin, -cos), scaled to the ellipse's half axes.
                    result[8 * i + 2] = centerX + halfWidth * (cosAngle1 - localHandleLength * sinAngle1);
                    result[8 * i + 3] = centerY - halfHeight * (sinAngle1 + localHandleLength * cosAngle1);
                    result[8 * i + 4] = centerX + halfWidth * (cosAngle2 + localHandleLength * sinAngle2);
                    result[8 * i + 5] = centerY - halfHeight * (sinAngle2 - localHandleLength * cosAngle2);
                    result[8 * i + 6] = centerX + halfWidth * cosAngle2;
                    result[8 * i + 7] = centerY - halfHeight * sinAngle2;
                }
                else
                {
                    result[8 * i] = centerX + halfWidth * cosAngle1;
                    result[8 * i + 1] = centerY - halfHeight * sinAngle1;
                    result[8 * i + 2] = centerX + halfWidth * (cosAngle1 + localHandleLength * sinAngle1);
                    result[8 * i + 3] = centerY - halfHeight * (sinAngle1 - localHandleLength * cosAngle1);
                    result[8 * i + 4] = centerX + halfWidth * (cosAngle2 - localHandleLength * sinAngle2);
                    result[8 * i + 5] = centerY - halfHeight * (sinAngle2 + localHandleLength * cosAngle2);
                    result[8 * i + 6] = centerX + halfWidth * cosAngle2;
                    result[8 * i + 7] = centerY - halfHeight * sinAngle2;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the transforms that place content for a page rotation of nextReason degrees. It
        /// writes a translation by a pair taken from childLock, currentUrl, filterSet and nextName,
        /// then a rotation matrix, then a vertical flip, except at 180. Only 0, 90, 180, 270 and
        /// -90 write anything; any other value writes nothing at all.
        /// </summary>
        internal static void TestProcess(Stream parentLine, double childLock, double currentUrl,
            double filterSet, double nextName, int nextReason)
        {
            if (nextReason == 0)
            {
                // The translation is written in three parts: its fixed "1 0 0 1 " prefix, then the
                // two numbers, then the cm operator, so the numbers sit in the middle of one
                // operator line.
                Resource.ConnectView(parentLine, "1 0 0 1 ");
                Resource.CloseEmulator(parentLine, new double[2] { childLock, nextName });
                Resource.ConnectView(parentLine, "cm\n");
                // The 1 0 0 -1 matrix flips y, so coordinates given afterwards grow downward,
                // matching the y-down angle convention used by ChangeGroup and the arc builders.
                Resource.ConnectView(parentLine, "1 0 0 -1 0 0 cm\n");
            }

            if (nextReason == 90)
            {
                Resource.ConnectView(parentLine, "1 0 0 1 ");
                Resource.CloseEmulator(parentLine, new double[2] { childLock, currentUrl });
                Resource.ConnectView(parentLine, "cm\n");
                Resource.ConnectView(parentLine, "0 1 -1 0 0 0 cm\n");
                Resource.ConnectView(parentLine, "1 0 0 -1 0 0 cm\n");
            }

            if (nextReason == 180)
            {
                Resource.ConnectView(parentLine, "1 0 0 1 ");
                Resource.CloseEmulator(parentLine, new double[2] { filterSet, currentUrl });
                Resource.ConnectView(parentLine, "cm\n");
                // The single -1 0 0 1 matrix equals a 180-degree turn followed by the vertical
                // flip, so no separate flip is written for this case.
                Resource.ConnectView(parentLine, "-1 0 0 1 0 0 cm\n");
            }

            // -90 is accepted as the same turn as 270.
            if (nextReason == 270 || nextReason == -90)
            {
                Resource.ConnectView(parentLine, "1 0 0 1 ");
                Resource.CloseEmulator(parentLine, new double[2] { filterSet, nextName });
                Resource.ConnectView(parentLine, "cm\n");
                Resource.ConnectView(parentLine, "0 -1 1 0 0 0 cm\n");
                Resource.ConnectView(parentLine, "1 0 0 -1 0 0 cm\n");
            }
        }

        /// <summary>
        /// Sets the line width with the w operator.
        /// </summary>
        internal static void BatchBuildBitmap(Stream parentLine, double childLock)
        {
            Resource.CloseEmulator(parentLine, new double[1] { childLock });
            Resource.ConnectView(parentLine, "w\n");
        }

        /// <summary>
        /// Sets the miter limit with the M operator.
        /// </summary>
        internal static void SortConfig(Stream parentLine, double childLock)
        {
            Resource.CloseEmulator(parentLine, new double[1] { childLock });
            Resource.ConnectView(parentLine, "M\n");
        }

        /// <summary>
        /// Sets the line cap style with the J operator, from an integer code.
        /// </summary>
        internal static void SplitCondition(Stream parentLine, int childLock)
        {
            Resource.CloseEmulator(parentLine, new double[1] { childLock });
            Resource.ConnectView(parentLine, "J\n");
        }

        /// <summary>
        /// Sets the line join style with the j operator, from an integer code.
        /// </summary>
        internal static void RebuildSymbol(Stream parentLine, int childLock)
        {
            Resource.CloseEmulator(parentLine, new double[1] { childLock });
            Resource.ConnectView(parentLine, "j\n");
        }

        /// <summary>
        /// Sets the dash pattern with the d operator. A null array writes "[] 0 d", which switches
        /// dashing off and ignores currentUrl. Otherwise the dash lengths go inside brackets and
        /// currentUrl follows as the phase.
        /// </summary>
        internal static void FreeReference(Stream parentLine, double[] childLock, double currentUrl)
        {
            if (childLock == null)
            {
                Resource.ConnectView(parentLine, "[] 0 d\n");
            }
            else
            {
                Resource.ConnectView(parentLine, "[");
                Resource.CloseEmulator(parentLine, childLock);
                Resource.ConnectView(parentLine, "] ");
                Resource.CloseEmulator(parentLine, new double[1] { currentUrl });
                Resource.ConnectView(parentLine, "d\n");
            }
        }

        /// <summary>
        /// Concatenates the matrix [a b c d e f] onto the current transformation matrix with cm.
        /// </summary>
        internal static void CleanXmlFile(Stream parentLine, double childLock, double currentUrl, double filterSet, double nextName, double nextReason, double optionsCache)
        {
            Resource.CloseEmulator(parentLine, new double[6] { childLock, currentUrl, filterSet, nextName, nextReason, optionsCache });
            Resource.ConnectView(parentLine, "cm\n");
        }

        /// <summary>
        /// Applies a named graphics-state parameter dictionary with gs. The name is written exactly
        /// as given, so it must already be in resource-name form.
        /// </summary>
        internal static void GenerateAddin(Stream parentLine, string childLock)
        {
            Resource.ConnectView(parentLine, childLock);
            Resource.ConnectView(parentLine, " gs\n");
        }

        /// <summary>
        /// Writes q, which saves the graphics state. Each call needs a later CheckNode in the same
        /// stream.
        /// </summary>
        internal static void RegisterAssistant(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "q\n");
        }

        /// <summary>
        /// Writes Q, which restores the state saved by the most recent unmatched q.
        /// </summary>
        internal static void CheckNode(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "Q\n");
        }

        /// <summary>
        /// Writes W then n: the current path is intersected into the clip with the nonzero rule and
        /// then ended without painting. A path must therefore have been built just before this
        /// call.
        /// </summary>
        internal static void ViewRegistry(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "W\nn\n");
        }

        /// <summary>
        /// Same as ViewRegistry but with the even-odd rule (W*).
        /// </summary>
        internal static void ViewPartition(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "W*\nn\n");
        }

        /// <summary>
        /// Selects the stroking colour space with CS. The name is written verbatim, such as the
        /// "/DeviceGray" that BuildStore passes.
        /// </summary>
        internal static void JoinTextFile(Stream parentLine, string childLock)
        {
            Resource.ConnectView(parentLine, childLock);
            Resource.ConnectView(parentLine, " CS\n");
        }

        /// <summary>
        /// Selects the filling colour space with cs.
        /// </summary>
        internal static void DisableActivator(Stream parentLine, string childLock)
        {
            Resource.ConnectView(parentLine, childLock);
            Resource.ConnectView(parentLine, " cs\n");
        }

        /// <summary>
        /// Writes the colour components, passing the two integers on with them to
        /// Resource.CloseEmulator, then writes the operator text from the colour space's
        /// ViewRegistry. BuildStore calls it right after CS to set the stroking colour.
        /// </summary>
        internal static void InsertBitmap(Stream parentLine, PdfColorSpace childLock, double[] currentUrl, int filterSet, int nextName)
        {
            Resource.CloseEmulator(parentLine, currentUrl, filterSet, nextName);
            Resource.ConnectView(parentLine, childLock.ViewRegistry + "\n");
        }

        /// <summary>
        /// Sets the stroking colour with SCN. The components and the pattern name are each
        /// optional; with neither present, SCN is written with no operands.
        /// </summary>
        internal static void AddEmulator(Stream parentLine, PdfColorSpace childLock, string currentUrl, double[] filterSet, int nextName, int nextReason)
        {
            if (filterSet != null)
            {
                Resource.CloseEmulator(parentLine, filterSet, nextName, nextReason);
            }

            if (currentUrl != null)
            {
                Resource.ConnectView(parentLine, currentUrl + " ");
            }

            Resource.ConnectView(parentLine, "SCN\n");
        }

        /// <summary>
        /// Filling counterpart of InsertBitmap: the operator text comes from ViewPartition.
        /// BuildStore calls it right after cs.
        /// </summary>
        internal static void JoinImage(Stream parentLine, PdfColorSpace childLock, double[] currentUrl, int filterSet, int nextName)
        {
            Resource.CloseEmulator(parentLine, currentUrl, filterSet, nextName);
            Resource.ConnectView(parentLine, childLock.ViewPartition + "\n");
        }

        /// <summary>
        /// Filling counterpart of AddEmulator, ending with scn instead of SCN.
        /// </summary>
        internal static void FreeTemplate(Stream parentLine, PdfColorSpace childLock, string currentUrl, double[] filterSet, int nextName, int nextReason)
        {
            if (filterSet != null)
            {
                Resource.CloseEmulator(parentLine, filterSet, nextName, nextReason);
            }

            if (currentUrl != null)
            {
                Resource.ConnectView(parentLine, currentUrl + " ");
            }

            Resource.ConnectView(parentLine, "scn\n");
        }

        /// <summary>
        /// Strokes the current path with S.
        /// </summary>
        internal static void ListVector(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "S\n");
        }

        /// <summary>
        /// Fills the current path with f, using the nonzero winding rule.
        /// </summary>
        internal static void AddDomain(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "f\n");
        }

        /// <summary>
        /// Fills with f*, using the even-odd rule.
        /// </summary>
        internal static void DeployIcon(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "f*\n");
        }

        /// <summary>
        /// Fills with the nonzero rule and then strokes, using B.
        /// </summary>
        internal static void ListStream(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "B\n");
        }

        /// <summary>
        /// Fills with the even-odd rule and then strokes, using B*.
        /// </summary>
        internal static void UpdateControl(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "B*\n");
        }

        /// <summary>
        /// Ends the path with n without painting it. It is the path-ending step for clipping.
        /// </summary>
        internal static void CleanSymbol(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "n\n");
        }

        /// <summary>
        /// Paints a named shading with sh. The name is written as given.
        /// </summary>
        internal static void RemoveBuilder(Stream parentLine, string childLock)
        {
            Resource.ConnectView(parentLine, childLock);
            Resource.ConnectView(parentLine, " sh\n");
        }

        /// <summary>
        /// Closes the current subpath with h, a straight line back to its first point.
        /// </summary>
        internal static void LoadPackage(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "h\n");
        }

        /// <summary>
        /// Starts a new subpath at the given point with m.
        /// </summary>
        internal static void TestDockingPane(Stream parentLine, double childLock, double currentUrl)
        {
            Resource.CloseEmulator(parentLine, new double[2] { childLock, currentUrl });
            Resource.ConnectView(parentLine, "m\n");
        }

        /// <summary>
        /// Appends a straight segment to the given point with l. A current point must exist.
        /// </summary>
        internal static void DisableConfig(Stream parentLine, double childLock, double currentUrl)
        {
            Resource.CloseEmulator(parentLine, new double[2] { childLock, currentUrl });
            Resource.ConnectView(parentLine, "l\n");
        }

        /// <summary>
        /// Appends a cubic curve with c: two control points, then the end point.
        /// </summary>
        internal static void DeleteWindow(Stream parentLine, double childLock, double currentUrl, double filterSet, double nextName, double nextReason, double optionsCache)
        {
            Resource.CloseEmulator(parentLine, new double[6] { childLock, currentUrl, filterSet, nextName, nextReason, optionsCache });
            Resource.ConnectView(parentLine, "c\n");
        }

        /// <summary>
        /// Appends a curve with v, whose first control point is the current point, so only the
        /// second control and the end are given.
        /// </summary>
        internal static void ChangeNode(Stream parentLine, double childLock, double currentUrl, double filterSet, double nextName)
        {
            Resource.CloseEmulator(parentLine, new double[4] { childLock, currentUrl, filterSet, nextName });
            Resource.ConnectView(parentLine, "v\n");
        }

        /// <summary>
        /// Appends a curve with y, whose second control point is the end point, so the operands are
        /// the first control and the end.
        /// </summary>
        internal static void DeleteTemplate(Stream parentLine, double childLock, double currentUrl, double filterSet, double nextName)
        {
            Resource.CloseEmulator(parentLine, new double[4] { childLock, currentUrl, filterSet, nextName });
            Resource.ConnectView(parentLine, "y\n");
        }

        /// <summary>
        /// Writes one line segment as m then l. Nothing is painted or closed.
        /// </summary>
        internal static void DisposePath(Stream parentLine, double childLock, double currentUrl, double filterSet, double nextName)
        {
            TestDockingPane(parentLine, childLock, currentUrl);
            DisableConfig(parentLine, filterSet, nextName);
        }

        /// <summary>
        /// Writes a rectangle with its corner at (childLock, currentUrl), width filterSet and
        /// height nextName, rotated by nextReason degrees about that corner, as m, three l and h.
        /// The corner is the pivot, so it is written unrotated. Example at angle 0 with corner (0,
        /// 0) and size 10 by 5: (0, 0), (10, 0), (10, 5), (0, 5), then the path closes.
        /// </summary>
        internal static void SaveDirectory(Stream parentLine, double childLock, double currentUrl, double filterSet, double nextName, double nextReason)
        {
            ChangeGroup(childLock, currentUrl, childLock + filterSet, currentUrl, nextReason, out double x3, out double y3);
            ChangeGroup(childLock, currentUrl, childLock + filterSet, currentUrl + nextName, nextReason, out double x2, out double y2);
            ChangeGroup(childLock, currentUrl, childLock, currentUrl + nextName, nextReason, out double x1, out double y1);

            TestDockingPane(parentLine, childLock, currentUrl);
            DisableConfig(parentLine, x3, y3);
            DisableConfig(parentLine, x2, y2);
            DisableConfig(parentLine, x1, y1);
            LoadPackage(parentLine);
        }

        /// <summary>
        /// Writes a box at (childLock, currentUrl) with width filterSet and height nextName, whose
        /// corners are cut back by half of nextReason along x and half of optionsCache along y. All
        /// of it is rotated by managerCollection degrees about the box corner. Each corner is drawn
        /// as one y curve whose control point is the sharp corner itself. The path starts at point
        /// 4 and its last curve ends back at point 4.
        /// </summary>
        internal static void FindXmlFile(Stream parentLine, double childLock, double currentUrl, double filterSet, double nextName, double nextReason, double optionsCache, double managerCollection)
        {
            double x0 = childLock;
            double y0 = currentUrl;
            double x1 = childLock + filterSet;
            double y1 = currentUrl;
            double x2 = childLock + filterSet;
            double y2 = currentUrl + nextName;
            double x3 = childLock;
            double y3 = currentUrl + nextName;
            // Points 4 to 11 lie on the edges, half a cut length in from each corner: 4 and 5 on
            // the first edge, 6 and 7 on the second, and so on around the box.
            double x4 = x0 + nextReason / 2;
            double y4 = y0;
            double x5 = x1 - nextReason / 2;
            double y5 = y1;
            double x6 = x1;
            double y6 = y1 + optionsCache / 2;
            double x7 = x2;
            double y7 = y2 - optionsCache / 2;
            double x8 = x2 - nextReason / 2;
            double y8 = y2;
            double x9 = x3 + nextReason / 2;
            double y9 = y3;
            double x10 = x3;
            double y10 = y3 - optionsCache / 2;
            double x11 = x0;
            double y11 = y0 + optionsCache / 2;

            // Point 0 is the pivot itself, so rotating it would not move it. Every other point is
            // rotated.
            ChangeGroup(childLock, currentUrl, x1, y1, managerCollection, out x1, out y1);
            ChangeGroup(childLock, currentUrl, x2, y2, managerCollection, out x2, out y2);
            ChangeGroup(childLock, currentUrl, x3, y3, managerCollection, out x3, out y3);

            ChangeGroup(childLock, currentUrl, x4, y4, managerCollection, out x4, out y4);
            ChangeGroup(childLock, currentUrl, x5, y5, managerCollection, out x5, out y5);
            ChangeGroup(childLock, currentUrl, x6, y6, managerCollection, out x6, out y6);
            ChangeGroup(childLock, currentUrl, x7, y7, managerCollection, out x7, out y7);
            ChangeGroup(childLock, currentUrl, x8, y8, managerCollection, out x8, out y8);
            ChangeGroup(childLock, currentUrl, x9, y9, managerCollection, out x9, out y9);
            ChangeGroup(childLock, currentUrl, x10, y10, managerCollection, out x10, out y10);
            ChangeGroup(childLock, currentUrl, x11, y11, managerCollection, out x11, out y11);

            // For each side the path draws a line to the end of the straight part, then a y curve
            // around the next corner into the following side.
            TestDockingPane(parentLine, x4, y4);
            DisableConfig(parentLine, x5, y5);
            DeleteTemplate(parentLine, x1, y1, x6, y6);
            DisableConfig(parentLine, x7, y7);
            DeleteTemplate(parentLine, x2, y2, x8, y8);
            DisableConfig(parentLine, x9, y9);
            DeleteTemplate(parentLine, x3, y3, x10, y10);
            DisableConfig(parentLine, x11, y11);
            DeleteTemplate(parentLine, x0, y0, x4, y4);
        }

        /// <summary>
        /// Writes a rounded rectangle like FindXmlFile but with c curves. Each corner is a quarter
        /// ellipse with radii nextReason/2 and optionsCache/2, drawn as one cubic whose handles are
        /// 0.55 of the radius. The path follows the edge at currentUrl, then the side at childLock
        /// + filterSet, then the edge at currentUrl + nextName, then the side at childLock. Every
        /// point is rotated by managerCollection degrees about the box corner (childLock,
        /// currentUrl).
        /// </summary>
        internal static void TestXmlFile(Stream parentLine, double childLock, double currentUrl,
            double filterSet, double nextName, double nextReason, double optionsCache, double managerCollection)
        {
            // 0.55 is close to the 0.5523 handle fraction that the arc code computes for a
            // 90-degree segment.
            double k = 0.55;
            double halfSidesX = nextReason / 2;
            double halfSidesY = optionsCache / 2;

            double x0 = childLock + halfSidesX;
            double y0 = currentUrl;
            double x1 = childLock + filterSet - halfSidesX;
            double y1 = currentUrl;
            double x2 = x1 + k * halfSidesX;
            double y2 = currentUrl;

            double x3 = childLock + filterSet;
            double y3 = currentUrl + halfSidesY - k * halfSidesY;
            double x4 = childLock + filterSet;
            double y4 = currentUrl + halfSidesY;
            double x5 = childLock + filterSet;
            double y5 = currentUrl + nextName - halfSidesY;
            double x6 = childLock + filterSet;
            double y6 = y5 + k * halfSidesY;

            double x7 = childLock + filterSet - halfSidesX + k * halfSidesX;
            double y7 = currentUrl + nextName;
            double x8 = childLock + filterSet - halfSidesX;
            double y8 = currentUrl + nextName;
            double x9 = childLock + halfSidesX;
            double y9 = currentUrl + nextName;
            double x10 = x9 - k * halfSidesX;
            double y10 = currentUrl + nextName;

            double x11 = childLock;
            double y11 = currentUrl + nextName - halfSidesY + k * halfSidesY;
            double x12 = childLock;
            double y12 = currentUrl + nextName - halfSidesY;
            double x13 = childLock;
            double y13 = currentUrl + halfSidesY;
            double x14 = childLock;
            double y14 = y13 - k * halfSidesY;

            double x15 = childLock + halfSidesX - k * halfSidesX;
            double y15 = currentUrl;
            // Point 16 is a copy of point 0, so the last corner curve ends exactly where the path
            // began.
            double x16 = x0;
            double y16 = y0;

            ChangeGroup(childLock, currentUrl, x0, y0, managerCollection, out x0, out y0);
            ChangeGroup(childLock, currentUrl, x1, y1, managerCollection, out x1, out y1);
            ChangeGroup(childLock, currentUrl, x2, y2, managerCollection, out x2, out y2);
            ChangeGroup(childLock, currentUrl, x3, y3, managerCollection, out x3, out y3);
            ChangeGroup(childLock, currentUrl, x4, y4, managerCollection, out x4, out y4);
            ChangeGroup(childLock, currentUrl, x5, y5, managerCollection, out x5, out y5);
            ChangeGroup(childLock, currentUrl, x6, y6, managerCollection, out x6, out y6);
            ChangeGroup(childLock, currentUrl, x7, y7, managerCollection, out x7, out y7);
            ChangeGroup(childLock, currentUrl, x8, y8, managerCollection, out x8, out y8);
            ChangeGroup(childLock, currentUrl, x9, y9, managerCollection, out x9, out y9);
            ChangeGroup(childLock, currentUrl, x10, y10, managerCollection, out x10, out y10);
            ChangeGroup(childLock, currentUrl, x11, y11, managerCollection, out x11, out y11);
            ChangeGroup(childLock, currentUrl, x12, y12, managerCollection, out x12, out y12);
            ChangeGroup(childLock, currentUrl, x13, y13, managerCollection, out x13, out y13);
            ChangeGroup(childLock, currentUrl, x14, y14, managerCollection, out x14, out y14);
            ChangeGroup(childLock, currentUrl, x15, y15, managerCollection, out x15, out y15);
            ChangeGroup(childLock, currentUrl, x16, y16, managerCollection, out x16, out y16);

            // For each side the path draws a line to the end of the straight part, then a c curve
            // with two handles that turns the corner.
            TestDockingPane(parentLine, x0, y0);
            DisableConfig(parentLine, x1, y1);
            DeleteWindow(parentLine, x2, y2, x3, y3, x4, y4);
            DisableConfig(parentLine, x5, y5);
            DeleteWindow(parentLine, x6, y6, x7, y7, x8, y8);
            DisableConfig(parentLine, x9, y9);
            DeleteWindow(parentLine, x10, y10, x11, y11, x12, y12);
            DisableConfig(parentLine, x13, y13);
            DeleteWindow(parentLine, x14, y14, x15, y15, x16, y16);
        }

        /// <summary>
        /// Writes a closed polygon from a flat array [x0, y0, x1, y1, ...]: m to the first pair, l
        /// to each later pair, then h. The array must hold an even number of values, at least two;
        /// with an odd count the last iteration indexes past the end.
        /// </summary>
        internal static void OrderComponent(Stream parentLine, double[] childLock)
        {
            TestDockingPane(parentLine, childLock[0], childLock[1]);
            for (int i = 2; i < childLock.Length; i += 2)
            {
                DisableConfig(parentLine, childLock[i], childLock[i + 1]);
            }
            LoadPackage(parentLine);
        }

        /// <summary>
        /// Writes each polygon as its own closed subpath within one path, so a later f or f*
        /// decides how overlapping parts are filled.
        /// </summary>
        internal static void InsertRegistry(Stream parentLine, double[][] childLock)
        {
            for (int i = 0; i < childLock.Length; i++)
            {
                OrderComponent(parentLine, childLock[i]);
            }
        }

        /// <summary>
        /// Writes a full ellipse in the box at (childLock, currentUrl), with width filterSet and
        /// height nextName, as four c curves with 0.55 handles. Every point is rotated by
        /// nextReason degrees about the box corner, not the ellipse centre. The path starts and
        /// ends at the middle of the side at childLock + filterSet and passes the midpoints of the
        /// other three sides in turn.
        /// </summary>
        internal static void ChangeBuilder(Stream parentLine, double childLock, double currentUrl,
            double filterSet, double nextName, double nextReason)
        {
            double k = 0.55;
            double halfWidth = filterSet / 2;
            double halfHeight = nextName / 2;

            // Points 0, 3, 6, 9 and 12 are side midpoints on the curve. The others are handles,
            // each 0.55 of a half axis away from its midpoint.
            double x0 = childLock + filterSet;
            double y0 = currentUrl + halfHeight;
            double x1 = childLock + filterSet;
            double y1 = currentUrl + halfHeight + k * halfHeight;
            double x2 = childLock + halfWidth + k * halfWidth;

            double y2 = currentUrl + nextName;
            double x3 = childLock + halfWidth;
            double y3 = currentUrl + nextName;
            double x4 = childLock + halfWidth - k * halfWidth;

            double y4 = currentUrl + nextName;
            double x5 = childLock;
            double y5 = currentUrl + halfHeight + k * halfHeight;
            double x6 = childLock;
            double y6 = currentUrl + halfHeight;
            double x7 = childLock;

            double y7 = currentUrl + halfHeight - k * halfHeight;
            double x8 = childLock + halfWidth - k * halfWidth;
            double y8 = currentUrl;
            double x9 = childLock + halfWidth;
            double y9 = currentUrl;

            double x10 = childLock + halfWidth + k * halfWidth;
            double y10 = currentUrl;
            double x11 = childLock + filterSet;
            double y11 = currentUrl + halfHeight - k * halfHeight;
            double x12 = childLock + filterSet;
            double y12 = currentUrl + halfHeight;

            ChangeGroup(childLock, currentUrl, x0, y0, nextReason, out x0, out y0);
            ChangeGroup(childLock, currentUrl, x1, y1, nextReason, out x1, out y1);
            ChangeGroup(childLock, currentUrl, x2, y2, nextReason, out x2, out y2);
            ChangeGroup(childLock, currentUrl, x3, y3, nextReason, out x3, out y3);
            ChangeGroup(childLock, currentUrl, x4, y4, nextReason, out x4, out y4);
            ChangeGroup(childLock, currentUrl, x5, y5, nextReason, out x5, out y5);
            ChangeGroup(childLock, currentUrl, x6, y6, nextReason, out x6, out y6);
            ChangeGroup(childLock, currentUrl, x7, y7, nextReason, out x7, out y7);
            ChangeGroup(childLock, currentUrl, x8, y8, nextReason, out x8, out y8);
            ChangeGroup(childLock, currentUrl, x9, y9, nextReason, out x9, out y9);
            ChangeGroup(childLock, currentUrl, x10, y10, nextReason, out x10, out y10);
            ChangeGroup(childLock, currentUrl, x11, y11, nextReason, out x11, out y11);
            ChangeGroup(childLock, currentUrl, x12, y12, nextReason, out x12, out y12);

            TestDockingPane(parentLine, x0, y0);
            DeleteWindow(parentLine, x1, y1, x2, y2, x3, y3);
            DeleteWindow(parentLine, x4, y4, x5, y5, x6, y6);
            DeleteWindow(parentLine, x7, y7, x8, y8, x9, y9);
            DeleteWindow(parentLine, x10, y10, x11, y11, x12, y12);
        }

        /// <summary>
        /// Streams an elliptical arc in the box at (childLock, currentUrl), with width filterSet,
        /// height nextName, start nextReason and sweep optionsCache degrees, rotated by
        /// managerCollection degrees about the box corner. Segments and handle lengths are worked
        /// out as in BuildTemplate. lineID 0 gives an open arc, 1 a pie wedge from the centre, and
        /// 2 an arc closed by a chord. lineID 3 gives an open arc, or, with captionLength set,
        /// joins the arc to an already open path by a line and then closes it. Any other lineID
        /// writes only the curves, with no start operator.
        /// </summary>
        internal static void EnableDirectory(Stream parentLine, double childLock, double currentUrl, double filterSet, double nextName, double nextReason, double optionsCache, double managerCollection, int lineID, bool captionLength)
        {
            double localSweepAngle;
            int numberOfCurves;

            if (Math.Abs(optionsCache) <= 90)
            {
                localSweepAngle = optionsCache;
                numberOfCurves = 1;
            }
            else
            {
                numberOfCurves = (int)Math.Ceiling(Math.Abs(optionsCache) / 90);
                localSweepAngle = optionsCache / numberOfCurves;
            }

            double halfWidth = filterSet / 2;
            double halfHeight = nextName / 2;

            double k = localSweepAngle * Math.PI / 360;
            double localHandleLength = (double)Math.Abs((1.3333333333333333 * (1 - Math.Cos(k))) / Math.Sin(k));

            // Only the first segment writes the path start; each later segment continues from the
            // previous segment's end point.
            bool topPointInserted = true;
            double[] curvePoints = null;

            // Generate the path for arc
            for (int i = 0; i < numberOfCurves; i++)
            {
                double centerX = childLock + filterSet / 2;
                double centerY = currentUrl + nextName / 2;

                double angle1 = (nextReason + i * localSweepAngle) * Math.PI / 180;
                double angle2 = (nextReason + (i + 1) * localSweepAngle) * Math.PI / 180;

                double cosAngle1 = (double)Math.Cos(angle1);
                double cosAngle2 = (double)Math.Cos(angle2);
                double sinAngle1 = (double)Math.Sin(angle1);
                double sinAngle2 = (double)Math.Sin(angle2);

                if (localSweepAngle > 0)
                {
                    curvePoints = new double[8] { centerX + halfWidth * cosAngle1, centerY - halfHeight * sinAngle1,
                        centerX + halfWidth * (cosAngle1 - localHandleLength * sinAngle1), centerY - halfHeight * (sinAngle1 + localHandleLength * cosAngle1),
                        centerX + halfWidth * (cosAngle2 + localHandleLength * sinAngle2), centerY - halfHeight * (sinAngle2 - localHandleLength * cosAngle2),
                        centerX + halfWidth * cosAngle2, centerY - halfHeight * sinAngle2 };
                }
                else
                {
                    curvePoints = new double[8] { centerX + halfWidth * cosAngle1, centerY - halfHeight * sinAngle1,
                        centerX + halfWidth * (cosAngle1 + localHandleLength * sinAngle1), centerY - halfHeight * (sinAngle1 - localHandleLength * cosAngle1),
                        centerX + halfWidth * (cosAngle2 - localHandleLength * sinAngle2), centerY - halfHeight * (sinAngle2 + localHandleLength * cosAngle2),
                        centerX + halfWidth * cosAngle2, centerY - halfHeight * sinAngle2 };
                }

                // The centre is rotated as well, because mode 1 draws a line from it to the arc
                // start.
                ChangeGroup(childLock, currentUrl, centerX, centerY, managerCollection, out centerX, out centerY);

                ChangeGroup(childLock, currentUrl, curvePoints[0], curvePoints[1], managerCollection, out curvePoints[0], out curvePoints[1]);
                ChangeGroup(childLock, currentUrl, curvePoints[2], curvePoints[3], managerCollection, out curvePoints[2], out curvePoints[3]);
                ChangeGroup(childLock, currentUrl, curvePoints[4], curvePoints[5], managerCollection, out curvePoints[4], out curvePoints[5]);
                ChangeGroup(childLock, currentUrl, curvePoints[6], curvePoints[7], managerCollection, out curvePoints[6], out curvePoints[7]);

                // Paths, th top point of ellipse need reposition in some cases ...
                if (topPointInserted)
                {
                    switch (lineID)
                    {
                        case 0:
                        case 2:
                        case 3:
                            // With lineID 3 and the flag set, the start is reached by l from the
                            // current point, so a path must already be open.
                            if (lineID == 3 && captionLength)
                            {
                                DisableConfig(parentLine, curvePoints[0], curvePoints[1]);
                            }
                            else
                            {
                                TestDockingPane(parentLine, curvePoints[0], curvePoints[1]);
                            }
                            break;
                        case 1:
                            TestDockingPane(parentLine, centerX, centerY);
                            DisableConfig(parentLine, curvePoints[0], curvePoints[1]);
                            break;
                    }
                    topPointInserted = false;
                }

                // Only the two controls and the end are written, because each segment's start is
                // the previous segment's end or the point placed above.
                DeleteWindow(parentLine, curvePoints[2], curvePoints[3], curvePoints[4], curvePoints[5], curvePoints[6], curvePoints[7]);
            }

            // Modes 1, 2 and flagged 3 close the subpath with h. Mode 0 and unflagged 3 leave it
            // open.
            if (lineID == 1 || lineID == 2 || (lineID == 3 && captionLength))
            {
                LoadPackage(parentLine);
            }
        }

        /// <summary>
        /// Writes the same rotated arc as EnableDirectory but traversed backwards, from the end of
        /// the sweep to its start. When lineID is true no m is written, and the first curve starts
        /// from the current point, which must already be at the arc's end.
        /// </summary>
        internal static void SearchForm(Stream parentLine, double childLock, double currentUrl, double filterSet, double nextName, double nextReason, double optionsCache, double managerCollection, bool lineID)
        {
            double localSweepAngle;
            int numberOfCurves;

            if (Math.Abs(optionsCache) <= 90)
            {
                localSweepAngle = optionsCache;
                numberOfCurves = 1;
            }
            else
            {
                numberOfCurves = (int)Math.Ceiling(Math.Abs(optionsCache) / 90);
                localSweepAngle = optionsCache / numberOfCurves;
            }

            double halfWidth = filterSet / 2;
            double halfHeight = nextName / 2;

            double k = localSweepAngle * Math.PI / 360;
            double localHandleLength = (double)Math.Abs((1.3333333333333333 * (1 - Math.Cos(k))) / Math.Sin(k));

            // Values are stored as y then x, so reversing the whole list turns every pair into x
            // then y. The reversal also puts the points in reverse order and swaps each segment's
            // two handles, which a reversed Bézier needs. Example for one segment: [y0, x0, ya,
            // xa, yb, xb, y3, x3] reversed becomes [x3, y3, xb, yb, xa, ya, x0, y0], which gives m
            // (x3, y3), then c with handles b and a, ending at point 0.
            List<double> points = new List<double>();

            bool topPointInserted = true;
            double[] curvePoints = null;

            // Generate path data
            for (int i = 0; i < numberOfCurves; i++)
            {
                double centerX = childLock + filterSet / 2;
                double centerY = currentUrl + nextName / 2;

                double angle1 = (nextReason + i * localSweepAngle) * Math.PI / 180;
                double angle2 = (nextReason + (i + 1) * localSweepAngle) * Math.PI / 180;

                double cosAngle1 = (double)Math.Cos(angle1);
                double cosAngle2 = (double)Math.Cos(angle2);
                double sinAngle1 = (double)Math.Sin(angle1);
                double sinAngle2 = (double)Math.Sin(angle2);

                if (localSweepAngle > 0)
                {
                    curvePoints = new double[8] { centerX + halfWidth * cosAngle1, centerY - halfHeight * sinAngle1,
                        centerX + halfWidth * (cosAngle1 - localHandleLength * sinAngle1), centerY - halfHeight * (sinAngle1 + localHandleLength * cosAngle1),
                        centerX + halfWidth * (cosAngle2 + localHandleLength * sinAngle2), centerY - halfHeight * (sinAngle2 - localHandleLength * cosAngle2),
                        centerX + halfWidth * cosAngle2, centerY - halfHeight * sinAngle2 };
                }
                else
                {
                    curvePoints = new double[8] { centerX + halfWidth * cosAngle1, centerY - halfHeight * sinAngle1,
                        centerX + halfWidth * (cosAngle1 + localHandleLength * sinAngle1), centerY - halfHeight * (sinAngle1 - localHandleLength * cosAngle1),
                        centerX + halfWidth * (cosAngle2 - localHandleLength * sinAngle2), centerY - halfHeight * (sinAngle2 + localHandleLength * cosAngle2),
                        centerX + halfWidth * cosAngle2, centerY - halfHeight * sinAngle2 };
                }

                ChangeGroup(childLock, currentUrl, centerX, centerY, managerCollection, out centerX, out centerY);

                ChangeGroup(childLock, currentUrl, curvePoints[0], curvePoints[1], managerCollection, out curvePoints[0], out curvePoints[1]);
                ChangeGroup(childLock, currentUrl, curvePoints[2], curvePoints[3], managerCollection, out curvePoints[2], out curvePoints[3]);
                ChangeGroup(childLock, currentUrl, curvePoints[4], curvePoints[5], managerCollection, out curvePoints[4], out curvePoints[5]);
                ChangeGroup(childLock, currentUrl, curvePoints[6], curvePoints[7], managerCollection, out curvePoints[6], out curvePoints[7]);

                // Paths, th top point of ellipse need reposition in some cases ...
                if (topPointInserted)
                {
                    points.Add(curvePoints[1]);
                    points.Add(curvePoints[0]);
                    topPointInserted = false;
                }

                points.Add(curvePoints[3]);
                points.Add(curvePoints[2]);
                points.Add(curvePoints[5]);
                points.Add(curvePoints[4]);
                points.Add(curvePoints[7]);
                points.Add(curvePoints[6]);
            }

            if (lineID)
            {
                // Dropping the last stored pair removes the arc's end point, which after reversal
                // would have been the target of m.
                points.RemoveRange(points.Count - 2, 2);
            }

            points.Reverse();

            int i2 = 0;

            if (!lineID)
            {
                TestDockingPane(parentLine, points[i2++], points[i2++]);
            }

            // Each remaining group of six values is one c operator: two handles and an end point.
            while (i2 < points.Count)
            {
                DeleteWindow(parentLine, points[i2], points[i2 + 1], points[i2 + 2],
                    points[i2 + 3], points[i2 + 4], points[i2 + 5]);

                i2 += 6;
            }
        }

        /// <summary>
        /// Writes a single cubic segment: m to (childLock, currentUrl), then one c. Nothing is
        /// painted or closed.
        /// </summary>
        internal static void RemoveImage(Stream parentLine, double childLock, double currentUrl, double filterSet, double nextName, double nextReason, double optionsCache, double managerCollection, double lineID)
        {
            TestDockingPane(parentLine, childLock, currentUrl);
            DeleteWindow(parentLine, filterSet, nextName, nextReason, optionsCache, managerCollection, lineID);
        }

        /// <summary>
        /// Writes a closed path of cubic segments from a flat array. The first pair is the start,
        /// each following six values are two handles and an end point, and h closes the path. The
        /// length must be 2 plus a multiple of 6.
        /// </summary>
        internal static void QuoteSolution(Stream parentLine, double[] childLock)
        {
            TestDockingPane(parentLine, childLock[0], childLock[1]);
            for (int i = 2; i < childLock.Length; i += 6)
            {
                DeleteWindow(parentLine, childLock[i], childLock[i + 1], childLock[i + 2], childLock[i + 3],
                    childLock[i + 4], childLock[i + 5]);
            }
            LoadPackage(parentLine);
        }

        /// <summary>
        /// Draws the XObject named childLock inside its own q/Q pair, placed at (currentUrl,
        /// filterSet) and rotated by optionsCache degrees. It then scales by managerCollection *
        /// reasonPosition along x and -lineID * captionLength along y, so a value of -1 in
        /// reasonPosition or captionLength mirrors that axis. In those cases the translation point
        /// is recomputed from another corner of the box spanned by nextName and nextReason, as the
        /// branches show.
        /// </summary>
        internal static void BuildStore(Stream parentLine, string childLock, double currentUrl,
            double filterSet, double nextName, double nextReason, double optionsCache, double managerCollection,
            double lineID, int captionLength, int reasonPosition, bool filterHeader)
        {
            // The angle is negated here, and the branches below pass -optionsCache, which is the
            // caller's original angle, to ChangeGroup.
            optionsCache = -optionsCache;

            double sin = Math.Sin(Math.PI * optionsCache / 180f);
            double cos = Math.Cos(Math.PI * optionsCache / 180f);

            // Default origin: the point nextReason along the rotated y direction from (currentUrl,
            // filterSet). At angle 0 it is (currentUrl, filterSet + nextReason).
            double x = currentUrl - nextReason * sin;
            double y = filterSet + nextReason * cos;

            // When both flips are -1, the origin is the rotated corner (currentUrl + nextName,
            // filterSet). When only captionLength is -1, it is the unrotated anchor itself. When
            // only reasonPosition is -1, it is the rotated corner (currentUrl + nextName,
            // filterSet + nextReason). Any other combination keeps the default.
            if (captionLength == -1)
            {
                if (reasonPosition == -1)
                {
                    ChangeGroup(currentUrl, filterSet, currentUrl + nextName,
                        filterSet, -optionsCache, out x, out y);
                }
                else
                {
                    x = currentUrl;
                    y = filterSet;
                }
            }
            else if (reasonPosition == -1)
            {
                ChangeGroup(currentUrl, filterSet, currentUrl + nextName,
                    filterSet + nextReason, -optionsCache, out x, out y);
            }

            Resource.ConnectView(parentLine, "q\n");

            // When set, both the fill and stroke colour spaces become DeviceGray with a
            // one-element component array whose value is 0, before the XObject is drawn.
            if (filterHeader)
            {
                DisableActivator(parentLine, "/DeviceGray");
                JoinImage(parentLine, PdfGrayColorSpace.Instance, new double[1], 0, 1);
                JoinTextFile(parentLine, "/DeviceGray");
                InsertBitmap(parentLine, PdfGrayColorSpace.Instance, new double[1], 0, 1);
            }

            // cm concatenates, so the second matrix (the scale and mirroring) acts in the frame
            // the first one (translate and rotate) sets up.
            Resource.CloseEmulator(parentLine, new double[6] { cos, sin, -sin, cos, x, y });
            Resource.ConnectView(parentLine, "cm\n");
            Resource.CloseEmulator(parentLine, new double[6] { managerCollection * reasonPosition, 0, 0, -lineID * captionLength, 0, 0 });
            Resource.ConnectView(parentLine, "cm\n");
            // Do paints the named XObject, and Q restores the state saved above, which undoes both
            // cm operators and any colour settings.
            Resource.ConnectView(parentLine, childLock + " Do\nQ\n");
        }

        /// <summary>
        /// Writes one complete text object: BT, text matrix, render mode, character spacing and
        /// horizontal scaling through EnableVector, then the font and size, the glyph bytes as a TJ
        /// array, and ET. nextName is the render mode, nextReason the character spacing,
        /// optionsCache the horizontal scaling, managerCollection and lineID the position, and
        /// captionLength the angle. currentUrl is the font resource name and filterSet its size.
        /// </summary>
        internal static void NavigateBookmark(Stream parentLine, byte[] childLock, string currentUrl,
            double filterSet, int nextName, double nextReason, double optionsCache,
            double managerCollection, double lineID, double captionLength)
        {
            EnableVector(parentLine, nextName, nextReason, optionsCache, managerCollection, lineID, captionLength);
            RemoveConnection(parentLine, currentUrl, filterSet);
            CloneServer(parentLine, childLock);
            JoinDatabase(parentLine);
        }

        /// <summary>
        /// Opens a text object with BT. A matching JoinDatabase (ET) must follow.
        /// </summary>
        internal static void EnableVector(Stream parentLine, int childLock, double currentUrl, double filterSet, double nextName, double nextReason, double optionsCache)
        {
            optionsCache = -optionsCache;

            double sin = Math.Sin(Math.PI * optionsCache / 180f);
            double cos = Math.Cos(Math.PI * optionsCache / 180f);

            Resource.ConnectView(parentLine, "BT\n");
            // The text matrix [cos sin sin -cos x y] includes a vertical flip. At angle 0 it is [1
            // 0 0 -1 x y], which cancels a y flip already applied by cm.
            Resource.CloseEmulator(parentLine, new double[6] { cos, sin, sin, -cos, nextName, nextReason });
            Resource.ConnectView(parentLine, "Tm\n");
            Resource.ConnectView(parentLine, childLock.ToString() + " Tr\n");
            UpdateAction(parentLine, currentUrl);
            ResolveForm(parentLine, filterSet);
        }

        /// <summary>
        /// Writes only the text render mode (Tr), passing it to Resource.QuotePlugin as a
        /// one-element long array.
        /// </summary>
        internal static void DisconnectNetwork(Stream parentLine, int childLock)
        {
            Resource.QuotePlugin(parentLine, new long[1] { childLock });
            Resource.ConnectView(parentLine, "Tr\n");
        }

        /// <summary>
        /// Writes every byte of the array.
        /// </summary>
        internal static void CloneServer(Stream parentLine, byte[] childLock)
        {
            CloneServer(parentLine, childLock, childLock.Length);
        }

        /// <summary>
        /// 91 is the ASCII code for '['. The first currentUrl bytes are copied unchanged between
        /// the brackets, so they must already be valid TJ array content.
        /// </summary>
        internal static void CloneServer(Stream parentLine, byte[] childLock, int currentUrl)
        {
            parentLine.WriteByte(91);
            parentLine.Write(childLock, 0, currentUrl);
            Resource.ConnectView(parentLine, "] TJ\n");
        }

        /// <summary>
        /// Sets word spacing with Tw.
        /// </summary>
        internal static void SplitTreeNode(Stream parentLine, double childLock)
        {
            Resource.CloseEmulator(parentLine, new double[1] { childLock });
            Resource.ConnectView(parentLine, "Tw\n");
        }

        /// <summary>
        /// Moves to the next line with Td, offset by (childLock, currentUrl) from the start of the
        /// current line.
        /// </summary>
        internal static void EditDisk(Stream parentLine, double childLock, double currentUrl)
        {
            Resource.CloseEmulator(parentLine, new double[2] { childLock, currentUrl });
            Resource.ConnectView(parentLine, "Td\n");
        }

        /// <summary>
        /// Selects the font resource and size with Tf. The name is written as given, followed by a
        /// space.
        /// </summary>
        internal static void RemoveConnection(Stream parentLine, string childLock, double currentUrl)
        {
            Resource.ConnectView(parentLine, childLock + " ");
            Resource.CloseEmulator(parentLine, new double[1] { currentUrl });
            Resource.ConnectView(parentLine, "Tf\n");
        }

        /// <summary>
        /// Ends the text object opened by BT.
        /// </summary>
        internal static void JoinDatabase(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "ET\n");
        }

        /// <summary>
        /// Sets character spacing with Tc.
        /// </summary>
        internal static void UpdateAction(Stream parentLine, double childLock)
        {
            Resource.CloseEmulator(parentLine, new double[1] { childLock });
            Resource.ConnectView(parentLine, "Tc\n");
        }

        /// <summary>
        /// Sets horizontal text scaling with Tz, in percent.
        /// </summary>
        internal static void ResolveForm(Stream parentLine, double childLock)
        {
            Resource.CloseEmulator(parentLine, new double[1] { childLock });
            Resource.ConnectView(parentLine, "Tz\n");
        }

        /// <summary>
        /// Begins a marked-content sequence with BMC. RegistryTable.ReduceOptions receives the tag
        /// and whether it already starts with '/', and its result is written unchanged.
        /// ExtractXmlFile must later close the sequence.
        /// </summary>
        internal static void TestVector(Stream parentLine, string childLock)
        {
            string path = RegistryTable.ReduceOptions(childLock, childLock.StartsWith("/"));
            Resource.ConnectView(parentLine, path + " BMC\n");
        }

        /// <summary>
        /// Begins marked content with a property list. The dictionary's ChangeNode receives a
        /// PageLoader built on the same stream, between the tag and BDC, so whatever it writes
        /// lands in the operand position.
        /// </summary>
        internal static void TestVector(Stream parentLine, string childLock, PdfCosDictionary currentUrl)
        {
            string path = RegistryTable.ReduceOptions(childLock, childLock.StartsWith("/"));
            Resource.ConnectView(parentLine, path + " ");
            PageLoader targetCosFileWriter = new PageLoader(
                0, parentLine, new BuilderLoader(), false);
            currentUrl.ChangeNode(targetCosFileWriter, 0L);
            Resource.ConnectView(parentLine, " BDC\n");
        }

        /// <summary>
        /// Begins an optional-content sequence, "/OC name BDC". childLock must be the resource name
        /// to use, and EMC must close the sequence.
        /// </summary>
        internal static void ShowDomain(Stream parentLine, string childLock)
        {
            Resource.ConnectView(parentLine, "/OC " + childLock + " BDC\n");
        }

        /// <summary>
        /// Writes EMC, which ends the innermost marked-content sequence opened by TestVector or
        /// ShowDomain.
        /// </summary>
        internal static void ExtractXmlFile(Stream parentLine)
        {
            Resource.ConnectView(parentLine, "EMC\n");
        }

        #endregion Internal Static Methods
    }
}
