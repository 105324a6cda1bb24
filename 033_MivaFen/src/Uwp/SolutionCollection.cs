/*
 * Turns geometry and drawing settings into PDF content-stream operators written to a caller's
 * Stream. Each small helper hands its numeric operands to ControlFactory.EnableClient and then its
 * operator text to ControlFactory.UnregisterClient, so the order of calls is the order the
 * operators appear. The shape builders (rotated rectangles, rounded rectangles, ellipses, arcs and
 * polygons) compute corner and Bézier control points, rotate each one about the shape's origin
 * with ConnectDatabase, and then emit them through the single-operator path helpers (m, l, c, v,
 * y, h). A separate group clips a polygon to a rectangle by running four half-plane passes in a
 * row, all sharing one line-intersection helper. The class keeps no state of its own; everything
 * it produces goes onto the stream passed into each call.
 */
using System;
using System.IO;
using MivaFen.Core.Encryption;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class SolutionCollection
    {
        /// <summary>
        /// Rotates the point (colorInitialized, reasonHeader) about the centre (versionID,
        /// lastData) by currentData degrees and returns the result through the two out parameters.
        /// The y difference is taken as centre minus point, and the new y is centre minus radius
        /// times sine, so a positive angle moves points toward smaller y. For example, centre
        /// (0,0), point (10,0) and angle 90 give radius 10 and base angle 0; adding 90 gives 90, so
        /// the result is (0, -10). A point equal to the centre has radius 0 and comes back
        /// unchanged.
        /// </summary>
        internal static void ConnectDatabase(double versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, out double pathInstance, out double firstOptions)
        {
            // Out parameters must be assigned on every path; these starting values are always
            // replaced at the end.
            pathInstance = colorInitialized;
            firstOptions = reasonHeader;
            double hypotenuse = Math.Sqrt((colorInitialized - versionID) * (colorInitialized - versionID) + (reasonHeader - lastData) * (reasonHeader - lastData));
            // Angle of the point as seen from the centre, in degrees, with the y axis measured
            // downward because the difference is reversed.
            double angle = Math.Atan2(lastData - reasonHeader, colorInitialized - versionID) * 180.0 / Math.PI;
            // The rotation is applied by adding it to the polar angle, and the point is then
            // rebuilt from the same radius.
            angle += currentData;
            pathInstance = versionID + hypotenuse * Math.Cos(angle * Math.PI / 180.0);
            firstOptions = lastData - hypotenuse * Math.Sin(angle * Math.PI / 180.0);
        }

        /// <summary>
        /// Builds a PdfMatrix from the given values and returns whatever that matrix's
        /// RemoveProject reports; no arithmetic is done here.
        /// </summary>
        internal static double UnregisterClient(double[] versionID)
        {
            PdfMatrix matrix = new PdfMatrix(versionID);
            return matrix.RemoveProject();
        }

        /// <summary>
        /// Returns a six-value matrix [a b c d e f] that moves elements 0 and 1 of versionID to the
        /// origin for rotation 0, and rotates by a quarter turn for 90, 180 or 270 using elements 0
        /// to 3 as offsets. Any other rotation value, including -90, returns null, so callers must
        /// check the result.
        /// </summary>
        internal static double[] EnableClient(double[] versionID, int lastData)
        {
            double[] rotatedMatrix = null;
            switch (lastData)
            {
                case 0:
                    rotatedMatrix = new double[] { 1, 0, 0, 1, -versionID[0], -versionID[1] };
                    break;
                case 90:
                    // Example: versionID [0,0,200,300] gives [0 1 -1 0 300 0], which maps (x,y) to
                    // (300 - y, x), so the corner (0,0) lands at (300,0).
                    rotatedMatrix = new double[] { 0, 1, -1, 0, versionID[3], -versionID[0] };
                    break;
                case 180:
                    rotatedMatrix = new double[] { -1, 0, 0, -1, versionID[2], versionID[3] };
                    break;
                case 270:
                    rotatedMatrix = new double[] { 0, -1, 1, 0, -versionID[1], versionID[2] };
                    break;
            }
            return rotatedMatrix;
        }

        /// <summary>
        /// True only when IsPointInRectangle accepts every point; an empty array returns true.
        /// </summary>
        internal static bool ToggleView(PdfStandardRectangle versionID, PdfPoint[] lastData)
        {
            bool result = true;
            for (int index = 0; index < lastData.Length; index++)
            {
                // Once result is false, the && skips any further IsPointInRectangle calls,
                // although the loop still runs to the end of the array.
                result = (result && versionID.IsPointInRectangle(lastData[index]));
            }
            return result;
        }

        /// <summary>
        /// True when the rectangle's CloseConnection returns at least one element for the given
        /// points.
        /// </summary>
        internal static bool CloseConnection(PdfStandardRectangle versionID, PdfPoint[] lastData)
        {
            return (versionID.CloseConnection(lastData).Length > 0);
        }

        /// <summary>
        /// Clips the closed polygon lastData to the box spanned by the two points in versionID, as
        /// in Sutherland–Hodgman: first keep y up to versionID[1].Y, then x up to versionID[1].X,
        /// then y from versionID[0].Y, then x from versionID[0].X. Each pass takes the previous
        /// pass's output. versionID needs at least two points, and an empty polygon stays empty.
        /// </summary>
        internal static PdfPoint[] HideRegistry(PdfPoint[] versionID, PdfPoint[] lastData)
        {
            // The List constructor copies the input array, so the caller's array is never modified
            // by the passes.
            System.Collections.Generic.List<PdfPoint> points = SolutionCollection.RebuildActivity(versionID[1].Y, new System.Collections.Generic.List<PdfPoint>(lastData));
            points = SolutionCollection.RegisterView(versionID[1].X, points);
            points = SolutionCollection.ExtractResource(versionID[0].Y, points);
            points = SolutionCollection.Allocate(versionID[0].X, points);
            return points.ToArray();
        }

        /// <summary>
        /// Keeps the part of the closed polygon lastData whose Y is at most versionID, adding a
        /// point wherever an edge crosses that horizontal line. The last vertex pairs with the
        /// first, so the closing edge is clipped too.
        /// </summary>
        private static System.Collections.Generic.List<PdfPoint> RebuildActivity(double versionID, System.Collections.Generic.List<PdfPoint> lastData)
        {
            System.Collections.Generic.List<PdfPoint> isct = new System.Collections.Generic.List<PdfPoint>();
            for (int i = 0; i < lastData.Count; i++)
            {
                PdfPoint cp1 = lastData[i];
                PdfPoint cp2 = (i == lastData.Count - 1) ? lastData[0] : lastData[i + 1];
                // A vertex lying exactly on the line counts as inside and is kept.
                if (cp1.Y <= versionID)
                {
                    isct.Add(cp1);
                }
                // Strict comparisons mean an edge that only touches the line adds no intersection
                // point, so on-line vertices are not duplicated.
                if ((cp1.Y < versionID && cp2.Y > versionID) || (cp1.Y > versionID && cp2.Y < versionID))
                {
                    // A vertical edge has no finite slope, so SelectBitmap would divide by zero;
                    // its crossing point is simply its own x at the clip y.
                    if (cp1.X == cp2.X)
                    {
                        isct.Add(new PdfPoint(cp1.X, versionID));
                    }
                    else
                    {
                        PdfPoint end = SolutionCollection.ClearStub(versionID, cp1, cp2);
                        isct.Add(end);
                    }
                }
            }
            return isct;
        }

        /// <summary>
        /// Same pass as RebuildActivity but on x: keeps vertices with X at most versionID and
        /// inserts crossings of the vertical line x = versionID.
        /// </summary>
        private static System.Collections.Generic.List<PdfPoint> RegisterView(double versionID, System.Collections.Generic.List<PdfPoint> lastData)
        {
            System.Collections.Generic.List<PdfPoint> isct = new System.Collections.Generic.List<PdfPoint>();
            for (int i = 0; i < lastData.Count; i++)
            {
                PdfPoint cp1 = lastData[i];
                PdfPoint cp2 = (i == lastData.Count - 1) ? lastData[0] : lastData[i + 1];
                if (cp1.X <= versionID)
                {
                    isct.Add(cp1);
                }
                if ((cp1.X < versionID && cp2.X > versionID) || (cp1.X > versionID && cp2.X < versionID))
                {
                    // A horizontal edge crosses at its own y, which is taken directly instead of
                    // going through the slope formula.
                    if (cp1.Y == cp2.Y)
                    {
                        isct.Add(new PdfPoint(versionID, cp1.Y));
                    }
                    else
                    {
                        PdfPoint end = SolutionCollection.RemoveProject(versionID, cp1, cp2);
                        isct.Add(end);
                    }
                }
            }
            return isct;
        }

        /// <summary>
        /// Keeps the side with Y at least versionID; apart from the comparison direction, it
        /// matches RebuildActivity.
        /// </summary>
        private static System.Collections.Generic.List<PdfPoint> ExtractResource(double versionID, System.Collections.Generic.List<PdfPoint> lastData)
        {
            System.Collections.Generic.List<PdfPoint> isct = new System.Collections.Generic.List<PdfPoint>();
            for (int i = 0; i < lastData.Count; i++)
            {
                PdfPoint cp1 = lastData[i];
                PdfPoint cp2 = (i == lastData.Count - 1) ? lastData[0] : lastData[i + 1];
                if (cp1.Y >= versionID)
                {
                    isct.Add(cp1);
                }
                if ((cp1.Y > versionID && cp2.Y < versionID) || (cp1.Y < versionID && cp2.Y > versionID))
                {
                    if (cp1.X == cp2.X)
                    {
                        isct.Add(new PdfPoint(cp1.X, versionID));
                    }
                    else
                    {
                        PdfPoint end = SolutionCollection.ClearStub(versionID, cp1, cp2);
                        isct.Add(end);
                    }
                }
            }
            return isct;
        }

        /// <summary>
        /// Keeps the side with X at least versionID; apart from the comparison direction, it
        /// matches RegisterView.
        /// </summary>
        private static System.Collections.Generic.List<PdfPoint> Allocate(double versionID, System.Collections.Generic.List<PdfPoint> lastData)
        {
            System.Collections.Generic.List<PdfPoint> isct = new System.Collections.Generic.List<PdfPoint>();
            for (int i = 0; i < lastData.Count; i++)
            {
                PdfPoint cp1 = lastData[i];
                PdfPoint cp2 = (i == lastData.Count - 1) ? lastData[0] : lastData[i + 1];
                if (cp1.X >= versionID)
                {
                    isct.Add(cp1);
                }
                if ((cp1.X < versionID && cp2.X > versionID) || (cp1.X > versionID && cp2.X < versionID))
                {
                    if (cp1.Y == cp2.Y)
                    {
                        isct.Add(new PdfPoint(versionID, cp1.Y));
                    }
                    else
                    {
                        PdfPoint end = SolutionCollection.RemoveProject(versionID, cp1, cp2);
                        isct.Add(end);
                    }
                }
            }
            return isct;
        }

        /// <summary>
        /// Point on the line through lastData and colorInitialized at x = versionID, found from y =
        /// a·x + b. Callers only use it when the two x values differ, so the slope is finite.
        /// </summary>
        private static PdfPoint RemoveProject(double versionID, PdfPoint lastData, PdfPoint colorInitialized)
        {
            double a;
            double b;
            SolutionCollection.SelectBitmap(lastData, colorInitialized, out a, out b);
            PdfPoint result = new PdfPoint() { X = versionID, Y = a * versionID + b };
            return result;
        }

        /// <summary>
        /// Point on the line through lastData and colorInitialized at y = versionID, found from x =
        /// (y − b) / a. For example, points (0,0) and (10,20) give a = 2 and b = 0, so y = 5 yields
        /// x = 2.5. Callers reach this only when the y values differ and the x values differ, so a
        /// is never zero here.
        /// </summary>
        private static PdfPoint ClearStub(double versionID, PdfPoint lastData, PdfPoint colorInitialized)
        {
            double a;
            double b;
            SolutionCollection.SelectBitmap(lastData, colorInitialized, out a, out b);
            PdfPoint result = new PdfPoint() { X = (versionID - b) / a, Y = versionID };
            return result;
        }

        /// <summary>
        /// Slope and y-intercept of the line through two points. For example, (1,3) and (3,7) give
        /// slope 4/2 = 2 and intercept (3·3 − 7·1)/2 = 1, so the line is y = 2x + 1. Both values
        /// divide by the x difference, so the points must not share an x.
        /// </summary>
        private static void SelectBitmap(PdfPoint versionID, PdfPoint lastData, out double colorInitialized, out double reasonHeader)
        {
            colorInitialized = (lastData.Y - versionID.Y) / (lastData.X - versionID.X);
            reasonHeader = (versionID.Y * lastData.X - lastData.Y * versionID.X) / (lastData.X - versionID.X);
        }

        /// <summary>
        /// Approximates an elliptical arc with cubic Bézier segments. The ellipse fills the box at
        /// (versionID, lastData) with width colorInitialized and height reasonHeader; the arc
        /// starts at currentData degrees and sweeps pathInstance degrees. The result holds 8 values
        /// per segment: start point, two control points and end point. Angles run toward smaller y,
        /// as in ConnectDatabase.
        /// </summary>
        internal static double[] SelectLine(double versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, double pathInstance)
        {
            double angle;
            int n;
            // A sweep of up to 90 degrees fits one segment; a larger sweep is split into equal
            // pieces of at most 90 degrees each.
            if (Math.Abs(pathInstance) <= 90.0)
            {
                angle = pathInstance;
                n = 1;
            }
            else
            {
                // Example: a 200-degree sweep gives n = ceil(200/90) = 3 segments of 66.67 degrees
                // each.
                n = (int)(Math.Ceiling(Math.Abs(pathInstance) / 90.0));
                angle = pathInstance / n;
            }
            double[] p = new double[n * 8];
            double ax = colorInitialized / 2.0;
            double ay = reasonHeader / 2.0;
            // Half the segment angle in radians.
            double v = (angle * Math.PI / 360.0);
            // Control-handle length as a fraction of the radius: 4/3·(1 − cos v)/sin v. For a
            // 90-degree segment, v = π/4, so h = 4/3 × 0.2929 / 0.7071 ≈ 0.5523.
            double h = Math.Abs(4.0 / 3.0 * (1.0 - Math.Cos(v)) / Math.Sin(v));
            for (int i = 0; i < n; i++)
            {
                double ox = versionID + colorInitialized / 2.0;
                double oy = lastData + reasonHeader / 2.0;
                // Start and end angles of segment i in radians; segments are laid end to end from
                // currentData.
                double a = ((currentData + i * angle) * Math.PI / 180.0);
                double b = ((currentData + (i + 1) * angle) * Math.PI / 180.0);
                double ca = Math.Cos(a);
                double cb = Math.Cos(b);
                double sa = Math.Sin(a);
                double sb = Math.Sin(b);
                // h is an absolute value, so for a negative sweep the handle offsets change sign
                // to keep the handles pointing along the direction of travel.
                if (angle > 0.0)
                {
                    // Start point; the next two pairs are the handles leaving the start and
                    // arriving at the end, followed by the end point.
                    p[8 * i + 0] = ox + ax * ca;
                    p[8 * i + 1] = oy - ay * sa;
                    p[8 * i + 2] = ox + ax * (ca - h * sa);
                    p[8 * i + 3] = oy - ay * (sa + h * ca);
                    p[8 * i + 4] = ox + ax * (cb + h * sb);
                    p[8 * i + 5] = oy - ay * (sb - h * cb);
                    p[8 * i + 6] = ox + ax * cb;
                    p[8 * i + 7] = oy - ay * sb;
                }
                else
                {
                    p[8 * i + 0] = ox + ax * ca;
                    p[8 * i + 1] = oy - ay * sa;
                    p[8 * i + 2] = ox + ax * (ca + h * sa);
                    p[8 * i + 3] = oy - ay * (sa - h * ca);
                    p[8 * i + 4] = ox + ax * (cb - h * sb);
                    p[8 * i + 5] = oy - ay * (sb + h * cb);
                    p[8 * i + 6] = ox + ax * cb;
                    p[8 * i + 7] = oy - ay * sb;
                }
            }
            // Each segment's end point equals the next segment's start point, so consecutive
            // groups join into one arc.
            return p;
        }

        /// <summary>
        /// Writes the cm transforms that map a page of the given rotation (pathInstance) into a
        /// y-down space. Each case first translates by two of the four box values (lastData,
        /// colorInitialized, reasonHeader, currentData), then rotates and/or flips. Rotation values
        /// other than 0, 90, 180, 270 and -90 write nothing.
        /// </summary>
        internal static void BatchBuildDrive(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, int pathInstance)
        {
            if (pathInstance == 0)
            {
                // The identity part of a translation matrix; the two operands that follow it
                // supply e and f before cm closes it.
                ControlFactory.UnregisterClient(versionID, "1 0 0 1 ");
                ControlFactory.EnableClient(versionID, new double[] { lastData, currentData });
                ControlFactory.UnregisterClient(versionID, "cm\n");
                // Flips the y axis after the translation.
                ControlFactory.UnregisterClient(versionID, "1 0 0 -1 0 0 cm\n");
            }
            if (pathInstance == 90)
            {
                ControlFactory.UnregisterClient(versionID, "1 0 0 1 ");
                ControlFactory.EnableClient(versionID, new double[] { lastData, colorInitialized });
                ControlFactory.UnregisterClient(versionID, "cm\n");
                // Quarter-turn rotation, followed by the same y flip used for rotation 0.
                ControlFactory.UnregisterClient(versionID, "0 1 -1 0 0 0 cm\n");
                ControlFactory.UnregisterClient(versionID, "1 0 0 -1 0 0 cm\n");
            }
            if (pathInstance == 180)
            {
                ControlFactory.UnregisterClient(versionID, "1 0 0 1 ");
                ControlFactory.EnableClient(versionID, new double[] { reasonHeader, colorInitialized });
                ControlFactory.UnregisterClient(versionID, "cm\n");

                // A 180-degree turn followed by a y flip equals a single x mirror, diag(-1,-1)
                // times diag(1,-1) = diag(-1,1), so one cm is enough here.
                ControlFactory.UnregisterClient(versionID, "-1 0 0 1 0 0 cm\n");
           }
            // 270 and -90 describe the same orientation and share one branch.
            if ((pathInstance == 270) || (pathInstance == -90))
            {
                ControlFactory.UnregisterClient(versionID, "1 0 0 1 ");
                ControlFactory.EnableClient(versionID, new double[] { reasonHeader, currentData });
                ControlFactory.UnregisterClient(versionID, "cm\n");
                ControlFactory.UnregisterClient(versionID, "0 -1 1 0 0 0 cm\n");
                ControlFactory.UnregisterClient(versionID, "1 0 0 -1 0 0 cm\n");
            }
        }

        /// <summary>
        /// Sets the line width (w).
        /// </summary>
        internal static void UnregisterStub(Stream versionID, double lastData)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData });
            ControlFactory.UnregisterClient(versionID, "w\n");
        }

        /// <summary>
        /// Sets the miter limit (M).
        /// </summary>
        internal static void ReduceComponent(Stream versionID, double lastData)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData });
            ControlFactory.UnregisterClient(versionID, "M\n");
        }

        /// <summary>
        /// Sets the line cap style (J).
        /// </summary>
        internal static void SortImage(Stream versionID, int lastData)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData });
            ControlFactory.UnregisterClient(versionID, "J\n");
        }

        /// <summary>
        /// Sets the line join style (j).
        /// </summary>
        internal static void UncheckAssembly(Stream versionID, int lastData)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData });
            ControlFactory.UnregisterClient(versionID, "j\n");
        }

        /// <summary>
        /// Sets the dash pattern (d) from the dash array lastData and the phase colorInitialized.
        /// </summary>
        internal static void RebuildAssembly(Stream versionID, double[] lastData, double colorInitialized)
        {
            // A null array writes an empty dash array with phase 0, which PDF treats as a solid
            // line.
            if (lastData == null)
            {
                ControlFactory.UnregisterClient(versionID, "[] 0 d\n");
                return;
            }
            ControlFactory.UnregisterClient(versionID, "[");
            ControlFactory.EnableClient(versionID, lastData);
            ControlFactory.UnregisterClient(versionID, "] ");
            ControlFactory.EnableClient(versionID, new double[] { colorInitialized });
            ControlFactory.UnregisterClient(versionID, "d\n");
        }

        /// <summary>
        /// Concatenates the six given values onto the current transformation matrix (cm).
        /// </summary>
        internal static void ShowPlugin(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, double pathInstance, double firstOptions)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData, colorInitialized, reasonHeader, currentData, pathInstance, firstOptions });
            ControlFactory.UnregisterClient(versionID, "cm\n");
        }

        /// <summary>
        /// Applies a named graphics-state resource (gs); lastData must already be a PDF name such
        /// as one starting with a slash.
        /// </summary>
        internal static void CleanServer(Stream versionID, string lastData)
        {
            ControlFactory.UnregisterClient(versionID, lastData);
            ControlFactory.UnregisterClient(versionID, " gs\n");
        }

        /// <summary>
        /// Saves the graphics state (q); each save needs a matching GenerateServer restore later in
        /// the same stream.
        /// </summary>
        internal static void BuildAction(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "q\n");
        }

        /// <summary>
        /// Restores the graphics state saved by the most recent q.
        /// </summary>
        internal static void GenerateServer(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "Q\n");
        }

        /// <summary>
        /// Uses the current path as a nonzero-winding clip and then ends it without painting; the
        /// clip takes effect once n ends the path.
        /// </summary>
        internal static void EnableXmlFile(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "W\nn\n");
        }

        /// <summary>
        /// Same as EnableXmlFile but with the even-odd clip rule (W*).
        /// </summary>
        internal static void EditToolbar(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "W*\nn\n");
        }

        /// <summary>
        /// Selects the stroking colour space (CS) by name.
        /// </summary>
        internal static void DisconnectBookmark(Stream versionID, string lastData)
        {
            ControlFactory.UnregisterClient(versionID, lastData);
            ControlFactory.UnregisterClient(versionID, " CS\n");
        }

        /// <summary>
        /// Selects the non-stroking colour space (cs) by name.
        /// </summary>
        internal static void PublishReference(Stream versionID, string lastData)
        {
            ControlFactory.UnregisterClient(versionID, lastData);
            ControlFactory.UnregisterClient(versionID, " cs\n");
        }

        /// <summary>
        /// Writes the colour components, passing the two integers on to EnableClient as given, and
        /// then the operator text held by the colour space's EnableXmlFile property. The colour
        /// space therefore decides which operator appears; UncheckOptions pairs this with the
        /// stroking space set by DisconnectBookmark.
        /// </summary>
        internal static void CloneProcess(Stream versionID, PdfColorSpace lastData, double[] colorInitialized, int reasonHeader, int currentData)
        {
            ControlFactory.EnableClient(versionID, colorInitialized, reasonHeader, currentData);
            ControlFactory.UnregisterClient(versionID, lastData.EnableXmlFile + "\n");
        }

        /// <summary>
        /// Stroking colour with SCN: optional components first, then an optional name such as a
        /// pattern. A null array or null name is skipped, so passing both as null writes only the
        /// operator.
        /// </summary>
        internal static void Deploy(Stream versionID, PdfColorSpace lastData, string colorInitialized, double[] reasonHeader, int currentData, int pathInstance)
        {
            if (reasonHeader != null)
            {
                ControlFactory.EnableClient(versionID, reasonHeader, currentData, pathInstance);
            }
            if (colorInitialized != null)
            {
                ControlFactory.UnregisterClient(versionID, colorInitialized + " ");
            }
            ControlFactory.UnregisterClient(versionID, "SCN\n");
        }

        /// <summary>
        /// Non-stroking counterpart of CloneProcess: the operator text comes from the colour
        /// space's EditToolbar property.
        /// </summary>
        internal static void ClearPlugin(Stream versionID, PdfColorSpace lastData, double[] colorInitialized, int reasonHeader, int currentData)
        {
            ControlFactory.EnableClient(versionID, colorInitialized, reasonHeader, currentData);
            ControlFactory.UnregisterClient(versionID, lastData.EditToolbar + "\n");
        }

        /// <summary>
        /// Non-stroking counterpart of Deploy, ending with scn; null parts are skipped in the same
        /// way.
        /// </summary>
        internal static void SplitAssistant(Stream versionID, PdfColorSpace lastData, string colorInitialized, double[] reasonHeader, int currentData, int pathInstance)
        {
            if (reasonHeader != null)
            {
                ControlFactory.EnableClient(versionID, reasonHeader, currentData, pathInstance);
            }
            if (colorInitialized != null)
            {
                ControlFactory.UnregisterClient(versionID, colorInitialized + " ");
            }
            ControlFactory.UnregisterClient(versionID, "scn\n");
        }

        /// <summary>
        /// Strokes the current path (S).
        /// </summary>
        internal static void SortWindow(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "S\n");
        }

        /// <summary>
        /// Fills the current path with the nonzero rule (f).
        /// </summary>
        internal static void InsertCommand(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "f\n");
        }

        /// <summary>
        /// Fills the current path with the even-odd rule (f*).
        /// </summary>
        internal static void ShowContext(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "f*\n");
        }

        /// <summary>
        /// Fills with the nonzero rule and then strokes (B).
        /// </summary>
        internal static void SearchDrive(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "B\n");
        }

        /// <summary>
        /// Fills with the even-odd rule and then strokes (B*).
        /// </summary>
        internal static void CheckIcon(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "B*\n");
        }

        /// <summary>
        /// Ends the path without painting (n); clip operators need this to take effect.
        /// </summary>
        internal static void AddTextFile(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "n\n");
        }

        /// <summary>
        /// Paints the named shading resource (sh).
        /// </summary>
        internal static void ChangeComponent(Stream versionID, string lastData)
        {
            ControlFactory.UnregisterClient(versionID, lastData);
            ControlFactory.UnregisterClient(versionID, " sh\n");
        }

        /// <summary>
        /// Closes the current subpath with a straight line to its start (h).
        /// </summary>
        internal static void CloneIcon(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "h\n");
        }

        /// <summary>
        /// Starts a new subpath at (lastData, colorInitialized) with m.
        /// </summary>
        internal static void ConnectDrive(Stream versionID, double lastData, double colorInitialized)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData, colorInitialized });
            ControlFactory.UnregisterClient(versionID, "m\n");
        }

        /// <summary>
        /// Adds a straight segment to (lastData, colorInitialized) with l; a current point must
        /// already exist.
        /// </summary>
        internal static void BatchBuildDatabase(Stream versionID, double lastData, double colorInitialized)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData, colorInitialized });
            ControlFactory.UnregisterClient(versionID, "l\n");
        }

        /// <summary>
        /// Adds a cubic Bézier curve (c) with two control points followed by the end point.
        /// </summary>
        internal static void DisablePane(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, double pathInstance, double firstOptions)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData, colorInitialized, reasonHeader, currentData, pathInstance, firstOptions });
            ControlFactory.UnregisterClient(versionID, "c\n");
        }

        /// <summary>
        /// Curve using v, where the current point serves as the first control point; the values are
        /// the second control point and the end point.
        /// </summary>
        internal static void SelectView(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData, colorInitialized, reasonHeader, currentData });
            ControlFactory.UnregisterClient(versionID, "v\n");
        }

        /// <summary>
        /// Curve using y, where the end point doubles as the second control point; the values are
        /// the first control point and the end point.
        /// </summary>
        internal static void UncheckConnection(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData, colorInitialized, reasonHeader, currentData });
            ControlFactory.UnregisterClient(versionID, "y\n");
        }

        /// <summary>
        /// Writes a single open segment from the first point to the second; nothing is painted
        /// here.
        /// </summary>
        internal static void EditView(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData)
        {
            SolutionCollection.ConnectDrive(versionID, lastData, colorInitialized);
            SolutionCollection.BatchBuildDatabase(versionID, reasonHeader, currentData);
        }

        /// <summary>
        /// Outlines a rectangle at (lastData, colorInitialized) with width reasonHeader and height
        /// currentData, rotated by pathInstance degrees about its first corner. That corner is the
        /// rotation centre, so it is written as is while the other three corners are rotated.
        /// Example: a 10 × 5 rectangle at the origin rotated by 90 has corners (0,0), (0,-10),
        /// (5,-10) and (5,0). The subpath is closed with h but not painted.
        /// </summary>
        internal static void CheckEditor(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, double pathInstance)
        {
            double ax, ay;
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, lastData + reasonHeader, colorInitialized, pathInstance, out ax, out ay);

            double bx, by;
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, lastData + reasonHeader, colorInitialized + currentData, pathInstance, out bx, out by);

            double cx, cy;
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, lastData, colorInitialized + currentData, pathInstance, out cx, out cy);

            SolutionCollection.ConnectDrive(versionID, lastData, colorInitialized);   // m
            SolutionCollection.BatchBuildDatabase(versionID, ax, ay);     // l
            SolutionCollection.BatchBuildDatabase(versionID, bx, by);
            SolutionCollection.BatchBuildDatabase(versionID, cx, cy);
            SolutionCollection.CloneIcon(versionID);     //h
        }

        /// <summary>
        /// Outlines a rounded rectangle at (lastData, colorInitialized) of size reasonHeader ×
        /// currentData. Each corner is cut back by half of pathInstance along x and half of
        /// firstOptions along y. The whole outline is rotated by userDataAvailable degrees about
        /// the corner (lastData, colorInitialized).
        /// </summary>
        internal static void ViewDialog(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, double pathInstance, double firstOptions, double userDataAvailable)
        {
            // Corners a, b, c and d go counter-clockwise in y-up terms, starting at the origin
            // corner.
            double ax = lastData;
            double ay = colorInitialized;
            double bx = lastData + reasonHeader;
            double by = colorInitialized;
            double cx = lastData + reasonHeader;
            double cy = colorInitialized + currentData;
            double dx = lastData;
            double dy = colorInitialized + currentData;

            // e1 to e8 are where the straight edges stop short of each corner: two points per
            // corner, one on each adjoining edge.
            double e1x = ax + pathInstance/2;
            double e1y = ay;
            double e2x = bx - pathInstance/2;
            double e2y = by;
            double e3x = bx;
            double e3y = by + firstOptions/2;
            double e4x = cx;
            double e4y = cy - firstOptions/2;
            double e5x = cx - pathInstance/2;
            double e5y = cy;
            double e6x = dx + pathInstance/2;
            double e6y = dy;
            double e7x = dx;
            double e7y = dy - firstOptions/2;
            double e8x = ax;
            double e8y = ay + firstOptions/2;

            // Corner a is the rotation centre and stays fixed, so it is not passed through
            // ConnectDatabase; every other point is rotated.
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, bx, by, userDataAvailable, out bx, out by);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, cx, cy, userDataAvailable, out cx, out cy);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, dx, dy, userDataAvailable, out dx, out dy);

            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e1x, e1y, userDataAvailable, out e1x, out e1y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e2x, e2y, userDataAvailable, out e2x, out e2y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e3x, e3y, userDataAvailable, out e3x, out e3y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e4x, e4y, userDataAvailable, out e4x, out e4y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e5x, e5y, userDataAvailable, out e5x, out e5y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e6x, e6y, userDataAvailable, out e6x, out e6y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e7x, e7y, userDataAvailable, out e7x, out e7y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e8x, e8y, userDataAvailable, out e8x, out e8y);

            // Path order: move to e1, then for each corner draw a straight edge and a y curve that
            // uses the corner itself as control point. The last curve returns to e1, and no close
            // operator is written.
            SolutionCollection.ConnectDrive(versionID, e1x, e1y);   // m
            SolutionCollection.BatchBuildDatabase(versionID, e2x, e2y);     //l
            SolutionCollection.UncheckConnection(versionID, bx, by, e3x, e3y);   // v

            SolutionCollection.BatchBuildDatabase(versionID, e4x, e4y);     //l
            SolutionCollection.UncheckConnection(versionID, cx, cy, e5x, e5y);   // v

            SolutionCollection.BatchBuildDatabase(versionID, e6x, e6y);     //l
            SolutionCollection.UncheckConnection(versionID, dx, dy, e7x, e7y);   // v

            SolutionCollection.BatchBuildDatabase(versionID, e8x, e8y);     //l
            SolutionCollection.UncheckConnection(versionID, ax, ay, e1x, e1y);   // v
        }

        /// <summary>
        /// Outlines a rounded rectangle like ViewDialog, but each corner is a cubic c curve. The
        /// corner radii are half of pathInstance along x and half of firstOptions along y, and the
        /// outline is rotated by userDataAvailable degrees about (lastData, colorInitialized).
        /// </summary>
        internal static void RemoveDomain(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, double pathInstance, double firstOptions, double userDataAvailable)
        {
            // Handles are placed at 0.55 of the corner radius from the corner's end points, close
            // to the usual quarter-circle Bézier factor.
            double KAPPA = 0.55;
            double w = pathInstance / 2.0;
            double h = firstOptions / 2.0;

            // Example: origin (0,0), size 100 × 50, pathInstance 20 and firstOptions 10 give w =
            // 10 and h = 5. The start a is (10,0), b is (90,0), the first curve uses control
            // points (95.5,0) and (100,2.25), and it ends at e1 (100,5).
            double ax = lastData + w;
            double ay = colorInitialized;
            double bx = lastData + reasonHeader - w;
            double by = colorInitialized;
            double cx = bx + KAPPA * w;
            double cy = colorInitialized;
            double dx = lastData + reasonHeader;
            double dy = colorInitialized + h - KAPPA * h;
            double e1x = lastData + reasonHeader;
            double e1y = colorInitialized + h;
            double e2x = lastData + reasonHeader;
            double e2y = colorInitialized + currentData - h;
            double e3x = lastData + reasonHeader;
            double e3y = e2y + KAPPA * h;
            double e4x = lastData + reasonHeader - w + KAPPA * w;
            double e4y = colorInitialized + currentData;
            double e5x = lastData + reasonHeader - w;
            double e5y = colorInitialized + currentData;
            double e6x = lastData + w;
            double e6y = colorInitialized + currentData;
            double e7x = e6x - KAPPA * w;
            double e7y = colorInitialized + currentData;
            double e8x = lastData;
            double e8y = colorInitialized + currentData - h + KAPPA * h;
            double e9x = lastData;
            double e9y = colorInitialized + currentData - h;
            double e10x = lastData;
            double e10y = colorInitialized + h;
            double e11x = lastData;
            double e11y = colorInitialized + h - KAPPA * h;
            double e12x = lastData + w - KAPPA * w;
            double e12y = colorInitialized;
            // e13 equals a, so the final curve returns to the start point.
            double e13x = lastData + w;
            double e13y = colorInitialized;

            SolutionCollection.ConnectDatabase(lastData, colorInitialized, ax, ay, userDataAvailable, out ax, out ay);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, bx, by, userDataAvailable, out bx, out by);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, cx, cy, userDataAvailable, out cx, out cy);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, dx, dy, userDataAvailable, out dx, out dy);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e1x, e1y, userDataAvailable, out e1x, out e1y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e2x, e2y, userDataAvailable, out e2x, out e2y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e3x, e3y, userDataAvailable, out e3x, out e3y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e4x, e4y, userDataAvailable, out e4x, out e4y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e5x, e5y, userDataAvailable, out e5x, out e5y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e6x, e6y, userDataAvailable, out e6x, out e6y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e7x, e7y, userDataAvailable, out e7x, out e7y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e8x, e8y, userDataAvailable, out e8x, out e8y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e9x, e9y, userDataAvailable, out e9x, out e9y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e10x, e10y, userDataAvailable, out e10x, out e10y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e11x, e11y, userDataAvailable, out e11x, out e11y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e12x, e12y, userDataAvailable, out e12x, out e12y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e13x, e13y, userDataAvailable, out e13x, out e13y);

            // Move, then alternate edge and corner curve four times; no h or paint operator
            // follows.
            SolutionCollection.ConnectDrive(versionID, ax, ay); // m
            SolutionCollection.BatchBuildDatabase(versionID, bx, by); // l
            SolutionCollection.DisablePane(versionID, cx, cy, dx, dy, e1x, e1y);  // c
            SolutionCollection.BatchBuildDatabase(versionID, e2x, e2y); // l
            SolutionCollection.DisablePane(versionID, e3x, e3y, e4x, e4y, e5x, e5y); // c
            SolutionCollection.BatchBuildDatabase(versionID, e6x, e6y); // l
            SolutionCollection.DisablePane(versionID, e7x, e7y, e8x, e8y, e9x, e9y); // c
            SolutionCollection.BatchBuildDatabase(versionID, e10x, e10y); // l
            SolutionCollection.DisablePane(versionID, e11x, e11y, e12x, e12y, e13x, e13y); // c
        }

        /// <summary>
        /// Writes a closed polygon from a flat array x0,y0,x1,y1,...: a move to the first pair, a
        /// line to each later pair, then h. The array needs at least two values and an even length,
        /// or indexing i + 1 runs past the end.
        /// </summary>
        internal static void PublishActivity(Stream versionID, double[] lastData)
        {
            SolutionCollection.ConnectDrive(versionID, lastData[0], lastData[1]);
            for (int i = 2; i < lastData.Length; i += 2)
            {
                SolutionCollection.BatchBuildDatabase(versionID, lastData[i], lastData[i + 1]);
            }
            SolutionCollection.CloneIcon(versionID);
        }

        /// <summary>
        /// Writes each polygon as its own closed subpath in one path, so a later fill with the
        /// even-odd rule can cut holes.
        /// </summary>
        internal static void RebuildAction(Stream versionID, double[][] lastData)
        {
            for (int i = 0; i < lastData.Length; i++)
            {
                SolutionCollection.PublishActivity(versionID, lastData[i]);
            }
        }

        /// <summary>
        /// Outlines an ellipse filling the box at (lastData, colorInitialized) of size reasonHeader
        /// × currentData with four cubic curves, rotated by pathInstance degrees about the box's
        /// origin corner. It starts at the middle of the right side and passes through the
        /// top-centre (y + height), left-middle and bottom-centre before returning to the start. No
        /// close or paint operator is written.
        /// </summary>
        internal static void IncreaseAssistant(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, double pathInstance)
        {
            /* Bezier cubic curve start */
            double KAPPA = 0.55;
            double rx = reasonHeader / 2.0;
            double ry = currentData / 2.0;

            // Start point a is at the right side, half the height up; e9 repeats it so the last
            // curve ends where the path began.
            double ax = lastData + reasonHeader;
            double ay = colorInitialized + ry;

            double bx = lastData + reasonHeader;
            double by = colorInitialized + ry + KAPPA * ry;

            double cx = lastData + rx + KAPPA * rx;
            double cy = colorInitialized + currentData;

            double dx = lastData + rx;
            double dy = colorInitialized + currentData;

            double e1x = lastData + rx - KAPPA * rx;
            double e1y = colorInitialized + currentData;

            double e2x = lastData;
            double e2y = colorInitialized + ry + KAPPA * ry;

            double e3x = lastData;
            double e3y = colorInitialized + ry;

            double e4x = lastData;
            double e4y = colorInitialized + ry - KAPPA * ry;

            double e5x = lastData + rx - KAPPA * rx;
            double e5y = colorInitialized;

            double e6x = lastData + rx;
            double e6y = colorInitialized;

            double e7x = lastData + rx + KAPPA * rx;
            double e7y = colorInitialized;

            double e8x = lastData + reasonHeader;
            double e8y = colorInitialized + ry - KAPPA * ry;

            double e9x = lastData + reasonHeader;
            double e9y = colorInitialized + ry;

            /* Bezier cubic curve end */

            SolutionCollection.ConnectDatabase(lastData, colorInitialized, ax, ay, pathInstance, out ax, out ay);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, bx, by, pathInstance, out bx, out by);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, cx, cy, pathInstance, out cx, out cy);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, dx, dy, pathInstance, out dx, out dy);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e1x, e1y, pathInstance, out e1x, out e1y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e2x, e2y, pathInstance, out e2x, out e2y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e3x, e3y, pathInstance, out e3x, out e3y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e4x, e4y, pathInstance, out e4x, out e4y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e5x, e5y, pathInstance, out e5x, out e5y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e6x, e6y, pathInstance, out e6x, out e6y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e7x, e7y, pathInstance, out e7x, out e7y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e8x, e8y, pathInstance, out e8x, out e8y);
            SolutionCollection.ConnectDatabase(lastData, colorInitialized, e9x, e9y, pathInstance, out e9x, out e9y);

            // Four c curves each use two control points and one end point from the rotated set.
            SolutionCollection.ConnectDrive(versionID, ax, ay); // m
            SolutionCollection.DisablePane(versionID, bx, by, cx, cy, dx, dy);  // c
            SolutionCollection.DisablePane(versionID, e1x, e1y, e2x, e2y, e3x, e3y);// c
            SolutionCollection.DisablePane(versionID, e4x, e4y, e5x, e5y, e6x, e6y);// c
            SolutionCollection.DisablePane(versionID, e7x, e7y, e8x, e8y, e9x, e9y);// c
        }

        /// <summary>
        /// Writes an elliptical arc in the box at (lastData, colorInitialized) of size reasonHeader
        /// × currentData. The arc starts at pathInstance degrees, sweeps firstOptions degrees, and
        /// is rotated by userDataAvailable about the box origin; segments are built as in
        /// SelectLine. childContainer is compared with SelectMode values, and together with
        /// variable it decides how the path begins and whether it is closed.
        /// </summary>
        internal static void ResolveTemplate(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, double pathInstance, double firstOptions, double userDataAvailable, int childContainer, bool variable)
        {
            double angle;
            int n;

            if (Math.Abs(firstOptions) <= 90.0)
            {
                angle = firstOptions;
                n = 1;
            }
            else
            {
                n = (int)(Math.Ceiling(Math.Abs(firstOptions) / 90.0));
                angle = firstOptions / n;
            }

            double rx = reasonHeader / 2.0;
            double ry = currentData / 2.0;
            double v = (angle * Math.PI / 360.0);
            double h = Math.Abs(4.0 / 3.0 * (1.0 - Math.Cos(v)) / Math.Sin(v));

            bool first = true;
            double[] p = null;
            for (int i = 0; i < n; i++)
            {
                // Ellipse centre; it is recomputed on every pass because the rotation below
                // overwrites ax and ay.
                double ax = lastData + reasonHeader / 2.0;
                double ay = colorInitialized + currentData / 2.0;
                double a = ((pathInstance + i * angle) * Math.PI / 180.0);
                double b = ((pathInstance + (i + 1) * angle) * Math.PI / 180.0);
                double ca = Math.Cos(a);
                double cb = Math.Cos(b);
                double sa = Math.Sin(a);
                double sb = Math.Sin(b);

                if (angle > 0.0)
                {
                    p = new double[] { ax + rx * ca, ay - ry * sa, ax + rx * (ca - h * sa), ay - ry * (sa + h * ca), 
                                        ax + rx * (cb + h * sb), ay - ry * (sb - h * cb), ax + rx * cb, ay - ry * sb };
                }
                else
                {
                    p = new double[] { ax + rx * ca, ay - ry * sa, ax + rx * (ca + h * sa), ay - ry * (sa - h * ca), 
                                        ax + rx * (cb - h * sb), ay - ry * (sb + h * cb), ax + rx * cb, ay - ry * sb };
                }

                // The centre and all four points of this segment are rotated about the box's
                // origin corner, not about the centre.
                SolutionCollection.ConnectDatabase(lastData, colorInitialized, ax, ay, userDataAvailable, out ax, out ay);
                SolutionCollection.ConnectDatabase(lastData, colorInitialized, p[0], p[1], userDataAvailable, out p[0], out p[1]);
                SolutionCollection.ConnectDatabase(lastData, colorInitialized, p[2], p[3], userDataAvailable, out p[2], out p[3]);
                SolutionCollection.ConnectDatabase(lastData, colorInitialized, p[4], p[5], userDataAvailable, out p[4], out p[5]);
                SolutionCollection.ConnectDatabase(lastData, colorInitialized, p[6], p[7], userDataAvailable, out p[6], out p[7]);

                // Only the first segment needs a starting operator; later segments continue from
                // the previous curve's end point.
                if (first)
                {
                    switch (childContainer)
                    {
                        case (int)SelectMode.None:
                        case (int)SelectMode.Fill:
                        case (int)SelectMode.Toolbar:
                            // With Toolbar and variable set, the arc joins an existing path with a
                            // line to its start instead of beginning a new subpath. Mode values
                            // not listed in the switch write no starting operator at all.
                            if ((childContainer == (int)SelectMode.Toolbar) && variable)
                            {
                                SolutionCollection.BatchBuildDatabase(versionID, p[0], p[1]);
                            }
                            else
                            {
                                SolutionCollection.ConnectDrive(versionID, p[0], p[1]);  //m
                            }
                            break;
                        // Stroke mode begins at the ellipse centre and draws a line to the arc
                        // start, which gives the arc a radius edge (a pie shape).
                        case (int)SelectMode.Stroke:
                            SolutionCollection.ConnectDrive(versionID, ax, ay);  // m
                            SolutionCollection.BatchBuildDatabase(versionID, p[0], p[1]); //l
                            break;
                    }
                    first = false;
                }
                // Each segment adds one c curve from its two handles to its end point.
                SolutionCollection.DisablePane(versionID, p[2], p[3], p[4], p[5], p[6], p[7]); // c
            }
            // Stroke, Fill, and Toolbar with variable close the subpath; None, and Toolbar without
            // variable, leave it open.
            if ((childContainer == (int)SelectMode.Stroke) || (childContainer == (int)SelectMode.Fill) ||
                ((childContainer == (int)SelectMode.Toolbar) && variable))
            {
                SolutionCollection.CloneIcon(versionID);
            }
        }

        /// <summary>
        /// Writes the same arc as ResolveTemplate, but from its end back to its start, so it can
        /// trace the return side of a shape. When childContainer is true, the path continues from
        /// the current point with no move and no leading end point.
        /// </summary>
        internal static void QuoteMenuItem(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, double pathInstance, double firstOptions, double userDataAvailable, bool childContainer)
        {
            double angle;
            int n;
            if (Math.Abs(firstOptions) <= 90.0)
            {
                angle = firstOptions;
                n = 1;
            }
            else
            {
                n = (int)(Math.Ceiling(Math.Abs(firstOptions) / 90.0));
                angle = firstOptions / n;
            }
            double rx = reasonHeader / 2.0;
            double ry = currentData / 2.0;
            double v = (angle * Math.PI / 360.0);
            double h = Math.Abs(4.0 / 3.0 * (1.0 - Math.Cos(v)) / Math.Sin(v));

            System.Collections.Generic.List<double> ctrlPoints = new System.Collections.Generic.List<double>();
            bool first = true;
            double[] p = null;
            for (int i = 0; i < n; i++)
            {
                double ax = lastData + reasonHeader / 2.0;
                double ay = colorInitialized + currentData / 2.0;
                double a = ((pathInstance + i * angle) * Math.PI / 180.0);
                double b = ((pathInstance + (i + 1) * angle) * Math.PI / 180.0);
                double ca = Math.Cos(a);
                double cb = Math.Cos(b);
                double sa = Math.Sin(a);
                double sb = Math.Sin(b);

                if (angle > 0.0)
                {
                    p = new double[] { ax + rx * ca, ay - ry * sa, ax + rx * (ca - h * sa), ay - ry * (sa + h * ca), 
                                        ax + rx * (cb + h * sb), ay - ry * (sb - h * cb), ax + rx * cb, ay - ry * sb };
                }
                else
                {
                    p = new double[] { ax + rx * ca, ay - ry * sa, ax + rx * (ca + h * sa), ay - ry * (sa - h * ca), 
                                        ax + rx * (cb - h * sb), ay - ry * (sb + h * cb), ax + rx * cb, ay - ry * sb };
                }

                SolutionCollection.ConnectDatabase(lastData, colorInitialized, ax, ay, userDataAvailable, out ax, out ay);
                SolutionCollection.ConnectDatabase(lastData, colorInitialized, p[0], p[1], userDataAvailable, out p[0], out p[1]);
                SolutionCollection.ConnectDatabase(lastData, colorInitialized, p[2], p[3], userDataAvailable, out p[2], out p[3]);
                SolutionCollection.ConnectDatabase(lastData, colorInitialized, p[4], p[5], userDataAvailable, out p[4], out p[5]);
                SolutionCollection.ConnectDatabase(lastData, colorInitialized, p[6], p[7], userDataAvailable, out p[6], out p[7]);
                // Coordinates are stored y before x because the whole list is reversed later,
                // which turns each pair back into x, y.
                if (first)
                {
                    ctrlPoints.Add(p[1]);
                    ctrlPoints.Add(p[0]);
                    first = false;
                }
                ctrlPoints.Add(p[3]);
                ctrlPoints.Add(p[2]);
                ctrlPoints.Add(p[5]);
                ctrlPoints.Add(p[4]);
                ctrlPoints.Add(p[7]);
                ctrlPoints.Add(p[6]);
            }
            // Drops the last pair added, which is the arc's final end point. After reversal that
            // is the would-be starting point, so the list begins with the first control point.
            if (childContainer)
            {
                ctrlPoints.RemoveRange((ctrlPoints.Count - 2), 2);
            }
            // Example with one segment: [y0,x0,y1,x1,y2,x2,y3,x3] becomes
            // [x3,y3,x2,y2,x1,y1,x0,y0], so the path moves to the end point and curves back
            // through the handles in reverse order to the start.
            ctrlPoints.Reverse();

            int pointindex = 0;
            // Without childContainer the list holds 2 + 6n values: one move pair, then six values
            // per curve. With it, the list holds exactly 6n values, all used for curves.
            if (!childContainer)
            {
                SolutionCollection.ConnectDrive(versionID, ctrlPoints[pointindex++], ctrlPoints[pointindex++]); //m
            }
            // Each pass consumes one reversed segment: two control points and the end point.
            while (pointindex < ctrlPoints.Count)
            {
                SolutionCollection.DisablePane(versionID, ctrlPoints[pointindex], ctrlPoints[pointindex + 1],
                                    ctrlPoints[pointindex + 2], ctrlPoints[pointindex + 3],
                                    ctrlPoints[pointindex + 4], ctrlPoints[pointindex + 5]); // c
                pointindex += 6;
            }
        }

        /// <summary>
        /// Writes one open subpath made of a move and a single cubic curve.
        /// </summary>
        internal static void BuildStore(Stream versionID, double lastData, double colorInitialized, double reasonHeader, double currentData, double pathInstance, double firstOptions, double userDataAvailable, double childContainer)
        {
            SolutionCollection.ConnectDrive(versionID, lastData, colorInitialized); //m
            SolutionCollection.DisablePane(versionID, reasonHeader, currentData, pathInstance, firstOptions, userDataAvailable, childContainer);  // c
        }

        /// <summary>
        /// Writes a closed path from a flat array: a move to the first pair, then one c curve for
        /// each following group of six values, then h. The length must be 2 plus a multiple of 6.
        /// </summary>
        internal static void NavigateNode(Stream versionID, double[] lastData)
        {
            SolutionCollection.ConnectDrive(versionID, lastData[0], lastData[1]);
            for (int i = 2; i < lastData.Length; i += 6)
            {
                SolutionCollection.DisablePane(versionID, lastData[i], lastData[i + 1], lastData[i + 2],
                    lastData[i + 3], lastData[i + 4], lastData[i + 5]);
            }
            SolutionCollection.CloneIcon(versionID);
        }

        /// <summary>
        /// Draws the XObject named lastData in an isolated graphics state. The object is rotated by
        /// firstOptions degrees and scaled by userDataAvailable × childContainer, with variable and
        /// addressInitialized used as sign factors; a value of -1 mirrors that axis.
        /// colorInitialized and reasonHeader give the position, and currentData and pathInstance
        /// are the offsets used to move the origin when mirroring.
        /// </summary>
        internal static void UncheckOptions(Stream versionID, string lastData, double colorInitialized, double reasonHeader, double currentData, double pathInstance, double firstOptions, double userDataAvailable, double childContainer, int variable, int addressInitialized, bool categoryCollection)
        {

            // The angle is negated so the sine and cosine below describe a rotation in the
            // direction this matrix needs.
            firstOptions = -firstOptions;
            double a = Math.Sin((Math.PI * firstOptions) / 180.0);
            double b = Math.Cos((Math.PI * firstOptions) / 180.0);

            // Default origin: the position shifted by pathInstance along the rotated y axis. With
            // angle 0 this is (colorInitialized, reasonHeader + pathInstance).
            double flipX = colorInitialized - pathInstance * a;
            double flipY = reasonHeader + pathInstance * b;

            // Mirroring on both axes moves the origin to the rotated far corner along x. The angle
            // passed here is the original angle, since firstOptions was already negated.
            if ((variable == -1) && (addressInitialized == -1))
            {
                SolutionCollection.ConnectDatabase(colorInitialized, reasonHeader, colorInitialized + currentData, reasonHeader, -firstOptions,
                    out flipX, out flipY);
            }
            else if (variable == -1)
            {
                // With only variable set to -1, the origin stays at the unshifted position.
                flipX = colorInitialized;
                flipY = reasonHeader;
            }
            else if (addressInitialized == -1)
            {
                // With only addressInitialized set to -1, the origin moves to the rotated corner
                // offset by both currentData and pathInstance.
                SolutionCollection.ConnectDatabase(colorInitialized, reasonHeader, colorInitialized + currentData, reasonHeader + pathInstance, -firstOptions,
                    out flipX, out flipY);
            }

            // Saves the state so the colour and both cm changes are undone by the Q written at the
            // end.
            ControlFactory.UnregisterClient(versionID, "q\n");

            // When requested, both colour spaces are set to DeviceGray with value 0, which is
            // black, before drawing.
            if (categoryCollection)
            {
                SolutionCollection.PublishReference(versionID, "/DeviceGray");
                SolutionCollection.ClearPlugin(versionID, PdfGrayColorSpace.Instance, new double[] {0}, 0, 1);
                SolutionCollection.DisconnectBookmark(versionID, "/DeviceGray");
                SolutionCollection.CloneProcess(versionID, PdfGrayColorSpace.Instance, new double[] { 0.0 }, 0, 1);
            }

            // Rotation plus translation; with angle 0 this is [1 0 -0 1 flipX flipY].
            ControlFactory.EnableClient(versionID, new double[] { b, a, -a, b, flipX, flipY });
            ControlFactory.UnregisterClient(versionID, "cm\n");
            // Scale step: with both signs 1, unit-square point (0,1) maps to (0, -childContainer)
            // and then, at angle 0, to (x, y + pathInstance − childContainer). So when
            // childContainer equals pathInstance, the object spans from y to y + pathInstance with
            // its top row at y.
            ControlFactory.EnableClient(versionID, new double[] { userDataAvailable * addressInitialized, 0.0, 0.0, -childContainer * variable, 0.0, 0.0 });
            ControlFactory.UnregisterClient(versionID, "cm\n");
            // Paints the object and restores the state in a single write.
            ControlFactory.UnregisterClient(versionID, lastData + " Do\nQ\n");
        }

        /// <summary>
        /// Writes one complete text object: begin and matrix settings, font and size, the glyph
        /// array, then ET. It needs no surrounding BT, because ShowTeltanex opens one.
        /// </summary>
        internal static void DisableDeployment(Stream versionID, byte[] lastData, string colorInitialized, double reasonHeader, int currentData, double pathInstance, double firstOptions, double userDataAvailable, double childContainer, double variable)
        {
            SolutionCollection.ShowTeltanex(versionID, currentData, pathInstance, firstOptions, userDataAvailable, childContainer, variable);
            SolutionCollection.ToggleMethod(versionID, colorInitialized, reasonHeader); // Tf
            SolutionCollection.EnableProject(versionID, lastData);  // TJ
            SolutionCollection.UncheckToolbox(versionID); // ET
        }

        /// <summary>
        /// Opens a text object and sets its matrix, render mode (lastData), character spacing
        /// (colorInitialized) and horizontal scale (reasonHeader). currentData and pathInstance
        /// give the text origin, and firstOptions the rotation in degrees.
        /// </summary>
        internal static void ShowTeltanex(Stream versionID, int lastData, double colorInitialized, double reasonHeader, double currentData, double pathInstance, double firstOptions)
        {
            firstOptions = -firstOptions;
            double a = Math.Sin((Math.PI * firstOptions) / 180.0);
            double b = Math.Cos((Math.PI * firstOptions) / 180.0);
            ControlFactory.UnregisterClient(versionID, "BT\n");
            // The matrix [cos, sin, sin, -cos] both rotates and mirrors y. With angle 0 it is [1 0
            // 0 -1 x y], which turns glyphs upside down relative to a y-up space.
            ControlFactory.EnableClient(versionID, new double[] { b, a, a, -b, currentData, pathInstance });
            ControlFactory.UnregisterClient(versionID, "Tm\n");
            // The render mode integer is written as text through ToString, not through the numeric
            // operand writer.
            ControlFactory.UnregisterClient(versionID, lastData.ToString() + " Tr\n");
            SolutionCollection.FormatForm(versionID, colorInitialized);
            SolutionCollection.ShowReference(versionID, reasonHeader);
        }

        /// <summary>
        /// Sets the text render mode (Tr), passing the value on as a long array through
        /// ControlFactory.ToggleView.
        /// </summary>
        internal static void AllocateReference(Stream versionID, int lastData)
        {
            ControlFactory.ToggleView(versionID, new long[] { lastData });
            ControlFactory.UnregisterClient(versionID, "Tr\n");
        }

        /// <summary>
        /// Writes every byte of lastData as the contents of a TJ array.
        /// </summary>
        internal static void EnableProject(Stream versionID, byte[] lastData)
        {
            SolutionCollection.EnableProject(versionID, lastData, lastData.Length);
        }

        /// <summary>
        /// Wraps the first colorInitialized bytes of lastData in brackets and ends with TJ. The
        /// bytes are written exactly as given, so they must already be valid array contents, such
        /// as encoded strings and spacing numbers.
        /// </summary>
        internal static void EnableProject(Stream versionID, byte[] lastData, int colorInitialized)
        {
            // The opening bracket is written straight to the stream; nothing in this method adds
            // its own separators between the parts.
            versionID.WriteByte((byte)'[');
            versionID.Write(lastData, 0, colorInitialized);
            ControlFactory.UnregisterClient(versionID, "] TJ\n");
        }

        /// <summary>
        /// Sets the word spacing (Tw).
        /// </summary>
        internal static void PublishMethod(Stream versionID, double lastData)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData });
            ControlFactory.UnregisterClient(versionID, "Tw\n");
        }

        /// <summary>
        /// Moves to the start of the next text line, offset by the two values (Td).
        /// </summary>
        internal static void JoinResource(Stream versionID, double lastData, double colorInitialized)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData, colorInitialized });
            ControlFactory.UnregisterClient(versionID, "Td\n");
        }

        /// <summary>
        /// Selects the font resource lastData at size colorInitialized (Tf); the name must include
        /// its leading slash.
        /// </summary>
        internal static void ToggleMethod(Stream versionID, string lastData, double colorInitialized)
        {
            ControlFactory.UnregisterClient(versionID, lastData + " ");
            ControlFactory.EnableClient(versionID, new double[] { colorInitialized });
            ControlFactory.UnregisterClient(versionID, "Tf\n");
        }

        /// <summary>
        /// Closes the text object opened by BT.
        /// </summary>
        internal static void UncheckToolbox(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "ET\n");
        }

        /// <summary>
        /// Sets the character spacing (Tc).
        /// </summary>
        internal static void FormatForm(Stream versionID, double lastData)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData });
            ControlFactory.UnregisterClient(versionID, "Tc\n");
        }

        /// <summary>
        /// Sets the horizontal scaling percentage (Tz).
        /// </summary>
        internal static void ShowReference(Stream versionID, double lastData)
        {
            ControlFactory.EnableClient(versionID, new double[] { lastData });
            ControlFactory.UnregisterClient(versionID, "Tz\n");
        }

        /// <summary>
        /// Opens a marked-content sequence (BMC) for the given tag. The name is passed through
        /// TeltanexQueue.HideRegistry along with a flag saying whether it already starts with a
        /// slash. Each BMC needs a matching CleanContext call.
        /// </summary>
        internal static void ShowAssistant(Stream versionID, string lastData)
        {
            string taggedName = TeltanexQueue.HideRegistry(lastData, lastData.StartsWith("/"));
            ControlFactory.UnregisterClient(versionID, taggedName + " BMC\n");
        }

        /// <summary>
        /// Opens marked content with a property list (BDC): the tag name, then the dictionary
        /// written inline, then the operator.
        /// </summary>
        internal static void ShowAssistant(Stream versionID, string lastData, Core.Cos.PdfCosDictionary colorInitialized)
        {
            string taggedName = TeltanexQueue.HideRegistry(lastData, lastData.StartsWith("/"));
            ControlFactory.UnregisterClient(versionID, taggedName + " ");
            // The dictionary writes itself through a GroupSet that wraps the same stream, so its
            // text lands between the tag and BDC.
            GroupSet groupSet = new GroupSet(PdfEnableMode.None, versionID, new FileInfo(), false);
            colorInitialized.SelectView(groupSet, 0L);
            ControlFactory.UnregisterClient(versionID, " BDC\n");
        }

        /// <summary>
        /// Opens marked content for optional content, using the property name lastData under the OC
        /// tag; it must be closed with CleanContext.
        /// </summary>
        internal static void RebuildDeployment(Stream versionID, string lastData)
        {
            ControlFactory.UnregisterClient(versionID, "/OC " + lastData + " BDC\n");
        }

        /// <summary>
        /// Ends the innermost open marked-content sequence (EMC); calls must balance the BMC and
        /// BDC writes.
        /// </summary>
        internal static void CleanContext(Stream versionID)
        {
            ControlFactory.UnregisterClient(versionID, "EMC\n");
        }
    }

}
