/*
 * Writes PDF page content-stream operators to a Stream and supplies the geometry behind them:
 * rotating points about a pivot, clipping a polygon against an axis-aligned rectangle, and
 * splitting elliptical arcs into cubic Bézier segments. The shape writers (rotated rectangle,
 * rounded rectangles, ellipse, arcs) first compute corner and control points. They rotate each
 * point with SaveAddin about the shape's own (x, y) corner, then emit the points through the path
 * operators m, l, c, y and h. Operands and operator text go to PageContext.OrderPane and
 * PageContext.JoinDeployment, so output order equals call order. Callers must pair q/Q, BT/ET and
 * BMC/BDC/EMC themselves. The class keeps no state; every member except the empty constructor is
 * static.
 */
using System;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using MivaFen.Graphics;
using System.IO;
namespace MivaFen.Uwp
{
    /// <summary>
    /// Holder of static helpers; the instance constructor does nothing.
    /// </summary>
    class EditorConverter
    {
        public EditorConverter()
            : base()
        {
        }
        /// <summary>
        /// Rotates the point (wrapperCollection, pathInitialized) about the pivot (keywordsSet,
        /// handlerInstance) by sessionLength degrees and returns it in messageList and nextAddress.
        /// It converts to polar form, adds the angle and converts back. Example: pivot (0,0), point
        /// (1,0), angle 90 gives radius 1, start angle 0, new angle 90, result (0, −1). A point
        /// equal to the pivot has radius 0 and comes back as the pivot.
        /// </summary>
        internal static void SaveAddin(double keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, out double messageList, out double nextAddress)
        {
            messageList = wrapperCollection;
            nextAddress = pathInitialized;
            // Distance from pivot to point; it stays fixed through the rotation.
            double managerHandle = Math.Sqrt((wrapperCollection - keywordsSet) * (wrapperCollection - keywordsSet) + (pathInitialized - handlerInstance) * (pathInitialized - handlerInstance));
            // Start angle in degrees, using pivot Y minus point Y so the angle is measured with Y
            // pointing down; the minus sign in the final Y step undoes that flip.
            double previousReason = Math.Atan2((handlerInstance - pathInitialized), (wrapperCollection - keywordsSet)) * 180.0 / Math.PI;
            previousReason += sessionLength;
            // Back to coordinates at the new angle; a 360-degree turn returns the original point
            // up to rounding.
            messageList = keywordsSet + managerHandle * Math.Cos(previousReason * Math.PI / 180.0);
            nextAddress = handlerInstance - managerHandle * Math.Sin(previousReason * Math.PI / 180.0);
        }
        /// <summary>
        /// Wraps the array in a PdfMatrix and returns that matrix's AddMenu value; the array is
        /// passed through with no length check here.
        /// </summary>
        internal static double JoinDeployment(double[] keywordsSet)
        {
            PdfMatrix matrix = new PdfMatrix(keywordsSet);
            return matrix.AddMenu();
        }
        /// <summary>
        /// Builds a six-entry matrix [a b c d e f] for a rotation of exactly 0, 90, 180 or 270
        /// degrees, taking the translation from the four-entry array keywordsSet; any other angle
        /// returns null, so callers must check. Under x' = a·x + c·y + e, y' = b·x + d·y + f, with
        /// keywordsSet {10, 20, 110, 220} the point (10, 20) maps to (0, 0) for 0 degrees, (200, 0)
        /// for 90, (100, 200) for 180 and (0, 100) for 270.
        /// </summary>
        internal static double[] OrderPane(double[] keywordsSet, int handlerInstance)
        {
            double[] wrapperCollection = null;
            if (handlerInstance == 0)
            {
                // No rotation: only shifts the point (keywordsSet[0], keywordsSet[1]) to the
                // origin.
                wrapperCollection = new double[] {1, 0, 0, 1, -keywordsSet[0], -keywordsSet[1]};
            }
            else if (handlerInstance == 90)
            {
                wrapperCollection = new double[] {0, 1, -1, 0, keywordsSet[3], -keywordsSet[0]};
            }
            else if (handlerInstance == 180)
            {
                wrapperCollection = new double[] {-1, 0, 0, -1, keywordsSet[2], keywordsSet[3]};
            }
            else if (handlerInstance == 270)
            {
                wrapperCollection = new double[] {0, -1, 1, 0, -keywordsSet[1], keywordsSet[2]};
            }
            return wrapperCollection;
        }
        /// <summary>
        /// Returns true only when every point passes the rectangle's IsPointInRectangle test; an
        /// empty array gives true. After the first failing point, &amp;&amp; short-circuits, so
        /// IsPointInRectangle is not called for the rest.
        /// </summary>
        internal static bool CloseConfig(PdfStandardRectangle keywordsSet, PdfPoint[] handlerInstance)
        {
            bool wrapperCollection = true;
            for (int pathInitialized = 0; pathInitialized < handlerInstance.Length; pathInitialized++)
            {
                wrapperCollection = wrapperCollection && keywordsSet.IsPointInRectangle(handlerInstance[pathInitialized]);
            }

            return wrapperCollection;
        }
        /// <summary>
        /// True when the rectangle's own DisconnectBitmap returns a non-empty array for these
        /// points.
        /// </summary>
        internal static bool DisconnectBitmap(PdfStandardRectangle keywordsSet, PdfPoint[] handlerInstance)
        {
            return keywordsSet.DisconnectBitmap(handlerInstance).Length != 0;
        }
        /// <summary>
        /// Clips the closed polygon handlerInstance against the rectangle bounded below by
        /// keywordsSet[0] and above by keywordsSet[1]. It works one boundary line at a time: Y ≤
        /// upper Y, then X ≤ upper X, then Y ≥ lower Y, then X ≥ lower X. Each pass takes the
        /// previous pass's output. keywordsSet needs at least two entries. An empty polygon comes
        /// back empty, and a polygon wholly outside one boundary becomes empty after that pass.
        /// </summary>
        internal static PdfPoint[] CleanAspect(PdfPoint[] keywordsSet, PdfPoint[] handlerInstance)
        {
            List<PdfPoint> wrapperCollection = UnregisterNetwork(keywordsSet[1].Y, new List<PdfPoint>(handlerInstance));
            wrapperCollection = FormatDomain(keywordsSet[1].X, wrapperCollection);
            wrapperCollection = CopyDeployment(keywordsSet[0].Y, wrapperCollection);
            wrapperCollection = AddMenu(keywordsSet[0].X, wrapperCollection);
            return wrapperCollection.ToArray();
        }

        /// <summary>
        /// One clipping pass keeping the part of the polygon with Y ≤ keywordsSet. Each edge runs
        /// from a vertex to the next, wrapping from the last vertex to the first. An inside vertex
        /// is copied, and when the edge strictly crosses the line the crossing point is added too.
        /// Vertices exactly on the line count as inside and add no crossing. Example: line Y = 1
        /// and square (0,0),(2,0),(2,2),(0,2) give (0,0),(2,0),(2,1),(0,1).
        /// </summary>
        private static List<PdfPoint> UnregisterNetwork(double keywordsSet, List<PdfPoint> handlerInstance)
        {
            List<PdfPoint> wrapperCollection = new List<PdfPoint>();
            for (int pathInitialized = 0; pathInitialized < handlerInstance.Count; pathInitialized++)
            {
                PdfPoint sessionLength = handlerInstance[pathInitialized];
                PdfPoint messageList =
                pathInitialized == handlerInstance.Count - 1 ? handlerInstance[0] : handlerInstance[pathInitialized + 1];
                if (sessionLength.Y <= keywordsSet)
                {
                    wrapperCollection.Add(sessionLength);
                }

                // The crossing code is reached only on a strict crossing: either this test fails
                // (vertex below, next vertex above) or the vertex is above and the next one below;
                // every other case continues.
                if (sessionLength.Y
                >= keywordsSet || messageList.Y <= keywordsSet)
                {
                    if (sessionLength.Y <= keywordsSet)
                    {
                        continue;
                    }
                    if (messageList.Y >= keywordsSet)
                    {
                        continue;
                    }
                }

                // A vertical edge has no finite slope, so its crossing is built directly instead
                // of through ExitDockingPane.
                if (sessionLength.X == messageList.X)
                {
                    wrapperCollection.Add(
                    new PdfPoint(sessionLength.X, keywordsSet));
                }
                else
                {
                    PdfPoint nextAddress = ExitDockingPane(keywordsSet, sessionLength, messageList);
                    wrapperCollection.Add(nextAddress);
                }
            }

            return wrapperCollection;
        }

