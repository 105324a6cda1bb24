/*
 * Writes shapes, text and drawing settings to a Stream, and also provides geometry helpers. The
 * helpers rotate a point, build a six-number transform for a right-angle rotation, clip a polygon
 * to an axis-aligned box, and split an elliptical arc into segments of at most 90 degrees. The
 * writers pass numbers to Dialog.NavigateForm and fixed strings from CommanselneNoer.TestPartition
 * to Dialog.TestPartition. A shape writer first builds its points in an unrotated frame, then
 * rotates each one about (Ax, Ay) with EditEmulator, then sends them through small primitives such
 * as ChangeBuilder, ShowMenu, ToggleCondition and AttachActivator. Every method is static and no
 * field is kept, so the caller alone sets the order in which pieces reach the stream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
namespace MivaFen.Wpf
{
    /// <summary>
    /// Holds only static methods and no fields; each writer method writes to the Stream passed in
    /// as Handle.
    /// </summary>
    internal class EditorSettings
    {
        // Rotates a point around a center by the given angle in degrees
        internal static void EditEmulator(double centerX,
                                    double centerY,
                                    double pointX,
                                    double pointY,
                                    double rotationAngle,
                                    out double point1X,
                                    out double point1Y)
        {
            point1X = pointX;
            point1Y = pointY;

            // Distance from the center, which the rotation keeps; a point equal to the center has
            // length 0 and maps back onto the center.
            double length = Math.Sqrt((pointX - centerX) * (pointX - centerX) + (pointY - centerY) * (pointY - centerY));
            // The y difference is centerY minus pointY, so angles are measured with y growing
            // downward. Example: center (0,0), point (1,0), rotationAngle 90 gives angle 0, then
            // 90, and the result (0,-1).
            double angle = Math.Atan2((centerY - pointY), (pointX - centerX)) * 180 / Math.PI;
            angle += rotationAngle;
            // Converts back to radians; subtracting the sine term in the next line undoes the
            // flipped y axis used when the angle was measured.
            point1X = centerX + length * Math.Cos(angle * Math.PI / 180);
            point1Y = centerY - length * Math.Sin(angle * Math.PI / 180);
        }

        /// <summary>
        /// Wraps the array in a PdfMatrix and returns whatever its UncheckPlugin reports; the
        /// matrix is used for nothing else.
        /// </summary>
        internal static double TestPartition(double[] Handle)
        {
            PdfMatrix matrix = new PdfMatrix(Handle);
            double maxScale = matrix.UncheckPlugin();
            return maxScale;
        }

        /// <summary>
        /// Builds a transform for a rotation of 0, 90, 180 or 270, read as the usual a b c d e f
        /// matrix, so that the region given by Handle[0..3] starts at the origin; any other value
        /// returns null. Example: Handle {10, 20, 110, 220} with 0 gives {1, 0, 0, 1, -10, -20},
        /// and with 90 gives {0, 1, -1, 0, 220, -10}, which maps x 10..110 to y 0..100.
        /// </summary>
        internal static double[] NavigateForm(double[] Handle, int containerLeft)
        {
            double[] transformMatrix = null;

            switch (containerLeft)
            {
                case 0:
                    transformMatrix = new double[] { 1, 0, 0, 1, -Handle[0], -Handle[1] };
                    break;
                case 90:
                    transformMatrix = new double[] { 0, 1, -1, 0, Handle[3], -Handle[0] };
                    break;
                case 180:
                    transformMatrix = new double[] { -1, 0, 0, -1, Handle[2], Handle[3] };
                    break;
                case 270:
                    transformMatrix = new double[] { 0, -1, 1, 0, -Handle[1], Handle[2] };
                    break;
            }

            return transformMatrix;
        }
        /// <summary>
        /// Returns true only if every point passes Handle.IsPointInRectangle; an empty array
        /// returns true. Because &amp;&amp; short-circuits, the rectangle test stops being called
        /// once one point has failed.
        /// </summary>
        internal static bool ConnectOptions(PdfStandardRectangle Handle, PdfPoint[] aContainerTop)
        {
            bool IsItemInside = true;

            for (int contIndex = 0; contIndex < aContainerTop.Length; contIndex++)
            {
                IsItemInside = IsItemInside && Handle.IsPointInRectangle(aContainerTop[contIndex]);
            }
            return IsItemInside;
        }

        /// <summary>
        /// True when Handle.SortBookmark returns at least one point for the given polygon; an empty
        /// result gives false.
        /// </summary>
        internal static bool SortBookmark(PdfStandardRectangle Handle, PdfPoint[] aContainerTop)
        {
            PdfPoint[] clippedPoints = Handle.SortBookmark(aContainerTop);
            return clippedPoints.Length > 0;
        }
        /// <summary>
        /// Clips polygon aX, one edge at a time in the Sutherland-Hodgman manner, against the box
        /// whose low x and y come from Handle[0] and whose high x and y come from Handle[1]. Each
        /// pass takes the previous pass's output as its polygon. An empty polygon, or one wholly
        /// outside the box, yields an empty array.
        /// </summary>
        internal static PdfPoint[] ListBitmap(PdfPoint[] Handle, PdfPoint[] aX)
        {
            // Each clipper builds a new list and never writes into the list it is given.
            List<PdfPoint> clippedPoints = SearchAspect(Handle[1].Y, new List<PdfPoint>(aX));
            clippedPoints = DisconnectPage(Handle[1].X, clippedPoints);
            clippedPoints = AllocateStub(Handle[0].Y, clippedPoints);
            clippedPoints = UncheckPlugin(Handle[0].X, clippedPoints);
            return clippedPoints.ToArray();
        }

        // Clip a polygon by yPdfMinClip
        private static List<PdfPoint> SearchAspect(double yPdfMinClip, List<PdfPoint> aX)
        {
            // Walks each edge from point0 to the next vertex, wrapping from the last vertex back
            // to the first, and keeps the vertices whose Y is at or below the limit.
            List<PdfPoint> clippedPoints = new List<PdfPoint>();
            for (int x = 0; x < aX.Count; x++)
            {
                PdfPoint point0 = aX[x];
                PdfPoint point1 = (x == aX.Count - 1) ? aX[0] : aX[x + 1];

                if (point0.Y <= yPdfMinClip)
                {
                    clippedPoints.Add(point0);
                }
                // An intersection is added only when the edge strictly crosses the limit, so a
                // vertex lying exactly on it, already kept above, is not added twice. Example:
                // limit 10, edge (0,5) to (4,15): (0,5) is kept, and AllocateProject gives slope
                // 2.5 and intercept 5, so x = (10-5)/2.5 = 2 and (2,10) is added.
                if (((point0.Y < yPdfMinClip) && (point1.Y > yPdfMinClip)) || ((point0.Y > yPdfMinClip) && (point1.Y < yPdfMinClip)))
                {
                    // A vertical edge has no finite slope, so its crossing is taken at the edge's
                    // own x instead of going through ChangeDialog.
                    if (point0.X == point1.X)
                    {
                        clippedPoints.Add(new PdfPoint(point0.X, yPdfMinClip));
                    }
                    else
                    {
                        PdfPoint clipped = AllocateProject(yPdfMinClip, point0, point1);
                        clippedPoints.Add(clipped);
                    }
                }
            }
            return clippedPoints;
        }

        // Clip a polygon by xPdfMaxClip
        private static List<PdfPoint> DisconnectPage(double xPdfMaxClip, List<PdfPoint> aX)
        {
            // Same walk as SearchAspect but against x: vertices with X at or below the limit are
            // kept.
            List<PdfPoint> clippedPoints = new List<PdfPoint>();
            for (int x = 0; x < aX.Count; x++)
            {
                PdfPoint point0 = aX[x];
                PdfPoint point1 = (x == aX.Count - 1) ? aX[0] : aX[x + 1];

                if (point0.X <= xPdfMaxClip)
                {
                    clippedPoints.Add(point0);
                }
                if ((point0.X < xPdfMaxClip && point1.X > xPdfMaxClip) || (point0.X > xPdfMaxClip && point1.X < xPdfMaxClip))
                {
                    // Edges that cross a vertical limit always have distinct X, so ChangeDialog
                    // never divides by zero here; a horizontal edge is still answered directly,
                    // because its crossing y is just point0.Y.
                    if (point0.Y == point1.Y)
                    {
                        clippedPoints.Add(new PdfPoint(xPdfMaxClip, point0.Y));
                    }
                    else
                    {
                        PdfPoint clipped = QuoteMethod(xPdfMaxClip, point0, point1);
                        clippedPoints.Add(clipped);
                    }
                }
            }
            return clippedPoints;
        }

        // Clip a polygon by yPdfMaxClip
        private static List<PdfPoint> AllocateStub(double yPdfMaxClip, List<PdfPoint> aX)
        {
            // Keeps the vertices with Y at or above the limit; crossings are found the same way as
            // in SearchAspect.
            List<PdfPoint> clippedPoints = new List<PdfPoint>();
            for (int x = 0; x < aX.Count; x++)
            {
                PdfPoint point0 = aX[x];
                PdfPoint point1 = (x == aX.Count - 1) ? aX[0] : aX[x + 1];

                if (point0.Y >= yPdfMaxClip)
                {
                    clippedPoints.Add(point0);
                }
                if (((point0.Y > yPdfMaxClip) && (point1.Y < yPdfMaxClip)) || ((point0.Y < yPdfMaxClip) && (point1.Y > yPdfMaxClip)))
                {
                    if (point0.X == point1.X)
                    {
                        clippedPoints.Add(new PdfPoint(point0.X, yPdfMaxClip));
                    }
                    else
                    {
                        PdfPoint clipped = AllocateProject(yPdfMaxClip, point0, point1);
                        clippedPoints.Add(clipped);
                    }
                }
            }
            return clippedPoints;
        }

        // Clip a polygon by xPdfMinClip
        private static List<PdfPoint> UncheckPlugin(double xPdfMinClip, List<PdfPoint> aX)
        {
            // Keeps the vertices with X at or above the limit; this is the last of the four passes
            // made by ListBitmap.
            List<PdfPoint> clippedPoints = new List<PdfPoint>();
            for (int x = 0; x < aX.Count; x++)
            {
                PdfPoint point0 = aX[x];
                PdfPoint point1 = (x == aX.Count - 1) ? aX[0] : aX[x + 1];
                if (point0.X >= xPdfMinClip)
                {
                    clippedPoints.Add(point0);
                }
                if ((point0.X < xPdfMinClip && point1.X > xPdfMinClip) || (point0.X > xPdfMinClip && point1.X < xPdfMinClip))
                {
                    if (point0.Y == point1.Y)
                    {
                        clippedPoints.Add(new PdfPoint(xPdfMinClip, point0.Y));
                    }
                    else
                    {
                        PdfPoint clipped = QuoteMethod(xPdfMinClip, point0, point1);
                        clippedPoints.Add(clipped);
                    }
                }
            }
            return clippedPoints;
        }

        // Clip a point by a line
        private static PdfPoint QuoteMethod(double aPdfLimitPoint, PdfPoint aX, PdfPoint aY)
        {
            // Evaluates the line through aX and aY at x = aPdfLimitPoint. Example: the line
            // through (0,0) and (10,20) at limit 5 has slope 2 and intercept 0, so the result is
            // (5,10).
            double slope, intercept;
            ChangeDialog(aX, aY, out slope, out intercept);
            double x = aPdfLimitPoint;
            double y = slope * x + intercept;
            return new PdfPoint() { X = x, Y = y };
        }

        // Clip a point by a line
        private static PdfPoint AllocateProject(double aPdfLimitPoint, PdfPoint aX, PdfPoint aY)
        {
            // Solves the same line for x at y = aPdfLimitPoint. Callers pass only edges that cross
            // that y and have distinct X, so the slope is neither zero nor infinite.
            double slope, intercept;
            ChangeDialog(aX, aY, out slope, out intercept);
            double x = (aPdfLimitPoint - intercept) / slope;
            double y = aPdfLimitPoint;

            return new PdfPoint() { X = x, Y = y };
        }

        // Line calculation
        private static void ChangeDialog(PdfPoint aX, PdfPoint aY, out double slope, out double intercept)
        {
            // Slope and y-intercept of the line through both points; the intercept is y0 -
            // slope*x0 written over the common denominator x1 - x0. Equal X values would divide by
            // zero, so callers handle vertical edges before calling.
            slope = (aY.Y - aX.Y) / (aY.X - aX.X);
            intercept = (aX.Y * aY.X - aY.Y * aX.X) / (aY.X - aX.X);
        }

        /// <summary>
        /// Splits an elliptical arc inside the box (CX, CY, width, height) into cnt segments of
        /// equal sweep, none over 90 degrees. It returns 8 numbers per segment: the start point,
        /// two control points and the end point. Angle 0 lies at the center plus rx, and because
        /// sines are subtracted from y, positive angles move toward smaller y.
        /// </summary>
        internal static double[] EditRegistry(double ellipseParamCX, double ellipseParamCY, double ellipseParamWidth, double ellipseParamHeight, double ellipseParamStartAngle, double ellipseParamSweepAngle)
        {
            double arotation = 0;

            int cnt;
            // Example: a sweep of 200 exceeds 90, so cnt = ceil(200/90) = 3 and each segment spans
            // 66.67 degrees; a sweep of -60 gives one segment of -60.
            if (Math.Abs(ellipseParamSweepAngle) <= 90)
            {
                arotation = ellipseParamSweepAngle;
                cnt = 1;
            }
            else
            {
                cnt = (int)Math.Ceiling(Math.Abs(ellipseParamSweepAngle) / 90);
                arotation = ellipseParamSweepAngle / cnt;
            }

            double[] curvePoints = new double[cnt * 8];

            double rx = 0;
            double ry = 0;
            double x0 = 0;
            double y0 = 0;
            double angle0 = 0;
            double angle1 = 0;

            rx = ellipseParamWidth / 2;
            ry = ellipseParamHeight / 2;

            // CX and CY are the box's minimum corner; adding the radii gives the ellipse center.
            x0 = ellipseParamCX + rx;
            y0 = ellipseParamCY + ry;

            // Half the segment angle in radians, computed as degrees times pi over 360.
            double angleArc = (double)((arotation) * Math.PI / 360);
            // Control-point distance as a fraction of the radius: 4/3 * (1 - cos h) / sin h for
            // half-angle h. For a 90-degree segment h is pi/4, which gives about 0.5523.
            double lineLength = (double)(Math.Abs((1.3333333333333333) * ((1 - Math.Cos(angleArc)) / Math.Sin(angleArc))));

            for (int nCnt = 0; nCnt < cnt; ++nCnt)
            {
                angle0 = (double)((ellipseParamStartAngle + nCnt * arotation) * Math.PI / 180);
                angle1 = (double)((ellipseParamStartAngle + (nCnt + 1) * arotation) * Math.PI / 180);

                double cos0 = (double)Math.Cos(angle0);
                double cos1 = (double)Math.Cos(angle1);

                double sin0 = (double)Math.Sin(angle0);
                double sin1 = (double)Math.Sin(angle1);

                // The control points lie along the tangent at each end of the segment, and their
                // direction flips with the sign of the sweep so the handles point along the
                // direction of travel in both branches.
                if (arotation > 0)
                {
                    curvePoints[nCnt * 8 + 0] = x0 + rx * (cos0);
                    curvePoints[nCnt * 8 + 1] = y0 - ry * (sin0);

                    curvePoints[nCnt * 8 + 2] = x0 + rx * (cos0 - lineLength * (sin0));
                    curvePoints[nCnt * 8 + 3] = y0 - ry * (sin0 + lineLength * (cos0));

                    curvePoints[nCnt * 8 + 4] = x0 + rx * (cos1 + lineLength * (sin1));
                    curvePoints[nCnt * 8 + 5] = y0 - ry * (sin1 - lineLength * (cos1));

                    curvePoints[nCnt * 8 + 6] = x0 + rx * (cos1);
                    curvePoints[nCnt * 8 + 7] = y0 - ry * (sin1);
                }
                else
                {

                    curvePoints[nCnt * 8 + 0] = x0 + rx * (cos0);
                    curvePoints[nCnt * 8 + 1] = y0 - ry * (sin0);

                    curvePoints[nCnt * 8 + 2] = x0 + rx * (cos0 + lineLength * (sin0));
                    curvePoints[nCnt * 8 + 3] = y0 - ry * (sin0 - lineLength * (cos0));

                    curvePoints[nCnt * 8 + 4] = x0 + rx * (cos1 - lineLength * (sin1));
                    curvePoints[nCnt * 8 + 5] = y0 - ry * (sin1 + lineLength * (cos1));

                    curvePoints[nCnt * 8 + 6] = x0 + rx * (cos1);
                    curvePoints[nCnt * 8 + 7] = y0 - ry * (sin1);
                }
            }
            return curvePoints;
        }

        /// <summary>
        /// Writes a sequence chosen by aAngle: an opening string, a two-number corner, the 24343
        /// string, then closing strings that differ per case. The corner is (xLeft, yBottom) for 0,
        /// (xLeft, yTop) for 90, (xRight, yTop) for 180 and (xRight, yBottom) for 270 or -90. Any
        /// other angle writes nothing.
        /// </summary>
        internal static void FormatRegistry(Stream Handle, double xLeft, double yTop, double xRight, double yBottom, int aAngle)
        {
            if (aAngle == 0)
            {
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24326));
                Dialog.NavigateForm(Handle, new double[] { xLeft, yBottom });
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24343));
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24350));
            }
            if (aAngle == 90)
            {
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24326));
                Dialog.NavigateForm(Handle, new double[] { xLeft, yTop });
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24343));
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24383));
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24350));
            }
            if (aAngle == 180)
            {
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24326));
                Dialog.NavigateForm(Handle, new double[] { xRight, yTop });
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24343));
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24416));
            }
            // Both 270 and -90 select this branch, so callers may pass either form.
            if (aAngle == 270 || aAngle == -90)
            {
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24326));
                Dialog.NavigateForm(Handle, new double[] { xRight, yBottom });
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24343));
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24449));
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24350));
            }

        }

        /// <summary>
        /// Like the other one-value setters below, writes the number through Dialog.NavigateForm
        /// first and its fixed string after it, so the value comes before the string in the stream.
        /// </summary>
        internal static void EnablePath(Stream Handle, double lineWidth)
        {
            Dialog.NavigateForm(Handle, new double[] { lineWidth });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24482));
        }

        internal static void CloseActivity(Stream Handle, double xParamWidth)
        {
            Dialog.NavigateForm(Handle, new double[] { xParamWidth });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24487));
        }

        /// <summary>
        /// The int miter limit is widened to double to fit the number array.
        /// </summary>
        internal static void NavigateActivity(Stream Handle, int xParamMiterLimit)
        {
            Dialog.NavigateForm(Handle, new double[] { xParamMiterLimit });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24492));
        }

        /// <summary>
        /// The join value is also written as a double, and it is not range-checked here.
        /// </summary>
        internal static void PrintDeployment(Stream Handle, int xParamLineJoin)
        {
            Dialog.NavigateForm(Handle, new double[] { xParamLineJoin });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24497));
        }

        /// <summary>
        /// A null dash array writes one string and returns without writing the phase. Otherwise the
        /// dash numbers and the phase are each written between strings of their own.
        /// </summary>
        internal static void ToggleSelection(Stream Handle, double[] xParamDash, double xParamPhase)
        {
            if (xParamDash == null)
            {
                Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24502));
                return;
            }

            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24517));
            Dialog.NavigateForm(Handle, xParamDash);
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24520));
            Dialog.NavigateForm(Handle, new double[] { xParamPhase });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24525));

        }

        /// <summary>
        /// Writes all six values in one array followed by the 24343 string, the same string
        /// FormatRegistry writes after its corner.
        /// </summary>
        internal static void BatchBuildServer(Stream Handle, double pointX, double pointY, double width, double height, double startAngle, double sweepAngle)
        {
            Dialog.NavigateForm(Handle, new double[] { pointX, pointY, width, height, startAngle, sweepAngle });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24343));
        }

        /// <summary>
        /// Writes the given string as is, then a fixed string; JoinConfig, ReplaceDirectory and
        /// ClearTeltanex differ only in that second string.
        /// </summary>
        internal static void JoinConfig(Stream Handle, string xParamFontName)
        {
            Dialog.TestPartition(Handle, xParamFontName);
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24530));
        }
        /// <summary>
        /// Writes only the 24539 string, the same one IncreaseDatabase writes before its
        /// transforms.
        /// </summary>
        internal static void ProcessNetwork(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24539));
        }
        /// <summary>
        /// This method and the other no-argument writers each write one fixed string and nothing
        /// else; only the caller's order of calls places them.
        /// </summary>
        internal static void ResolveMemory(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24321));
        }
        internal static void ExtractPath(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24544));
        }
        internal static void OpenWindow(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24553));
        }
        internal static void ReplaceDirectory(Stream Handle, string xParamFontName)
        {
            Dialog.TestPartition(Handle, xParamFontName);
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24564));
        }
        internal static void ClearTeltanex(Stream Handle, string xParamFontName)
        {
            Dialog.TestPartition(Handle, xParamFontName);
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24573));
        }
        /// <summary>
        /// Writes the colour components through the four-argument Dialog.NavigateForm overload,
        /// then writes the colour space's ResolveMemory text joined to a fixed string in a single
        /// call.
        /// </summary>
        internal static void DetachDevice(Stream Handle, PdfColorSpace xParamColorSpace, double[] xColor, int nNumberOfColorComponents, int nNameIndex)
        {
            Dialog.NavigateForm(Handle, xColor, nNumberOfColorComponents, nNameIndex);
            Dialog.TestPartition(Handle, xParamColorSpace.ResolveMemory + CommanselneNoer.TestPartition(24582));
        }
        /// <summary>
        /// Each leading part is optional: a null xColor skips the numbers, and a null resourceName
        /// skips the name, which is joined to the 18305 string. The final string is always written,
        /// and xParamColorSpace is not read.
        /// </summary>
        internal static void ExtractPlugin(Stream Handle, PdfColorSpace xParamColorSpace, string resourceName, double[] xColor, int nNumberOfColorComponents, int nNameIndex)
        {
            if (xColor != null)
            {
                Dialog.NavigateForm(Handle, xColor, nNumberOfColorComponents, nNameIndex);
            }
            if (resourceName != null)
            {
                Dialog.TestPartition(Handle, resourceName + CommanselneNoer.TestPartition(18305));
            }
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24585));
        }
        /// <summary>
        /// Same as DetachDevice except that it reads ExtractPath; xColor is passed on without a
        /// null check, and a null colour space throws NullReferenceException when its property is
        /// read.
        /// </summary>
        internal static void FreeAssistant(Stream Handle, PdfColorSpace xParamColorSpace, double[] xColor, int nNumberOfColorComponents, int nNameIndex)
        {
            Dialog.NavigateForm(Handle, xColor, nNumberOfColorComponents, nNameIndex);
            Dialog.TestPartition(Handle, xParamColorSpace.ExtractPath + CommanselneNoer.TestPartition(24582));
        }
        /// <summary>
        /// Same optional pattern as ExtractPlugin, ending with a different fixed string.
        /// </summary>
        internal static void FormatStub(Stream Handle, PdfColorSpace xParamColorSpace, string resourceName, double[] xColor, int nNumberOfColorComponents, int nNameIndex)
        {
            if (xColor != null)
            {
                Dialog.NavigateForm(Handle, xColor, nNumberOfColorComponents, nNameIndex);
            }
            if (resourceName != null)
            {
                Dialog.TestPartition(Handle, resourceName + CommanselneNoer.TestPartition(18305));
            }
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24594));
        }
        internal static void UncheckTextFile(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24603));
        }
        internal static void IncreasePlugin(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24608));
        }
        internal static void DeployControl(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24613));
        }
        internal static void CloneDisk(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24620));
        }

        internal static void RemoveActivity(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24625));
        }

        internal static void SaveLine(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24632));
        }

        /// <summary>
        /// The text is written exactly as given, before the fixed string.
        /// </summary>
        internal static void EnableFunction(Stream Handle, string text)
        {
            Dialog.TestPartition(Handle, text);
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24637));
        }

        /// <summary>
        /// Written by HideNetwork, SortXmlFile, FindTreeNode and, for some nLastPoint values,
        /// CloneBuilder, after their last point.
        /// </summary>
        internal static void ViewBookmark(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24646));
        }

        /// <summary>
        /// Two-number primitive that every shape writer uses to begin. ShowMenu also takes two
        /// numbers, AttachActivator six, and NavigateDomain and ToggleCondition four, each followed
        /// by a fixed string of its own.
        /// </summary>
        internal static void ChangeBuilder(Stream Handle, double xParamDX, double xParamDY)
        {
            Dialog.NavigateForm(Handle, new double[] { xParamDX, xParamDY });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24651));
        }

        /// <summary>
        /// Called once per further vertex in HideNetwork and SortXmlFile, and for the straight
        /// pieces of the rounded outlines.
        /// </summary>
        internal static void ShowMenu(Stream Handle, double xParamX3, double xParamY3)
        {
            Dialog.NavigateForm(Handle, new double[] { xParamX3, xParamY3 });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24656));
        }

        /// <summary>
        /// The shape writers pass two intermediate points and then the end point, in that order.
        /// </summary>
        internal static void AttachActivator(Stream Handle, double xParamX1, double xParamY1, double xParamX2, double xParamY2, double xParamX3, double xParamY3)
        {
            Dialog.NavigateForm(Handle, new double[] { xParamX1, xParamY1, xParamX2, xParamY2, xParamX3, xParamY3 });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24661));
        }

        internal static void NavigateDomain(Stream Handle, double xParamX1, double xParamY1, double xParamX2, double xParamY2)
        {
            Dialog.NavigateForm(Handle, new double[] { xParamX1, xParamY1, xParamX2, xParamY2 });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24666));
        }

        internal static void ToggleCondition(Stream Handle, double xParamX3, double xParamY3, double xParamX4, double xParamY4)
        {
            Dialog.NavigateForm(Handle, new double[] { xParamX3, xParamY3, xParamX4, xParamY4 });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24671));
        }

        /// <summary>
        /// A single piece from (X1, Y1) to (X2, Y2); no ViewBookmark is written.
        /// </summary>
        internal static void ClonePane(Stream Handle, double xParamX1, double xParamY1, double xParamX2, double xParamY2)
        {
            ChangeBuilder(Handle, xParamX1, xParamY1);
            ShowMenu(Handle, xParamX2, xParamY2);
        }

        /// <summary>
        /// Rotates the three corners other than (X1, Y1) around that corner, which stays fixed,
        /// writes them in order and ends with ViewBookmark. Example: width 10, height 5 and angle
        /// 90 at (0,0) turn (10,0) into (0,-10), (10,5) into (5,-10) and (0,5) into (5,0).
        /// </summary>
        internal static void SortXmlFile(Stream Handle, double xParamX1, double xParamY1, double xParamWidth, double xParamHeight, double xParamAngle)
        {
            double pointX4, pointY4;
            EditEmulator(xParamX1, xParamY1, xParamX1 + xParamWidth, xParamY1, xParamAngle, out pointX4, out pointY4);
            double pointX5, pointY5;
            EditEmulator(xParamX1, xParamY1, xParamX1 + xParamWidth, xParamY1 + xParamHeight, xParamAngle, out pointX5, out pointY5);
            double pointX6, pointY6;
            EditEmulator(xParamX1, xParamY1, xParamX1, xParamY1 + xParamHeight, xParamAngle, out pointX6, out pointY6);
            ChangeBuilder(Handle, xParamX1, xParamY1);
            ShowMenu(Handle, pointX4, pointY4);
            ShowMenu(Handle, pointX5, pointY5);
            ShowMenu(Handle, pointX6, pointY6);
            ViewBookmark(Handle);
        }
        /// <summary>
        /// Outlines a rectangle whose corners are cut by two points on the adjacent edges, set half
        /// the corner width or height away from each corner. Pairs 0 to 3 are the corners; pair 0
        /// is the pivot and is never rotated. Pairs 4 to 11 are the edge points, in order around
        /// the outline.
        /// </summary>
        internal static void DisposeCondition(Stream Handle, double xParamX1, double xParamY1, double xParamWidth, double xParamHeight, double xParamCornerWidth, double xParamCornerHeight, double xParamRotate)
        {
            double[] points =
            {
                xParamX1, xParamY1,
                xParamX1 + xParamWidth, xParamY1,
                xParamX1 + xParamWidth, xParamY1 + xParamHeight,
                xParamX1, xParamY1 + xParamHeight,
                xParamX1 + xParamCornerWidth / 2, xParamY1,
                xParamX1 + xParamWidth - xParamCornerWidth / 2, xParamY1,
                xParamX1 + xParamWidth, xParamY1 + xParamCornerHeight / 2,
                xParamX1 + xParamWidth, xParamY1 + xParamHeight - xParamCornerHeight / 2,
                xParamX1 + xParamWidth - xParamCornerWidth / 2, xParamY1 + xParamHeight,
                xParamX1 + xParamCornerWidth / 2, xParamY1 + xParamHeight,
                xParamX1, xParamY1 + xParamHeight - xParamCornerHeight / 2,
                xParamX1, xParamY1 + xParamCornerHeight / 2
            };
            EditEmulator(xParamX1, xParamY1, points[2], points[3], xParamRotate, out points[2], out points[3]);
            EditEmulator(xParamX1, xParamY1, points[4], points[5], xParamRotate, out points[4], out points[5]);
            EditEmulator(xParamX1, xParamY1, points[6], points[7], xParamRotate, out points[6], out points[7]);
            EditEmulator(xParamX1, xParamY1, points[8], points[9], xParamRotate, out points[8], out points[9]);
            EditEmulator(xParamX1, xParamY1, points[10], points[11], xParamRotate, out points[10], out points[11]);
            EditEmulator(xParamX1, xParamY1, points[12], points[13], xParamRotate, out points[12], out points[13]);
            EditEmulator(xParamX1, xParamY1, points[14], points[15], xParamRotate, out points[14], out points[15]);
            EditEmulator(xParamX1, xParamY1, points[16], points[17], xParamRotate, out points[16], out points[17]);
            EditEmulator(xParamX1, xParamY1, points[18], points[19], xParamRotate, out points[18], out points[19]);
            EditEmulator(xParamX1, xParamY1, points[20], points[21], xParamRotate, out points[20], out points[21]);
            EditEmulator(xParamX1, xParamY1, points[22], points[23], xParamRotate, out points[22], out points[23]);
            // Starts at the first top-edge point. Each corner is then passed as the first pair of
            // a ToggleCondition call whose second pair is the point just past that corner, and the
            // last call ends back at the start point.
            ChangeBuilder(Handle, points[8], points[9]);
            ShowMenu(Handle, points[10], points[11]);
            ToggleCondition(Handle, points[2], points[3], points[12], points[13]);
            ShowMenu(Handle, points[14], points[15]);
            ToggleCondition(Handle, points[4], points[5], points[16], points[17]);
            ShowMenu(Handle, points[18], points[19]);
            ToggleCondition(Handle, points[6], points[7], points[20], points[21]);
            ShowMenu(Handle, points[22], points[23]);
            ToggleCondition(Handle, xParamX1, xParamY1, points[8], points[9]);
        }

        /// <summary>
        /// Outline of a rectangle with rounded corners, made of four straight pieces (ShowMenu) and
        /// four corner pieces (AttachActivator). All 17 points, including the start, are rotated
        /// about (Ax, Ay); the 17th point repeats the first, so the last corner piece ends where
        /// the path began.
        /// </summary>
        internal static void ResolveView(Stream Handle, double Ax, double Ay, double aWidth, double aHeight, double aCornerWidth, double aCornerHeight, double aAngle)
        {
            // arotation here is not an angle but the fraction of the corner radius at which the
            // two inner points of a corner sit; 0.55 is close to the 0.5523 that EditRegistry
            // computes for 90 degrees. Example: a corner width of 20 gives cxorg 10, so the first
            // inner point of the top-right corner lies 10 - 5.5 = 4.5 in from the right edge.
            double arotation = 0.55;
            double cxorg = aCornerWidth / 2;
            double cyorg = aCornerHeight / 2;
            double[] points =
            {
                Ax + cxorg, Ay,
                Ax + aWidth - cxorg, Ay,
                Ax + aWidth - cxorg + arotation * cxorg, Ay,
                Ax + aWidth, Ay + cyorg - arotation * cyorg,
                Ax + aWidth, Ay + cyorg,
                Ax + aWidth, Ay + aHeight - cyorg,
                Ax + aWidth, Ay + aHeight - cyorg + arotation * cyorg,
                Ax + aWidth - cxorg + arotation * cxorg, Ay + aHeight,
                Ax + aWidth - cxorg, Ay + aHeight,
                Ax + cxorg, Ay + aHeight,
                Ax + cxorg - arotation * cxorg, Ay + aHeight,
                Ax, Ay + aHeight - cyorg + arotation * cyorg,
                Ax, Ay + aHeight - cyorg,
                Ax, Ay + cyorg,
                Ax, Ay + cyorg - arotation * cyorg,
                Ax + cxorg - arotation * cxorg, Ay,
                Ax + cxorg, Ay
            };
            EditEmulator(Ax, Ay, points[0], points[1], aAngle, out points[0], out points[1]);
            EditEmulator(Ax, Ay, points[2], points[3], aAngle, out points[2], out points[3]);
            EditEmulator(Ax, Ay, points[4], points[5], aAngle, out points[4], out points[5]);
            EditEmulator(Ax, Ay, points[6], points[7], aAngle, out points[6], out points[7]);
            EditEmulator(Ax, Ay, points[8], points[9], aAngle, out points[8], out points[9]);
            EditEmulator(Ax, Ay, points[10], points[11], aAngle, out points[10], out points[11]);
            EditEmulator(Ax, Ay, points[12], points[13], aAngle, out points[12], out points[13]);
            EditEmulator(Ax, Ay, points[14], points[15], aAngle, out points[14], out points[15]);
            EditEmulator(Ax, Ay, points[16], points[17], aAngle, out points[16], out points[17]);
            EditEmulator(Ax, Ay, points[18], points[19], aAngle, out points[18], out points[19]);
            EditEmulator(Ax, Ay, points[20], points[21], aAngle, out points[20], out points[21]);
            EditEmulator(Ax, Ay, points[22], points[23], aAngle, out points[22], out points[23]);
            EditEmulator(Ax, Ay, points[24], points[25], aAngle, out points[24], out points[25]);
            EditEmulator(Ax, Ay, points[26], points[27], aAngle, out points[26], out points[27]);
            EditEmulator(Ax, Ay, points[28], points[29], aAngle, out points[28], out points[29]);
            EditEmulator(Ax, Ay, points[30], points[31], aAngle, out points[30], out points[31]);
            EditEmulator(Ax, Ay, points[32], points[33], aAngle, out points[32], out points[33]);

            ChangeBuilder(Handle, points[0], points[1]);
            ShowMenu(Handle, points[2], points[3]);
            AttachActivator(Handle, points[4], points[5], points[6], points[7], points[8], points[9]);
            ShowMenu(Handle, points[10], points[11]);
            AttachActivator(Handle, points[12], points[13], points[14], points[15], points[16], points[17]);
            ShowMenu(Handle, points[18], points[19]);
            AttachActivator(Handle, points[20], points[21], points[22], points[23], points[24], points[25]);
            ShowMenu(Handle, points[26], points[27]);
            AttachActivator(Handle, points[28], points[29], points[30], points[31], points[32], points[33]);
        }

        /// <summary>
        /// Expects x,y pairs: starts at the first pair, draws to each later pair, then writes
        /// ViewBookmark. An odd count throws IndexOutOfRangeException on the last x, and fewer than
        /// two entries throw at the start.
        /// </summary>
        internal static void HideNetwork(Stream Handle, double[] xParamXY)
        {
            ChangeBuilder(Handle, xParamXY[0], xParamXY[1]);

            for (int i = 2; i < xParamXY.Length; i = i + 2)
            {
                ShowMenu(Handle, xParamXY[i], xParamXY[i + 1]);
            }

            ViewBookmark(Handle);
        }

        /// <summary>
        /// Each inner array gets its own HideNetwork call, and so its own start point and its own
        /// ViewBookmark.
        /// </summary>
        internal static void AttachTextFile(Stream Handle, double[][] points)
        {
            for (int i = 0; i < points.Length; ++i)
                HideNetwork(Handle, points[i]);
        }

        /// <summary>
        /// Ellipse inscribed in the box (Ax, Ay, aWidth, aHeight), written as four AttachActivator
        /// quarters, with 0.55 again placing the inner points. All 13 points are rotated about (Ax,
        /// Ay), which is the box corner, not the ellipse center.
        /// </summary>
        internal static void CloseBuilder(Stream Handle, double Ax, double Ay, double aWidth, double aHeight, double aAngle)
        {
            double arotation = 0.55;
            double cxorg = aWidth / 2;
            double cyorg = aHeight / 2;

            // The path goes from (Ax+W, Ay+cy) to (Ax+cx, Ay+H), then (Ax, Ay+cy), then (Ax+cx,
            // Ay) and back to the start; each end point is preceded by its two inner points.
            double[] points =
            {
                Ax + aWidth, Ay + cyorg,
                Ax + aWidth, Ay + cyorg + arotation * cyorg,
                Ax + cxorg + arotation * cxorg, Ay + aHeight,
                Ax + cxorg, Ay + aHeight,
                Ax + cxorg - arotation * cxorg, Ay + aHeight,
                Ax, Ay + cyorg + arotation * cyorg,
                Ax, Ay + cyorg,
                Ax, Ay + cyorg - arotation * cyorg,
                Ax + cxorg - arotation * cxorg, Ay,
                Ax + cxorg, Ay,
                Ax + cxorg + arotation * cxorg, Ay,
                Ax + aWidth, Ay + cyorg - arotation * cyorg,
                Ax + aWidth, Ay + cyorg
            };
            EditEmulator(Ax, Ay, points[0], points[1], aAngle, out points[0], out points[1]);
            EditEmulator(Ax, Ay, points[2], points[3], aAngle, out points[2], out points[3]);
            EditEmulator(Ax, Ay, points[4], points[5], aAngle, out points[4], out points[5]);
            EditEmulator(Ax, Ay, points[6], points[7], aAngle, out points[6], out points[7]);
            EditEmulator(Ax, Ay, points[8], points[9], aAngle, out points[8], out points[9]);
            EditEmulator(Ax, Ay, points[10], points[11], aAngle, out points[10], out points[11]);
            EditEmulator(Ax, Ay, points[12], points[13], aAngle, out points[12], out points[13]);
            EditEmulator(Ax, Ay, points[14], points[15], aAngle, out points[14], out points[15]);
            EditEmulator(Ax, Ay, points[16], points[17], aAngle, out points[16], out points[17]);
            EditEmulator(Ax, Ay, points[18], points[19], aAngle, out points[18], out points[19]);
            EditEmulator(Ax, Ay, points[20], points[21], aAngle, out points[20], out points[21]);
            EditEmulator(Ax, Ay, points[22], points[23], aAngle, out points[22], out points[23]);
            EditEmulator(Ax, Ay, points[24], points[25], aAngle, out points[24], out points[25]);

            ChangeBuilder(Handle, points[0], points[1]);
            AttachActivator(Handle, points[2], points[3], points[4], points[5], points[6], points[7]);
            AttachActivator(Handle, points[8], points[9], points[10], points[11], points[12], points[13]);
            AttachActivator(Handle, points[14], points[15], points[16], points[17], points[18], points[19]);
            AttachActivator(Handle, points[20], points[21], points[22], points[23], points[24], points[25]);
        }

        /// <summary>
        /// Writes an elliptical arc inside the box, split into segments of at most 90 degrees as in
        /// EditRegistry, with every point rotated about (Ax, Ay). nLastPoint chooses how the path
        /// begins and ends; firstLast matters only when nLastPoint is 3.
        /// </summary>
        internal static void CloneBuilder(Stream Handle, double Ax, double Ay, double aWidth, double aHeight, double nStartAngle, double nSweepAngle, double aAngle, int nLastPoint, bool firstLast)
        {
            double arotation = 0;

            int cnt;
            if (Math.Abs(nSweepAngle) <= 90)
            {
                arotation = nSweepAngle;
                cnt = 1;
            }
            else
            {
                cnt = (int)Math.Ceiling(Math.Abs(nSweepAngle) / 90);
                arotation = nSweepAngle / cnt;
            }

            double cxorg = aWidth / 2;
            double cyorg = aHeight / 2;

            double angleArc = (double)((arotation) * Math.PI / 360);
            // A zero sweep would make the ratio 0/0, so the length is set to 0 here and the
            // control points fall on the segment's end points.
            double lineLength = angleArc == 0 ? 0 : (double)(Math.Abs((1.3333333333333333) * ((1 - Math.Cos(angleArc)) / Math.Sin(angleArc))));
            double[] xButton = null;
            bool needMoveTo = true;
            for (int i = 0; i < cnt; ++i)
            {
                // The box center is recomputed on each pass because the rotation below overwrites
                // x1 and y1.
                double x1 = Ax + aWidth / 2;
                double y1 = Ay + aHeight / 2;

                double angle0 = (double)((nStartAngle + (i + 0) * arotation) * Math.PI / 180);
                double angle1 = (double)((nStartAngle + (i + 1) * arotation) * Math.PI / 180);

                double cos0 = (double)Math.Cos(angle0);
                double cos1 = (double)Math.Cos(angle1);

                double sin0 = (double)Math.Sin(angle0);
                double sin1 = (double)Math.Sin(angle1);
                if (arotation > 0)
                {
                    xButton = new double[]
                    {
                        x1 + cxorg * (cos0), y1 - cyorg * (sin0),
                        x1 + cxorg * (cos0 - lineLength * (sin0)), y1 - cyorg * (sin0 + lineLength * (cos0)),
                        x1 + cxorg * (cos1 + lineLength * (sin1)), y1 - cyorg * (sin1 - lineLength * (cos1)),
                        x1 + cxorg * (cos1), y1 - cyorg * (sin1)
                    };
                }
                else
                {
                    xButton = new double[]
                    {
                        x1 + cxorg * (cos0), y1 - cyorg * (sin0),
                        x1 + cxorg * (cos0 + lineLength * (sin0)), y1 - cyorg * (sin0 - lineLength * (cos0)),
                        x1 + cxorg * (cos1 - lineLength * (sin1)), y1 - cyorg * (sin1 + lineLength * (cos1)),
                        x1 + cxorg * (cos1), y1 - cyorg * (sin1)
                    };
                }
                // Rotation is applied after the points are built in the unrotated frame; since it
                // is a rigid turn about (Ax, Ay), each segment keeps its shape.
                EditEmulator(Ax, Ay, x1, y1, aAngle, out x1, out y1);
                EditEmulator(Ax, Ay, xButton[0], xButton[1], aAngle, out xButton[0], out xButton[1]);
                EditEmulator(Ax, Ay, xButton[2], xButton[3], aAngle, out xButton[2], out xButton[3]);
                EditEmulator(Ax, Ay, xButton[4], xButton[5], aAngle, out xButton[4], out xButton[5]);
                EditEmulator(Ax, Ay, xButton[6], xButton[7], aAngle, out xButton[6], out xButton[7]);
                // Only the first segment writes a start. For 0 and 2, and for 3 without firstLast,
                // ChangeBuilder writes the arc's start point. For 3 with firstLast that point is
                // written with ShowMenu instead. For 1, ChangeBuilder writes the rotated center
                // and ShowMenu the arc's start. Any other value writes no start.
                if (needMoveTo)
                {
                    switch (nLastPoint)
                    {
                        case 0:
                        case 2:
                        case 3:
                            // & binds after ==, so this reads (nLastPoint == 3) & firstLast, and
                            // both sides are always evaluated.
                            if (nLastPoint == 3 & firstLast)
                            {
                                ShowMenu(Handle, xButton[0], xButton[1]);
                            }
                            else
                            {
                                ChangeBuilder(Handle, xButton[0], xButton[1]);
                            }
                            break;
                        case 1:
                            ChangeBuilder(Handle, x1, y1);
                            ShowMenu(Handle, xButton[0], xButton[1]);
                            break;
                    }
                    needMoveTo = false;
                }
                AttachActivator(Handle, xButton[2], xButton[3], xButton[4], xButton[5], xButton[6], xButton[7]);
            }
            // ViewBookmark is written for 1, for 2, and for 3 with firstLast; 0, 3 without
            // firstLast and any other value write no ViewBookmark.
            if (nLastPoint == 1 || nLastPoint == 2 || nLastPoint == 3 & firstLast)
            {
                ViewBookmark(Handle);
            }
        }
        /// <summary>
        /// Builds the same arc points as CloneBuilder but writes them from the end of the arc back
        /// to its start. Each point is stored y first and x second, so reversing the whole list
        /// both reverses the point order and restores x-before-y pairs.
        /// </summary>
        internal static void ProcessMemory(Stream Handle, double Ax, double Ay, double aWidth, double aHeight, double nStartAngle, double nSweepAngle, double aAngle, bool firstLast)
        {
            double arotation = 0;

            int cnt;
            if (Math.Abs(nSweepAngle) <= 90)
            {
                arotation = nSweepAngle;
                cnt = 1;
            }
            else
            {
                cnt = (int)Math.Ceiling(Math.Abs(nSweepAngle) / 90);
                arotation = nSweepAngle / cnt;
            }

            double cxorg = aWidth / 2;
            double cyorg = aHeight / 2;

            double angleArc = (double)((arotation) * Math.PI / 360);
            double lineLength = (double)(Math.Abs((1.3333333333333333) * ((1 - Math.Cos(angleArc)) / Math.Sin(angleArc))));
            List<double> XButton = new List<double>();
            bool needMoveTo = true;
            double[] cach = null;
            for (int i = 0; i < cnt; ++i)
            {
                double x1 = Ax + aWidth / 2;
                double y1 = Ay + aHeight / 2;

                double angle0 = (double)((nStartAngle + i * arotation) * Math.PI / 180);
                double angle1 = (double)((nStartAngle + (i + 1) * arotation) * Math.PI / 180);

                double cos0 = (double)Math.Cos(angle0);
                double cos1 = (double)Math.Cos(angle1);

                double sin0 = (double)Math.Sin(angle0);
                double sin1 = (double)Math.Sin(angle1);

                if (arotation > 0)
                {
                    cach = new double[]
                    {
                        x1 + cxorg * (cos0), y1 - cyorg * (sin0),
                        x1 + cxorg * (cos0 - lineLength * (sin0)), y1 - cyorg * (sin0 + lineLength * (cos0)),
                        x1 + cxorg * (cos1 + lineLength * (sin1)), y1 - cyorg * (sin1 - lineLength * (cos1)),
                        x1 + cxorg * (cos1), y1 - cyorg * (sin1)
                    };
                }
                else
                {
                    cach = new double[]
                    {
                        x1 + cxorg * (cos0), y1 - cyorg * (sin0),
                        x1 + cxorg * (cos0 + lineLength * (sin0)), y1 - cyorg * (sin0 - lineLength * (cos0)),
                        x1 + cxorg * (cos1 - lineLength * (sin1)), y1 - cyorg * (sin1 + lineLength * (cos1)),
                        x1 + cxorg * (cos1), y1 - cyorg * (sin1)
                    };
                }

                EditEmulator(Ax, Ay, x1, y1, aAngle, out x1, out y1);
                EditEmulator(Ax, Ay, cach[0], cach[1], aAngle, out cach[0], out cach[1]);
                EditEmulator(Ax, Ay, cach[2], cach[3], aAngle, out cach[2], out cach[3]);
                EditEmulator(Ax, Ay, cach[4], cach[5], aAngle, out cach[4], out cach[5]);
                EditEmulator(Ax, Ay, cach[6], cach[7], aAngle, out cach[6], out cach[7]);

                if (needMoveTo)
                {
                    // Example for one segment: the list is y0 x0 y1 x1 y2 x2 y3 x3, and after
                    // Reverse it is x3 y3 x2 y2 x1 y1 x0 y0. The end point then comes first and
                    // the two control points swap, which a reversed segment needs.
                    XButton.Add(cach[1]);
                    XButton.Add(cach[0]);
                    needMoveTo = false;
                }

                XButton.Add(cach[3]);
                XButton.Add(cach[2]);
                XButton.Add(cach[5]);
                XButton.Add(cach[4]);
                XButton.Add(cach[7]);
                XButton.Add(cach[6]);
            }

            // With firstLast, the arc's end point is dropped; it is the last pair added and would
            // come first after reversal. No ChangeBuilder is written either, so the first
            // AttachActivator follows whatever is already in the stream.
            if (firstLast)
            {
                XButton.RemoveRange(XButton.Count - 2, 2);
            }

            XButton.Reverse();

            int captionLength = 0;
            if (!firstLast)
            {
                // Arguments are evaluated left to right, so this reads entries 0 and 1 and leaves
                // captionLength at 2, at the start of a six-number group.
                ChangeBuilder(Handle, XButton[captionLength++], XButton[captionLength++]);
            }

            // Each segment adds exactly six numbers after the start pair, so the loop always
            // consumes the list in whole groups.
            while (captionLength < XButton.Count)
            {
                AttachActivator(Handle, XButton[captionLength], XButton[captionLength + 1], XButton[captionLength + 2], XButton[captionLength + 3], XButton[captionLength + 4], XButton[captionLength + 5]);
                captionLength = captionLength + 6;
            }
        }

        /// <summary>
        /// One start point and one six-number piece, with no ViewBookmark.
        /// </summary>
        internal static void RegisterOptions(Stream Handle, double xParamX0, double xParamY0, double xParamX1, double xParamY1, double xParamX2, double xParamY2, double xParamX3, double xParamY3)
        {
            ChangeBuilder(Handle, xParamX0, xParamY0);
            AttachActivator(Handle, xParamX1, xParamY1, xParamX2, xParamY2, xParamX3, xParamY3);
        }
        /// <summary>
        /// Expects 2 + 6k numbers, a start pair followed by k groups of six; other lengths throw
        /// IndexOutOfRangeException inside the loop. Ends with ViewBookmark.
        /// </summary>
        internal static void FindTreeNode(Stream Handle, double[] xParamXY)
        {
            ChangeBuilder(Handle, xParamXY[0], xParamXY[1]);
            for (int i = 2; i < xParamXY.Length; i = i + 6)
            {
                AttachActivator(Handle, xParamXY[i + 0], xParamXY[i + 1], xParamXY[i + 2], xParamXY[i + 3], xParamXY[i + 4], xParamXY[i + 5]);
            }
            ViewBookmark(Handle);
        }
        /// <summary>
        /// Writes text at (Ax, Ay) turned by aAngle, with the origin chosen by the two direction
        /// flags. When emulation is set, gray settings come first. Then two six-number transforms
        /// are written, and finally the text joined to its closing string.
        /// </summary>
        internal static void IncreaseDatabase(Stream Handle, string text, double Ax, double Ay, double aWidth, double aOffset, double aAngle, double scaleX, double scaleY, int directionY, int directionX, bool emulation)
        {
            // The angle is negated for the sine and cosine used in the transform; passing -aAngle
            // to EditEmulator below therefore rotates by the caller's original angle.
            aAngle = -aAngle;
            double fSin = Math.Sin(Math.PI * aAngle / 180);
            double fCos = Math.Cos(Math.PI * aAngle / 180);
            // Default origin: aOffset along the rotated vertical axis. Example: an angle of 90
            // becomes -90, so fSin is -1, fCos is 0 and the origin is (Ax + aOffset, Ay).
            double dxShadow = Ax - aOffset * fSin;
            double dyShadow = Ay + aOffset * fCos;

            // With both directions -1 the origin is (Ax + aWidth, Ay) rotated about (Ax, Ay). With
            // only directionY -1 it is (Ax, Ay) itself. With only directionX -1 it is (Ax +
            // aWidth, Ay + aOffset) rotated.
            if (directionY == -1 && directionX == -1)
            {
                EditEmulator(Ax, Ay, Ax + aWidth, Ay, -aAngle, out dxShadow, out dyShadow);
            }
            else
            {
                if (directionY == -1)
                {
                    dxShadow = Ax;
                    dyShadow = Ay;
                }
                else
                {
                    if (directionX == -1)
                    {
                        EditEmulator(Ax, Ay, Ax + aWidth, Ay + aOffset, -aAngle, out dxShadow, out dyShadow);
                    }
                }
            }
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24539));
            // Emulation writes the 14906 string through ClearTeltanex and then through
            // ReplaceDirectory, each followed by a gray value of 0, written by FreeAssistant and
            // then by DetachDevice.
            if (emulation)
            {
                ClearTeltanex(Handle, CommanselneNoer.TestPartition(14906));

                FreeAssistant(Handle, PdfGrayColorSpace.Instance, new double[] { 0 }, 0, 1);

                ReplaceDirectory(Handle, CommanselneNoer.TestPartition(14906));

                DetachDevice(Handle, PdfGrayColorSpace.Instance, new double[] { 0 }, 0, 1);
            }
            // Rotation plus translation is written first, then a scale whose y factor is negated:
            // with both directions 1 it is (scaleX, -scaleY), and a direction of -1 flips the sign
            // of that axis's factor.
            Dialog.NavigateForm(Handle, new double[] { fCos, fSin, -fSin, fCos, dxShadow, dyShadow });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24343));
            Dialog.NavigateForm(Handle, new double[] { scaleX * directionX, 0, 0, -scaleY * directionY, 0, 0 });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24343));
            // The text and the closing string are joined and written in a single call.
            Dialog.TestPartition(Handle, text + CommanselneNoer.TestPartition(24676));
        }

        /// <summary>
        /// The order is fixed: set-up and transform (IncreaseMenu), then name and size
        /// (FindCondition), then the raw bytes (FreePlugin), then the closing string
        /// (ReplaceBookmark).
        /// </summary>
        internal static void AttachTemplate(Stream Handle, byte[] text, string resourceName, double Wx, int size, double Ax, double Ay, double TwX, double Ty, double aAngle)
        {
            IncreaseMenu(Handle, size, Ax, Ay, TwX, Ty, aAngle);
            FindCondition(Handle, resourceName, Wx);
            FreePlugin(Handle, text);
            ReplaceBookmark(Handle);
        }
        /// <summary>
        /// Opens with the 24689 string, then writes a transform whose last two numbers are (TwX,
        /// Ty) and whose first four flip y; for angle 0 they are (1, 0, 0, -1). size is written as
        /// its decimal text joined to a fixed string.
        /// </summary>
        internal static void IncreaseMenu(Stream Handle, int size, double Ax, double Ay, double TwX, double Ty, double aAngle)
        {
            aAngle = -aAngle;
            double fSin = Math.Sin(Math.PI * aAngle / 180);
            double fCos = Math.Cos(Math.PI * aAngle / 180);
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24689));
            Dialog.NavigateForm(Handle, new double[] { fCos, fSin, fSin, -fCos, TwX, Ty });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24696));
            Dialog.TestPartition(Handle, size + CommanselneNoer.TestPartition(24703));

            // Ax and Ay arrive in CloseDirectory and ReduceReference as their wordSpacing and
            // charSpacing arguments.
            CloseDirectory(Handle, Ax);
            ReduceReference(Handle, Ay);
        }
        /// <summary>
        /// Uses the long-array overload of Dialog.ConnectOptions, so xParamTr is sent as a
        /// one-element integer array.
        /// </summary>
        internal static void EditStream(Stream Handle, int xParamTr)
        {
            Dialog.ConnectOptions(Handle, new long[] { xParamTr });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24712));
        }
        internal static void FreePlugin(Stream Handle, byte[] text)
        {
            // Writes the whole array; a null array throws here when text.Length is read.
            FreePlugin(Handle, text, text.Length);
        }
        internal static void FreePlugin(Stream Handle, byte[] text, int nTextLen)
        {
            // A single '[' byte goes out before the bytes, which are written unchanged; an
            // nTextLen larger than the array makes Stream.Write throw ArgumentException.
            Handle.WriteByte((byte)'[');
            Handle.Write(text, 0, nTextLen);
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24719));
        }
        internal static void EnableCondition(Stream Handle, double xParamLogicalFontSize)
        {
            Dialog.NavigateForm(Handle, new double[] { xParamLogicalFontSize });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24730));
        }
        internal static void GenerateSymbol(Stream Handle, double xParamCharSpace, double xParamWordSpace)
        {
            Dialog.NavigateForm(Handle, new double[] { xParamCharSpace, xParamWordSpace });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24737));
        }
        internal static void FindCondition(Stream Handle, string xParamFontName, double logicalFontSize)
        {
            // Writes the name joined to the 18305 string, then the size, then a closing string;
            // the same 18305 string follows a name in ExtractPlugin and SelectPane.
            Dialog.TestPartition(Handle, xParamFontName + CommanselneNoer.TestPartition(18305));
            Dialog.NavigateForm(Handle, new double[] { logicalFontSize });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24744));
        }
        internal static void ReplaceBookmark(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24751));
        }
        internal static void CloseDirectory(Stream Handle, double wordSpacing)
        {
            // Reached from IncreaseMenu with Ax as its value.
            Dialog.NavigateForm(Handle, new double[] { wordSpacing });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24758));
        }
        internal static void ReduceReference(Stream Handle, double charSpacing)
        {
            Dialog.NavigateForm(Handle, new double[] { charSpacing });
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24765));
        }
        internal static void SelectPane(Stream Handle, string resourceName)
        {
            // Asks AssemblyEditor.ListBitmap for the text to write, passing whether resourceName
            // starts with the 202 string; a null resourceName throws at StartsWith.
            string op = AssemblyEditor.ListBitmap(resourceName, resourceName.StartsWith(CommanselneNoer.TestPartition(202)));

            Dialog.TestPartition(Handle, op + CommanselneNoer.TestPartition(24772));
        }
        internal static void SelectPane(Stream Handle, string resourceName, PdfCosDictionary xParamParameterDictionary)
        {
            string op = AssemblyEditor.ListBitmap(resourceName, resourceName.StartsWith(CommanselneNoer.TestPartition(202)));

            Dialog.TestPartition(Handle, op + CommanselneNoer.TestPartition(18305));

            // After the name, the dictionary writes itself to the same stream through a new
            // PackageContext, and a closing string follows it.
            PackageContext cswctx = new PackageContext(0, Handle, new DeploymentInvoker(), false);
            xParamParameterDictionary.NavigateDomain(cswctx, 0);

            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24783));
        }
        internal static void DeployDomain(Stream Handle, string resourceName)
        {
            // Builds one string from an opening piece, the name, and the same closing piece the
            // dictionary overload of SelectPane uses, then writes it in a single call.
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24794) + resourceName + CommanselneNoer.TestPartition(24783));
        }
        internal static void RebuildLine(Stream Handle)
        {
            Dialog.TestPartition(Handle, CommanselneNoer.TestPartition(24803));
        }
    }
}
