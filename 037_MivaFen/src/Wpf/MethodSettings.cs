/*
 * Static helpers that turn shape geometry into drawing output on a Stream. Pure geometry routines
 * rotate points about an origin in degrees, clip a polygon against an axis-aligned box, and split
 * an elliptical arc into cubic Bézier pieces. Writer methods send numbers to
 * ToolboxType.ReplacePartition and text, mostly strings looked up by number in
 * ActivatorDictionary, to ToolboxType.CopyFunction. Shape builders compute their points, rotate
 * them with InsertAssistant, then write a start point with ListPackage, segments with RemoveStore,
 * SearchConfig or CleanDeployment, and sometimes IncreaseVector. No state is shared, so the only
 * ordering rule is the order in which the writes must appear in the stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using System.IO;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Declares no fields; every member is static, so calls share nothing except the Stream the
	/// caller passes in.
	/// </summary>
	internal class MethodSettings
	{
        /// <summary>
        /// Rotates (x, y) about (originX, originY) by angle degrees. It converts the point to a
        /// distance and an angle, adds the rotation, and converts back. A point equal to the origin
        /// has distance 0 and comes back unchanged.
        /// </summary>
        internal static void InsertAssistant(double originX, double originY, double x, double y, double angle, out double rotatedX, out double rotatedY)
        {
            rotatedX = x;
            rotatedY = y;

            double distance = Math.Sqrt((x - originX) * (x - originX) + (y - originY) * (y - originY));
            // The y difference is taken as originY - y, so angles grow toward smaller y. Example:
            // origin (0,0), point (1,0), angle 90 gives pointAngle 0+90, then rotatedX = cos 90 =
            // 0 and rotatedY = 0 - sin 90 = -1, so the result is (0,-1).
            double pointAngle = Math.Atan2((originY - y), (x - originX)) * 180.0 / Math.PI;
            pointAngle += angle;
            // Subtracting the sine for y undoes the flip made in the Atan2 call, which keeps the
            // result in the caller's coordinate frame.
            rotatedX = originX + distance * Math.Cos((pointAngle) * Math.PI / 180);
            rotatedY = originY - distance * Math.Sin((pointAngle) * Math.PI / 180);
        }

        /// <summary>
        /// Builds a PdfMatrix from values and returns the double that its LoadEditor yields.
        /// </summary>
        internal static double CopyFunction(double[] values)
        {
            PdfMatrix matrix = new PdfMatrix(values);
            return matrix.LoadEditor();
        }

        /// <summary>
        /// Returns six numbers: a 2x2 part followed by a translation, chosen by rotation from the
        /// four bounds values. Any rotation other than exactly 0, 90, 180 or 270 (for example -90
        /// or 360) leaves the result null. Case 0 reads only bounds[0] and bounds[1]; the other
        /// cases also read bounds[2] or bounds[3], so bounds needs four entries.
        /// </summary>
        internal static double[] ReplacePartition(double[] bounds, int rotation)
        {
            double[] matrix = null;

            switch (rotation)
            {
                // Example: bounds {10, 20, 110, 220} gives {1,0,0,1,-10,-20}, which only shifts
                // the lower corner to the origin.
                case 0:
                    matrix = new double[]{
						        1, 0,
						        0, 1,
						        -bounds[0], -bounds[1]
					        };
                    break;
                // Example: bounds {0, 0, 612, 792} gives {0,1,-1,0,792,0}; the translation comes
                // from bounds[3] and the negated bounds[0].
                case 90:
                    matrix = new double[]{
						        0, 1,
						        -1, 0,
						        bounds[3], -bounds[0]
					        };
                    break;
                case 180:
                    matrix = new double[]{
						        -1, 0,
						        0, -1,
						        bounds[2], bounds[3]
					        };
                    break;
                case 270:
                    matrix = new double[]{
						        0, -1,
						        1, 0,
						        -bounds[1], bounds[2]
					        };
                    break;
            }

            return matrix;
        }

        /// <summary>
        /// Returns true only if every point lies inside rectangle. An empty array gives true.
        /// </summary>
        internal static bool EnableControl(PdfStandardRectangle rectangle, PdfPoint[] points)
        {
            bool result = true;

            // The && short-circuits, so after the first point outside, IsPointInRectangle is no
            // longer called.
            for (int i = 0; i < points.Length; ++i)
                result = result && rectangle.IsPointInRectangle(points[i]);

            return result;
        }

        /// <summary>
        /// True when rectangle.ConnectStub returns at least one point; an empty result gives false.
        /// </summary>
        internal static bool ConnectStub(PdfStandardRectangle rectangle, PdfPoint[] points)
        {
            return rectangle.ConnectStub(points).Length > 0;
        }

        /// <summary>
        /// Clips the polygon rectanglePoints against the box whose low corner is points[0] and high
        /// corner is points[1], one edge at a time, in the manner of Sutherland–Hodgman. Each pass
        /// takes the previous pass's output as input, so the passes can run in any order and give
        /// the same region. If the polygon lies wholly outside, a pass returns an empty list and
        /// the later passes keep it empty.
        /// </summary>
        internal static PdfPoint[] ViewIcon(PdfPoint[] points, PdfPoint[] rectanglePoints)
        {
            //intersect top edge
            List<PdfPoint> tmpPoints = TestCondition(points[1].Y, new List<PdfPoint>(rectanglePoints));

            //intersect right edge
            tmpPoints = FindStub(points[1].X, tmpPoints);

            //intersect bottom edge
            tmpPoints = PublishConnection(points[0].Y, tmpPoints);

            //intersect left edge
            tmpPoints = LoadEditor(points[0].X, tmpPoints);

            return tmpPoints.ToArray();
        }

        /// <summary>
        /// Keeps vertices with Y at or below line and adds a crossing point for each edge that
        /// passes strictly through it. Edges include the closing edge from the last vertex back to
        /// the first.
        /// </summary>
        private static List<PdfPoint> TestCondition(double line, List<PdfPoint> rectanglePoints)
        {
            List<PdfPoint> result = new List<PdfPoint>();

            int k = 0;
            int n = rectanglePoints.Count;

            while (k < n)
            {
                PdfPoint cur = rectanglePoints[k];
                // The closing edge wraps to index 0; with a single vertex, cur and next are the
                // same point and no crossing is found.
                PdfPoint next = (k == n - 1) ? rectanglePoints[0] : rectanglePoints[k + 1];

                // A vertex lying exactly on the line is kept here. The strict comparisons below
                // then add no duplicate crossing for it.
                if (cur.Y <= line)
                    result.Add(cur);

                // Only strict crossings count, so cur.Y and next.Y differ. That makes the slope
                // non-zero, and InsertPartition's division by a is defined.
                if (cur.Y < line && next.Y > line || cur.Y > line && next.Y < line)
                {
                    // A vertical edge has no finite slope for CopyNetwork, so its crossing is
                    // built directly from its shared X.
                    if (cur.X == next.X)
                        result.Add(new PdfPoint(cur.X, line));
                    else
                    {
                        PdfPoint point = InsertPartition(line, cur, next);
                        result.Add(point);
                    }
                }

                ++k;
            }

            return result;
        }

        /// <summary>
        /// Same pass as TestCondition with the axes swapped: keeps vertices with X at or left of
        /// line and adds crossings found through DeployTextFile.
        /// </summary>
        private static List<PdfPoint> FindStub(double line, List<PdfPoint> rectanglePoints)
        {
            List<PdfPoint> result = new List<PdfPoint>();

            int k = 0;
            int n = rectanglePoints.Count;

            while (k < n)
            {
                PdfPoint cur = rectanglePoints[k];
                PdfPoint next = (k == n - 1) ? rectanglePoints[0] : rectanglePoints[k + 1];

                if (cur.X <= line)
                    result.Add(cur);

                if (cur.X < line && next.X > line || cur.X > line && next.X < line)
                {
                    // A horizontal edge is handled directly; the strict crossing test already
                    // ensures cur.X and next.X differ before CopyNetwork divides by their
                    // difference.
                    if (cur.Y == next.Y)
                        result.Add(new PdfPoint(line, cur.Y));
                    else
                    {
                        PdfPoint point = DeployTextFile(line, cur, next);
                        result.Add(point);
                    }
                }

                ++k;
            }

            return result;
        }

        /// <summary>
        /// Mirror of TestCondition that keeps vertices with Y at or above line, used for the low Y
        /// bound points[0].Y.
        /// </summary>
        private static List<PdfPoint> PublishConnection(double line, List<PdfPoint> rectanglePoints)
        {
            List<PdfPoint> result = new List<PdfPoint>();

            int k = 0;
            int n = rectanglePoints.Count;

            while (k < n)
            {
                PdfPoint cur = rectanglePoints[k];
                PdfPoint next = (k == n - 1) ? rectanglePoints[0] : rectanglePoints[k + 1];

                if (cur.Y >= line)
                    result.Add(cur);

                if (cur.Y > line && next.Y < line || cur.Y < line && next.Y > line)
                {
                    if (cur.X == next.X)
                        result.Add(new PdfPoint(cur.X, line));
                    else
                    {
                        PdfPoint point = InsertPartition(line, cur, next);
                        result.Add(point);
                    }
                }

                ++k;
            }

            return result;
        }

        /// <summary>
        /// Mirror of FindStub that keeps vertices with X at or right of line, used for the low X
        /// bound points[0].X.
        /// </summary>
        private static List<PdfPoint> LoadEditor(double line, List<PdfPoint> rectanglePoints)
        {
            List<PdfPoint> result = new List<PdfPoint>();

            int k = 0;
            int n = rectanglePoints.Count;

            while (k < n)
            {
                PdfPoint cur = rectanglePoints[k];
                PdfPoint next = (k == n - 1) ? rectanglePoints[0] : rectanglePoints[k + 1];

                if (cur.X >= line)
                    result.Add(cur);

                if (cur.X < line && next.X > line || cur.X > line && next.X < line)
                {
                    if (cur.Y == next.Y)
                        result.Add(new PdfPoint(line, cur.Y));
                    else
                    {
                        PdfPoint point = DeployTextFile(line, cur, next);
                        result.Add(point);
                    }
                }

                ++k;
            }

            return result;
        }

        /// <summary>
        /// Point on the segment's line at X = line, from y = a*x + b. Callers pass only edges whose
        /// X values differ.
        /// </summary>
        private static PdfPoint DeployTextFile(double line, PdfPoint cur, PdfPoint next)
        {
            double a, b;
            CopyNetwork(cur, next, out a, out b);

            return new PdfPoint() { X = line, Y = a * line + b };
        }

        /// <summary>
        /// Point on the segment's line at Y = line, solving x = (y - b) / a. Callers pass only
        /// edges that strictly cross the line, so a is non-zero.
        /// </summary>
        private static PdfPoint InsertPartition(double line, PdfPoint cur, PdfPoint next)
        {
            double a, b;
            CopyNetwork(cur, next, out a, out b);

            return new PdfPoint() { X = (line - b) / a, Y = line };
        }

        /// <summary>
        /// Slope a and intercept b of the line through cur and next. The caller must ensure next.X
        /// differs from cur.X.
        /// </summary>
        private static void CopyNetwork(PdfPoint cur, PdfPoint next, out double a, out double b)
        {
            a = (next.Y - cur.Y) / (next.X - cur.X);
            // Equivalent to cur.Y - a*cur.X over a common denominator. Example: cur (0,2), next
            // (4,10) gives a = 8/4 = 2 and b = (2*4 - 10*0)/4 = 2.
            b = (cur.Y * next.X - next.Y * cur.X) / (next.X - cur.X);
        }

        /// <summary>
        /// Approximates the arc of the ellipse inscribed in (x, y, width, height) from startAngle
        /// through sweepAngle, in degrees. It returns 8 numbers per piece: start point, first
        /// control point, second control point, end point. Each piece's start equals the previous
        /// piece's end.
        /// </summary>
        internal static double[] ReplacePlugin(double x, double y, double width, double height, double startAngle, double sweepAngle)
        {
            double splitAngle;
            int splits;

            // Sweeps of 90 degrees or less in either direction stay in one piece.
            if (Math.Abs(sweepAngle) <= 90)
            {
                splitAngle = sweepAngle;
                splits = 1;
            }
            else
            {
                // Example: a sweep of 200 gives Ceiling(2.22) = 3 pieces of 66.67 degrees. A sweep
                // of -270 gives 3 pieces of -90. The sign of splitAngle keeps the direction of the
                // sweep.
                splits = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90.0);
                splitAngle = sweepAngle / splits;
            }

            double[] result = new double[splits * 8];

            double horizontalHalfRadius = width / 2.0;
            double verticalHalfRadius = height / 2.0;
            // Dividing by 360 rather than 180 gives half of the piece's angle in radians.
            double halfSplitAngle = splitAngle * Math.PI / 360;

            // Control-point distance as a fraction of the radius: (4/3)(1 - cos h)/sin h. For a 90
            // degree piece, h is 45 degrees and k is about 0.5523. Abs makes k positive for both
            // directions; the branch below supplies the sign.
            double k = Math.Abs((4.0 / 3) * (1 - Math.Cos(halfSplitAngle)) / Math.Sin(halfSplitAngle));

            for (int i = 0; i < splits; ++i)
            {
                double centerX = x + (width / 2.0);
                double centerY = y + (height / 2.0);

                double angleCurPoint = (startAngle + (i * splitAngle)) * Math.PI / 180;
                double angleNextPoint = (startAngle + ((i + 1) * splitAngle)) * Math.PI / 180;

                double cosAngleCurPoint = Math.Cos(angleCurPoint);
                double cosAngleNextPoint = Math.Cos(angleNextPoint);

                double sinAngleCurPoint = Math.Sin(angleCurPoint);
                double sinAngleNextPoint = Math.Sin(angleNextPoint);

                // For increasing angles, the first control point moves along the tangent from the
                // start and the second moves back along the tangent from the end. The else branch
                // flips those signs because a negative sweep travels the other way. Y terms are
                // subtracted, matching the angle convention of InsertAssistant.
                if (splitAngle > 0)
                {
                    // Example: box (0,0,100,50), start 0, sweep 90 gives start (100,25), controls
                    // (100, 11.19) and (77.6, 0), and end (50,0).
                    result[8 * i + 0] = centerX + horizontalHalfRadius * cosAngleCurPoint;
                    result[8 * i + 1] = centerY - verticalHalfRadius * sinAngleCurPoint;

                    result[8 * i + 2] = centerX + horizontalHalfRadius * (cosAngleCurPoint - k * sinAngleCurPoint);
                    result[8 * i + 3] = centerY - verticalHalfRadius * (sinAngleCurPoint + k * cosAngleCurPoint);

                    result[8 * i + 4] = centerX + horizontalHalfRadius * (cosAngleNextPoint + k * sinAngleNextPoint);
                    result[8 * i + 5] = centerY - verticalHalfRadius * (sinAngleNextPoint - k * cosAngleNextPoint);

                    result[8 * i + 6] = centerX + horizontalHalfRadius * cosAngleNextPoint;
                    result[8 * i + 7] = centerY - verticalHalfRadius * sinAngleNextPoint;
                }
                else
                {
                    result[8 * i + 0] = centerX + horizontalHalfRadius * cosAngleCurPoint;
                    result[8 * i + 1] = centerY - verticalHalfRadius * sinAngleCurPoint;

                    result[8 * i + 2] = centerX + horizontalHalfRadius * (cosAngleCurPoint + k * sinAngleCurPoint);
                    result[8 * i + 3] = centerY - verticalHalfRadius * (sinAngleCurPoint - k * cosAngleCurPoint);

                    result[8 * i + 4] = centerX + horizontalHalfRadius * (cosAngleNextPoint - k * sinAngleNextPoint);
                    result[8 * i + 5] = centerY - verticalHalfRadius * (sinAngleNextPoint + k * cosAngleNextPoint);

                    result[8 * i + 6] = centerX + horizontalHalfRadius * cosAngleNextPoint;
                    result[8 * i + 7] = centerY - verticalHalfRadius * sinAngleNextPoint;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes a fixed text, one corner of the box as two numbers, and then more fixed texts;
        /// the corner and the extra text depend on rotation. Rotation 0 uses (x1,y2), 90 (x1,y1),
        /// 180 (x2,y1), and 270 or -90 (x2,y2). Any other rotation writes nothing.
        /// </summary>
        internal static void ShowConnection(Stream stream, double x1, double y1, double x2, double y2, int rotation)
        {
            if (rotation == 0)
            {
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23917));
                // The text written after these two numbers is the same lookup that OpenXmlFile
                // writes after its six matrix numbers.
                ToolboxType.ReplacePartition(stream, new double[] { x1, y2 });
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23934));
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23941));
            }
            if (rotation == 90)
            {
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23917));
                ToolboxType.ReplacePartition(stream, new double[] { x1, y1 });
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23934));
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23974));
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23941));
            }
            if (rotation == 180)
            {
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23917));
                ToolboxType.ReplacePartition(stream, new double[] { x2, y1 });
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23934));
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24007));
            }
            if (rotation == 270 || rotation == -90)
            {
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23917));
                ToolboxType.ReplacePartition(stream, new double[] { x2, y2 });
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23934));
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24040));
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23941));
            }
        }

        /// <summary>
        /// One number followed by a fixed text. SortMenuItem, ShowOptions, SortStub, ChangePage,
        /// DisposeResource, IncreaseStore and ConnectDockingPane all follow this form with
        /// different texts.
        /// </summary>
        internal static void SortMenuItem(Stream stream, double value)
        {
            ToolboxType.ReplacePartition(stream, new double[] { value });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24073));
        }

        internal static void ShowOptions(Stream stream, double value)
        {
            ToolboxType.ReplacePartition(stream, new double[] { value });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24078));
        }

        /// <summary>
        /// The int is widened to double when placed in the array.
        /// </summary>
        internal static void SortStub(Stream stream, int value)
        {
            ToolboxType.ReplacePartition(stream, new double[] { value });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24083));
        }

        internal static void ChangePage(Stream stream, int value)
        {
            ToolboxType.ReplacePartition(stream, new double[] { value });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24088));
        }

        /// <summary>
        /// Writes one of two forms. With a null pattern it writes a single text and stops.
        /// Otherwise it writes a text, the pattern numbers, a text, the phase and a closing text.
        /// </summary>
        internal static void SaveSolution(Stream stream, double[] pattern, double phase)
        {
            // Only null takes the short form; an empty array still takes the long form, with no
            // numbers between the first two texts.
            if (pattern == null)
            {
                ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24093));
                return;
            }

            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24108));
            ToolboxType.ReplacePartition(stream, pattern);
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24111));
            ToolboxType.ReplacePartition(stream, new double[] { phase });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24116));
        }

        /// <summary>
        /// Writes the six values of a matrix in the order m11, m12, m21, m22, offsetX, offsetY,
        /// then a text. GenerateAspect uses this twice.
        /// </summary>
        internal static void OpenXmlFile(Stream stream, double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            ToolboxType.ReplacePartition(stream, new double[] { m11, m12, m21, m22, offsetX, offsetY });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23934));
        }

        /// <summary>
        /// The caller's name goes out before the fixed text. CloneStore, ChangeActivity and
        /// InsertStub use the same name-then-text form with other texts.
        /// </summary>
        internal static void LoadXmlFile(Stream stream, string name)
        {
            ToolboxType.CopyFunction(stream, name);
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24121));
        }

        internal static void AllocateBitmap(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24130));
        }

        internal static void TestVector(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(23912));
        }

        internal static void ResolveTemplate(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24135));
        }

        internal static void EditStore(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24144));
        }

        internal static void CloneStore(Stream stream, string name)
        {
            ToolboxType.CopyFunction(stream, name);
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24155));
        }

        internal static void ChangeActivity(Stream stream, string name)
        {
            ToolboxType.CopyFunction(stream, name);
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24164));
        }

        /// <summary>
        /// Writes count numbers from components starting at start, then the colorSpace's
        /// ResolveTemplate text joined to a fixed suffix. PublishAssembly is the same except that
        /// it uses colorSpace.EditStore.
        /// </summary>
        internal static void BuildProject(Stream stream, PdfColorSpace colorSpace, double[] components, int start, int count)
        {
            ToolboxType.ReplacePartition(stream, components, start, count);
            ToolboxType.CopyFunction(stream, colorSpace.ResolveTemplate + ActivatorDictionary.CopyFunction(24173));
        }

        /// <summary>
        /// Each part is optional: components are written only when non-null, and patternName only
        /// when non-null. The closing text is written in every case. AttachNode differs only in
        /// that closing text.
        /// </summary>
        internal static void RemoveRegistry(Stream stream, PdfColorSpace colorSpace, string patternName, double[] components, int start, int count)
        {
            if (components != null)
                ToolboxType.ReplacePartition(stream, components, start, count);

            // The suffix joined to patternName is the same lookup that EditPage appends to a font
            // name and that SplitProcess appends to a formatted name.
            if (patternName != null)
                ToolboxType.CopyFunction(stream, patternName + ActivatorDictionary.CopyFunction(17869));

            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24176));
        }

        internal static void PublishAssembly(Stream stream, PdfColorSpace colorSpace, double[] components, int start, int count)
        {
            ToolboxType.ReplacePartition(stream, components, start, count);
            ToolboxType.CopyFunction(stream, colorSpace.EditStore + ActivatorDictionary.CopyFunction(24173));
        }

        internal static void AttachNode(Stream stream, PdfColorSpace colorSpace, string patternName, double[] components, int start, int count)
        {
            if (components != null)
                ToolboxType.ReplacePartition(stream, components, start, count);

            if (patternName != null)
                ToolboxType.CopyFunction(stream, patternName + ActivatorDictionary.CopyFunction(17869));

            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24185));
        }

        internal static void OpenMenuItem(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24194));
        }

        internal static void UncheckTeltanex(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24199));
        }

        internal static void CloneNetwork(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24204));
        }

        internal static void PrintDeployment(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24211));
        }

        internal static void ExitReference(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24216));
        }

        internal static void CheckFile(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24223));
        }

        internal static void InsertStub(Stream stream, string name)
        {
            ToolboxType.CopyFunction(stream, name);
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24228));
        }

        internal static void IncreaseVector(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24237));
        }

        /// <summary>
        /// Writes one point as two numbers and a text. The shape builders use it to write the first
        /// point of each outline.
        /// </summary>
        internal static void ListPackage(Stream stream, double x, double y)
        {
            ToolboxType.ReplacePartition(stream, new double[] { x, y });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24242));
        }

        /// <summary>
        /// Writes one point and a text. The shape builders use it for each single-point segment
        /// after the start point.
        /// </summary>
        internal static void RemoveStore(Stream stream, double x, double y)
        {
            ToolboxType.ReplacePartition(stream, new double[] { x, y });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24247));
        }

        /// <summary>
        /// Writes three points (six numbers) and a text. The shape builders pass two Bézier control
        /// points followed by the segment's end point.
        /// </summary>
        internal static void CleanDeployment(Stream stream, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ToolboxType.ReplacePartition(stream, new double[] { x1, y1, x2, y2, x3, y3 });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24252));
        }

        internal static void AttachIcon(Stream stream, double x1, double y1, double x2, double y2)
        {
            ToolboxType.ReplacePartition(stream, new double[] { x1, y1, x2, y2 });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24257));
        }

        /// <summary>
        /// Writes two points and a text. ToggleDialog passes a corner point followed by the start
        /// of the next side.
        /// </summary>
        internal static void SearchConfig(Stream stream, double x1, double y1, double x2, double y2)
        {
            ToolboxType.ReplacePartition(stream, new double[] { x1, y1, x2, y2 });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24262));
        }

        /// <summary>
        /// A start point followed by one single-point segment from (x1,y1) to (x2,y2).
        /// </summary>
        internal static void SortTextFile(Stream stream, double x1, double y1, double x2, double y2)
        {
            ListPackage(stream, x1, y1);
            RemoveStore(stream, x2, y2);
        }

        /// <summary>
        /// Writes a rectangle turned by rotation degrees about its corner (x, y). That corner stays
        /// fixed, and the other three corners are rotated before writing.
        /// </summary>
        internal static void ClearAssembly(Stream stream, double x, double y, double width, double height, double rotation)
        {
            double x1, y1;
            // Example: width 10, height 5, rotation 90 turns (10,0), (10,5) and (0,5) into
            // (0,-10), (5,-10) and (5,0).
            InsertAssistant(x, y, x + width, y, rotation, out x1, out y1);

            double x2, y2;
            InsertAssistant(x, y, x + width, y + height, rotation, out x2, out y2);

            double x3, y3;
            InsertAssistant(x, y, x, y + height, rotation, out x3, out y3);

            ListPackage(stream, x, y);
            RemoveStore(stream, x1, y1);
            RemoveStore(stream, x2, y2);
            RemoveStore(stream, x3, y3);

            IncreaseVector(stream);
        }

        /// <summary>
        /// Outline of a rectangle whose corners are cut in from each side by half of cornerWidth
        /// and half of cornerHeight. The points array holds 13 points: a start point, then four
        /// groups of side end, corner and start of the next side.
        /// </summary>
        internal static void ToggleDialog(Stream stream, double x, double y, double width, double height, double cornerWidth, double cornerHeight, double rotation)
        {
            double halfCornerWidth = cornerWidth / 2;
            double halfCornerHeight = cornerHeight / 2;
            double right = x + width;
            double top = y + height;

            //side end points followed by corner and start of the next side
            double[] points = new double[]
            {
                x + halfCornerWidth, y,
                right - halfCornerWidth, y,
                right, y,
                right, y + halfCornerHeight,
                right, top - halfCornerHeight,
                right, top,
                right - halfCornerWidth, top,
                x + halfCornerWidth, top,
                x, top,
                x, top - halfCornerHeight,
                x, y + halfCornerHeight,
                x, y,
                x + halfCornerWidth, y
            };

            //rotate points around the shape origin
            for (int i = 0; i < points.Length; i += 2)
                InsertAssistant(x, y, points[i], points[i + 1], rotation, out points[i], out points[i + 1]);

            ListPackage(stream, points[0], points[1]);
            // Runs for i = 2, 8, 14 and 20, once per side. The last group reads up to index 25,
            // the final entry of the 26 numbers.
            for (int i = 2; i < points.Length; i += 6)
            {
                RemoveStore(stream, points[i], points[i + 1]);
                SearchConfig(stream, points[i + 2], points[i + 3], points[i + 4], points[i + 5]);
            }
        }

        /// <summary>
        /// Rounded rectangle whose corners are cubic curves. The points array holds 17 points: a
        /// start point, then four groups of side end, two control points and the corner end,
        /// written with RemoveStore and CleanDeployment.
        /// </summary>
        internal static void AddStream(Stream stream, double x, double y, double width, double height, double cornerWidth, double cornerHeight, double rotation)
        {
            // Each control point sits edge times the half corner size beyond the side end.
            // Example: halfCornerWidth 4 puts the first control point 2.2 units past the end of
            // the side, toward the corner.
            double edge = 0.55;
            double halfCornerWidth = cornerWidth / 2;
            double halfCornerHeight = cornerHeight / 2;
            double right = x + width;
            double top = y + height;

            //start point, then for each side its end point and the corner curve
            double[] points = new double[]
            {
                x + halfCornerWidth, y,
                right - halfCornerWidth, y,
                right - halfCornerWidth + edge * halfCornerWidth, y,
                right, y + halfCornerHeight - edge * halfCornerHeight,
                right, y + halfCornerHeight,
                right, top - halfCornerHeight,
                right, top - halfCornerHeight + edge * halfCornerHeight,
                right - halfCornerWidth + edge * halfCornerWidth, top,
                right - halfCornerWidth, top,
                x + halfCornerWidth, top,
                x + halfCornerWidth - edge * halfCornerWidth, top,
                x, top - halfCornerHeight + edge * halfCornerHeight,
                x, top - halfCornerHeight,
                x, y + halfCornerHeight,
                x, y + halfCornerHeight - edge * halfCornerHeight,
                x + halfCornerWidth - edge * halfCornerWidth, y,
                x + halfCornerWidth, y
            };

            //rotate points around the shape origin
            for (int i = 0; i < points.Length; i += 2)
                InsertAssistant(x, y, points[i], points[i + 1], rotation, out points[i], out points[i + 1]);

            ListPackage(stream, points[0], points[1]);
            // Steps of 8 numbers (four points) give iterations at i = 2, 10, 18 and 26; the last
            // reads index 33, the end of the 34 numbers.
            for (int i = 2; i < points.Length; i += 8)
            {
                RemoveStore(stream, points[i], points[i + 1]);
                CleanDeployment(stream, points[i + 2], points[i + 3], points[i + 4], points[i + 5], points[i + 6], points[i + 7]);
            }
        }

        /// <summary>
        /// Writes a closed polygon from flat x,y pairs: the first pair as the start point, each
        /// later pair as a single-point segment, then IncreaseVector. points needs an even length
        /// of at least 2.
        /// </summary>
        internal static void InsertComponent(Stream stream, double[] points)
        {
            ListPackage(stream, points[0], points[1]);
            for (int i = 2; i < points.Length; i += 2)
                RemoveStore(stream, points[i], points[i + 1]);

            IncreaseVector(stream);
        }

        /// <summary>
        /// Each polygon is written fully, including its closing IncreaseVector, before the next one
        /// starts.
        /// </summary>
        internal static void ReplaceAssistant(Stream stream, double[][] polygons)
        {
            for (int i = 0; i < polygons.Length; ++i)
                InsertComponent(stream, polygons[i]);
        }

        /// <summary>
        /// Ellipse inscribed in (x, y, width, height), written as four curves. It starts at the
        /// middle of the right side and passes through the high-y middle, the left middle and the
        /// low-y middle before returning.
        /// </summary>
        internal static void ConnectOutline(Stream stream, double x, double y, double width, double height, double rotation)
        {
            // Control points sit edge times the half size from each quarter's end. Example:
            // halfWidth 10 places them 5.5 units from the middle of the box.
            double edge = 0.55;
            double halfWidth = width / 2;
            double halfHeight = height / 2;

            //start point followed by four quarter curves
            double[] points = new double[]
            {
                x + width, y + halfHeight,
                x + width, y + halfHeight + edge * halfHeight,
                x + halfWidth + edge * halfWidth, y + height,
                x + halfWidth, y + height,
                x + halfWidth - edge * halfWidth, y + height,
                x, y + halfHeight + edge * halfHeight,
                x, y + halfHeight,
                x, y + halfHeight - edge * halfHeight,
                x + halfWidth - edge * halfWidth, y,
                x + halfWidth, y,
                x + halfWidth + edge * halfWidth, y,
                x + width, y + halfHeight - edge * halfHeight,
                x + width, y + halfHeight
            };

            //rotate points around the shape origin
            for (int i = 0; i < points.Length; i += 2)
                InsertAssistant(x, y, points[i], points[i + 1], rotation, out points[i], out points[i + 1]);

            // Steps of 6 numbers give four CleanDeployment calls at i = 2, 8, 14 and 20, one per
            // quarter.
            ListPackage(stream, points[0], points[1]);
            for (int i = 2; i < points.Length; i += 6)
                CleanDeployment(stream, points[i], points[i + 1], points[i + 2], points[i + 3], points[i + 4], points[i + 5]);
        }

        /// <summary>
        /// Writes an arc of the inscribed ellipse rotated about (x, y). arcType picks how it starts
        /// and whether IncreaseVector closes it. connect matters only for arcType 3.
        /// </summary>
        internal static void ExtractConnection(Stream stream, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation, int arcType, bool connect)
        {
            double[] arcPoints = ReplacePlugin(x, y, width, height, startAngle, sweepAngle);

            //rotate points around the shape origin
            for (int i = 0; i < arcPoints.Length; i += 2)
                InsertAssistant(x, y, arcPoints[i], arcPoints[i + 1], rotation, out arcPoints[i], out arcPoints[i + 1]);

            // The center is not part of arcPoints, so it is rotated separately to stay consistent
            // with the rotated arc.
            double centerX, centerY;
            InsertAssistant(x, y, x + width / 2, y + height / 2, rotation, out centerX, out centerY);

            switch (arcType)
            {
                case 0:
                case 2:
                case 3:
                    // For arcType 3 with connect, the arc start is written as a segment from
                    // whatever point is already current instead of starting a new outline.
                    if (arcType == 3 && connect)
                        RemoveStore(stream, arcPoints[0], arcPoints[1]);
                    else
                        ListPackage(stream, arcPoints[0], arcPoints[1]);
                    break;
                // arcType 1 starts at the center and draws a segment to the arc start, so closing
                // the outline returns to the center.
                case 1:
                    ListPackage(stream, centerX, centerY);
                    RemoveStore(stream, arcPoints[0], arcPoints[1]);
                    break;
            }

            // Only the controls and end of each 8-number piece are written; each piece's start
            // duplicates the point already reached.
            for (int i = 0; i < arcPoints.Length; i += 8)
                CleanDeployment(stream, arcPoints[i + 2], arcPoints[i + 3], arcPoints[i + 4], arcPoints[i + 5], arcPoints[i + 6], arcPoints[i + 7]);

            // && binds tighter than ||, so this reads arcType 1, or arcType 2, or (arcType 3 and
            // connect).
            if (arcType == 1 || arcType == 2 || arcType == 3 && connect)
                IncreaseVector(stream);
        }

        /// <summary>
        /// Writes the same arc as ExtractConnection but from its end back to its start. When
        /// reversed is true, no start point is written and the arc continues from the point already
        /// current.
        /// </summary>
        internal static void FormatTextFile(Stream stream, double x, double y, double width, double height, double startAngle, double sweepAngle, double rotation, bool reversed)
        {
            double[] arcPoints = ReplacePlugin(x, y, width, height, startAngle, sweepAngle);

            //rotate points around the shape origin
            for (int i = 0; i < arcPoints.Length; i += 2)
                InsertAssistant(x, y, arcPoints[i], arcPoints[i + 1], rotation, out arcPoints[i], out arcPoints[i + 1]);

            //store coordinates swapped so that reversing the buffer gives points in backward order
            List<double> buffer = new List<double>();
            // Example for one piece with start P0, controls C1 and C2, and end P1: the buffer is
            // y0,x0,yc1,xc1,yc2,xc2,y1,x1. Reversed, that becomes x1,y1,xc2,yc2,xc1,yc1,x0,y0,
            // which is correct x,y order from the end back to the start.
            buffer.Add(arcPoints[1]);
            buffer.Add(arcPoints[0]);

            for (int i = 0; i < arcPoints.Length; i += 8)
            {
                buffer.Add(arcPoints[i + 3]);
                buffer.Add(arcPoints[i + 2]);
                buffer.Add(arcPoints[i + 5]);
                buffer.Add(arcPoints[i + 4]);
                buffer.Add(arcPoints[i + 7]);
                buffer.Add(arcPoints[i + 6]);
            }

            // Removing the last pair before reversing drops the arc's end point (y1,x1), which
            // would otherwise become the start point.
            if (reversed)
                buffer.RemoveRange(buffer.Count - 2, 2);

            buffer.Reverse();

            int j = 0;
            // C# evaluates arguments left to right, so the first argument reads buffer[0] and the
            // second buffer[1].
            if (!reversed)
                ListPackage(stream, buffer[j++], buffer[j++]);

            // Either way, the remaining count is 6 times the piece count, so each step reads a
            // full group of three points.
            while (j < buffer.Count)
            {
                CleanDeployment(stream, buffer[j], buffer[j + 1], buffer[j + 2], buffer[j + 3], buffer[j + 4], buffer[j + 5]);
                j += 6;
            }
        }

        /// <summary>
        /// A start point followed by one three-point segment.
        /// </summary>
        internal static void DisconnectProject(Stream stream, double x, double y, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ListPackage(stream, x, y);
            CleanDeployment(stream, x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// A start point, one CleanDeployment per following group of six numbers, then
        /// IncreaseVector. points needs a length of 2 plus a multiple of 6.
        /// </summary>
        internal static void DeployDrive(Stream stream, double[] points)
        {
            ListPackage(stream, points[0], points[1]);
            for (int i = 2; i < points.Length; i += 6)
                CleanDeployment(stream, points[i], points[i + 1], points[i + 2], points[i + 3], points[i + 4], points[i + 5]);

            IncreaseVector(stream);
        }

        /// <summary>
        /// Writes an image named imageName placed in the box (x, y, width, height), turned by angle
        /// degrees about (x, y). verticalDirection and horizontalDirection of -1 mirror it, and
        /// useGrayColor adds gray color setup first. Output order: AllocateBitmap text, optional
        /// gray setup, placement matrix, scale matrix, image name.
        /// </summary>
        internal static void GenerateAspect(Stream stream, string imageName, double x, double y, double width, double height, double angle, double scaleWidth, double scaleHeight, int verticalDirection, int horizontalDirection, bool useGrayColor)
        {
            // Negating the angle makes the matrix below turn the same way as InsertAssistant.
            double rotation = -angle;
            double sin = Math.Sin(Math.PI * rotation / 180);
            double cos = Math.Cos(Math.PI * rotation / 180);
            // The default offset is the corner (x, y + height) rotated about (x, y) by angle. It
            // matches what InsertAssistant would return for that point. Example: angle 0, x 10, y
            // 20, height 30 gives (10, 50).
            double offsetX = x - height * sin;
            double offsetY = y + height * cos;

            // Each mirrored combination moves the offset to another rotated corner: both
            // directions -1 use (x+width, y), vertical only uses (x, y), and horizontal only uses
            // (x+width, y+height).
            if (verticalDirection == -1 && horizontalDirection == -1)
                InsertAssistant(x, y, x + width, y, angle, out offsetX, out offsetY);
            else if (verticalDirection == -1)
            {
                offsetX = x;
                offsetY = y;
            }
            else if (horizontalDirection == -1)
                InsertAssistant(x, y, x + width, y + height, angle, out offsetX, out offsetY);

            AllocateBitmap(stream);

            if (useGrayColor)
            {
                ChangeActivity(stream, ActivatorDictionary.CopyFunction(14590));
                // new double[1] holds a single zero, so both gray calls write the component value
                // 0.
                PublishAssembly(stream, new PdfGrayColorSpace(), new double[1], 0, 1);
                CloneStore(stream, ActivatorDictionary.CopyFunction(14590));
                BuildProject(stream, new PdfGrayColorSpace(), new double[1], 0, 1);
            }

            OpenXmlFile(stream, cos, sin, -sin, cos, offsetX, offsetY);
            // The height scale is negated for verticalDirection 1, and the sign flips again for
            // -1. Example: scaleHeight 2 gives -2 or 2.
            OpenXmlFile(stream, scaleWidth * horizontalDirection, 0, 0, -scaleHeight * verticalDirection, 0, 0);
            // The image name is joined directly to the closing text and written after both
            // matrices.
            ToolboxType.CopyFunction(stream, imageName + ActivatorDictionary.CopyFunction(24267));
        }

        /// <summary>
        /// Writes a text run in a fixed order: position, mode and spacing through TestNode; font
        /// through EditPage; the bytes through RemoveAction; then HidePage's closing text.
        /// </summary>
        internal static void FormatDatabase(Stream stream, byte[] text, string fontName, double fontSize, int textMode, double characterSpacing, double wordSpacing, double x, double y, double angle)
        {
            TestNode(stream, textMode, characterSpacing, wordSpacing, x, y, angle);
            EditPage(stream, fontName, fontSize);
            RemoveAction(stream, text);
            HidePage(stream);
        }

        /// <summary>
        /// Writes the text start, a matrix turning by angle at (x, y), the mode and both spacings.
        /// FormatDatabase expects it to run before EditPage.
        /// </summary>
        internal static void TestNode(Stream stream, int textMode, double characterSpacing, double wordSpacing, double x, double y, double angle)
        {
            double rotation = -angle;
            double sin = Math.Sin(Math.PI * rotation / 180);
            double cos = Math.Cos(Math.PI * rotation / 180);

            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24280));
            // The second row is (sin, -cos) rather than (-sin, cos), so the matrix has determinant
            // -1 and mirrors as well as turns. Example: angle 0 gives {1,0,0,-1,x,y}.
            ToolboxType.ReplacePartition(stream, new double[] { cos, sin, sin, -cos, x, y });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24287));
            // textMode is written as its decimal digits joined directly to the text.
            ToolboxType.CopyFunction(stream, textMode.ToString() + ActivatorDictionary.CopyFunction(24294));
            IncreaseStore(stream, characterSpacing);
            ConnectDockingPane(stream, wordSpacing);
        }

        /// <summary>
        /// The value is written through ToolboxType.EnableControl as a long rather than as a
        /// double.
        /// </summary>
        internal static void PublishProject(Stream stream, int value)
        {
            ToolboxType.EnableControl(stream, new long[] { value });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24303));
        }

        /// <summary>
        /// Writes the whole array by passing data.Length as the count.
        /// </summary>
        internal static void RemoveAction(Stream stream, byte[] data)
        {
            RemoveAction(stream, data, data.Length);
        }

        /// <summary>
        /// Writes the '[' byte, then the first count bytes of data exactly as given, then a closing
        /// text. Stream.Write rejects a count larger than data.Length.
        /// </summary>
        internal static void RemoveAction(Stream stream, byte[] data, int count)
        {
            stream.WriteByte((byte)'[');
            stream.Write(data, 0, count);
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24310));
        }

        internal static void DisposeResource(Stream stream, double value)
        {
            ToolboxType.ReplacePartition(stream, new double[] { value });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24321));
        }

        internal static void ExtractDevice(Stream stream, double x, double y)
        {
            ToolboxType.ReplacePartition(stream, new double[] { x, y });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24328));
        }

        /// <summary>
        /// The font name with its suffix comes first, then the size as a number, then the text.
        /// </summary>
        internal static void EditPage(Stream stream, string fontName, double fontSize)
        {
            ToolboxType.CopyFunction(stream, fontName + ActivatorDictionary.CopyFunction(17869));
            ToolboxType.ReplacePartition(stream, new double[] { fontSize });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24335));
        }

        internal static void HidePage(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24342));
        }

        internal static void IncreaseStore(Stream stream, double value)
        {
            ToolboxType.ReplacePartition(stream, new double[] { value });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24349));
        }

        internal static void ConnectDockingPane(Stream stream, double value)
        {
            ToolboxType.ReplacePartition(stream, new double[] { value });
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24356));
        }

        /// <summary>
        /// ProcessLayout.ViewIcon receives the name and a flag telling whether it begins with the
        /// prefix looked up by 202. A null name throws on StartsWith before anything is written.
        /// </summary>
        internal static void SplitProcess(Stream stream, string name)
        {
            string formattedName = ProcessLayout.ViewIcon(name, name.StartsWith(ActivatorDictionary.CopyFunction(202)));
            ToolboxType.CopyFunction(stream, formattedName + ActivatorDictionary.CopyFunction(24363));
        }

        /// <summary>
        /// Same name formatting, but the name is followed by the properties dictionary written
        /// through a DriveHelper and then a closing text. CloneConfig shares that closing text.
        /// </summary>
        internal static void SplitProcess(Stream stream, string name, PdfCosDictionary properties)
        {
            string formattedName = ProcessLayout.ViewIcon(name, name.StartsWith(ActivatorDictionary.CopyFunction(202)));
            ToolboxType.CopyFunction(stream, formattedName + ActivatorDictionary.CopyFunction(17869));

            // The writer is built over the same stream, so the dictionary bytes land between the
            // name and the closing text.
            DriveHelper writer = new DriveHelper(0, stream, new AspectAttribute(), false);
            properties.AttachIcon(writer, 0L);

            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24374));
        }

        /// <summary>
        /// Wraps value between an opening text and the same closing text that SplitProcess uses
        /// after its dictionary.
        /// </summary>
        internal static void CloneConfig(Stream stream, string value)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24385) + value + ActivatorDictionary.CopyFunction(24374));
        }

        internal static void CopySelection(Stream stream)
        {
            ToolboxType.CopyFunction(stream, ActivatorDictionary.CopyFunction(24394));
        }
    }
}