        /// <summary>
        /// Same pass for the vertical line X = keywordsSet, keeping X ≤ keywordsSet; here the
        /// strict-crossing test is written as one condition and the loop advances at the bottom.
        /// </summary>
        private static List<PdfPoint> FormatDomain(double keywordsSet, List<PdfPoint> handlerInstance)
        {
            List<PdfPoint> wrapperCollection = new List<PdfPoint>();
            int pathInitialized = 0;
            while (pathInitialized < handlerInstance.Count)
            {
                PdfPoint sessionLength = handlerInstance[pathInitialized];
                PdfPoint messageList =
                pathInitialized == handlerInstance.Count - 1 ? handlerInstance[0] : handlerInstance[pathInitialized + 1];
                if (sessionLength.X <= keywordsSet)
                {
                    wrapperCollection.Add(sessionLength);
                }

                if (sessionLength.X < keywordsSet && messageList.X > keywordsSet ||
                sessionLength.X
                    > keywordsSet && messageList.X < keywordsSet)
                {
                    // A horizontal edge meets the vertical line at its own Y, so that value is
                    // used directly rather than via slope and intercept.
                    if (sessionLength.Y == messageList.Y)
                    {
                        wrapperCollection.Add(
                        new PdfPoint(keywordsSet, sessionLength.Y));
                    }
                    else
                    {
                        PdfPoint nextAddress = AddPlugin(keywordsSet, sessionLength, messageList);
                        wrapperCollection.Add(nextAddress);
                    }
                }

                pathInitialized++;
            }

            return wrapperCollection;
        }
        /// <summary>
        /// Mirror of UnregisterNetwork for the lower Y bound: keeps vertices with Y ≥ keywordsSet
        /// and adds strict crossings.
        /// </summary>
        private static List<PdfPoint> CopyDeployment(double keywordsSet, List<PdfPoint> handlerInstance)
        {
            List<PdfPoint> wrapperCollection = new List<PdfPoint>();
            for (int pathInitialized = 0; pathInitialized < handlerInstance.Count; pathInitialized++)
            {
                PdfPoint sessionLength = handlerInstance[pathInitialized];
                PdfPoint messageList =
                pathInitialized == handlerInstance.Count - 1 ? handlerInstance[0] : handlerInstance[pathInitialized + 1];
                if (sessionLength.Y >= keywordsSet)
                {
                    wrapperCollection.Add(sessionLength);
                }

                if (sessionLength.Y
                <= keywordsSet || messageList.Y >= keywordsSet)
                {
                    if (sessionLength.Y >= keywordsSet)
                    {
                        continue;
                    }
                    if (messageList.Y <= keywordsSet)
                    {
                        continue;
                    }
                }

                if (sessionLength.X == messageList.X)
                {
                    wrapperCollection.Add(
                    new PdfPoint(sessionLength.X, keywordsSet));
                }
                else
                {
                    PdfPoint nextAddress = ExitDockingPane(keywordsSet, sessionLength, messageList);
                    wrapperCollection.Add(nextAddress);
                }
            }

            return wrapperCollection;
        }

        /// <summary>
        /// Mirror of FormatDomain for the lower X bound, keeping X ≥ keywordsSet.
        /// </summary>
        private static List<PdfPoint> AddMenu(double keywordsSet, List<PdfPoint> handlerInstance)
        {
            List<PdfPoint> wrapperCollection = new List<PdfPoint>();
            int pathInitialized = 0;
            while (pathInitialized < handlerInstance.Count)
            {
                PdfPoint sessionLength = handlerInstance[pathInitialized];
                PdfPoint messageList =
                pathInitialized == handlerInstance.Count - 1 ? handlerInstance[0] : handlerInstance[pathInitialized + 1];
                if (sessionLength.X >= keywordsSet)
                {
                    wrapperCollection.Add(sessionLength);
                }

                if (sessionLength.X < keywordsSet && messageList.X > keywordsSet ||
                sessionLength.X
                    > keywordsSet && messageList.X < keywordsSet)
                {
                    if (sessionLength.Y == messageList.Y)
                    {
                        wrapperCollection.Add(
                        new PdfPoint(keywordsSet, sessionLength.Y));
                    }
                    else
                    {
                        PdfPoint nextAddress = AddPlugin(keywordsSet, sessionLength, messageList);
                        wrapperCollection.Add(nextAddress);
                    }
                }

                pathInitialized++;
            }

            return wrapperCollection;
        }

        /// <summary>
        /// Point where the line through the two vertices meets the vertical line X = keywordsSet,
        /// from y = slope·x + intercept. Callers reach it only for edges that strictly cross that
        /// line, so the two X values differ and the slope is finite.
        /// </summary>
        private static PdfPoint AddPlugin(double keywordsSet, PdfPoint handlerInstance, PdfPoint wrapperCollection)
        {
            double pathInitialized, sessionLength;
            CheckGroup(handlerInstance, wrapperCollection, out pathInitialized, out sessionLength);
            return new PdfPoint()
            {
                X = keywordsSet, Y = pathInitialized * keywordsSet + sessionLength
            }

            ;
        }

        /// <summary>
        /// Point where the line through the two vertices meets the horizontal line Y = keywordsSet,
        /// solving x = (y − intercept) / slope. Callers use it only for non-vertical edges that
        /// strictly cross the line, so the slope is finite and non-zero. Example: edge (0,0)→(4,2)
        /// has slope 0.5 and intercept 0, so at Y = 1 it returns (2, 1).
        /// </summary>
        private static PdfPoint ExitDockingPane(double keywordsSet, PdfPoint handlerInstance, PdfPoint wrapperCollection)
        {
            double pathInitialized, sessionLength;
            CheckGroup(handlerInstance, wrapperCollection, out pathInitialized, out sessionLength);
            return new PdfPoint()
            {
                X = (keywordsSet - sessionLength) / pathInitialized, Y = keywordsSet
            }

            ;
        }

