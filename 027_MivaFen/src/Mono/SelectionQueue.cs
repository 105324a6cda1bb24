/*
 * Static helpers that compute plane geometry and write drawing instructions straight into a Stream
 * the caller supplies. The geometry part rotates points about a pivot (SortPane). It also clips a
 * polygon to an axis-aligned box one boundary at a time (SearchTemplate and its four passes) and
 * splits elliptical arcs into cubic Bezier segments of at most 90 degrees. Most writer methods
 * pass numeric or string operands through TemplateToken and then write a string looked up by a
 * constant key in EmulatorEventArgs.EditComponent, so the output order is exactly the call order.
 * The shape methods build outline points, rotate them with SortPane, and emit them through
 * PublishAssistant, SplitAssembly, AttachMenuItem, ReplaceServer and PrintRegistry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Mono
{
    /// <summary>
    /// Holds no fields. Every method either returns a computed value or writes to the Stream it is
    /// given, so a shape or text block is produced by calling these methods in order on the same
    /// stream.
    /// </summary>
    internal class SelectionQueue
    {
        #region Utilities
        /// <summary>
        /// Rotates point (filterList, optionsToken) about pivot (activeUserData, generatorHandle)
        /// by uriMap degrees and returns it in rootVersion and syncObjectCount. The angle is taken
        /// from pivotY minus pointY, so Y is negated: a positive uriMap turns clockwise when Y
        /// grows upward. Example: pivot (0,0), point (1,0), 90 degrees gives rd = 1 and beta = 0 +
        /// 90, so the result is (0 + cos 90, 0 - sin 90) = (0, -1). The pivot itself comes back
        /// unchanged, since rd is 0 there.
        /// </summary>
        internal static void SortPane(double activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap, out double rootVersion, out double syncObjectCount)
        {
            // The inputs are by-value copies, so a caller may pass the same variables as input and
            // as out target; the shape methods below do this to rotate points in place.
            rootVersion = filterList;
            syncObjectCount = optionsToken;
            
            // Distance from pivot to point; the rotation keeps it unchanged.
            double rd = Math.Sqrt((filterList - activeUserData) * (filterList - activeUserData) + (optionsToken - generatorHandle) * (optionsToken - generatorHandle));

            // Starting angle of the point around the pivot, in degrees, measured with the Y
            // difference mirrored.
            double beta = Math.Atan2(generatorHandle - optionsToken, filterList - activeUserData) * 180d / Math.PI;

            beta += uriMap;
            
            rootVersion = activeUserData + rd * Math.Cos(beta * Math.PI / 180d);
            syncObjectCount = generatorHandle - rd * Math.Sin(beta * Math.PI / 180d);
        }

        /// <summary>
        /// Wraps the six numbers in a PdfMatrix and returns whatever its UpdateTreeNode yields.
        /// </summary>
        internal static double EditComponent(double[] activeUserData)
        {
            PdfMatrix CTM = new PdfMatrix(activeUserData);

            return CTM.UpdateTreeNode();
        }

        /// <summary>
        /// Builds a six-number matrix for one of four right-angle turns, reading activeUserData[0]
        /// to [3], so the array needs at least four entries. Only 0, 90, 180 and 270 are handled;
        /// any other value, including -90 or 360, returns null, so callers must pass one of these
        /// four or check the result. Example with {10, 20, 110, 220}: 0 gives {1, 0, 0, 1, -10,
        /// -20} and 90 gives {0, 1, -1, 0, 220, -10}.
        /// </summary>
        internal static double[] ClearPlugin(double[] activeUserData, int generatorHandle)
        {
            double[] result = null;

            switch (generatorHandle)
            {
                case 0:
                    result = new double[] { 1, 0, 0, 1, -activeUserData[0], -activeUserData[1] };
                    break;
                case 90:
                    result = new double[] { 0, 1, -1, 0, activeUserData[3], -activeUserData[0] };
                    break;
                case 180:
                    result = new double[] { -1, 0, 0, -1, activeUserData[2], activeUserData[3] };
                    break;
                case 270:
                    result = new double[] { 0, -1, 1, 0, -activeUserData[1], activeUserData[2] };
                    break;
            }

            return result;
        }

        /// <summary>
        /// True only when every point passes IsPointInRectangle; an empty array gives true. After
        /// the first failing point, &amp;&amp; skips the remaining rectangle checks, although the
        /// loop still runs to the end.
        /// </summary>
        internal static bool OpenPackage(PdfStandardRectangle activeUserData, PdfPoint[] generatorHandle)
        {
            bool result = true;

            for (int i = 0; i < generatorHandle.Length; i++)
            {
                result = result && activeUserData.IsPointInRectangle(generatorHandle[i]);
            }

            return result;
        }

        /// <summary>
        /// True when the rectangle's own FormatActivity returns a non-empty array for these points.
        /// </summary>
        internal static bool FormatActivity(PdfStandardRectangle activeUserData, PdfPoint[] generatorHandle)
        {
            return activeUserData.FormatActivity(generatorHandle).Length != 0;
        }

        /// <summary>
        /// Clips the closed polygon generatorHandle to the box whose lower bounds are
        /// activeUserData[0] and upper bounds are activeUserData[1]. Each pass cuts along one line:
        /// Y at or below the upper Y, X at or below the upper X, Y at or above the lower Y, then X
        /// at or above the lower X. Example: box (0,0)-(10,10) and triangle (5,5),(15,5),(5,15).
        /// The first pass yields (5,5),(15,5),(10,10),(5,10); the second yields
        /// (5,5),(10,5),(10,10),(5,10); the last two keep all of it.
        /// </summary>
        internal static PdfPoint[] SearchTemplate(PdfPoint[] activeUserData, PdfPoint[] generatorHandle)
        {
            // Each pass consumes the previous pass's output, so a polygon emptied by one pass
            // stays empty and the final array is empty.
            List<PdfPoint> polygonPoints = ClearBitmap(activeUserData[1].Y, new List<PdfPoint>(generatorHandle));
            polygonPoints = FindContext(activeUserData[1].X, polygonPoints);
            polygonPoints = EnablePath(activeUserData[0].Y, polygonPoints);
            polygonPoints = UpdateTreeNode(activeUserData[0].X, polygonPoints);

            return polygonPoints.ToArray();
        }

        /// <summary>
        /// Keeps the part of a closed polygon whose Y is at or below activeUserData. A vertex
        /// exactly on the line is kept. The crossing test uses strict comparisons, so an edge that
        /// only touches the line adds no extra point.
        /// </summary>
        private static List<PdfPoint> ClearBitmap(double activeUserData, List<PdfPoint> generatorHandle)
        {
            List<PdfPoint> result = new List<PdfPoint>();

            int count = 0;
            while (count < generatorHandle.Count)
            {
                PdfPoint currentPoint = generatorHandle[count];
                // The last vertex pairs with the first, which closes the polygon.
                PdfPoint nextPoint = count == generatorHandle.Count - 1 ? generatorHandle[0] : generatorHandle[count + 1];
                
                if (currentPoint.Y <= activeUserData)
                {
                    result.Add(currentPoint);
                }

                // Fires only when the edge's two ends lie strictly on opposite sides of the line;
                // the intersection is then added after the kept vertex, which preserves the vertex
                // order.
                if ((currentPoint.Y < activeUserData && nextPoint.Y > activeUserData) || (currentPoint.Y > activeUserData && nextPoint.Y < activeUserData))
                {
                    // A vertical edge has no finite slope, so its crossing is built directly and
                    // not through ListOutline. A horizontal edge can never strictly cross a
                    // horizontal line, so ListOutline never divides by a zero slope.
                    if (currentPoint.X == nextPoint.X)
                    {
                        result.Add(new PdfPoint(currentPoint.X, activeUserData));
                    }
                    else
                    {
                        PdfPoint somePoint = ListOutline(activeUserData, currentPoint, nextPoint);

                        result.Add(somePoint);
                    }
                }

                count++;
            }

            return result;
        }

        /// <summary>
        /// Same pass as ClearBitmap with X and Y swapped: keeps the part whose X is at or below
        /// activeUserData.
        /// </summary>
        private static List<PdfPoint> FindContext(double activeUserData, List<PdfPoint> generatorHandle)
        {
            List<PdfPoint> result = new List<PdfPoint>();

            int count = 0;
            while (count < generatorHandle.Count)
            {
                PdfPoint currentPoint = generatorHandle[count];
                PdfPoint nextPoint = count == generatorHandle.Count - 1 ? generatorHandle[0] : generatorHandle[count + 1];

                if (currentPoint.X <= activeUserData)
                {
                    result.Add(currentPoint);
                }

                if ((currentPoint.X < activeUserData && nextPoint.X > activeUserData) || (currentPoint.X > activeUserData && nextPoint.X < activeUserData))
                {
                    // Horizontal edges get their crossing directly. Vertical edges never strictly
                    // cross a vertical line, so LoadPath never receives two equal X values from
                    // here.
                    if (currentPoint.Y == nextPoint.Y)
                    {
                        result.Add(new PdfPoint(activeUserData, currentPoint.Y));
                    }
                    else
                    {
                        PdfPoint pdfPoint = LoadPath(activeUserData, currentPoint, nextPoint);

                        result.Add(pdfPoint);
                    }
                }

                count++;
            }

            return result;
        }

        /// <summary>
        /// Mirror of ClearBitmap that keeps Y at or above activeUserData; the two-sided crossing
        /// test is identical and only the kept side changes.
        /// </summary>
        private static List<PdfPoint> EnablePath(double activeUserData, List<PdfPoint> generatorHandle)
        {
            List<PdfPoint> result = new List<PdfPoint>();

            int count = 0;
            while (count < generatorHandle.Count)
            {
                PdfPoint currentPoint = generatorHandle[count];
                PdfPoint nextPoint = count == generatorHandle.Count - 1 ? generatorHandle[0] : generatorHandle[count + 1];

                if (currentPoint.Y >= activeUserData)
                {
                    result.Add(currentPoint);
                }

                if ((currentPoint.Y > activeUserData && nextPoint.Y < activeUserData) || (currentPoint.Y < activeUserData && nextPoint.Y > activeUserData))
                {
                    if (currentPoint.X == nextPoint.X)
                    {
                        result.Add(new PdfPoint(currentPoint.X, activeUserData));
                    }
                    else
                    {
                        PdfPoint somePoint = ListOutline(activeUserData, currentPoint, nextPoint);

                        result.Add(somePoint);
                    }
                }

                count++;
            }

            return result;
        }

        /// <summary>
        /// Keeps the part whose X is at or above activeUserData. It is written as a for loop but
        /// steps through the vertices exactly as the other three passes do.
        /// </summary>
        private static List<PdfPoint> UpdateTreeNode(double activeUserData, List<PdfPoint> generatorHandle)
        {
            List<PdfPoint> result = new List<PdfPoint>();

            for (int count = 0; count < generatorHandle.Count; count++)
            {
                PdfPoint currentPoint = generatorHandle[count];
                PdfPoint nextPoint = count == generatorHandle.Count - 1 ? generatorHandle[0] : generatorHandle[count + 1];

                if (currentPoint.X >= activeUserData)
                {
                    result.Add(currentPoint);
                }

                if ((currentPoint.X < activeUserData && nextPoint.X > activeUserData) || (currentPoint.X > activeUserData && nextPoint.X < activeUserData))
                {
                    if (currentPoint.Y == nextPoint.Y)
                    {
                        result.Add(new PdfPoint(activeUserData, currentPoint.Y));
                    }
                    else
                    {
                        PdfPoint somePoint = LoadPath(activeUserData, currentPoint, nextPoint);

                        result.Add(somePoint);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Point where the line through the two points meets the vertical line X = activeUserData,
        /// using y = a*x + b. Example: (0,1) and (2,5) give a = 2 and b = 1, so X = 1 yields (1,
        /// 3).
        /// </summary>
        private static PdfPoint LoadPath(double activeUserData, PdfPoint generatorHandle, PdfPoint filterList)
        {
            double a;
            double b;

            RemoveFunction(generatorHandle, filterList, out a, out b);

            PdfPoint result = new PdfPoint
            {
                X = activeUserData,
                Y = a * activeUserData + b
            };

            return result;
        }

        /// <summary>
        /// Point where the line through the two points meets Y = activeUserData, solving x = (y -
        /// b) / a. Example: (0,1) and (2,5) with Y = 3 give x = (3 - 1) / 2 = 1.
        /// </summary>
        private static PdfPoint ListOutline(double activeUserData, PdfPoint generatorHandle, PdfPoint filterList)
        {
            double a;
            double b;

            RemoveFunction(generatorHandle, filterList, out a, out b);

            PdfPoint result = new PdfPoint
            {
                X = (activeUserData - b) / a,
                Y = activeUserData
            };

            return result;
        }

        /// <summary>
        /// Returns the slope in filterList and the Y-intercept in optionsToken for the line through
        /// two points. Example: (0,1) and (2,5) give slope (5 - 1) / (2 - 0) = 2 and intercept (1*2
        /// - 5*0) / 2 = 1. Equal X values make both divisions by zero, which is why the clipping
        /// passes build crossings on vertical or horizontal edges themselves.
        /// </summary>
        private static void RemoveFunction(PdfPoint activeUserData, PdfPoint generatorHandle, out double filterList, out double optionsToken)
        {
            filterList = (generatorHandle.Y - activeUserData.Y) / (generatorHandle.X - activeUserData.X);
            optionsToken = (activeUserData.Y * generatorHandle.X - generatorHandle.Y * activeUserData.X) / (generatorHandle.X - activeUserData.X);
        }

        /// <summary>
        /// Approximates an arc of the ellipse inscribed in the box (activeUserData,
        /// generatorHandle, width filterList, height optionsToken) with cubic Bezier segments. The
        /// arc starts at uriMap degrees and sweeps rootVersion degrees. The result holds 8 numbers
        /// per segment: start point, two control points, end point. Example: a 200-degree sweep
        /// gives ceil(200 / 90) = 3 segments of about 66.67 degrees, so 24 numbers.
        /// </summary>
        internal static double[] ExtractTemplate(double activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion)
        {
            double beta;
            int totalSplits;

            // A sweep of up to 90 degrees either way stays as one segment; longer sweeps are cut
            // into equal parts so that no part exceeds 90.
            if (Math.Abs(rootVersion) <= 90)
            {
                beta = rootVersion;
                totalSplits = 1;
            }
            else
            {
                totalSplits = (int)Math.Ceiling(Math.Abs(rootVersion) / 90);
                beta = rootVersion / totalSplits;
            }

            double[] result = new double[totalSplits * 8];
            
            double radioX = filterList / 2;
            double radioY = optionsToken / 2;

            double larc = Convert.ToDouble(beta * Math.PI / 360);
            // Control-handle length as a fraction of each radius: 4(1 - cos h) / (3 sin h), where
            // h is half the segment angle. For a 90-degree segment h is 45 degrees and the value
            // is about 0.5523.
            double handleSize = Convert.ToDouble(Math.Abs((4 * (1 - Math.Cos(larc)) / (3 * Math.Sin(larc)))));

            for (int count = 0; count < totalSplits; count++)
            {
                // Centre of the box; it is the same on every iteration.
                double cpx = activeUserData + filterList / 2;
                double cpy = generatorHandle + optionsToken / 2;

                // Start and end angles of this segment in radians. Segment count + 1 starts at the
                // angle where segment count ends, so consecutive segments share an endpoint.
                double sablpha = Convert.ToDouble((uriMap + count * beta) * Math.PI / 180);
                double ebeta = Convert.ToDouble((uriMap + (count + 1) * beta) * Math.PI / 180);

                double css = Convert.ToDouble(Math.Cos(sablpha));
                double cse = Convert.ToDouble(Math.Cos(ebeta));

                double sns = Convert.ToDouble(Math.Sin(sablpha));
                double sne = Convert.ToDouble(Math.Sin(ebeta));

                // Y uses minus sine, so growing angles move against the Y axis. Both control
                // points lie on the tangent at their ends. handleSize was made non-negative with
                // Math.Abs, so the negative-sweep branch flips the signs to keep each handle
                // pointing along the direction of travel.
                if(beta > 0)
                {
                    result[8 * count] = cpx + radioX * css;
                    result[8 * count + 1] = cpy - radioY * sns;
                    result[8 * count + 2] = cpx + radioX * (css - handleSize * sns);
                    result[8 * count + 3] = cpy - radioY * (sns + handleSize * css);
                    result[8 * count + 4] = cpx + radioX * (cse + handleSize * sne);
                    result[8 * count + 5] = cpy - radioY * (sne - handleSize * cse);
                    result[8 * count + 6] = cpx + radioX * cse;
                    result[8 * count + 7] = cpy - radioY * sne;
                }
                else
                {
                    result[8 * count] = cpx + radioX * css;
                    result[8 * count + 1] = cpy - radioY * sns;
                    result[8 * count + 2] = cpx + radioX * (css + handleSize * sns);
                    result[8 * count + 3] = cpy - radioY * (sns - handleSize * css);
                    result[8 * count + 4] = cpx + radioX * (cse - handleSize * sne);
                    result[8 * count + 5] = cpy - radioY * (sne + handleSize * cse);
                    result[8 * count + 6] = cpx + radioX * cse;
                    result[8 * count + 7] = cpy - radioY * sne;
                }    
            }

            return result;
        }
        #endregion

        #region Contents Operators
        /// <summary>
        /// Writes a prefix token, then one pair of the four box values, then further tokens chosen
        /// by rootVersion. 0 uses (generatorHandle, uriMap); 90 uses (generatorHandle, filterList);
        /// 180 uses (optionsToken, filterList); 270 or -90 uses (optionsToken, uriMap). Cases 90,
        /// 180 and 270 each add a token of their own, and the 180 case ends without the token the
        /// other three write last. Any other rootVersion writes nothing.
        /// </summary>
        internal static void IncreaseCommand(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap, int rootVersion)
        {
            if (rootVersion == 0)
            {
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24837));

                TemplateToken.ClearPlugin(activeUserData, generatorHandle, uriMap);

                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24854));
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24861));
            }

            if (rootVersion == 90)
            {
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24837));

                TemplateToken.ClearPlugin(activeUserData, generatorHandle, filterList);

                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24854));
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24894));
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24861));
            }

            if (rootVersion == 180)
            {
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24837));

                TemplateToken.ClearPlugin(activeUserData, optionsToken, filterList);

                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24854));
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24927));
            }

            // -90 is accepted as equal to 270; no other negative angle is.
            if (rootVersion == 270 || rootVersion == -90)
            {
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24837));

                TemplateToken.ClearPlugin(activeUserData, optionsToken, uriMap);

                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24854));
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24960));
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24861));
            }
        }

        /// <summary>
        /// Writes one number followed by a token. ReduceAssistant, DisconnectDomain and OpenXmlFile
        /// follow the same pattern with their own keys; the last two pass an int instead of a
        /// double.
        /// </summary>
        internal static void ToggleAspect(Stream activeUserData, double generatorHandle)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24993));
        }

        internal static void ReduceAssistant(Stream activeUserData, double generatorHandle)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24998));
        }

        internal static void DisconnectDomain(Stream activeUserData, int generatorHandle)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25003));
        }

        internal static void OpenXmlFile(Stream activeUserData, int generatorHandle)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25008));
        }

        /// <summary>
        /// A null array writes one token on its own. Otherwise the array is written between two
        /// tokens, followed by filterList and a final token. An empty but non-null array still
        /// takes the second path.
        /// </summary>
        internal static void ReduceEditor(Stream activeUserData, double[] generatorHandle, double filterList)
        {
            if (generatorHandle == null)
            {
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25013));
            }
            else
            {
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25028));
                TemplateToken.ClearPlugin(activeUserData, generatorHandle);
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25031));
                TemplateToken.ClearPlugin(activeUserData, filterList);
                TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25036));
            }
        }

        /// <summary>
        /// Six numbers, then the same token that IncreaseCommand and DisposeSelection write after
        /// their operands.
        /// </summary>
        internal static void OpenIcon(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion, double syncObjectCount)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle, filterList, optionsToken, uriMap, rootVersion, syncObjectCount);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24854));
        }

        /// <summary>
        /// The caller's string is written as given, ahead of the token.
        /// </summary>
        internal static void FreeStore(Stream activeUserData, string generatorHandle)
        {
            TemplateToken.EditComponent(activeUserData, generatorHandle);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25041));
        }
        #endregion

        #region Contents Operations
        /// <summary>
        /// Writes one token with no operands. HideSymbol, ExitEditor and SortDomain do the same
        /// with their own keys. DisposeSelection writes this same token before its matrices.
        /// </summary>
        internal static void EditXmlFile(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25050));
        }

        internal static void HideSymbol(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24832));
        }

        internal static void ExitEditor(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25055));
        }

        internal static void SortDomain(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25064));
        }

        /// <summary>
        /// Writes the caller's string, then a token. DisposeSelection calls this and LoadConnection
        /// with the same looked-up string.
        /// </summary>
        internal static void ConnectAddin(Stream activeUserData, string generatorHandle)
        {
            TemplateToken.EditComponent(activeUserData, generatorHandle);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25075));
        }

        internal static void LoadConnection(Stream activeUserData, string generatorHandle)
        {
            TemplateToken.EditComponent(activeUserData, generatorHandle);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25084));
        }

        /// <summary>
        /// Writes the colour components with the two ints, then the colour space's ReplaceTextFile
        /// string joined to a token. generatorHandle must not be null, because its property is
        /// read.
        /// </summary>
        internal static void DisableStream(Stream activeUserData, PdfColorSpace generatorHandle, double[] filterList, int optionsToken, int uriMap)
        {
            TemplateToken.ClearPlugin(activeUserData, filterList, optionsToken, uriMap);
            TemplateToken.EditComponent(activeUserData, generatorHandle.ReplaceTextFile + EmulatorEventArgs.EditComponent(25093));
        }

        /// <summary>
        /// The component array and the name are both optional: a null one is skipped, while the
        /// closing token is always written. A name is followed by the same separator token that
        /// ShowConfig and InsertIcon use after a name.
        /// </summary>
        internal static void FormatAssembly(Stream activeUserData, PdfColorSpace generatorHandle, string filterList, double[] optionsToken, int uriMap, int rootVersion)
        {
            if (optionsToken != null)
            {
                TemplateToken.ClearPlugin(activeUserData, optionsToken, uriMap, rootVersion);
            }

            if (filterList != null)
            {
                TemplateToken.EditComponent(activeUserData, filterList + EmulatorEventArgs.EditComponent(18831));
            }

            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25096));
        }

        /// <summary>
        /// Same as DisableStream, but takes the colour space's BatchBuildEditor string instead of
        /// ReplaceTextFile.
        /// </summary>
        internal static void ClearAssistant(Stream activeUserData, PdfColorSpace generatorHandle, double[] filterList, int optionsToken, int uriMap)
        {
            TemplateToken.ClearPlugin(activeUserData, filterList, optionsToken, uriMap);
            TemplateToken.EditComponent(activeUserData, generatorHandle.BatchBuildEditor + EmulatorEventArgs.EditComponent(25093));
        }

        /// <summary>
        /// Same as FormatAssembly except for the closing token.
        /// </summary>
        internal static void ReplaceTextFile(Stream activeUserData, PdfColorSpace generatorHandle, string filterList, double[] optionsToken, int uriMap, int rootVersion)
        {
            if (optionsToken != null)
            {
                TemplateToken.ClearPlugin(activeUserData, optionsToken, uriMap, rootVersion);
            }

            if (filterList != null)
            {
                TemplateToken.EditComponent(activeUserData, filterList + EmulatorEventArgs.EditComponent(18831));
            }

            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25105));
        }

        /// <summary>
        /// Writes one token and nothing else; the methods down to JoinBookmark and PrintRegistry
        /// follow this pattern with their own keys.
        /// </summary>
        internal static void BatchBuildEditor(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25114));
        }

        internal static void InsertDrive(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25119));
        }

        internal static void SelectProject(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25124));
        }

        internal static void BatchBuildStub(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25131));
        }

        internal static void CopyPath(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25136));
        }

        internal static void JoinBookmark(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25143));
        }

        internal static void EditFile(Stream activeUserData, string generatorHandle)
        {
            TemplateToken.EditComponent(activeUserData, generatorHandle);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25148));
        }

        /// <summary>
        /// Written after the last vertex by CloneDisk, FindDisk and FormatPlugin, and by
        /// OrderAssistant in modes 1, 2 and 3 with the flag.
        /// </summary>
        internal static void PrintRegistry(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25157));
        }

        /// <summary>
        /// Writes one point. The shape methods below use it for the opening point of an outline.
        /// </summary>
        internal static void PublishAssistant(Stream activeUserData, double generatorHandle, double filterList)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle, filterList);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25162));
        }

        /// <summary>
        /// Writes one point with a different token. The shape methods use it for each straight
        /// segment after the opening point.
        /// </summary>
        internal static void SplitAssembly(Stream activeUserData, double generatorHandle, double filterList)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle, filterList);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25167));
        }

        /// <summary>
        /// Writes three points (six numbers). The shape methods pass two Bezier control points and
        /// then the end point.
        /// </summary>
        internal static void AttachMenuItem(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion, double syncObjectCount)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle, filterList, optionsToken, uriMap, rootVersion, syncObjectCount);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25172));
        }

        /// <summary>
        /// Writes two points with their own token; ReplaceServer below has the same form with a
        /// different key.
        /// </summary>
        internal static void ReplaceStream(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle, filterList, optionsToken, uriMap);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25177));
        }

        /// <summary>
        /// Two points. UncheckFile passes a corner point first and the point just past it second.
        /// </summary>
        internal static void ReplaceServer(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle, filterList, optionsToken, uriMap);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25182));
        }
        #endregion

        #region Shape Operations
        /// <summary>
        /// Opening point at (generatorHandle, filterList), then one straight segment to
        /// (optionsToken, uriMap). No closing token is written.
        /// </summary>
        internal static void HideStub(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap)
        {
            PublishAssistant(activeUserData, generatorHandle, filterList);
            SplitAssembly(activeUserData, optionsToken, uriMap);
        }

        /// <summary>
        /// Outlines the box at (generatorHandle, filterList) with width optionsToken and height
        /// uriMap, turns it rootVersion degrees about that first corner, and ends with
        /// PrintRegistry. The first corner is the pivot, so it is written unrotated. Example: box
        /// (0,0), 10 by 5, at 90 degrees gives corners (0,0), (0,-10), (5,-10), (5,0).
        /// </summary>
        internal static void CloneDisk(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion)
        {
            double q1x3;
            double q1y3;

            SortPane(generatorHandle, filterList, generatorHandle + optionsToken, filterList, rootVersion, out q1x3, out q1y3);

            double q2x3;
            double q2y3;

            SortPane(generatorHandle, filterList, generatorHandle + optionsToken, filterList + uriMap, rootVersion, out q2x3, out q2y3);

            double q3x3;
            double q3y3;

            SortPane(generatorHandle, filterList, generatorHandle, filterList + uriMap, rootVersion, out q3x3, out q3y3);

            PublishAssistant(activeUserData, generatorHandle, filterList);
            SplitAssembly(activeUserData, q1x3, q1y3);
            SplitAssembly(activeUserData, q2x3, q2y3);
            SplitAssembly(activeUserData, q3x3, q3y3);
            PrintRegistry(activeUserData);
        }

        /// <summary>
        /// Box (generatorHandle, filterList, width optionsToken, height uriMap) whose corners are
        /// cut at rootVersion/2 along X and syncObjectCount/2 along Y. Each corner is written
        /// through ReplaceServer with the corner itself as the first point. Every point is turned
        /// lineCollection degrees about the first corner. Example: box (0,0) 100 by 50 with 20 and
        /// 10 starts at (10,0), runs to (90,0), then passes corner (100,0) to end at (100,5).
        /// </summary>
        internal static void UncheckFile(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion, double syncObjectCount, double lineCollection) // last parameter rotation angle
        {
            double q1x0 = generatorHandle;
            double q1y0 = filterList;
            double q1x1 = generatorHandle + optionsToken;
            double q1y1 = filterList;
            double q1x2 = generatorHandle + optionsToken;
            double q1y2 = filterList + uriMap;
            double q1x3 = generatorHandle;
            double q1y3 = filterList + uriMap;
            // The _1 and _2 points sit just before and just after each corner, offset by
            // rootVersion/2 along X or syncObjectCount/2 along Y.
            double q1x0_1 = q1x0 + rootVersion / 2;
            double q1y0_1 = q1y0;
            double q1x1_1 = q1x1 - rootVersion / 2;
            double q1y1_1 = q1y1;
            double q1x1_2 = q1x1;
            double q1y1_2 = q1y1 + syncObjectCount / 2;
            double q1x2_1 = q1x2;
            double q1y2_1 = q1y2 - syncObjectCount / 2;
            double q1x2_2 = q1x2 - rootVersion / 2;
            double q1y2_2 = q1y2;
            double q1x3_1 = q1x3 + rootVersion / 2;
            double q1y3_1 = q1y3;
            double q1x3_2 = q1x3;
            double q1y3_2 = q1y3 - syncObjectCount / 2;
            double q1x0_2 = q1x0;
            double q1y0_2 = q1y0 + syncObjectCount / 2;

            // q1x0 and q1y0 are the pivot, so they are not rotated; SortPane would return them
            // unchanged anyway.
            SortPane(generatorHandle, filterList, q1x1, q1y1, lineCollection, out q1x1, out q1y1);
            SortPane(generatorHandle, filterList, q1x2, q1y2, lineCollection, out q1x2, out q1y2);
            SortPane(generatorHandle, filterList, q1x3, q1y3, lineCollection, out q1x3, out q1y3);
            SortPane(generatorHandle, filterList, q1x0_1, q1y0_1, lineCollection, out q1x0_1, out q1y0_1);
            SortPane(generatorHandle, filterList, q1x1_1, q1y1_1, lineCollection, out q1x1_1, out q1y1_1);
            SortPane(generatorHandle, filterList, q1x1_2, q1y1_2, lineCollection, out q1x1_2, out q1y1_2);
            SortPane(generatorHandle, filterList, q1x2_1, q1y2_1, lineCollection, out q1x2_1, out q1y2_1);
            SortPane(generatorHandle, filterList, q1x2_2, q1y2_2, lineCollection, out q1x2_2, out q1y2_2);
            SortPane(generatorHandle, filterList, q1x3_1, q1y3_1, lineCollection, out q1x3_1, out q1y3_1);
            SortPane(generatorHandle, filterList, q1x3_2, q1y3_2, lineCollection, out q1x3_2, out q1y3_2);
            SortPane(generatorHandle, filterList, q1x0_2, q1y0_2, lineCollection, out q1x0_2, out q1y0_2);

            // Path order: start just past the first corner, then for each corner a straight run up
            // to it and ReplaceServer around it, ending back at the start point. No closing token
            // follows.
            PublishAssistant(activeUserData, q1x0_1, q1y0_1);
            SplitAssembly(activeUserData, q1x1_1, q1y1_1);
            ReplaceServer(activeUserData, q1x1, q1y1, q1x1_2, q1y1_2);
            SplitAssembly(activeUserData, q1x2_1, q1y2_1);
            ReplaceServer(activeUserData, q1x2, q1y2, q1x2_2, q1y2_2);
            SplitAssembly(activeUserData, q1x3_1, q1y3_1);
            ReplaceServer(activeUserData, q1x3, q1y3, q1x3_2, q1y3_2);
            SplitAssembly(activeUserData, q1x0_2, q1y0_2);
            ReplaceServer(activeUserData, q1x0, q1y0, q1x0_1, q1y0_1);
        }

        /// <summary>
        /// Same cut-corner box as UncheckFile, but each corner is a cubic curve through
        /// AttachMenuItem. With k = 0.55, each control point sits 55 percent of the corner radius
        /// from the tangent point toward the corner, close to the 0.5523 that ExtractTemplate
        /// computes for a quarter turn. Example: rootVersion 20 gives a radius of 10 along X, so
        /// the first corner's control point lies 5.5 beyond x + width - 10.
        /// </summary>
        internal static void CopyCommand(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion, double syncObjectCount, double lineCollection) // last parameter rotation angle
        {
            double k = 0.55;

            double kompRowPoint = rootVersion / 2;
            double kompColPoint = syncObjectCount / 2;

            double q1x0 = generatorHandle + kompRowPoint;
            double q1y0 = filterList;

            double q1x1 = generatorHandle + optionsToken - kompRowPoint;
            double q1y1 = filterList;

            double q1x1_1 = q1x1 + k * kompRowPoint;
            double q1y1_1 = filterList;

            double q1x1_2 = generatorHandle + optionsToken;
            double q1y1_2 = filterList + kompColPoint - k * kompColPoint;

            double q1x1_3 = generatorHandle + optionsToken;
            double q1y1_3 = filterList + kompColPoint;

            double q1x2 = generatorHandle + optionsToken;
            double q1y2 = filterList + uriMap - kompColPoint;

            double q1x2_1 = generatorHandle + optionsToken;
            double q1y2_1 = q1y2 + k * kompColPoint;

            double q1x2_2 = generatorHandle + optionsToken - kompRowPoint + k * kompRowPoint;
            double q1y2_2 = filterList + uriMap;

            double q1x2_3 = generatorHandle + optionsToken - kompRowPoint;
            double q1y2_3 = filterList + uriMap;

            double q1x3 = generatorHandle + kompRowPoint;
            double q1y3 = filterList + uriMap;

            double q1x3_1 = q1x3 - k * kompRowPoint;
            double q1y3_1 = filterList + uriMap;

            double q1x3_2 = generatorHandle;
            double q1y3_2 = filterList + uriMap - kompColPoint + k * kompColPoint;

            double q1x3_3 = generatorHandle;
            double q1y3_3 = filterList + uriMap - kompColPoint;

            double q1x4 = generatorHandle;
            double q1y4 = filterList + kompColPoint;

            double q1x0_1 = generatorHandle;
            double q1y0_1 = filterList + kompColPoint - k * kompColPoint;

            double q1x0_2 = generatorHandle + kompRowPoint - k * kompRowPoint;
            double q1y0_2 = filterList;

            // Copy of the start point, taken before rotation, so that the last corner curve ends
            // where the outline began; it is rotated like every other point.
            double q1x0_3 = q1x0;
            double q1y0_3 = q1y0;

            // Here the start point is offset from the pivot by the corner radius, so unlike in
            // UncheckFile it must be rotated too.
            SortPane(generatorHandle, filterList, q1x0, q1y0, lineCollection, out q1x0, out q1y0);
            SortPane(generatorHandle, filterList, q1x1, q1y1, lineCollection, out q1x1, out q1y1);
            SortPane(generatorHandle, filterList, q1x1_1, q1y1_1, lineCollection, out q1x1_1, out q1y1_1);
            SortPane(generatorHandle, filterList, q1x1_2, q1y1_2, lineCollection, out q1x1_2, out q1y1_2);
            SortPane(generatorHandle, filterList, q1x1_3, q1y1_3, lineCollection, out q1x1_3, out q1y1_3);
            SortPane(generatorHandle, filterList, q1x2, q1y2, lineCollection, out q1x2, out q1y2);
            SortPane(generatorHandle, filterList, q1x2_1, q1y2_1, lineCollection, out q1x2_1, out q1y2_1);
            SortPane(generatorHandle, filterList, q1x2_2, q1y2_2, lineCollection, out q1x2_2, out q1y2_2);
            SortPane(generatorHandle, filterList, q1x2_3, q1y2_3, lineCollection, out q1x2_3, out q1y2_3);
            SortPane(generatorHandle, filterList, q1x3, q1y3, lineCollection, out q1x3, out q1y3);
            SortPane(generatorHandle, filterList, q1x3_1, q1y3_1, lineCollection, out q1x3_1, out q1y3_1);
            SortPane(generatorHandle, filterList, q1x3_2, q1y3_2, lineCollection, out q1x3_2, out q1y3_2);
            SortPane(generatorHandle, filterList, q1x3_3, q1y3_3, lineCollection, out q1x3_3, out q1y3_3);
            SortPane(generatorHandle, filterList, q1x4, q1y4, lineCollection, out q1x4, out q1y4);
            SortPane(generatorHandle, filterList, q1x0_1, q1y0_1, lineCollection, out q1x0_1, out q1y0_1);
            SortPane(generatorHandle, filterList, q1x0_2, q1y0_2, lineCollection, out q1x0_2, out q1y0_2);
            SortPane(generatorHandle, filterList, q1x0_3, q1y0_3, lineCollection, out q1x0_3, out q1y0_3);

            PublishAssistant(activeUserData, q1x0, q1y0);
            SplitAssembly(activeUserData, q1x1, q1y1);
            AttachMenuItem(activeUserData, q1x1_1, q1y1_1, q1x1_2, q1y1_2, q1x1_3, q1y1_3);
            SplitAssembly(activeUserData, q1x2, q1y2);
            AttachMenuItem(activeUserData, q1x2_1, q1y2_1, q1x2_2, q1y2_2, q1x2_3, q1y2_3);
            SplitAssembly(activeUserData, q1x3, q1y3);
            AttachMenuItem(activeUserData, q1x3_1, q1y3_1, q1x3_2, q1y3_2, q1x3_3, q1y3_3);
            SplitAssembly(activeUserData, q1x4, q1y4);
            AttachMenuItem(activeUserData, q1x0_1, q1y0_1, q1x0_2, q1y0_2, q1x0_3, q1y0_3);
        }

        /// <summary>
        /// Closed polygon from a flat array of x,y pairs: the first pair opens the outline, each
        /// later pair adds a straight segment, then PrintRegistry. The array needs at least two
        /// numbers and an even count; an odd length reads index i + 1 past the end and throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static void FindDisk(Stream activeUserData, double[] generatorHandle)
        {
            PublishAssistant(activeUserData, generatorHandle[0], generatorHandle[1]);

            for (int i = 2; i < generatorHandle.Length; i += 2)
            {
                SplitAssembly(activeUserData, generatorHandle[i], generatorHandle[i + 1]);
            }

            PrintRegistry(activeUserData);
        }

        /// <summary>
        /// Writes each inner array as its own closed polygon, in order; an empty outer array writes
        /// nothing.
        /// </summary>
        internal static void NavigateDomain(Stream activeUserData, double[][] generatorHandle)
        {
            for (int i = 0; i < generatorHandle.Length; i++)
            {
                FindDisk(activeUserData, generatorHandle[i]);
            }
        }

        /// <summary>
        /// Full ellipse inside the box (generatorHandle, filterList, optionsToken by uriMap), drawn
        /// as four cubic quarter curves with handles of k = 0.55 times each radius. It starts at
        /// the middle of the edge at X + width and passes the midpoints at Y + height, at X and at
        /// Y before returning. Every point is turned rootVersion degrees about the corner
        /// (generatorHandle, filterList), not about the ellipse centre. No closing token follows.
        /// </summary>
        internal static void ExitAddin(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion) // last parameter rotation angle
        {
            double k = 0.55;

            double kompRowPoint = optionsToken / 2;
            double kompColPoint = uriMap / 2;

            double q1x0 = generatorHandle + optionsToken;
            double q1y0 = filterList + kompColPoint;

            double q1x0_1 = generatorHandle + optionsToken;
            double q1y0_1 = filterList + kompColPoint + k * kompColPoint;

            double q1x0_2 = generatorHandle + kompRowPoint + k * kompRowPoint;
            double q1y0_2 = filterList + uriMap;

            double q1x1 = generatorHandle + kompRowPoint;
            double q1y1 = filterList + uriMap;

            double q1x1_1 = generatorHandle + kompRowPoint - k * kompRowPoint;
            double q1y1_1 = filterList + uriMap;

            double q1x1_2 = generatorHandle;
            double q1y1_2 = filterList + kompColPoint + k * kompColPoint;

            double q1x2 = generatorHandle;
            double q1y2 = filterList + kompColPoint;

            double q1x2_1 = generatorHandle;
            double q1y2_1 = filterList + kompColPoint - k * kompColPoint;

            double q1x2_2 = generatorHandle + kompRowPoint - k * kompRowPoint;
            double q1y2_2 = filterList;

            double q1x3 = generatorHandle + kompRowPoint;
            double q1y3 = filterList;

            double q1x3_1 = generatorHandle + kompRowPoint + k * kompRowPoint;
            double q1y3_1 = filterList;

            double q1x3_2 = generatorHandle + optionsToken;
            double q1y3_2 = filterList + kompColPoint - k * kompColPoint;

            // Same point as q1x0 and q1y0, kept separate so that the last curve ends where the
            // ellipse began.
            double q1x4 = generatorHandle + optionsToken;
            double q1y4 = filterList + kompColPoint;

            SortPane(generatorHandle, filterList, q1x0, q1y0, rootVersion, out q1x0, out q1y0);
            SortPane(generatorHandle, filterList, q1x0_1, q1y0_1, rootVersion, out q1x0_1, out q1y0_1);
            SortPane(generatorHandle, filterList, q1x0_2, q1y0_2, rootVersion, out q1x0_2, out q1y0_2);
            SortPane(generatorHandle, filterList, q1x1, q1y1, rootVersion, out q1x1, out q1y1);
            SortPane(generatorHandle, filterList, q1x1_1, q1y1_1, rootVersion, out q1x1_1, out q1y1_1);
            SortPane(generatorHandle, filterList, q1x1_2, q1y1_2, rootVersion, out q1x1_2, out q1y1_2);
            SortPane(generatorHandle, filterList, q1x2, q1y2, rootVersion, out q1x2, out q1y2);
            SortPane(generatorHandle, filterList, q1x2_1, q1y2_1, rootVersion, out q1x2_1, out q1y2_1);
            SortPane(generatorHandle, filterList, q1x2_2, q1y2_2, rootVersion, out q1x2_2, out q1y2_2);
            SortPane(generatorHandle, filterList, q1x3, q1y3, rootVersion, out q1x3, out q1y3);
            SortPane(generatorHandle, filterList, q1x3_1, q1y3_1, rootVersion, out q1x3_1, out q1y3_1);
            SortPane(generatorHandle, filterList, q1x3_2, q1y3_2, rootVersion, out q1x3_2, out q1y3_2);
            SortPane(generatorHandle, filterList, q1x4, q1y4, rootVersion, out q1x4, out q1y4);

            PublishAssistant(activeUserData, q1x0, q1y0);
            AttachMenuItem(activeUserData, q1x0_1, q1y0_1, q1x0_2, q1y0_2, q1x1, q1y1);
            AttachMenuItem(activeUserData, q1x1_1, q1y1_1, q1x1_2, q1y1_2, q1x2, q1y2);
            AttachMenuItem(activeUserData, q1x2_1, q1y2_1, q1x2_2, q1y2_2, q1x3, q1y3);
            AttachMenuItem(activeUserData, q1x3_1, q1y3_1, q1x3_2, q1y3_2, q1x4, q1y4);
        }

        /// <summary>
        /// Elliptical arc split as in ExtractTemplate, written straight to the stream and turned
        /// lineCollection degrees about (generatorHandle, filterList). lastVariable picks how the
        /// arc starts and ends. 0 opens at the arc start. 1 opens at the centre, adds a straight
        /// segment to the arc start, and ends with PrintRegistry. 2 opens at the arc start and ends
        /// with PrintRegistry. 3 acts like 0, but when syncObjectSet is true it writes a straight
        /// segment to the arc start instead of opening, and then ends with PrintRegistry. Any other
        /// value writes only the curves.
        /// </summary>
        internal static void OrderAssistant(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion, double syncObjectCount, double lineCollection, int lastVariable, bool syncObjectSet)
        {
            double beta;
            int totalSplits;

            if (Math.Abs(syncObjectCount) <= 90)
            {
                beta = syncObjectCount;
                totalSplits = 1;
            }
            else
            {
                totalSplits = (int)Math.Ceiling(Math.Abs(syncObjectCount) / 90);
                beta = syncObjectCount / totalSplits;
            }

            double kompRowPoint = optionsToken / 2;
            double kompColPoint = uriMap / 2;

            double larc = Convert.ToDouble(beta * Math.PI / 360);
            double handleSize = Convert.ToDouble(Math.Abs((4 * (1 - Math.Cos(larc)) / (3 * Math.Sin(larc)))));

            bool firstCallal = true;
            double[] bezier = null;

            for (int count = 0; count < totalSplits; count++)
            {
                // Recomputed on every iteration because the SortPane call below overwrites cpx and
                // cpy with their rotated values.
                double cpx = generatorHandle + optionsToken / 2;
                double cpy = filterList + uriMap / 2;

                double sablpha = Convert.ToDouble((rootVersion + count * beta) * Math.PI / 180);
                double ebeta = Convert.ToDouble((rootVersion + (count + 1) * beta) * Math.PI / 180);

                double css = Convert.ToDouble(Math.Cos(sablpha));
                double cse = Convert.ToDouble(Math.Cos(ebeta));

                double sns = Convert.ToDouble(Math.Sin(sablpha));
                double sne = Convert.ToDouble(Math.Sin(ebeta));

                if(beta > 0)
                {
                    bezier = new double[]
                    {
                        cpx + kompRowPoint * css, cpy - kompColPoint * sns,
                        cpx + kompRowPoint * (css - handleSize * sns), cpy - kompColPoint * (sns + handleSize * css),
                        cpx + kompRowPoint * (cse + handleSize * sne), cpy - kompColPoint * (sne - handleSize * cse),
                        cpx + kompRowPoint * cse, cpy - kompColPoint * sne
                    };
                }
                else
                {
                    bezier = new double[]
                    {
                        cpx + kompRowPoint * css, cpy - kompColPoint * sns,
                        cpx + kompRowPoint * (css + handleSize * sns), cpy - kompColPoint * (sns - handleSize * css),
                        cpx + kompRowPoint * (cse - handleSize * sne), cpy - kompColPoint * (sne + handleSize * cse),
                        cpx + kompRowPoint * cse, cpy - kompColPoint * sne
                    };
                }

                // The centre is rotated as well, because mode 1 writes it as the opening point.
                SortPane(generatorHandle, filterList, cpx, cpy, lineCollection, out cpx, out cpy);
                SortPane(generatorHandle, filterList, bezier[0], bezier[1], lineCollection, out bezier[0], out bezier[1]);
                SortPane(generatorHandle, filterList, bezier[2], bezier[3], lineCollection, out bezier[2], out bezier[3]);
                SortPane(generatorHandle, filterList, bezier[4], bezier[5], lineCollection, out bezier[4], out bezier[5]);
                SortPane(generatorHandle, filterList, bezier[6], bezier[7], lineCollection, out bezier[6], out bezier[7]);

                // Only the first segment writes its start point. Later segments begin where the
                // previous one ended, so they add only control points and an end point.
                if(firstCallal)
                {
                    switch(lastVariable)
                    {
                        case 0:
                        case 2:
                        case 3:
                            if(lastVariable == 3 && syncObjectSet)
                            {
                                SplitAssembly(activeUserData, bezier[0], bezier[1]);
                            }
                            else
                            {
                                PublishAssistant(activeUserData, bezier[0], bezier[1]);
                            }
                            break;
                        case 1:
                            PublishAssistant(activeUserData, cpx, cpy);
                            SplitAssembly(activeUserData, bezier[0], bezier[1]);
                            break;
                    }

                    firstCallal = false;
                }

                AttachMenuItem(activeUserData, bezier[2], bezier[3], bezier[4], bezier[5], bezier[6], bezier[7]);
            }

            // Modes 0 and 3 without the flag leave the outline without a closing token.
            if (lastVariable == 1 || lastVariable == 2 || (lastVariable == 3 && syncObjectSet))
            {
                PrintRegistry(activeUserData);
            }
        }

        /// <summary>
        /// Same arc split and rotation as OrderAssistant, but written from the end angle back to
        /// the start. When lastVariable is false, it opens at the arc's far end. When it is true,
        /// no opening point is written and output begins directly with the first curve.
        /// </summary>
        internal static void ChangeMethod(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion, double syncObjectCount, double lineCollection, bool lastVariable)
        {
            double beta;
            int totalSplits;

            if (Math.Abs(syncObjectCount) <= 90)
            {
                beta = syncObjectCount;
                totalSplits = 1;
            }
            else
            {
                totalSplits = (int)Math.Ceiling(Math.Abs(syncObjectCount) / 90);
                beta = syncObjectCount / totalSplits;
            }

            double kompRowPoint = optionsToken / 2;
            double kompColPoint = uriMap / 2;

            double larc = Convert.ToDouble(beta * Math.PI / 360);
            double handleSize = Convert.ToDouble(Math.Abs((4 * (1 - Math.Cos(larc)) / (3 * Math.Sin(larc)))));

            List<double> triangleData = new List<double>();

            bool firstCallal = true;
            double[] bezier = null;

            for (int count = 0; count < totalSplits; count++)
            {
                double cpx = generatorHandle + optionsToken / 2;
                double cpy = filterList + uriMap / 2;

                double sablpha = Convert.ToDouble((rootVersion + count * beta) * Math.PI / 180);
                double ebeta = Convert.ToDouble((rootVersion + (count + 1) * beta) * Math.PI / 180);

                double css = Convert.ToDouble(Math.Cos(sablpha));
                double cse = Convert.ToDouble(Math.Cos(ebeta));

                double sns = Convert.ToDouble(Math.Sin(sablpha));
                double sne = Convert.ToDouble(Math.Sin(ebeta));

                if (beta > 0)
                {
                    bezier = new double[]
                    {
                        cpx + kompRowPoint * css, cpy - kompColPoint * sns,
                        cpx + kompRowPoint * (css - handleSize * sns), cpy - kompColPoint * (sns + handleSize * css),
                        cpx + kompRowPoint * (cse + handleSize * sne), cpy - kompColPoint * (sne - handleSize * cse),
                        cpx + kompRowPoint * cse, cpy - kompColPoint * sne
                    };
                }
                else
                {
                    bezier = new double[]
                    {
                        cpx + kompRowPoint * css, cpy - kompColPoint * sns,
                        cpx + kompRowPoint * (css + handleSize * sns), cpy - kompColPoint * (sns - handleSize * css),
                        cpx + kompRowPoint * (cse - handleSize * sne), cpy - kompColPoint * (sne + handleSize * cse),
                        cpx + kompRowPoint * cse, cpy - kompColPoint * sne
                    };
                }

                SortPane(generatorHandle, filterList, cpx, cpy, lineCollection, out cpx, out cpy);
                SortPane(generatorHandle, filterList, bezier[0], bezier[1], lineCollection, out bezier[0], out bezier[1]);
                SortPane(generatorHandle, filterList, bezier[2], bezier[3], lineCollection, out bezier[2], out bezier[3]);
                SortPane(generatorHandle, filterList, bezier[4], bezier[5], lineCollection, out bezier[4], out bezier[5]);
                SortPane(generatorHandle, filterList, bezier[6], bezier[7], lineCollection, out bezier[6], out bezier[7]);

                // Points are stored Y first, then X, so that the single Reverse below both
                // reverses the point order and restores X before Y.
                if (firstCallal)
                {
                    triangleData.Add(bezier[1]);
                    triangleData.Add(bezier[0]);
                    
                    firstCallal = false;
                }

                triangleData.Add(bezier[3]);
                triangleData.Add(bezier[2]);
                triangleData.Add(bezier[5]);
                triangleData.Add(bezier[4]);
                triangleData.Add(bezier[7]);
                triangleData.Add(bezier[6]);
            }

            // Drops the final end point (the last Y and X stored) before reversing, so the
            // reversed list starts with curve data and not with an opening point.
            if (lastVariable)
            {
                triangleData.RemoveRange(triangleData.Count - 2, 2);
            }

            // Example with one segment: stored y0,x0,y1,x1,y2,x2,y3,x3 becomes
            // x3,y3,x2,y2,x1,y1,x0,y0. That means open at the end point, then one curve with its
            // controls swapped, ending at the start point. With two segments the shared endpoint
            // is stored only once, so the groups of six still line up.
            triangleData.Reverse();

            int index = 0;

            if(!lastVariable)
            {
                // Both index++ arguments sit in one call; C# evaluates arguments left to right, so
                // this reads X and then Y and leaves index at 2.
                PublishAssistant(activeUserData, triangleData[index++], triangleData[index++]);
            }

            // Once the opening pair is consumed or was never stored, the remaining length is a
            // multiple of six, one group per segment.
            while (index < triangleData.Count)
            {
                AttachMenuItem(activeUserData, triangleData[index], triangleData[index + 1], triangleData[index + 2], triangleData[index + 3], triangleData[index + 4], triangleData[index + 5]);

                index += 6;
            }
        }

        /// <summary>
        /// One opening point and a single three-point curve, with no closing token.
        /// </summary>
        internal static void OpenAspect(Stream activeUserData, double generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion, double syncObjectCount, double lineCollection, double lastVariable)
        {
            PublishAssistant(activeUserData, generatorHandle, filterList);
            AttachMenuItem(activeUserData, optionsToken, uriMap, rootVersion, syncObjectCount, lineCollection, lastVariable);
        }

        /// <summary>
        /// Like FindDisk but with curves. The array must be one x,y pair followed by groups of six
        /// numbers, that is 2 + 6n in length; any other length reads past the end in the loop.
        /// </summary>
        internal static void FormatPlugin(Stream activeUserData, double[] generatorHandle)
        {
            PublishAssistant(activeUserData, generatorHandle[0], generatorHandle[1]);

            for (int i = 2; i < generatorHandle.Length; i += 6)
            {
                AttachMenuItem(activeUserData, generatorHandle[i], generatorHandle[i + 1], generatorHandle[i + 2], generatorHandle[i + 3], generatorHandle[i + 4], generatorHandle[i + 5]);
            }

            PrintRegistry(activeUserData);
        }

        /// <summary>
        /// Writes a transformed block that ends with generatorHandle followed by a token. A
        /// rotation matrix places the block at an anchor point chosen by syncObjectSet and
        /// handlerInstance. A second six-number matrix then scales by lineCollection and
        /// lastVariable. When nextQuery is true, four helper calls write grey colour settings
        /// before the matrices.
        /// </summary>
        internal static void DisposeSelection(Stream activeUserData, string generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion, double syncObjectCount, double lineCollection, double lastVariable, int syncObjectSet, int handlerInstance, bool nextQuery)
        {
            // The angle is negated once here. The SortPane calls below pass it negated again, so
            // they rotate by the caller's original angle.
            syncObjectCount = -syncObjectCount;
            double sin = Math.Sin(Math.PI * syncObjectCount / 180);
            double cos = Math.Cos(Math.PI * syncObjectCount / 180);

            // Default anchor, used when neither flag is -1: (filterList, optionsToken) moved
            // rootVersion along the rotated vertical. Example at angle 0: sin is 0 and cos is 1,
            // so the anchor is (filterList, optionsToken + rootVersion).
            double q1x0 = filterList - rootVersion * sin;
            double q1y0 = optionsToken + rootVersion * cos;

            // Both flags -1: the anchor is the base corner (filterList + uriMap, optionsToken)
            // turned about (filterList, optionsToken). Only syncObjectSet -1: the unrotated
            // origin. Only handlerInstance -1: the far corner (filterList + uriMap, optionsToken +
            // rootVersion), turned.
            if (syncObjectSet == -1 && handlerInstance == -1)
            {
                SortPane(filterList, optionsToken, filterList + uriMap, optionsToken, -syncObjectCount, out q1x0, out q1y0);
            }
            else if (syncObjectSet == -1)
            {
                q1x0 = filterList;
                q1y0 = optionsToken;
            }
            else if (handlerInstance == -1)
            {
                SortPane(filterList, optionsToken, filterList + uriMap, optionsToken + rootVersion, -syncObjectCount, out q1x0, out q1y0);
            }

            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25050));

            // Each grey setting uses a one-element component array holding 0, and passes the ints
            // 0 and 1 to TemplateToken.ClearPlugin together with it.
            if (nextQuery)
            {
                LoadConnection(activeUserData, EmulatorEventArgs.EditComponent(15432));
                ClearAssistant(activeUserData, PdfGrayColorSpace.Instance, new double[1], 0, 1);
                ConnectAddin(activeUserData, EmulatorEventArgs.EditComponent(15432));
                DisableStream(activeUserData, PdfGrayColorSpace.Instance, new double[1], 0, 1);
            }

            // Rotation matrix with the chosen anchor as its last two numbers.
            TemplateToken.ClearPlugin(activeUserData, cos, sin, -sin, cos, q1x0, q1y0);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24854));
            // handlerInstance and syncObjectSet serve above as -1 flags and here also multiply the
            // scale entries, so -1 flips the sign on that axis. Example: both flags 1 with
            // lineCollection 2 and lastVariable 3 write (2, 0, 0, -3, 0, 0).
            TemplateToken.ClearPlugin(activeUserData, lineCollection * handlerInstance, 0, 0, -lastVariable * syncObjectSet, 0, 0);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(24854));

            TemplateToken.EditComponent(activeUserData, generatorHandle + EmulatorEventArgs.EditComponent(25187));
        }
        #endregion

        #region Text Showing Operators
        /// <summary>
        /// Writes one block in a fixed order: CloneOptions, ShowConfig, InsertToolbar, TestAddin.
        /// CloneOptions receives uriMap as its int and syncObjectSet as the angle, with
        /// lineCollection and lastVariable as the position. rootVersion and syncObjectCount feed
        /// its two trailing single-number writes. ShowConfig then gets filterList and optionsToken,
        /// and InsertToolbar gets the raw bytes.
        /// </summary>
        internal static void ExitQueue(Stream activeUserData, byte[] generatorHandle, string filterList, double optionsToken, int uriMap, double rootVersion, double syncObjectCount, double lineCollection, double lastVariable, double syncObjectSet)
        {
            CloneOptions(activeUserData, uriMap, rootVersion, syncObjectCount, lineCollection, lastVariable, syncObjectSet);
            ShowConfig(activeUserData, filterList, optionsToken);
            InsertToolbar(activeUserData, generatorHandle);
            TestAddin(activeUserData);
        }

        /// <summary>
        /// The matrix written is (cos, sin, sin, -cos, uriMap, rootVersion). Unlike the rotation in
        /// DisposeSelection, its second row is negated, so its determinant is -cos squared - sin
        /// squared = -1 and it mirrors as well as turns.
        /// </summary>
        internal static void CloneOptions(Stream activeUserData, int generatorHandle, double filterList, double optionsToken, double uriMap, double rootVersion, double syncObjectCount)
        {
            syncObjectCount = -syncObjectCount;
            double sin = Math.Sin(Math.PI * syncObjectCount / 180);
            double cos = Math.Cos(Math.PI * syncObjectCount / 180);

            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25200));
            TemplateToken.ClearPlugin(activeUserData, cos, sin, sin, -cos, uriMap, rootVersion);

            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25207));
            // The int is written through ToString joined to a token, then filterList goes to
            // EditDevice and optionsToken to ConnectMemory.
            TemplateToken.EditComponent(activeUserData, generatorHandle.ToString() + EmulatorEventArgs.EditComponent(25214));
            EditDevice(activeUserData, filterList);
            ConnectMemory(activeUserData, optionsToken);
        }

        /// <summary>
        /// Passes the int to TemplateToken.OpenPackage, not ClearPlugin, then writes a token.
        /// </summary>
        internal static void SelectDrive(Stream activeUserData, int generatorHandle)
        {
            TemplateToken.OpenPackage(activeUserData, generatorHandle);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25223));
        }

        /// <summary>
        /// Writes the whole array by passing its full length.
        /// </summary>
        internal static void InsertToolbar(Stream activeUserData, byte[] generatorHandle)
        {
            InsertToolbar(activeUserData, generatorHandle, generatorHandle.Length);
        }

        /// <summary>
        /// Raw bytes are written between a literal '[' byte and a token, so they go through without
        /// conversion. filterList bytes are taken from offset 0; Stream.Write throws
        /// ArgumentException if that exceeds the array length and ArgumentNullException for a null
        /// array.
        /// </summary>
        internal static void InsertToolbar(Stream activeUserData, byte[] generatorHandle, int filterList)
        {
            activeUserData.WriteByte((byte)'[');
            activeUserData.Write(generatorHandle, 0, filterList);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25230));
        }

        /// <summary>
        /// One number with its own token; CloseStore below writes two numbers with a different key.
        /// </summary>
        internal static void UncheckTreeNode(Stream activeUserData, double generatorHandle)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25241));
        }

        internal static void CloseStore(Stream activeUserData, double generatorHandle, double filterList)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle, filterList);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25248));
        }

        /// <summary>
        /// Name, then the separator token used after names, then one number and a closing token.
        /// </summary>
        internal static void ShowConfig(Stream activeUserData, string generatorHandle, double filterList)
        {
            TemplateToken.EditComponent(activeUserData, generatorHandle + EmulatorEventArgs.EditComponent(18831));
            TemplateToken.ClearPlugin(activeUserData, filterList);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25255));
        }

        /// <summary>
        /// Closing token that ExitQueue writes after the bytes.
        /// </summary>
        internal static void TestAddin(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25262));
        }

        /// <summary>
        /// Writes one number with a token; ConnectMemory has the same form with a different key,
        /// and CloneOptions calls both.
        /// </summary>
        internal static void EditDevice(Stream activeUserData, double generatorHandle)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25269));
        }

        internal static void ConnectMemory(Stream activeUserData, double generatorHandle)
        {
            TemplateToken.ClearPlugin(activeUserData, generatorHandle);
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25276));
        }
        #endregion

        #region Marked Content Operators
        /// <summary>
        /// Converts the name with ImageToken.SearchTemplate, telling it whether the name already
        /// starts with a looked-up prefix, and then writes the result with a token.
        /// </summary>
        internal static void InsertIcon(Stream activeUserData, string generatorHandle)
        {
            string o = ImageToken.SearchTemplate(generatorHandle, generatorHandle.StartsWith(EmulatorEventArgs.EditComponent(131)));

            TemplateToken.EditComponent(activeUserData, o + EmulatorEventArgs.EditComponent(25283));
        }

        /// <summary>
        /// Variant that also writes a dictionary. The name and the separator token come first. The
        /// dictionary then writes itself into the same stream through an AssistantScope, and a
        /// closing token follows. filterList must not be null.
        /// </summary>
        internal static void InsertIcon(Stream activeUserData, string generatorHandle, PdfCosDictionary filterList)
        {
            string o = ImageToken.SearchTemplate(generatorHandle, generatorHandle.StartsWith(EmulatorEventArgs.EditComponent(131)));

            TemplateToken.EditComponent(activeUserData, o + EmulatorEventArgs.EditComponent(18831));

            // The scope wraps the same stream, so the dictionary's output lands between the
            // separator and the closing token.
            AssistantScope ctx = new AssistantScope(0, activeUserData, new ActivatorScope(), false);
            filterList.SplitAssembly(ctx, 0L);

            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25294));
        }

        /// <summary>
        /// Writes the string between two tokens in one call; the closing token is the same one the
        /// dictionary variant of InsertIcon ends with.
        /// </summary>
        internal static void FreeDisk(Stream activeUserData, string generatorHandle)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25305) + generatorHandle + EmulatorEventArgs.EditComponent(25294));
        }

        /// <summary>
        /// Writes one token with no operands.
        /// </summary>
        internal static void ReplaceDevice(Stream activeUserData)
        {
            TemplateToken.EditComponent(activeUserData, EmulatorEventArgs.EditComponent(25314));
        }
        #endregion
    }
}