        /// <summary>
        /// Slope and Y-intercept of the line through two points, returned in wrapperCollection and
        /// pathInitialized. Both divide by the X difference, so callers route edges with equal X
        /// elsewhere. Example: (1,3) and (3,7) give slope 2 and intercept (3·3 − 7·1)/2 = 1.
        /// </summary>
        private static void CheckGroup(PdfPoint keywordsSet, PdfPoint handlerInstance, out double wrapperCollection, out double pathInitialized)
        {
            wrapperCollection = (handlerInstance.Y - keywordsSet.Y) / (handlerInstance.X - keywordsSet.X);
            pathInitialized = (keywordsSet.Y * handlerInstance.X - handlerInstance.Y * keywordsSet.X) / (handlerInstance.X - keywordsSet.X);
        }
        /// <summary>
        /// Approximates an elliptical arc with cubic Bézier segments. The ellipse fills the box
        /// with corner (keywordsSet, handlerInstance), width wrapperCollection and height
        /// pathInitialized. The arc starts at sessionLength degrees and sweeps messageList degrees.
        /// The result holds eight values per segment: start point, first control point, second
        /// control point, end point. Sines are subtracted from the centre Y, so positive angles run
        /// as in a Y-down system.
        /// </summary>
        internal static double[] FindXmlFile(double keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList)
        {
            double managerHandle,
              previousReason;
            // Sweeps up to 90 degrees use one segment; larger ones are split into equal parts so
            // no segment spans more than a quarter turn. Example: a 200-degree sweep gives
            // ceil(200/90) = 3 segments of about 66.67 degrees; 270 gives 3 of exactly 90.
            if (Math.Abs(messageList) <= 90d)
            {
                managerHandle = messageList;
                previousReason = 1;
            }
            else
            {
                previousReason = (int)System.Math.Ceiling(System.Math.Abs(messageList) / 90d);
                managerHandle = messageList / previousReason;
            }

            // Eight values per segment; previousReason holds a whole number at this point.
            double[] nextAddress = new double[(int)previousReason * 8];
            double rootCancel = wrapperCollection / 2.0;
            double handlerSet = pathInitialized / 2.0;
            // Half of one segment's angle, in radians (degrees · π / 360).
            double managerHandleTmp = (double)(managerHandle * Math.PI / 360.0);
            // Control-point distance as a fraction of the radius, 4/3·(1 − cos h)/sin h for
            // half-angle h. For a 90-degree segment h is 45 degrees and the value is about 0.5523.
            // Abs keeps it positive for negative sweeps; the branch below applies the sweep's
            // direction.
            double managerHandlePeriod = (double)Math.Abs(4.0 / 3.0 * (1 - Math.Cos(managerHandleTmp)) / Math.Sin(managerHandleTmp));
            for (int i = 0;
            i < previousReason;
            i++)
            {
                double addressCount = keywordsSet + wrapperCollection / 2.0;
                double engineContainer = handlerInstance + pathInitialized / 2.0;
                // Start and end angle of segment i; each segment starts at the angle where the
                // previous one ended, so consecutive segments share an end point.
                double managerHandlerI = (double)((sessionLength + i * managerHandle) * Math.PI / 180.0);
                double engineContainer_I1 = (double)((sessionLength + (i + 1) * managerHandle) * Math.PI / 180.0);
                double managerHandlerICos = (double)Math.Cos(managerHandlerI);
                double engineContainer_I1Cos = (double)Math.Cos(engineContainer_I1);
                double managerHandlerISin = (double)Math.Sin(managerHandlerI);
                double engineContainer_I1Sin = (double)Math.Sin(engineContainer_I1);
                // Control points lie along the tangents at the segment ends. The tangent direction
                // depends on which way the arc runs, so a negative sweep swaps the signs of the
                // tangent terms.
                if (managerHandle > 0)
                {
                    // Start point on the ellipse, then two control points offset along the
                    // tangents by managerHandlePeriod times the radii, then the end point.
                    nextAddress[8 * i] = addressCount + rootCancel * managerHandlerICos;
                    nextAddress[8 * i + 1] = engineContainer - handlerSet * managerHandlerISin;
                    nextAddress[8 * i + 2] = addressCount + rootCancel * (managerHandlerICos - managerHandlePeriod * managerHandlerISin);
                    nextAddress[8 * i + 3] = engineContainer - handlerSet * (managerHandlerISin + managerHandlePeriod * managerHandlerICos);
                    nextAddress[8 * i + 4] = addressCount + rootCancel * (engineContainer_I1Cos + managerHandlePeriod * engineContainer_I1Sin);
                    nextAddress[8 * i + 5] = engineContainer - handlerSet * (engineContainer_I1Sin - managerHandlePeriod * engineContainer_I1Cos);
                    nextAddress[8 * i + 6] = addressCount + rootCancel * engineContainer_I1Cos;
                    nextAddress[8 * i + 7] = engineContainer - handlerSet * engineContainer_I1Sin;
                }
                else
                {
                    nextAddress[8 * i] = addressCount + rootCancel * managerHandlerICos;
                    nextAddress[8 * i + 1] = engineContainer - handlerSet * managerHandlerISin;
                    nextAddress[8 * i + 2] = addressCount + rootCancel * (managerHandlerICos + managerHandlePeriod * managerHandlerISin);
                    nextAddress[8 * i + 3] = engineContainer - handlerSet * (managerHandlerISin - managerHandlePeriod * managerHandlerICos);
                    nextAddress[8 * i + 4] = addressCount + rootCancel * (engineContainer_I1Cos - managerHandlePeriod * engineContainer_I1Sin);
                    nextAddress[8 * i + 5] = engineContainer - handlerSet * (engineContainer_I1Sin + managerHandlePeriod * engineContainer_I1Cos);
                    nextAddress[8 * i + 6] = addressCount + rootCancel * engineContainer_I1Cos;
                    nextAddress[8 * i + 7] = engineContainer - handlerSet * engineContainer_I1Sin;
                }
            }

            return nextAddress;
        }
        /// <summary>
        /// For a page rotation of 0, 90, 180, 270 or −90 degrees, writes a translation followed by
        /// a rotation and a Y flip. The four doubles are candidate translation values, and each
        /// angle uses its own pair. Any other angle writes nothing. Each "1 0 0 1 tx ty cm" moves
        /// the origin before the rotation and flip are concatenated.
        /// </summary>
        internal static void DisconnectQueue(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, int messageList)
        {
            if (messageList == 0)
            {
                PageContext.JoinDeployment(keywordsSet, "1 0 0 1 ");
                PageContext.OrderPane(keywordsSet, new double[] {handlerInstance, sessionLength});
                PageContext.JoinDeployment(keywordsSet, "cm\n");
                PageContext.JoinDeployment(keywordsSet, "1 0 0 -1 0 0 cm\n");
            }

            if (messageList == 90)
            {
                PageContext.JoinDeployment(keywordsSet, "1 0 0 1 ");
                PageContext.OrderPane(keywordsSet, new double[] {handlerInstance, wrapperCollection});
                PageContext.JoinDeployment(keywordsSet, "cm\n");
                PageContext.JoinDeployment(keywordsSet, "0 1 -1 0 0 0 cm\n");
                PageContext.JoinDeployment(keywordsSet, "1 0 0 -1 0 0 cm\n");
            }

            // The rotation [−1 0 0 −1] followed by the flip [1 0 0 −1] equals the single matrix
            // [−1 0 0 1] written here, so no separate flip line follows.
            if (messageList == 180)
            {
                PageContext.JoinDeployment(keywordsSet, "1 0 0 1 ");
                PageContext.OrderPane(keywordsSet, new double[] {pathInitialized, wrapperCollection});
                PageContext.JoinDeployment(keywordsSet, "cm\n");
                PageContext.JoinDeployment(keywordsSet, "-1 0 0 1 0 0 cm\n");
            }

            if (messageList == 270 || messageList == -90)
            {
                PageContext.JoinDeployment(keywordsSet, "1 0 0 1 ");
                PageContext.OrderPane(keywordsSet, new double[] {pathInitialized, sessionLength});
                PageContext.JoinDeployment(keywordsSet, "cm\n");
                PageContext.JoinDeployment(keywordsSet, "0 -1 1 0 0 0 cm\n");
                PageContext.JoinDeployment(keywordsSet, "1 0 0 -1 0 0 cm\n");
            }
        }
        /// <summary>
        /// Line width: the value, then the w operator.
        /// </summary>
        internal static void CloneFunction(Stream keywordsSet, double handlerInstance)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance});
            PageContext.JoinDeployment(keywordsSet, "w\n");
        }
        /// <summary>
        /// Miter limit operator M.
        /// </summary>
        internal static void DisconnectMenuItem(Stream keywordsSet, double handlerInstance)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance});
            PageContext.JoinDeployment(keywordsSet, "M\n");
        }
        /// <summary>
        /// Line cap style operator J; the integer goes out as a numeric operand.
        /// </summary>
        internal static void DeleteVector(Stream keywordsSet, int handlerInstance)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance});
            PageContext.JoinDeployment(keywordsSet, "J\n");
        }
        /// <summary>
        /// Line join style operator j.
        /// </summary>
        internal static void ViewActivator(Stream keywordsSet, int handlerInstance)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance});
            PageContext.JoinDeployment(keywordsSet, "j\n");
        }
        /// <summary>
        /// Dash pattern operator d: the dash and gap lengths in brackets, then the phase. A null
        /// array writes "[] 0 d", the empty pattern that gives solid lines.
        /// </summary>
        internal static void DeployPackage(Stream keywordsSet, double[] handlerInstance, double wrapperCollection)
        {
            if (handlerInstance == null)
            {
                PageContext.JoinDeployment(keywordsSet, "[] 0 d\n");
                return;
            }

            PageContext.JoinDeployment(keywordsSet, "[");
            PageContext.OrderPane(keywordsSet, handlerInstance);
            PageContext.JoinDeployment(keywordsSet, "] ");
            PageContext.OrderPane(keywordsSet, new double[] {wrapperCollection});
            PageContext.JoinDeployment(keywordsSet, "d\n");
        }
        /// <summary>
        /// Concatenates the six-value matrix a b c d e f to the current transformation matrix with
        /// cm.
        /// </summary>
        internal static void ReplaceEditor(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList, double nextAddress)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance, wrapperCollection, pathInitialized, sessionLength, messageList, nextAddress});
            PageContext.JoinDeployment(keywordsSet, "cm\n");
        }
        /// <summary>
        /// Applies a named graphics-state parameter dictionary with gs; the name is written as
        /// given, so it must already carry its leading slash.
        /// </summary>
        internal static void ResolveIcon(Stream keywordsSet, string handlerInstance)
        {
            PageContext.JoinDeployment(keywordsSet, handlerInstance);
            PageContext.JoinDeployment(keywordsSet, " gs\n");
        }
        /// <summary>
        /// q saves the graphics state; each call needs a matching ConnectWindow (Q) later in the
        /// same stream.
        /// </summary>
        internal static void BatchBuildImage(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "q\n");
        }
        /// <summary>
        /// Q restores the state saved by the latest unmatched q.
        /// </summary>
        internal static void ConnectWindow(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "Q\n");
        }
        /// <summary>
        /// Intersects the clipping path with the current path by the nonzero winding rule (W), then
        /// ends the path without painting (n).
        /// </summary>
        internal static void RegisterFile(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "W\nn\n");
        }
        /// <summary>
        /// As RegisterFile but with the even-odd rule (W*).
        /// </summary>
        internal static void EnableConnection(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "W*\nn\n");
        }
        /// <summary>
        /// Sets the stroking colour space by name with CS.
        /// </summary>
        internal static void ProcessAddin(Stream keywordsSet, string handlerInstance)
        {
            PageContext.JoinDeployment(keywordsSet, handlerInstance);
            PageContext.JoinDeployment(keywordsSet, " CS\n");
        }
        /// <summary>
        /// Sets the non-stroking colour space by name with cs.
        /// </summary>
        internal static void SelectAddin(Stream keywordsSet, string handlerInstance)
        {
            PageContext.JoinDeployment(keywordsSet, handlerInstance);
            PageContext.JoinDeployment(keywordsSet, " cs\n");
        }
        /// <summary>
        /// Writes the colour components from wrapperCollection, passing pathInitialized and
        /// sessionLength to PageContext.OrderPane along with them. It then writes the operator text
        /// held in the colour space's RegisterFile property. CloseStore calls it right after
        /// setting the stroking space with CS.
        /// </summary>
        internal static void AllocateBookmark(Stream keywordsSet, PdfColorSpace handlerInstance, double[] wrapperCollection, int pathInitialized, int sessionLength)
        {
            PageContext.OrderPane(keywordsSet, wrapperCollection, pathInitialized, sessionLength);
            PageContext.JoinDeployment(keywordsSet, handlerInstance.RegisterFile + "\n");
        }
        /// <summary>
        /// Stroking colour with SCN: optional components, then an optional name operand, then the
        /// operator. Either part may be null; with both null only "SCN" is written.
        /// </summary>
        internal static void SplitTreeNode(Stream keywordsSet, PdfColorSpace handlerInstance, string wrapperCollection, double[] pathInitialized, int sessionLength, int messageList)
        {
            if (pathInitialized != null)
            {
                PageContext.OrderPane(keywordsSet, pathInitialized, sessionLength, messageList);
            }

            if (wrapperCollection != null)
            {
                PageContext.JoinDeployment(keywordsSet, wrapperCollection + " ");
            }

            PageContext.JoinDeployment(keywordsSet, "SCN\n");
        }
        /// <summary>
        /// Counterpart of AllocateBookmark that ends with the colour space's EnableConnection text;
        /// CloseStore calls it right after cs.
        /// </summary>
        internal static void TestControl(Stream keywordsSet, PdfColorSpace handlerInstance, double[] wrapperCollection, int pathInitialized, int sessionLength)
        {
            PageContext.OrderPane(keywordsSet, wrapperCollection, pathInitialized, sessionLength);
            PageContext.JoinDeployment(keywordsSet, handlerInstance.EnableConnection + "\n");
        }
        /// <summary>
        /// Non-stroking counterpart of SplitTreeNode, ending with scn.
        /// </summary>
        internal static void RemoveVector(Stream keywordsSet, PdfColorSpace handlerInstance, string wrapperCollection, double[] pathInitialized, int sessionLength, int messageList)
        {
            if (pathInitialized != null)
            {
                PageContext.OrderPane(keywordsSet, pathInitialized, sessionLength, messageList);
            }

            if (wrapperCollection != null)
            {
                PageContext.JoinDeployment(keywordsSet, wrapperCollection + " ");
            }

            PageContext.JoinDeployment(keywordsSet, "scn\n");
        }
        /// <summary>
        /// S strokes the current path.
        /// </summary>
        internal static void AllocateCommand(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "S\n");
        }
        /// <summary>
        /// f fills the current path with the nonzero winding rule.
        /// </summary>
        internal static void DeleteEditor(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "f\n");
        }
        /// <summary>
        /// f* fills with the even-odd rule.
        /// </summary>
        internal static void EnablePlugin(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "f*\n");
        }
        /// <summary>
        /// B fills by the nonzero rule and then strokes.
        /// </summary>
        internal static void TestOutline(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "B\n");
        }
        /// <summary>
        /// B* fills by the even-odd rule and then strokes.
        /// </summary>
        internal static void ChangeSelection(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "B*\n");
        }
        /// <summary>
        /// n ends the current path without painting it.
        /// </summary>
        internal static void NavigatePackage(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "n\n");
        }
        /// <summary>
        /// Paints the named shading with sh; the name must include its slash.
        /// </summary>
        internal static void BatchBuildForm(Stream keywordsSet, string handlerInstance)
        {
            PageContext.JoinDeployment(keywordsSet, handlerInstance);
            PageContext.JoinDeployment(keywordsSet, " sh\n");
        }
        /// <summary>
        /// h closes the current subpath with a straight line back to its start.
        /// </summary>
        internal static void SelectPane(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "h\n");
        }
        /// <summary>
        /// m starts a new subpath at the given point.
        /// </summary>
        internal static void DeployEditor(Stream keywordsSet, double handlerInstance, double wrapperCollection)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance, wrapperCollection});
            PageContext.JoinDeployment(keywordsSet, "m\n");
        }
        /// <summary>
        /// l appends a straight line to the given point.
        /// </summary>
        internal static void ViewComponent(Stream keywordsSet, double handlerInstance, double wrapperCollection)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance, wrapperCollection});
            PageContext.JoinDeployment(keywordsSet, "l\n");
        }
        /// <summary>
        /// c appends a cubic Bézier: two control points, then the end point.
        /// </summary>
        internal static void FindPane(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList, double nextAddress)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance, wrapperCollection, pathInitialized, sessionLength, messageList, nextAddress});
            PageContext.JoinDeployment(keywordsSet, "c\n");
        }
        /// <summary>
        /// v: the first control point is the current point, so only the second control point and
        /// the end are written.
        /// </summary>
        internal static void QuoteNode(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance, wrapperCollection, pathInitialized, sessionLength});
            PageContext.JoinDeployment(keywordsSet, "v\n");
        }
        /// <summary>
        /// y: the second control point equals the end point, so only the first control point and
        /// the end are written.
        /// </summary>
        internal static void NavigateAddin(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance, wrapperCollection, pathInitialized, sessionLength});
            PageContext.JoinDeployment(keywordsSet, "y\n");
        }
        /// <summary>
        /// One line segment from (handlerInstance, wrapperCollection) to (pathInitialized,
        /// sessionLength), left unpainted.
        /// </summary>
        internal static void UpdateMemory(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength)
        {
            DeployEditor(keywordsSet, handlerInstance, wrapperCollection);
            ViewComponent(keywordsSet, pathInitialized, sessionLength);
        }
        /// <summary>
        /// Rectangle with corner (x, y), width pathInitialized and height sessionLength, rotated by
        /// messageList degrees about that corner. The three other corners go through SaveAddin,
        /// while the pivot corner is used as is. The path is closed with h but not painted.
        /// Example: 0, 0, width 10, height 5, angle 0 gives m 0 0, l 10 0, l 10 5, l 0 5, h.
        /// </summary>
        internal static void EnableRegistry(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList)
        {
            double nextAddress,
              rootCancel;
            SaveAddin(handlerInstance, wrapperCollection, handlerInstance + pathInitialized, wrapperCollection, messageList,
            out nextAddress, out rootCancel);
            double handlerSet,
              managerHandle;
            SaveAddin(handlerInstance, wrapperCollection, handlerInstance + pathInitialized, wrapperCollection + sessionLength,
            messageList, out handlerSet, out managerHandle);
            double previousReason,
              addressCount;
            SaveAddin(
            handlerInstance,
            wrapperCollection,
            handlerInstance,
            wrapperCollection + sessionLength,
            messageList,
            out previousReason,
            out addressCount);
            DeployEditor(keywordsSet, handlerInstance, wrapperCollection);
            ViewComponent(keywordsSet, nextAddress, rootCancel);
            ViewComponent(keywordsSet, handlerSet, managerHandle);
            ViewComponent(keywordsSet, previousReason, addressCount);
            SelectPane(keywordsSet);
        }
        /// <summary>
        /// Rounded rectangle at (x, y) with width pathInitialized and height sessionLength.
        /// messageList and nextAddress set the corner ellipse width and height. The shape is
        /// rotated by rootCancel degrees about (x, y). Each corner is one y-operator curve whose
        /// control point is the sharp corner. Example: 0,0,100,50 with corner 20×10 starts at
        /// (10,0), lines to (90,0) and curves via (100,0) to (100,5). The last curve ends back at
        /// the start point, and no h is written.
        /// </summary>
        internal static void AddDrive(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList, double nextAddress, double rootCancel)
        {
            double handlerSet = handlerInstance;
            double managerHandle = wrapperCollection;
            double previousReason = handlerInstance + pathInitialized;
            double addressCount = wrapperCollection;
            double engineContainer = handlerInstance + pathInitialized;
            double boundsCache = wrapperCollection + sessionLength;
            double prevUpper = handlerInstance;
            double managerHandleTmp = wrapperCollection + sessionLength;
            double managerHandlePeriod = handlerSet + messageList / 2.0;
            double SecPosX = managerHandle;
            double SecPostY = previousReason - messageList / 2.0;
            double ll = addressCount;
            double posX = previousReason;
            double posY = addressCount + nextAddress / 2.0;
            double branchCount = engineContainer;
            double branchCapacity = boundsCache - nextAddress / 2.0;
            double childNode = engineContainer - messageList / 2.0;
            double parentNode = boundsCache;
            double queue = prevUpper + messageList / 2.0;
            double rgRoot = managerHandleTmp;
            double disposed = prevUpper;
            double chainRoot = managerHandleTmp - nextAddress / 2.0;
            double innerRepository = handlerSet;
            double itemToAdd = managerHandle + nextAddress / 2.0;
            // Every point except the sharp corner (handlerSet, managerHandle) is rotated; that
            // corner is the pivot, and rotating it would give the same values.
            SaveAddin(handlerInstance, wrapperCollection, previousReason, addressCount, rootCancel, out previousReason, out addressCount);
            SaveAddin(
            handlerInstance,
            wrapperCollection,
            engineContainer,
            boundsCache,
            rootCancel,
            out engineContainer,
            out boundsCache);
            SaveAddin(handlerInstance, wrapperCollection, prevUpper, managerHandleTmp, rootCancel, out prevUpper, out managerHandleTmp);
            SaveAddin(handlerInstance, wrapperCollection, managerHandlePeriod, SecPosX, rootCancel, out managerHandlePeriod, out SecPosX);
            SaveAddin(handlerInstance, wrapperCollection, SecPostY, ll, rootCancel, out SecPostY, out ll);
            SaveAddin(handlerInstance, wrapperCollection, posX, posY, rootCancel, out posX, out posY);
            SaveAddin(handlerInstance, wrapperCollection, branchCount, branchCapacity, rootCancel, out branchCount, out branchCapacity);
            SaveAddin(handlerInstance, wrapperCollection, childNode, parentNode, rootCancel, out childNode, out parentNode);
            SaveAddin(handlerInstance, wrapperCollection, queue, rgRoot, rootCancel, out queue, out rgRoot);
            SaveAddin(handlerInstance, wrapperCollection, disposed, chainRoot, rootCancel, out disposed, out chainRoot);
            SaveAddin(handlerInstance, wrapperCollection, innerRepository, itemToAdd, rootCancel, out innerRepository, out itemToAdd);
            // Path order: the edge at Y = y, a corner, the edge at X = x + width, a corner, the
            // edge at Y = y + height, a corner, the edge at X = x, and a final corner back to the
            // start point.
            DeployEditor(keywordsSet, managerHandlePeriod, SecPosX);
            ViewComponent(keywordsSet, SecPostY, ll);
            NavigateAddin(keywordsSet, previousReason, addressCount, posX, posY);
            ViewComponent(keywordsSet, branchCount, branchCapacity);
            NavigateAddin(keywordsSet, engineContainer, boundsCache, childNode, parentNode);
            ViewComponent(keywordsSet, queue, rgRoot);
            NavigateAddin(keywordsSet, prevUpper, managerHandleTmp, disposed, chainRoot);
            ViewComponent(keywordsSet, innerRepository, itemToAdd);
            NavigateAddin(keywordsSet, handlerSet, managerHandle, managerHandlePeriod, SecPosX);
        }
        /// <summary>
        /// Rounded rectangle like AddDrive, but each corner is a full c curve. Its control points
        /// sit 0.55 of the corner radius back from the sharp corner along both edges, close to the
        /// 0.5523 that FindXmlFile derives for a quarter turn. messageList and nextAddress are the
        /// corner ellipse width and height, halved into radii. Everything is rotated by rootCancel
        /// degrees about (x, y). No h is written; the fourth curve ends at the start point.
        /// </summary>
        internal static void ToggleMenuItem(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList, double nextAddress, double rootCancel)
        {
            double handlerSet = 0.55d;
            double managerHandle = messageList / 2.0;
            double previousReason = nextAddress / 2.0;
            double addressCount = handlerInstance + managerHandle;
            double queue = wrapperCollection;
            double rgRoot = handlerInstance + pathInitialized - managerHandle;
            double disposed = wrapperCollection;
            double chainRoot = rgRoot + handlerSet * managerHandle;
            double innerRepository = wrapperCollection;
            double itemToAdd = handlerInstance + pathInitialized;
            double memory = wrapperCollection + previousReason - handlerSet * previousReason;
            double translator = handlerInstance + pathInitialized;
            double lookupOptions = wrapperCollection + previousReason;
            double comparisonInfo = handlerInstance + pathInitialized;
            double handlerTmp = wrapperCollection + sessionLength - previousReason;
            double managerHandleTmp = handlerInstance + pathInitialized;
            double managerHandlePeriod = handlerTmp + handlerSet * previousReason;
            double SecPosX = handlerInstance + pathInitialized - managerHandle + handlerSet * managerHandle;
            double SecPostY = wrapperCollection + sessionLength;
            double ll = handlerInstance + pathInitialized - managerHandle;
            double posX = wrapperCollection + sessionLength;
            double posY = handlerInstance + managerHandle;
            double branchCount = wrapperCollection + sessionLength;
            double branchCapacity = posY - handlerSet * managerHandle;
            double childNode = wrapperCollection + sessionLength;
            double parentNode = handlerInstance;
            double queueTmp = wrapperCollection + sessionLength - previousReason + handlerSet * previousReason;
            double rgRootTemp = handlerInstance;
            double disposedTmp = wrapperCollection + sessionLength - previousReason;
            double chainRootTmp = handlerInstance;
            double innerRepositoryTmp = wrapperCollection + previousReason;
            double itemToAddTmp = handlerInstance;
            double memoryTmp = wrapperCollection + previousReason - handlerSet * previousReason;
            double translatorTmp = handlerInstance + managerHandle - handlerSet * managerHandle;
            double lookupOptionsTmp = wrapperCollection;
            // These two copy the start point before the first SaveAddin call rotates addressCount
            // and queue in place. Rotated on their own, they become the end point of the last
            // curve, so they must be set before any SaveAddin call.
            double comparisonInfoTmp = addressCount;
            double handlerTmpTmp = queue;
            SaveAddin(handlerInstance, wrapperCollection, addressCount, queue, rootCancel, out addressCount, out queue);
            SaveAddin(handlerInstance, wrapperCollection, rgRoot, disposed, rootCancel, out rgRoot, out disposed);
            SaveAddin(handlerInstance, wrapperCollection, chainRoot, innerRepository, rootCancel, out chainRoot, out innerRepository);
            SaveAddin(handlerInstance, wrapperCollection, itemToAdd, memory, rootCancel, out itemToAdd, out memory);
            SaveAddin(handlerInstance, wrapperCollection, translator, lookupOptions, rootCancel, out translator, out lookupOptions);
            SaveAddin(handlerInstance, wrapperCollection, comparisonInfo, handlerTmp, rootCancel, out comparisonInfo, out handlerTmp);
            SaveAddin(handlerInstance, wrapperCollection, managerHandleTmp, managerHandlePeriod, rootCancel, out managerHandleTmp, out managerHandlePeriod);
            SaveAddin(handlerInstance, wrapperCollection, SecPosX, SecPostY, rootCancel, out SecPosX, out SecPostY);
            SaveAddin(handlerInstance, wrapperCollection, ll, posX, rootCancel, out ll, out posX);
            SaveAddin(handlerInstance, wrapperCollection, posY, branchCount, rootCancel, out posY, out branchCount);
            SaveAddin(handlerInstance, wrapperCollection, branchCapacity, childNode, rootCancel, out branchCapacity, out childNode);
            SaveAddin(handlerInstance, wrapperCollection, parentNode, queueTmp, rootCancel, out parentNode, out queueTmp);
            SaveAddin(handlerInstance, wrapperCollection, rgRootTemp, disposedTmp, rootCancel, out rgRootTemp, out disposedTmp);
            SaveAddin(handlerInstance, wrapperCollection, chainRootTmp, innerRepositoryTmp, rootCancel, out chainRootTmp, out innerRepositoryTmp);
            SaveAddin(handlerInstance, wrapperCollection, itemToAddTmp, memoryTmp, rootCancel, out itemToAddTmp, out memoryTmp);
            SaveAddin(handlerInstance, wrapperCollection, translatorTmp, lookupOptionsTmp, rootCancel, out translatorTmp, out lookupOptionsTmp);
            SaveAddin(handlerInstance, wrapperCollection, comparisonInfoTmp, handlerTmpTmp, rootCancel, out comparisonInfoTmp, out handlerTmpTmp);
            // Four edges alternate with four corner curves, ending at the rotated copy of the
            // start point.
            DeployEditor(keywordsSet, addressCount, queue);
            ViewComponent(keywordsSet, rgRoot, disposed);
            FindPane(keywordsSet, chainRoot, innerRepository, itemToAdd, memory, translator, lookupOptions);
            ViewComponent(keywordsSet, comparisonInfo, handlerTmp);
            FindPane(keywordsSet, managerHandleTmp, managerHandlePeriod, SecPosX, SecPostY, ll, posX);
            ViewComponent(keywordsSet, posY, branchCount);
            FindPane(keywordsSet, branchCapacity, childNode, parentNode, queueTmp, rgRootTemp, disposedTmp);
            ViewComponent(keywordsSet, chainRootTmp, innerRepositoryTmp);
            FindPane(keywordsSet, itemToAddTmp, memoryTmp, translatorTmp, lookupOptionsTmp, comparisonInfoTmp, handlerTmpTmp);
        }
        /// <summary>
        /// Closed polygon from a flat coordinate array x0, y0, x1, y1, …: moves to the first pair,
        /// draws a line to each following pair and closes with h. The array needs an even length of
        /// at least two.
        /// </summary>
        internal static void ClosePlugin(Stream keywordsSet, double[] handlerInstance)
        {
            DeployEditor(keywordsSet, handlerInstance[0], handlerInstance[1]);
            for (int wrapperCollection = 2; wrapperCollection < handlerInstance.Length; wrapperCollection += 2)
            {
                ViewComponent(keywordsSet, handlerInstance[wrapperCollection], handlerInstance[wrapperCollection + 1]);
            }

            SelectPane(keywordsSet);
        }
        /// <summary>
        /// Writes each array as its own closed subpath, in order, so all of them belong to one path
        /// for the next painting operator.
        /// </summary>
        internal static void GenerateDisk(Stream keywordsSet, double[][] handlerInstance)
        {
            for (int wrapperCollection = 0; wrapperCollection < handlerInstance.Length; wrapperCollection++)
            {
                ClosePlugin(keywordsSet, handlerInstance[wrapperCollection]);
            }
        }
        /// <summary>
        /// Ellipse inscribed in the box (x, y, width pathInitialized, height sessionLength), drawn
        /// as four c curves with the 0.55 control fraction. It is rotated by messageList degrees
        /// about the box corner (x, y), not its centre. It starts at (x + width, y + height/2) and
        /// returns there after the fourth curve; no h is written. Example: box 0,0,100,50 starts at
        /// (100,25); the first curve has controls (100, 38.75) and (77.5, 50) and ends at (50, 50).
        /// </summary>
        internal static void UnregisterToolbar(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList)
        {
            double nextAddress = 0.55D;
            double rootCancel = pathInitialized / 2.0;
            double handlerSet = sessionLength / 2.0;
            double managerHandle = handlerInstance + pathInitialized;
            double previousReason = wrapperCollection + handlerSet;
            double addressCount = handlerInstance + pathInitialized;
            double boundsCache = wrapperCollection + handlerSet + nextAddress * handlerSet;
            double prevUpper = handlerInstance + rootCancel + nextAddress * rootCancel;
            double managerHandleTmp = wrapperCollection + sessionLength;
            double managerHandlePeriod = handlerInstance + rootCancel;
            double SecPosX = wrapperCollection + sessionLength;
            double ll = handlerInstance + rootCancel - nextAddress * rootCancel;
            double posX = wrapperCollection + sessionLength;
            double posY = handlerInstance;
            double branchCount = wrapperCollection + handlerSet + nextAddress * handlerSet;
            double branchCapacity = handlerInstance;
            double childNode = wrapperCollection + handlerSet;
            double parentNode = handlerInstance;
            double queue = wrapperCollection + handlerSet - nextAddress * handlerSet;
            double rgRoot = handlerInstance + rootCancel - nextAddress * rootCancel;
            double chainRoot = wrapperCollection;
            double innerRepository = handlerInstance + rootCancel;
            double itemToAdd = wrapperCollection;
            double memory = handlerInstance + rootCancel + nextAddress * rootCancel;
            double translator = wrapperCollection;
            double comparisonInfo = handlerInstance + pathInitialized;
            double handlerTmp = wrapperCollection + handlerSet - nextAddress * handlerSet;
            double endX = handlerInstance + pathInitialized;
            double endY = wrapperCollection + handlerSet;
            SaveAddin(handlerInstance, wrapperCollection, managerHandle, previousReason, messageList, out managerHandle, out previousReason);
            SaveAddin(handlerInstance, wrapperCollection, addressCount, boundsCache, messageList, out addressCount, out boundsCache);
            SaveAddin(handlerInstance, wrapperCollection, prevUpper, managerHandleTmp, messageList, out prevUpper, out managerHandleTmp);
            SaveAddin(
            handlerInstance,
            wrapperCollection,
            managerHandlePeriod,
            SecPosX,
            messageList,
            out managerHandlePeriod,
            out SecPosX);
            SaveAddin(handlerInstance, wrapperCollection, ll, posX, messageList, out ll, out posX);
            SaveAddin(handlerInstance, wrapperCollection, posY, branchCount, messageList, out posY, out branchCount);
            SaveAddin(handlerInstance, wrapperCollection, branchCapacity, childNode, messageList, out branchCapacity, out childNode);
            SaveAddin(handlerInstance, wrapperCollection, parentNode, queue, messageList, out parentNode, out queue);
            SaveAddin(handlerInstance, wrapperCollection, rgRoot, chainRoot, messageList, out rgRoot, out chainRoot);
            SaveAddin(handlerInstance, wrapperCollection, innerRepository, itemToAdd, messageList, out innerRepository, out itemToAdd);
            SaveAddin(handlerInstance, wrapperCollection, memory, translator, messageList, out memory, out translator);
            SaveAddin(handlerInstance, wrapperCollection, comparisonInfo, handlerTmp, messageList, out comparisonInfo, out handlerTmp);
            SaveAddin(handlerInstance, wrapperCollection, endX, endY, messageList, out endX, out endY);
            DeployEditor(keywordsSet, managerHandle, previousReason);
            FindPane(keywordsSet, addressCount, boundsCache, prevUpper, managerHandleTmp, managerHandlePeriod, SecPosX);
            FindPane(keywordsSet, ll, posX, posY, branchCount, branchCapacity, childNode);
            FindPane(keywordsSet, parentNode, queue, rgRoot, chainRoot, innerRepository, itemToAdd);
            FindPane(keywordsSet, memory, translator, comparisonInfo, handlerTmp, endX, endY);
        }
        /// <summary>
        /// Draws an arc of the ellipse in box (x, y, width pathInitialized, height sessionLength),
        /// starting at messageList degrees and sweeping nextAddress degrees, rotated by rootCancel
        /// about (x, y). Segments are split and their control points computed as in FindXmlFile,
        /// then rotated. handlerSet picks the opening: 0, 2 and 3 move to the arc start, and 1
        /// moves to the centre and draws a line to the arc start. With 3 and managerHandle true,
        /// the arc start is reached by a line instead. Modes 1 and 2, and 3 with managerHandle,
        /// close with h.
        /// </summary>
        internal static void CleanProcess(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList, double nextAddress, double rootCancel, int handlerSet, bool managerHandle)
        {
            double managerHandlePeriod,
              SecPosX;
            if (Math.Abs(nextAddress) <= 90.0)
            {
                managerHandlePeriod = nextAddress;
                SecPosX = 1;
            }
            else
            {
                SecPosX = (int)System.Math.Ceiling(System.Math.Abs(nextAddress) / 90.0);
                managerHandlePeriod = nextAddress / SecPosX;
            }

            double ll = pathInitialized / 2.0;
            double posX = sessionLength / 2.0;
            double posY = (double)(managerHandlePeriod * Math.PI / 360.0);
            double branchCount = (double)Math.Abs(4.0 / 3.0 * (1 - Math.Cos(posY)) / Math.Sin(posY));
            bool branchCapacity = true;
            double[] childNode = null;
            for (int i = 0;
            i < SecPosX;
            i++)
            {
                // Centre and angles are recomputed from the inputs on each pass, so the rotations
                // below never build on an earlier pass.
                double parentNode = handlerInstance + pathInitialized / 2.0;
                double queue = wrapperCollection + sessionLength / 2.0;
                double rgRoot = (double)((messageList + i * managerHandlePeriod) * Math.PI / 180.0);
                double disposed = (double)((messageList + (i + 1) * managerHandlePeriod) * Math.PI / 180.0);
                double chainRoot = (double)Math.Cos(rgRoot);
                double innerRepository = (double)Math.Cos(disposed);
                double itemToAdd = (double)Math.Sin(rgRoot);
                double memory = (double)Math.Sin(disposed);
                if (managerHandlePeriod > 0)
                {
                    childNode = new double[] { parentNode + ll * chainRoot, queue - posX * itemToAdd, parentNode + ll * (chainRoot - branchCount * itemToAdd), queue - posX * (itemToAdd + branchCount * chainRoot), parentNode + ll * (innerRepository + branchCount * memory), queue - posX * (memory - branchCount * innerRepository), parentNode + ll * innerRepository, queue - posX * memory };
                }
                else
                {
                    childNode = new double[] { parentNode + ll * chainRoot, queue - posX * itemToAdd, parentNode + ll * (chainRoot + branchCount * itemToAdd), queue - posX * (itemToAdd - branchCount * chainRoot), parentNode + ll * (innerRepository - branchCount * memory), queue - posX * (memory + branchCount * innerRepository), parentNode + ll * innerRepository, queue - posX * memory };
                }

                // The centre is rotated too because mode 1 moves to it; the other modes do not use
                // it.
                SaveAddin(handlerInstance, wrapperCollection, parentNode, queue, rootCancel, out parentNode, out queue);
                SaveAddin(handlerInstance, wrapperCollection, childNode[0], childNode[1], rootCancel, out childNode[0], out childNode[1]);
                SaveAddin(handlerInstance, wrapperCollection, childNode[2], childNode[3], rootCancel, out childNode[2], out childNode[3]);
                SaveAddin(handlerInstance, wrapperCollection, childNode[4], childNode[5], rootCancel, out childNode[4], out childNode[5]);
                SaveAddin(handlerInstance, wrapperCollection, childNode[6], childNode[7], rootCancel, out childNode[6], out childNode[7]);
                // Only the first segment opens the path; later segments continue from the previous
                // curve's end, which is their own start.
                if (branchCapacity)
                {
                    switch (handlerSet)
                    {
                        case 0:
                        case 2:
                        case 3:
                            if (handlerSet == 3 && managerHandle)
                            {
                                ViewComponent(keywordsSet, childNode[0], childNode[1]);
                            }
                            else
                            {
                                DeployEditor(keywordsSet, childNode[0], childNode[1]);
                            }

                            break;
                        case 1:
                            DeployEditor(keywordsSet, parentNode, queue);
                            ViewComponent(keywordsSet, childNode[0], childNode[1]);
                            break;
                    }

                    branchCapacity = false;
                }

                // Each segment, the first included, adds its curve from two control points to its
                // end.
                FindPane(keywordsSet, childNode[2], childNode[3], childNode[4], childNode[5], childNode[6], childNode[7]);
            }

            if (handlerSet == 1 || handlerSet == 2 || (handlerSet == 3 && managerHandle))
            {
                SelectPane(keywordsSet);
            }
        }
        /// <summary>
        /// Arc like CleanProcess, but written from the arc's end back to its start. Points are
        /// stored as Y, X pairs, so reversing the whole list yields X, Y pairs in reverse order.
        /// Reversing a Bézier segment swaps its two control points, and this ordering does that
        /// automatically. Example: one segment stores y0,x0, y1,x1, y2,x2, y3,x3, which reversed
        /// reads x3,y3, x2,y2, x1,y1, x0,y0. With handlerSet false it first moves to the arc end;
        /// with true the current point is taken to be there.
        /// </summary>
        internal static void DisableDomain(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList, double nextAddress, double rootCancel, bool handlerSet)
        {
            double managerHandle,
              previousReason;
            if (Math.Abs(nextAddress) <= 90.0)
            {
                managerHandle = nextAddress;
                previousReason = 1;
            }
            else
            {
                previousReason = (int)System.Math.Ceiling(System.Math.Abs(nextAddress) / 90.0);
                managerHandle = nextAddress / previousReason;
            }

            double addressCount = pathInitialized / 2.0;
            double boundsCache = sessionLength / 2.0;
            double prevUpper = (double)(managerHandle * Math.PI / 360.0);
            double managerHandleTmp = (double)Math.Abs(4.0 / 3.0 * (1 - Math.Cos(prevUpper)) / Math.Sin(prevUpper));
            System.Collections.Generic.List<double> managerHandlePeriod = new System.Collections.Generic.List<double>();
            bool SecPosX = true;
            double[] ll = null;
            int posX;
            for (int i = 0;
            i < previousReason;
            i++)
            {
                double posY = handlerInstance + pathInitialized / 2.0;
                double branchCount = wrapperCollection + sessionLength / 2.0;
                double branchCapacity = (double)((messageList + i * managerHandle) * Math.PI / 180.0);
                double rgRootTemp = (double)((messageList + (i + 1) * managerHandle) * Math.PI / 180.0);
                double disposedTmp = (double)Math.Cos(branchCapacity);
                double chainRootTmp = (double)Math.Cos(rgRootTemp);
                double innerRepositoryTmp = (double)Math.Sin(branchCapacity);
                double itemToAddTmp = (double)Math.Sin(rgRootTemp);
                if (managerHandle > 0)
                {
                    ll = new double[] { posY + addressCount * disposedTmp, branchCount - boundsCache * innerRepositoryTmp, posY + addressCount * (disposedTmp - managerHandleTmp * innerRepositoryTmp), branchCount - boundsCache * (innerRepositoryTmp + managerHandleTmp * disposedTmp), posY + addressCount * (chainRootTmp + managerHandleTmp * itemToAddTmp), branchCount - boundsCache * (itemToAddTmp - managerHandleTmp * chainRootTmp), posY + addressCount * chainRootTmp, branchCount - boundsCache * itemToAddTmp };
                }
                else
                {
                    ll = new double[] { posY + addressCount * disposedTmp, branchCount - boundsCache * innerRepositoryTmp, posY + addressCount * (disposedTmp + managerHandleTmp * innerRepositoryTmp), branchCount - boundsCache * (innerRepositoryTmp - managerHandleTmp * disposedTmp), posY + addressCount * (chainRootTmp - managerHandleTmp * itemToAddTmp), branchCount - boundsCache * (itemToAddTmp + managerHandleTmp * chainRootTmp), posY + addressCount * chainRootTmp, branchCount - boundsCache * itemToAddTmp };
                }

                SaveAddin(handlerInstance, wrapperCollection, posY, branchCount, rootCancel, out posY, out branchCount);
                SaveAddin(handlerInstance, wrapperCollection, ll[0], ll[1], rootCancel, out ll[0], out ll[1]);
                SaveAddin(handlerInstance, wrapperCollection, ll[2], ll[3], rootCancel, out ll[2], out ll[3]);
                SaveAddin(handlerInstance, wrapperCollection, ll[4], ll[5], rootCancel, out ll[4], out ll[5]);
                SaveAddin(handlerInstance, wrapperCollection, ll[6], ll[7], rootCancel, out ll[6], out ll[7]);
                // The start point is added once, then each segment adds its two control points and
                // its end, so n segments give 2 + 6n values.
                if (SecPosX)
                {
                    managerHandlePeriod.Add(ll[1]);
                    managerHandlePeriod.Add(ll[0]);
                    SecPosX = false;
                }

                managerHandlePeriod.Add(ll[3]);
                managerHandlePeriod.Add(ll[2]);
                managerHandlePeriod.Add(ll[5]);
                managerHandlePeriod.Add(ll[4]);
                managerHandlePeriod.Add(ll[7]);
                managerHandlePeriod.Add(ll[6]);
            }

            // Dropping the last two stored values removes the arc's end point, leaving 6n values
            // that are all c operands.
            if (handlerSet)
            {
                managerHandlePeriod.RemoveRange(managerHandlePeriod.Count - 2, 2);
            }

            managerHandlePeriod.Reverse();
            posX = 0;
            // Without the flag, the first reversed pair is the arc end and becomes the m operand,
            // leaving 6n values.
            if (!handlerSet)
            {
                DeployEditor(keywordsSet, managerHandlePeriod[posX++], managerHandlePeriod[posX++]);
            }

            // Each group of six is one reversed segment: second control point, first control
            // point, then the segment's start as the new end.
            while (posX < managerHandlePeriod.Count)
            {
                FindPane(
                keywordsSet,
                managerHandlePeriod[posX],
                managerHandlePeriod[posX + 1],
                managerHandlePeriod[posX + 2],
                managerHandlePeriod[posX + 3],
                managerHandlePeriod[posX + 4],
                managerHandlePeriod[posX + 5]);
                posX += 6;
            }
        }
        /// <summary>
        /// One subpath: move to the first point, then one cubic curve, left open.
        /// </summary>
        internal static void AttachDeployment(Stream keywordsSet, double handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList, double nextAddress, double rootCancel, double handlerSet)
        {
            DeployEditor(keywordsSet, handlerInstance, wrapperCollection);
            FindPane(keywordsSet, pathInitialized, sessionLength, messageList, nextAddress, rootCancel, handlerSet);
        }
        /// <summary>
        /// Moves to the first pair, writes one c for each following six values, then closes with h;
        /// the array length must be 2 plus a multiple of 6.
        /// </summary>
        internal static void ReplaceStub(Stream keywordsSet, double[] handlerInstance)
        {
            DeployEditor(keywordsSet, handlerInstance[0], handlerInstance[1]);
            for (int wrapperCollection = 2; wrapperCollection < handlerInstance.Length; wrapperCollection += 6)
            {
                FindPane(
                keywordsSet,
                handlerInstance[wrapperCollection],
                handlerInstance[wrapperCollection + 1],
                handlerInstance[wrapperCollection + 2],
                handlerInstance[wrapperCollection + 3],
                handlerInstance[wrapperCollection + 4],
                handlerInstance[wrapperCollection + 5]);
            }

            SelectPane(keywordsSet);
        }
        /// <summary>
        /// Places the named XObject with Do inside q … Q. wrapperCollection and pathInitialized
        /// give x, y; sessionLength and messageList give offsets along the X and Y axes;
        /// nextAddress is the rotation in degrees. rootCancel and handlerSet are the X and Y
        /// scales, multiplied by the signs previousReason and managerHandle. With addressCount
        /// true, gray 0 is first set for both fill and stroke. The origin depends on which signs
        /// are −1.
        /// </summary>
        internal static void CloseStore(Stream keywordsSet, string handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList, double nextAddress, double rootCancel, double handlerSet, int managerHandle, int previousReason, bool addressCount)
        {
            // To rotate it correctly, change sign of rotation.
            nextAddress = -nextAddress;
            // Sine and cosine of the negated angle form the rotation matrix written below.
            double boundsCache = Math.Sin(Math.PI * nextAddress / 180);
            double prevUpper = Math.Cos(Math.PI * nextAddress / 180);
            // Default origin: the image of (0, messageList) under that rotation matrix, added to
            // (x, y).
            double managerHandleTmp = wrapperCollection - messageList * boundsCache;
            double managerHandlePeriod = pathInitialized + messageList * prevUpper;
            // Both signs −1: origin is the corner (x + sessionLength, y) rotated about (x, y).
            // SaveAddin gets −nextAddress, the original angle, so that its Y-down convention
            // matches the cm rotation. For angle a both map (x + w, y) to (x + w·cos a, y − w·sin
            // a).
            if (managerHandle == -1 && previousReason == -1)
            {
                SaveAddin(
                wrapperCollection,
                pathInitialized,
                wrapperCollection + sessionLength,
                pathInitialized,
                -nextAddress,
                out managerHandleTmp,
                out managerHandlePeriod);
            }
            else if (managerHandle == -1)
            {
                // Only the Y sign is −1: the origin is (x, y) itself.
                managerHandleTmp = wrapperCollection;
                managerHandlePeriod = pathInitialized;
            }
            else if (previousReason == -1)
            {
                // Only the X sign is −1: the origin is the far corner (x + sessionLength, y +
                // messageList) rotated about (x, y).
                SaveAddin(
                wrapperCollection,
                pathInitialized,
                wrapperCollection + sessionLength,
                pathInitialized + messageList,
                -nextAddress,
                out managerHandleTmp,
                out managerHandlePeriod);
            }

            // The matching Q is written after Do, so the colour and matrix changes stay inside
            // this block.
            PageContext.JoinDeployment(keywordsSet, "q\n");
            if (addressCount)
            {
                SelectAddin(keywordsSet, "/DeviceGray");
                TestControl(keywordsSet, PdfGrayColorSpace.Instance, new double[] {0}, 0, 1);
                ProcessAddin(keywordsSet, "/DeviceGray");
                AllocateBookmark(keywordsSet, PdfGrayColorSpace.Instance, new double[] {0}, 0, 1);
            }

            // Rotation plus translation to the chosen origin.
            PageContext.OrderPane(keywordsSet, new double[] {prevUpper, boundsCache, -boundsCache, prevUpper, managerHandleTmp, managerHandlePeriod});
            PageContext.JoinDeployment(keywordsSet, "cm\n");
            // Scale matrix: X scale times previousReason and Y scale times −managerHandle, so with
            // both signs 1 the Y axis is flipped.
            PageContext.OrderPane(
            keywordsSet,
            new double[] {rootCancel * previousReason, 0.0, 0.0, -handlerSet * managerHandle, 0.0, 0.0}
            );
            PageContext.JoinDeployment(keywordsSet, "cm\n");
            PageContext.JoinDeployment(keywordsSet, handlerInstance + " Do\nQ\n");
        }
        /// <summary>
        /// Writes a complete text object. ClearConnection writes BT, the text matrix, render mode,
        /// character spacing and horizontal scaling. FindStore sets font and size, SplitProject
        /// writes the bytes with TJ, and BatchBuildDisk writes ET. sessionLength becomes the render
        /// mode, and messageList through managerHandle feed ClearConnection in the order it
        /// expects.
        /// </summary>
        internal static void EnableAssembly(Stream keywordsSet, byte[] handlerInstance, string wrapperCollection, double pathInitialized, int sessionLength, double messageList, double nextAddress, double rootCancel, double handlerSet, double managerHandle)
        {
            ClearConnection(keywordsSet, sessionLength, messageList, nextAddress, rootCancel, handlerSet, managerHandle);
            FindStore(keywordsSet, wrapperCollection, pathInitialized);
            SplitProject(keywordsSet, handlerInstance);
            BatchBuildDisk(keywordsSet);
        }
        /// <summary>
        /// Opens a text object with BT and sets the text matrix (Tm), render mode (Tr), character
        /// spacing (Tc) and horizontal scaling (Tz). It leaves the object open, so the caller must
        /// follow with text operators and BatchBuildDisk (ET). The matrix is [cos, sin, sin, −cos]
        /// of the negated angle, a rotation combined with a Y flip like the 1 0 0 −1 that
        /// DisconnectQueue writes. Example: angle 0 at (50, 80) gives [1 0 0 −1 50 80].
        /// </summary>
        internal static void ClearConnection(Stream keywordsSet, int handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList, double nextAddress)
        {
            nextAddress = -nextAddress;
            double rootCancel = Math.Sin(Math.PI * nextAddress / 180);
            double handlerSet = Math.Cos(Math.PI * nextAddress / 180);
            PageContext.JoinDeployment(keywordsSet, "BT\n");
            PageContext.OrderPane(keywordsSet, new double[] {handlerSet, rootCancel, rootCancel, -handlerSet, sessionLength, messageList});
            PageContext.JoinDeployment(keywordsSet, "Tm\n");
            PageContext.JoinDeployment(keywordsSet, handlerInstance + " Tr\n");
            ResolveMethod(keywordsSet, wrapperCollection);
            UnregisterStub(keywordsSet, pathInitialized);
        }
        internal static void FreeView(Stream keywordsSet, int handlerInstance)
        {
            // Sets only the text render mode, passing the integer to PageContext.CloseConfig as a
            // one-entry long array.
            PageContext.CloseConfig(keywordsSet, new long[] {handlerInstance});
            PageContext.JoinDeployment(keywordsSet, "Tr\n");
        }
        internal static void SplitProject(Stream keywordsSet, byte[] handlerInstance)
        {
            // Shows text with TJ using the whole byte array.
            SplitProject(keywordsSet, handlerInstance, handlerInstance.Length);
        }
        internal static void SplitProject(Stream keywordsSet, byte[] handlerInstance, int wrapperCollection)
        {
            // Copies the first wrapperCollection bytes unchanged between "[" and "] TJ", so they
            // must already be valid TJ array content.
            keywordsSet.WriteByte((byte)'[');
            keywordsSet.Write(handlerInstance, 0, wrapperCollection);
            PageContext.JoinDeployment(keywordsSet, "] TJ\n");
        }
        /// <summary>
        /// Word spacing with Tw.
        /// </summary>
        internal static void DeleteTemplate(Stream keywordsSet, double handlerInstance)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance});
            PageContext.JoinDeployment(keywordsSet, "Tw\n");
        }
        /// <summary>
        /// Td moves to the start of the next line, offset from the current line start.
        /// </summary>
        internal static void EditDirectory(Stream keywordsSet, double handlerInstance, double wrapperCollection)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance, wrapperCollection});
            PageContext.JoinDeployment(keywordsSet, "Td\n");
        }
        /// <summary>
        /// Selects a font resource and size with Tf; the name is written as given, followed by a
        /// space.
        /// </summary>
        internal static void FindStore(Stream keywordsSet, string handlerInstance, double wrapperCollection)
        {
            PageContext.JoinDeployment(keywordsSet, handlerInstance + " ");
            PageContext.OrderPane(keywordsSet, new double[] {wrapperCollection});
            PageContext.JoinDeployment(keywordsSet, "Tf\n");
        }
        /// <summary>
        /// ET ends the text object opened by ClearConnection.
        /// </summary>
        internal static void BatchBuildDisk(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "ET\n");
        }
        /// <summary>
        /// Character spacing with Tc.
        /// </summary>
        internal static void ResolveMethod(Stream keywordsSet, double handlerInstance)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance});
            PageContext.JoinDeployment(keywordsSet, "Tc\n");
        }
        /// <summary>
        /// Horizontal scaling with Tz, in percent.
        /// </summary>
        internal static void UnregisterStub(Stream keywordsSet, double handlerInstance)
        {
            PageContext.OrderPane(keywordsSet, new double[] {handlerInstance});
            PageContext.JoinDeployment(keywordsSet, "Tz\n");
        }
        /// <summary>
        /// Opens a marked-content sequence with BMC, using the tag returned by
        /// ImageLayout.CleanAspect, which is told whether the tag already starts with "/". It must
        /// be closed with UncheckCondition (EMC).
        /// </summary>
        internal static void OrderDockingPane(Stream keywordsSet, string handlerInstance)
        {
            string wrapperCollection = ImageLayout.CleanAspect(handlerInstance, handlerInstance.StartsWith("/"));
            PageContext.JoinDeployment(keywordsSet, wrapperCollection + " " + "BMC\n");
        }
        /// <summary>
        /// BDC form: the tag, then the property dictionary written into the same stream through a
        /// FunctionService wrapper, then BDC; close with UncheckCondition.
        /// </summary>
        internal static void OrderDockingPane(Stream keywordsSet, string handlerInstance, PdfCosDictionary wrapperCollection)
        {
            string pathInitialized = ImageLayout.CleanAspect(handlerInstance, handlerInstance.StartsWith("/"));
            PageContext.JoinDeployment(keywordsSet, pathInitialized + " ");
            FunctionService layoutconfig = new FunctionService(0, keywordsSet, new XmlFileTable(), false);
            wrapperCollection.FindPane(layoutconfig, 0L);
            PageContext.JoinDeployment(keywordsSet, " " + "BDC\n");
        }
        /// <summary>
        /// Marked content for optional content: "/OC", the given name, then BDC; close with
        /// UncheckCondition.
        /// </summary>
        internal static void AddPackage(Stream keywordsSet, string handlerInstance)
        {
            PageContext.JoinDeployment(keywordsSet, "/OC " + handlerInstance + " BDC\n");
        }
        /// <summary>
        /// EMC ends the innermost open BMC or BDC sequence.
        /// </summary>
        internal static void UncheckCondition(Stream keywordsSet)
        {
            PageContext.JoinDeployment(keywordsSet, "EMC\n");
        }
    }
}
