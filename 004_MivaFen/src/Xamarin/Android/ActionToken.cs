/*
 * Computes plane geometry (rotation about a pivot, clipping a polygon to a rectangle, cubic Bezier
 * approximations of elliptical arcs, rounded rectangles and ellipses) and writes the results to a
 * Stream as numbers followed by text tokens. Most writer methods pass their numbers to
 * DeviceService.TestDialog and then write a fixed token looked up with
 * NodeDictionary.UpdateCondition. The shape builders first compute every point, rotate it with
 * EnableMenu, and then call the small writers in a fixed order: one start call, then straight or
 * curved segments, and sometimes a closing call. Nothing is written until the geometry for a shape
 * is complete. The class keeps no state of its own, so all ordering comes from the order in which
 * callers invoke these methods on the same stream.
 */
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using System.IO;
using System;

namespace MivaFen.Xamarin.Android {
    /// <summary>
    /// Stateless collection of static helpers; the public constructor creates an instance that has
    /// no members of its own to use.
    /// </summary>
    class ActionToken {
        public ActionToken() { }

        /// <summary>
        /// Rotates the point (lastCaption, windowEnabled) about the pivot (reasonCount, nextNames)
        /// by lineHeader degrees and returns the result through the two out parameters. With dx and
        /// dy measured from the pivot, the result is x' = cx + dx*cos + dy*sin and y' = cy + dy*cos
        /// - dx*sin. Example: pivot (0,0), point (10,0), 90 degrees gives (0,-10). A point equal to
        /// the pivot comes back unchanged, because its distance is zero.
        /// </summary>
        internal static void EnableMenu(double reasonCount, double nextNames, double lastCaption,
           double windowEnabled, double lineHeader, out double generatorPosition, out double parentVariable) {
            generatorPosition = lastCaption;
            parentVariable = windowEnabled;
            // Distance from the pivot; the angle on the next line is taken with the y difference
            // reversed, so angles grow toward smaller y.
            double hypo = Math.Sqrt((lastCaption - reasonCount) * (lastCaption - reasonCount) + (windowEnabled - nextNames) * (windowEnabled - nextNames));
            double angle = Math.Atan2(nextNames - windowEnabled, lastCaption - reasonCount) * 180 / Math.PI;
            // The rotation is applied by adding to the polar angle; the point is then rebuilt from
            // the same distance, so its distance from the pivot is kept.
            angle += lineHeader;
            generatorPosition = reasonCount + hypo * Math.Cos(angle * Math.PI / 180);
            parentVariable = nextNames - hypo * Math.Sin(angle * Math.PI / 180);
        }

        /// <summary>
        /// Wraps the array in a PdfMatrix and returns whatever its BuildAspect yields; the array
        /// layout must be one that PdfMatrix accepts.
        /// </summary>
        internal static double UpdateCondition(double[] reasonCount) {
            PdfMatrix matrix = new PdfMatrix(reasonCount);
            return matrix.BuildAspect();
        }

        /// <summary>
        /// Builds a six-value matrix for a box given as four values (reasonCount[0..3]) and a
        /// quarter-turn rotation of 0, 90, 180 or 270. With x' = a*x + c*y + e and y' = b*x + d*y +
        /// f, box [0,0,200,100] at 90 maps (0,0) to (100,0) and (200,100) to (0,200), so width and
        /// height swap. Case 0 only subtracts the first corner.
        /// </summary>
        internal static double[] TestDialog(double[] reasonCount, int nextNames) {
            double[] matrix = null;
            switch (nextNames) {
                case 0:
                    matrix = new double[] { 1, 0, 0, 1, -reasonCount[0], -reasonCount[1] };
                    break;
                case 90:
                    matrix = new double[] { 0, 1, -1, 0, reasonCount[3], -reasonCount[0] };
                    break;
                case 180:
                    matrix = new double[] { -1, 0, 0, -1, reasonCount[2], reasonCount[3] };
                    break;
                case 270:
                    matrix = new double[] { 0, -1, 1, 0, -reasonCount[1], reasonCount[2] };
                    break;
            }
            // Any rotation other than the four listed cases leaves matrix unset, so the caller
            // gets null.
            return matrix;
        }

        /// <summary>
        /// Returns true only when every point lies inside the rectangle; an empty array gives true.
        /// </summary>
        internal static bool SelectQueue(PdfStandardRectangle reasonCount, PdfPoint[] nextNames) {
            bool result = true;
            for (int i = 0; i < nextNames.Length; i++) {
                // The && stops calling IsPointInRectangle once one point has failed, though the
                // loop still runs to the end.
                result = result && reasonCount.IsPointInRectangle(nextNames[i]);
            }
            return result;
        }

        /// <summary>
        /// True when the rectangle's own UpdateDialog returns at least one point for the given
        /// points.
        /// </summary>
        internal static bool UpdateDialog(PdfStandardRectangle reasonCount, PdfPoint[] nextNames) {
            PdfPoint[] result = reasonCount.UpdateDialog(nextNames);
            return result.Length != 0;
        }

        /// <summary>
        /// Clips a polygon against an axis-aligned box using four half-plane passes in the
        /// Sutherland–Hodgman manner. reasonCount[1] supplies the upper limits and reasonCount[0]
        /// the lower limits, so the array needs at least two points. Each pass feeds its output
        /// list to the next one. An empty polygon stays empty, and one that lies fully outside also
        /// ends up empty.
        /// </summary>
        internal static PdfPoint[] IncreaseRegistry(PdfPoint[] reasonCount, PdfPoint[] nextNames) {
            // Order of passes: Y at most the upper Y, X at most the upper X, Y at least the lower
            // Y, X at least the lower X.
            List<PdfPoint> points = BuildDomain(reasonCount[1].Y, new List<PdfPoint>(nextNames));
            points = ListMenuItem(reasonCount[1].X, points);
            points = BuildAspect(reasonCount[0].Y, points);
            points = EditPartition(reasonCount[0].X, points);
            return points.ToArray();
        }

        /// <summary>
        /// Keeps the part of a closed polygon with Y &lt;= the limit. It walks each edge begin→end,
        /// keeps begin when it is inside, and adds the crossing point when the edge passes strictly
        /// from one side of the line to the other.
        /// </summary>
        private static List<PdfPoint> BuildDomain(double reasonCount, List<PdfPoint> nextNames) {
            List<PdfPoint> result = new List<PdfPoint>();
            for (int i = 0; i < nextNames.Count; i++) {
                PdfPoint begin = nextNames[i];
                // The last vertex pairs with the first, so the closing edge of the polygon is also
                // tested.
                PdfPoint end = i == nextNames.Count - 1 ? nextNames[0] : nextNames[i + 1];
                // A vertex lying exactly on the line counts as inside and is kept.
                if (begin.Y <= reasonCount) {
                    result.Add(begin);
                }
                // Only strict crossings add a point; an edge that merely touches the line adds
                // nothing extra, because its touching vertex is already kept.
                if (begin.Y < reasonCount && end.Y > reasonCount || begin.Y > reasonCount && end.Y < reasonCount) {
                    // A vertical edge has no finite slope, so SaveReference would divide by zero;
                    // its crossing is simply (begin.X, limit).
                    if (begin.X == end.X) {
                        result.Add(new PdfPoint(begin.X, reasonCount));
                    } else {
                        PdfPoint searchPoint = UnregisterMethod(reasonCount, begin, end);
                        result.Add(searchPoint);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same pass as BuildDomain, but against the vertical line X = limit, keeping points with X
        /// &lt;= limit.
        /// </summary>
        private static List<PdfPoint> ListMenuItem(double reasonCount, List<PdfPoint> nextNames) {
            List<PdfPoint> result = new List<PdfPoint>();
            for (int i = 0; i < nextNames.Count; i++) {
                PdfPoint begin = nextNames[i];
                PdfPoint end = i == nextNames.Count - 1 ? nextNames[0] : nextNames[i + 1];
                if (begin.X <= reasonCount) {
                    result.Add(begin);
                }
                if (begin.X < reasonCount && end.X > reasonCount || begin.X > reasonCount && end.X < reasonCount) {
                    // A horizontal edge crosses at its own Y; the shortcut gives that value
                    // exactly instead of going through slope and intercept.
                    if (begin.Y == end.Y) {
                        result.Add(new PdfPoint(reasonCount, begin.Y));
                    } else {
                        // A strictly crossing edge has begin.X different from end.X, so the slope
                        // in SaveReference is finite here.
                        PdfPoint searchPoint = SplitMenu(reasonCount, begin, end);
                        result.Add(searchPoint);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Mirror of BuildDomain that keeps points with Y &gt;= limit; crossing points are found
        /// the same way.
        /// </summary>
        private static List<PdfPoint> BuildAspect(double reasonCount, List<PdfPoint> nextNames) {
            List<PdfPoint> result = new List<PdfPoint>();
            for (int i = 0; i < nextNames.Count; i++) {
                PdfPoint begin = nextNames[i];
                PdfPoint end = i == nextNames.Count - 1 ? nextNames[0] : nextNames[i + 1];
                if (begin.Y >= reasonCount) {
                    result.Add(begin);
                }
                if (begin.Y > reasonCount && end.Y < reasonCount || begin.Y < reasonCount && end.Y > reasonCount) {
                    if (begin.X == end.X) {
                        result.Add(new PdfPoint(begin.X, reasonCount));
                    } else {
                        PdfPoint searchPoint = UnregisterMethod(reasonCount, begin, end);
                        result.Add(searchPoint);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Mirror of ListMenuItem that keeps points with X &gt;= limit.
        /// </summary>
        private static List<PdfPoint> EditPartition(double reasonCount, List<PdfPoint> nextNames) {
            List<PdfPoint> result = new List<PdfPoint>();
            for (int i = 0; i < nextNames.Count; i++) {
                PdfPoint begin = nextNames[i];
                PdfPoint end = i == nextNames.Count - 1 ? nextNames[0] : nextNames[i + 1];
                if (begin.X >= reasonCount) {
                    result.Add(begin);
                }
                if (begin.X < reasonCount && end.X > reasonCount || begin.X > reasonCount && end.X < reasonCount) {
                    if (begin.Y == end.Y) {
                        result.Add(new PdfPoint(reasonCount, begin.Y));
                    } else {
                        PdfPoint searchPoint = SplitMenu(reasonCount, begin, end);
                        result.Add(searchPoint);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Point on the line through the two points at X = reasonCount. Example: through (0,1) and
        /// (2,5), X = 1 gives Y = 3.
        /// </summary>
        private static PdfPoint SplitMenu(double reasonCount, PdfPoint nextNames, PdfPoint lastCaption) {
            SaveReference(nextNames, lastCaption, out var sA, out var sB);
            return new PdfPoint {
                X = reasonCount,
                Y = sA * reasonCount + sB
            };
        }

        /// <summary>
        /// Point on the line through the two points at Y = reasonCount, found by solving y = a*x +
        /// b for x; a horizontal line (slope 0) would divide by zero.
        /// </summary>
        private static PdfPoint UnregisterMethod(double reasonCount, PdfPoint nextNames, PdfPoint lastCaption) {
            SaveReference(nextNames, lastCaption, out var sA, out var sB);
            return new PdfPoint {
                X = (reasonCount - sB) / sA,
                Y = reasonCount
            };
        }

        /// <summary>
        /// Slope and intercept of the line through two points with different X. Example: (0,1) and
        /// (2,5) give slope (5-1)/2 = 2 and intercept (1*2 - 5*0)/2 = 1, that is y = 2x + 1.
        /// </summary>
        private static void SaveReference(PdfPoint reasonCount, PdfPoint nextNames, out double lastCaption, out double windowEnabled) {
            lastCaption = (nextNames.Y - reasonCount.Y) / (nextNames.X - reasonCount.X);
            windowEnabled = (reasonCount.Y * nextNames.X - nextNames.Y * reasonCount.X) / (nextNames.X - reasonCount.X);
        }

        /// <summary>
        /// Approximates an elliptical arc inside the box (x, y, width, height) with cubic Bezier
        /// segments. lineHeader is the start angle and generatorPosition the sweep, both in
        /// degrees. It returns 8 values per segment: start point, two control points and end point.
        /// Angles grow toward smaller y, as in EnableMenu.
        /// </summary>
        internal static double[] SortDevice(double reasonCount, double nextNames, double lastCaption, double windowEnabled, double lineHeader, double generatorPosition) {
            double arcAngle;
            int c;
            if (Math.Abs(generatorPosition) <= 90) {
                arcAngle = generatorPosition;
                c = 1;
            } else {
                // Sweeps larger than 90 degrees are split into equal parts of at most 90. Example:
                // 200 gives c = 3 parts of about 66.67 degrees and a 24-value array; -200 also
                // gives 3 parts of about -66.67.
                c = (int)Math.Ceiling(Math.Abs(generatorPosition) / 90);
                arcAngle = generatorPosition / c;
            }
            double[] points = new double[c * 8];
            double werx = lastCaption / 2;
            double wery = windowEnabled / 2;
            // arc4 is half a segment's angle in radians. kappa = 4(1 - cos)/(3 sin) of that half
            // angle is the control-arm length as a fraction of the radius, about 0.5523 for a
            // 90-degree segment; Abs makes it positive for negative sweeps as well.
            double arc4 = arcAngle * Math.PI / (double)(4 * 90);
            double kappa = Math.Abs(4 * (1 - Math.Cos(arc4)) / (3 * Math.Sin(arc4)));
            for (int p = 0; p < c; p++) {
                // The centre and both radii depend only on the box, so every segment lies on the
                // same ellipse.
                double cx = reasonCount + lastCaption / 2;
                double cy = nextNames + windowEnabled / 2;
                double sinStartAngle = (lineHeader + p * arcAngle) * Math.PI / 180;
                double sinEndAngle = (lineHeader + (p + 1) * arcAngle) * Math.PI / 180;
                double cosStartAngle = Math.Cos(sinStartAngle);
                double cosEndAngle = Math.Cos(sinEndAngle);
                sinStartAngle = Math.Sin(sinStartAngle);
                sinEndAngle = Math.Sin(sinEndAngle);
                // For a positive sweep the control arms point along increasing angle; the else
                // branch flips the kappa terms so that a negative sweep's arms point the other
                // way.
                if (arcAngle > 0) {
                    points[8 * p + 0] = cx + werx * cosStartAngle;
                    points[8 * p + 1] = cy - wery * sinStartAngle;
                    points[8 * p + 2] = cx + werx * (cosStartAngle - kappa * sinStartAngle);
                    points[8 * p + 3] = cy - wery * (sinStartAngle + kappa * cosStartAngle);
                    points[8 * p + 4] = cx + werx * (cosEndAngle + kappa * sinEndAngle);
                    points[8 * p + 5] = cy - wery * (sinEndAngle - kappa * cosEndAngle);
                    points[8 * p + 6] = cx + werx * cosEndAngle;
                    points[8 * p + 7] = cy - wery * sinEndAngle;
                } else {
                    points[8 * p + 0] = cx + werx * cosStartAngle;
                    points[8 * p + 1] = cy - wery * sinStartAngle;
                    points[8 * p + 2] = cx + werx * (cosStartAngle + kappa * sinStartAngle);
                    points[8 * p + 3] = cy - wery * (sinStartAngle - kappa * cosStartAngle);
                    points[8 * p + 4] = cx + werx * (cosEndAngle - kappa * sinEndAngle);
                    points[8 * p + 5] = cy - wery * (sinEndAngle + kappa * cosEndAngle);
                    points[8 * p + 6] = cx + werx * cosEndAngle;
                    points[8 * p + 7] = cy - wery * sinEndAngle;
                }
            }
            return points;
        }

        /// <summary>
        /// Writes a fixed token, a two-number corner of the box (nextNames..windowEnabled on x,
        /// lastCaption..lineHeader on y) and further fixed tokens for a rotation of 0, 90, 180 or
        /// 270 (with -90 treated like 270). The corner and the extra token change with the
        /// rotation. Any other rotation writes nothing.
        /// </summary>
        internal static void OpenContext(Stream reasonCount, double nextNames, double lastCaption,
            double windowEnabled, double lineHeader, int generatorPosition) {
            if (generatorPosition == 0) {
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23917));
                DeviceService.TestDialog(reasonCount, new double[] { nextNames, lineHeader });
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23934));
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23941));
            }
            if (generatorPosition == 90) {
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23917));
                DeviceService.TestDialog(reasonCount, new double[] { nextNames, lastCaption });
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23934));
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23974));
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23941));
            }
            if (generatorPosition == 180) {
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23917));
                DeviceService.TestDialog(reasonCount, new double[] { windowEnabled, lastCaption });
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23934));
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24007));
            }
            // -90 and 270 describe the same quarter turn, so they share one branch.
            if (generatorPosition == 270 || generatorPosition == -90) {
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23917));
                DeviceService.TestDialog(reasonCount, new double[] { windowEnabled, lineHeader });
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23934));
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24040));
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23941));
            }
        }

        /// <summary>
        /// SaveProject, IncreaseGroup, IncreaseConfig and ClearPlugin each write one number
        /// followed by their own fixed token; the last two widen an int to double first.
        /// </summary>
        internal static void SaveProject(Stream reasonCount, double nextNames) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24073));
        }

        internal static void IncreaseGroup(Stream reasonCount, double nextNames) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24078));
        }

        internal static void IncreaseConfig(Stream reasonCount, int nextNames) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24083));
        }

        internal static void ClearPlugin(Stream reasonCount, int nextNames) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24088));
        }

        /// <summary>
        /// A null array writes a single token and stops. Otherwise the array is written between two
        /// tokens, followed by the single number and a closing token.
        /// </summary>
        internal static void CleanPackage(Stream reasonCount, double[] nextNames, double lastCaption) {
            if (nextNames == null) {
                DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24093));
                return;
            }

            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24108));
            DeviceService.TestDialog(reasonCount, nextNames);
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24111));
            DeviceService.TestDialog(reasonCount, new double[] { lastCaption });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24116));
        }

        /// <summary>
        /// Writes six numbers and then the same token that OpenContext and ResolveDialog write
        /// after their numbers.
        /// </summary>
        internal static void RegisterResource(Stream reasonCount, double nextNames, double lastCaption, double windowEnabled, double lineHeader, double generatorPosition, double parentVariable) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames, lastCaption, windowEnabled, lineHeader, generatorPosition, parentVariable });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23934));
        }

        /// <summary>
        /// The caller's string is written as given, with nothing added in front, and then followed
        /// by a fixed token; DisableActivity, JoinDirectory and DisposeEmulator follow the same
        /// pattern with other tokens.
        /// </summary>
        internal static void TestIcon(Stream reasonCount, string nextNames) {
            DeviceService.UpdateCondition(reasonCount, nextNames);
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24121));
        }

        /// <summary>
        /// Writes the same token that ResolveDialog writes before its matrices.
        /// </summary>
        internal static void RebuildOutline(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24130));
        }

        internal static void HideProcess(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23912));
        }

        internal static void OpenMenuItem(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24135));
        }

        internal static void ListStream(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24144));
        }

        internal static void DisableActivity(Stream reasonCount, string nextNames) {
            DeviceService.UpdateCondition(reasonCount, nextNames);
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24155));
        }

        internal static void JoinDirectory(Stream reasonCount, string nextNames) {
            DeviceService.UpdateCondition(reasonCount, nextNames);
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24164));
        }

        /// <summary>
        /// Writes the colour values through the array overload of TestDialog with the two ints,
        /// then the colour space's IncreaseDialog text joined to a fixed token. DisconnectBitmap
        /// differs only in using the DisconnectBitmap text.
        /// </summary>
        internal static void NavigatePackage(Stream reasonCount, PdfColorSpace nextNames, double[] lastCaption, int windowEnabled, int lineHeader) {
            DeviceService.TestDialog(reasonCount, lastCaption, windowEnabled, lineHeader);
            DeviceService.UpdateCondition(reasonCount, nextNames.IncreaseDialog + NodeDictionary.UpdateCondition(24173));
        }

        /// <summary>
        /// A null array skips the numbers and a null name skips the name, but the closing token is
        /// always written. The name is joined to the same suffix token used by DisconnectVector and
        /// CloseSelection.
        /// </summary>
        internal static void IncreaseDialog(Stream reasonCount, PdfColorSpace nextNames, string lastCaption,
            double[] windowEnabled, int lineHeader, int generatorPosition) {
            if (windowEnabled != null) {
                DeviceService.TestDialog(reasonCount, windowEnabled, lineHeader, generatorPosition);
            }
            if (lastCaption != null) {
                DeviceService.UpdateCondition(reasonCount, lastCaption + NodeDictionary.UpdateCondition(17869));
            }
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24176));
        }

        internal static void DisconnectBitmap(Stream reasonCount, PdfColorSpace nextNames, double[] lastCaption, int windowEnabled, int lineHeader) {
            DeviceService.TestDialog(reasonCount, lastCaption, windowEnabled, lineHeader);
            DeviceService.UpdateCondition(reasonCount, nextNames.DisconnectBitmap + NodeDictionary.UpdateCondition(24173));
        }

        /// <summary>
        /// Same steps as IncreaseDialog but ends with a different closing token.
        /// </summary>
        internal static void FindPage(Stream reasonCount, PdfColorSpace nextNames, string lastCaption,
            double[] windowEnabled, int lineHeader, int generatorPosition) {
            if (windowEnabled != null) {
                DeviceService.TestDialog(reasonCount, windowEnabled, lineHeader, generatorPosition);
            }
            if (lastCaption != null) {
                DeviceService.UpdateCondition(reasonCount, lastCaption + NodeDictionary.UpdateCondition(17869));
            }
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24185));
        }

        internal static void FreeImage(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24194));
        }

        internal static void AllocateStub(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24199));
        }

        internal static void CloneCommand(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24204));
        }

        internal static void PublishConnection(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24211));
        }

        internal static void ViewDevice(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24216));
        }

        internal static void QuoteLine(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24223));
        }

        internal static void DisposeEmulator(Stream reasonCount, string nextNames) {
            DeviceService.UpdateCondition(reasonCount, nextNames);
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24228));
        }

        /// <summary>
        /// Closing call: the polyline builders (SortTreeNode, SearchReference, BuildPane) write
        /// this after their last segment.
        /// </summary>
        internal static void CheckAssistant(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24237));
        }

        /// <summary>
        /// Writes a point followed by a token; every shape builder here uses this for the first
        /// point of a figure.
        /// </summary>
        internal static void CleanNetwork(Stream reasonCount, double nextNames, double lastCaption) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames, lastCaption });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24242));
        }

        /// <summary>
        /// Writes a point followed by a token; the builders use it for each straight segment after
        /// the first point.
        /// </summary>
        internal static void ExtractSelection(Stream reasonCount, double nextNames, double lastCaption) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames, lastCaption });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24247));
        }

        /// <summary>
        /// Writes six numbers, laid out by the arc code as two control points and an end point,
        /// followed by a token.
        /// </summary>
        internal static void OpenVector(Stream reasonCount, double nextNames, double lastCaption,
            double windowEnabled, double lineHeader, double generatorPosition, double parentVariable) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames, lastCaption, windowEnabled, lineHeader, generatorPosition, parentVariable });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24252));
        }

        internal static void TestNetwork(Stream reasonCount, double nextNames, double lastCaption,
            double windowEnabled, double lineHeader) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames, lastCaption, windowEnabled, lineHeader });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24257));
        }

        /// <summary>
        /// Writes four numbers and a token; ConnectStub passes a corner point and then an end
        /// point.
        /// </summary>
        internal static void GenerateAction(Stream reasonCount, double nextNames, double lastCaption,
            double windowEnabled, double lineHeader) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames, lastCaption, windowEnabled, lineHeader });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24262));
        }

        /// <summary>
        /// One straight segment: a start call at the first point and a segment call to the second.
        /// </summary>
        internal static void FormatEditor(Stream reasonCount, double nextNames, double lastCaption,
            double windowEnabled, double lineHeader) {
            CleanNetwork(reasonCount, nextNames, lastCaption);
            ExtractSelection(reasonCount, windowEnabled, lineHeader);
        }

        /// <summary>
        /// Outlines a rectangle with origin (nextNames, lastCaption), width windowEnabled and
        /// height lineHeader, rotated by generatorPosition degrees about the origin, as four points
        /// and a closing call. The origin is the pivot, so it needs no rotation.
        /// </summary>
        internal static void SortTreeNode(Stream reasonCount, double nextNames, double lastCaption,
            double windowEnabled, double lineHeader, double generatorPosition) {
            double x1, y1;
            // Example: origin (0,0), size 10×5 at 90 degrees gives corners (0,-10), (5,-10) and
            // (5,0), using the rule in EnableMenu.
            EnableMenu(nextNames, lastCaption, nextNames + windowEnabled, lastCaption, generatorPosition, out x1, out y1);
            double x2, y2;
            EnableMenu(nextNames, lastCaption, nextNames + windowEnabled, lastCaption + lineHeader, generatorPosition, out x2, out y2);
            double x3, y3;
            EnableMenu(nextNames, lastCaption, nextNames, lastCaption + lineHeader, generatorPosition, out x3, out y3);

            CleanNetwork(reasonCount, nextNames, lastCaption);
            ExtractSelection(reasonCount, x1, y1);
            ExtractSelection(reasonCount, x2, y2);
            ExtractSelection(reasonCount, x3, y3);
            CheckAssistant(reasonCount);
        }

        /// <summary>
        /// Outlines a rectangle whose corners are cut by curves using the four-number segment
        /// writer, rotated by timerLength about the origin. Each corner's curve starts half of
        /// generatorPosition before the corner along x and ends half of parentVariable past it
        /// along y, with the corner itself as the middle point.
        /// </summary>
        internal static void ConnectStub(Stream reasonCount, double nextNames, double lastCaption,
            double windowEnabled, double lineHeader, double generatorPosition, double parentVariable, double timerLength) {
            double x1 = nextNames;
            double y1 = lastCaption;
            double x2 = nextNames + windowEnabled;
            double y2 = lastCaption;
            double x3 = nextNames + windowEnabled;
            double y3 = lastCaption + lineHeader;
            double x4 = nextNames;
            double y4 = lastCaption + lineHeader;

            // Example: origin (0,0), width 100, generatorPosition 20 puts the top straight edge
            // between x = 10 and x = 90.
            double kx1 = x1 + generatorPosition / 2;
            double ky1 = y1;

            double kx2 = x2 - generatorPosition / 2;
            double ky2 = y2;

            double mx2 = x2;
            double my2 = y2 + parentVariable / 2;

            double kx3 = x3;
            double ky3 = y3 - parentVariable / 2;

            double kx4 = x3 - generatorPosition / 2;
            double ky4 = y3;

            double mx4 = x4 + generatorPosition / 2;
            double my4 = y4;

            double kx5 = x4;
            double ky5 = y4 - parentVariable / 2;

            double kx1p = x1;
            double ky1p = y1 + parentVariable / 2;

            // x1/y1 is not rotated because it equals the pivot and rotating it would leave it
            // unchanged; it is still used as the corner of the last curve.
            EnableMenu(nextNames, lastCaption, x2, y2, timerLength, out x2, out y2);
            EnableMenu(nextNames, lastCaption, x3, y3, timerLength, out x3, out y3);
            EnableMenu(nextNames, lastCaption, x4, y4, timerLength, out x4, out y4);
            EnableMenu(nextNames, lastCaption, kx1, ky1, timerLength, out kx1, out ky1);
            EnableMenu(nextNames, lastCaption, kx2, ky2, timerLength, out kx2, out ky2);
            EnableMenu(nextNames, lastCaption, mx2, my2, timerLength, out mx2, out my2);
            EnableMenu(nextNames, lastCaption, kx3, ky3, timerLength, out kx3, out ky3);
            EnableMenu(nextNames, lastCaption, kx4, ky4, timerLength, out kx4, out ky4);
            EnableMenu(nextNames, lastCaption, mx4, my4, timerLength, out mx4, out my4);
            EnableMenu(nextNames, lastCaption, kx5, ky5, timerLength, out kx5, out ky5);
            EnableMenu(nextNames, lastCaption, kx1p, ky1p, timerLength, out kx1p, out ky1p);

            // The path starts just past the first corner and alternates straight edge and corner
            // curve clockwise in x/y order, ending back at its start point; no closing call is
            // written.
            CleanNetwork(reasonCount, kx1, ky1);
            ExtractSelection(reasonCount, kx2, ky2);
            GenerateAction(reasonCount, x2, y2, mx2, my2);
            ExtractSelection(reasonCount, kx3, ky3);
            GenerateAction(reasonCount, x3, y3, kx4, ky4);
            ExtractSelection(reasonCount, mx4, my4);
            GenerateAction(reasonCount, x4, y4, kx5, ky5);
            ExtractSelection(reasonCount, kx1p, ky1p);
            GenerateAction(reasonCount, x1, y1, kx1, ky1);
        }

        /// <summary>
        /// Outlines a rounded rectangle of width windowEnabled and height lineHeader using
        /// six-number curves, rotated by timerLength about the origin (nextNames, lastCaption).
        /// Each corner spans half of generatorPosition along x and half of parentVariable along y.
        /// </summary>
        internal static void ShowRegistry(Stream reasonCount, double nextNames, double lastCaption,
            double windowEnabled, double lineHeader, double generatorPosition, double parentVariable, double timerLength) {
            // Each corner's two control points lie on the corner's tangent lines, 0.55 of the
            // corner span away from the curve's end points toward the corner.
            double scale = 0.55;
            double middleW = generatorPosition / 2;
            double middleH = parentVariable / 2;

            double x1 = nextNames + middleW;
            double y1 = lastCaption;
            double x2 = nextNames + windowEnabled - middleW;
            double y2 = lastCaption;

            // Example: box (0,0,100,50) with corner sizes 20 and 10: the top edge ends at (90,0),
            // and the first corner curve uses controls (95.5,0) and (100,2.25) and ends at
            // (100,5).
            double kx1 = x2 + scale * middleW;
            double ky1 = lastCaption;
            double kx2 = nextNames + windowEnabled;
            double ky2 = lastCaption + middleH - scale * middleH;

            double mx2 = nextNames + windowEnabled;
            double my2 = lastCaption + middleH;
            double mx3 = nextNames + windowEnabled;
            double my3 = lastCaption + lineHeader - middleH;

            double kx4 = nextNames + windowEnabled;
            double ky4 = my3 + scale * middleH;
            double kx5 = nextNames + windowEnabled - middleW + scale * middleW;
            double ky5 = lastCaption + lineHeader;
            double kx6 = nextNames + windowEnabled - middleW;
            double ky6 = lastCaption + lineHeader;

            double x7 = nextNames + middleW;
            double y7 = lastCaption + lineHeader;
            double kx8 = x7 - scale * middleW;
            double ky8 = lastCaption + lineHeader;

            double mx9 = nextNames;
            double my9 = lastCaption + lineHeader - middleH + scale * middleH;
            double kx9 = nextNames;
            double ky9 = lastCaption + lineHeader - middleH;

            double kx10 = nextNames;
            double ky10 = lastCaption + middleH;
            double kx11 = nextNames;
            double ky11 = lastCaption + middleH - scale * middleH;

            double mx12 = nextNames + middleW - scale * middleW;
            double my12 = lastCaption;
            double kx12 = x1;
            double ky12 = y1;

            // Every point is rotated about the same origin, so the whole outline turns as one
            // piece.
            EnableMenu(nextNames, lastCaption, x1, y1, timerLength, out x1, out y1);
            EnableMenu(nextNames, lastCaption, x2, y2, timerLength, out x2, out y2);
            EnableMenu(nextNames, lastCaption, kx1, ky1, timerLength, out kx1, out ky1);
            EnableMenu(nextNames, lastCaption, kx2, ky2, timerLength, out kx2, out ky2);
            EnableMenu(nextNames, lastCaption, mx2, my2, timerLength, out mx2, out my2);
            EnableMenu(nextNames, lastCaption, mx3, my3, timerLength, out mx3, out my3);
            EnableMenu(nextNames, lastCaption, kx4, ky4, timerLength, out kx4, out ky4);
            EnableMenu(nextNames, lastCaption, kx5, ky5, timerLength, out kx5, out ky5);
            EnableMenu(nextNames, lastCaption, kx6, ky6, timerLength, out kx6, out ky6);
            EnableMenu(nextNames, lastCaption, x7, y7, timerLength, out x7, out y7);
            EnableMenu(nextNames, lastCaption, kx8, ky8, timerLength, out kx8, out ky8);
            EnableMenu(nextNames, lastCaption, mx9, my9, timerLength, out mx9, out my9);
            EnableMenu(nextNames, lastCaption, kx9, ky9, timerLength, out kx9, out ky9);
            EnableMenu(nextNames, lastCaption, kx10, ky10, timerLength, out kx10, out ky10);
            EnableMenu(nextNames, lastCaption, kx11, ky11, timerLength, out kx11, out ky11);
            EnableMenu(nextNames, lastCaption, mx12, my12, timerLength, out mx12, out my12);
            EnableMenu(nextNames, lastCaption, kx12, ky12, timerLength, out kx12, out ky12);

            // Order: top edge, corner, right edge, corner, bottom edge, corner, left edge, corner;
            // the last curve ends at the unrotated x1 value rotated the same way, so the figure
            // returns to its start without a closing call.
            CleanNetwork(reasonCount, x1, y1);
            ExtractSelection(reasonCount, x2, y2);
            OpenVector(reasonCount, kx1, ky1, kx2, ky2, mx2, my2);
            ExtractSelection(reasonCount, mx3, my3);
            OpenVector(reasonCount, kx4, ky4, kx5, ky5, kx6, ky6);
            ExtractSelection(reasonCount, x7, y7);
            OpenVector(reasonCount, kx8, ky8, mx9, my9, kx9, ky9);
            ExtractSelection(reasonCount, kx10, ky10);
            OpenVector(reasonCount, kx11, ky11, mx12, my12, kx12, ky12);
        }

        /// <summary>
        /// Writes a polyline from a flat x,y array: the first pair starts it, each later pair adds
        /// a straight segment, and a closing call ends it. The array needs an even length of at
        /// least two; an odd length makes the last iteration index past the end.
        /// </summary>
        internal static void SearchReference(Stream reasonCount, double[] nextNames) {
            CleanNetwork(reasonCount, nextNames[0], nextNames[1]);
            for (int points = 2; points < nextNames.Length; points += 2) {
                ExtractSelection(reasonCount, nextNames[points], nextNames[points + 1]);
            }
            CheckAssistant(reasonCount);
        }

        /// <summary>
        /// Each inner array becomes its own closed polyline, written one after another to the same
        /// stream.
        /// </summary>
        internal static void EnableEditor(Stream reasonCount, double[][] nextNames) {
            for (int point = 0; point < nextNames.Length; point++) {
                SearchReference(reasonCount, nextNames[point]);
            }
        }

        /// <summary>
        /// Outlines an ellipse filling the box (x, y, width, height) with four six-number curves,
        /// rotated by generatorPosition about the box origin (nextNames, lastCaption).
        /// </summary>
        internal static void DisableImage(Stream reasonCount, double nextNames, double lastCaption,
            double windowEnabled, double lineHeader, double generatorPosition) {
            double scale = 0.55;
            double middleW = windowEnabled / 2;
            double middleH = lineHeader / 2;

            // Example: box (0,0,100,60): start (100,30); the first curve uses controls (100,46.5)
            // and (77.5,60) and ends at (50,60).
            double x1 = nextNames + windowEnabled;
            double y1 = lastCaption + middleH;
            double kx1 = x1;
            double ky1 = y1 + scale * middleH;
            double kx2 = nextNames + middleW + scale * middleW;
            double ky2 = lastCaption + lineHeader;

            double x3 = nextNames + middleW;
            double y3 = lastCaption + lineHeader;
            double kx3 = nextNames + middleW - scale * middleW;
            double ky3 = lastCaption + lineHeader;

            double kx4 = nextNames;
            double ky4 = lastCaption + middleH + scale * middleH;
            double kx5 = nextNames;
            double ky5 = lastCaption + middleH;
            double kx6 = nextNames;
            double ky6 = lastCaption + middleH - scale * middleH;
            double kx7 = nextNames + middleW - scale * middleW;
            double ky7 = lastCaption;

            double x8 = nextNames + middleW;
            double y8 = lastCaption;
            double kx8 = nextNames + middleW + scale * middleW;
            double ky8 = lastCaption;

            double kx9 = nextNames + windowEnabled;
            double ky9 = lastCaption + middleH - scale * middleH;
            double x10 = nextNames + windowEnabled;
            double y10 = lastCaption + middleH;

            EnableMenu(nextNames, lastCaption, x1, y1, generatorPosition, out x1, out y1);
            EnableMenu(nextNames, lastCaption, kx1, ky1, generatorPosition, out kx1, out ky1);
            EnableMenu(nextNames, lastCaption, kx2, ky2, generatorPosition, out kx2, out ky2);
            EnableMenu(nextNames, lastCaption, x3, y3, generatorPosition, out x3, out y3);
            EnableMenu(nextNames, lastCaption, kx3, ky3, generatorPosition, out kx3, out ky3);
            EnableMenu(nextNames, lastCaption, kx4, ky4, generatorPosition, out kx4, out ky4);
            EnableMenu(nextNames, lastCaption, kx5, ky5, generatorPosition, out kx5, out ky5);
            EnableMenu(nextNames, lastCaption, kx6, ky6, generatorPosition, out kx6, out ky6);
            EnableMenu(nextNames, lastCaption, kx7, ky7, generatorPosition, out kx7, out ky7);
            EnableMenu(nextNames, lastCaption, x8, y8, generatorPosition, out x8, out y8);
            EnableMenu(nextNames, lastCaption, kx8, ky8, generatorPosition, out kx8, out ky8);
            EnableMenu(nextNames, lastCaption, kx9, ky9, generatorPosition, out kx9, out ky9);
            EnableMenu(nextNames, lastCaption, x10, y10, generatorPosition, out x10, out y10);
            // Path order: from (x+w, y+h/2) to (x+w/2, y+h), then to (x, y+h/2), then to (x+w/2,
            // y), and back to the start; no closing call.
            CleanNetwork(reasonCount, x1, y1);
            OpenVector(reasonCount, kx1, ky1, kx2, ky2, x3, y3);
            OpenVector(reasonCount, kx3, ky3, kx4, ky4, kx5, ky5);
            OpenVector(reasonCount, kx6, ky6, kx7, ky7, x8, y8);
            OpenVector(reasonCount, kx8, ky8, kx9, ky9, x10, y10);
        }

        /// <summary>
        /// Writes an elliptical arc in the box (x, y, width, height), starting at generatorPosition
        /// degrees and sweeping parentVariable, rotated by timerLength about the box origin.
        /// Segments are computed as in SortDevice but written at once. versionToken and
        /// parentVersion choose how the figure begins and whether it is closed.
        /// </summary>
        internal static void AttachDatabase(Stream reasonCount, double nextNames, double lastCaption,
            double windowEnabled, double lineHeader, double generatorPosition, double parentVariable, double timerLength, int versionToken, bool parentVersion) {
            double arcAngle;
            int c;
            if (Math.Abs(parentVariable) <= 90) {
                arcAngle = parentVariable;
                c = 1;
            } else {
                c = (int)Math.Ceiling(Math.Abs(parentVariable) / 90);
                arcAngle = parentVariable / c;
            }
            double werx = windowEnabled / 2;
            double wery = lineHeader / 2;
            double arc4 = arcAngle * Math.PI / (double)(4 * 90);
            double kappa = Math.Abs(4 * (1 - Math.Cos(arc4)) / (3 * Math.Sin(arc4)));
            bool firstStub = true;
            double[] lastStub = null;
            for (int p = 0; p < c; p++) {
                double cx = nextNames + windowEnabled / 2;
                double cy = lastCaption + lineHeader / 2;
                double sinStartAngle = (generatorPosition + p * arcAngle) * Math.PI / 180;
                double sinEndAngle = (generatorPosition + (p + 1) * arcAngle) * Math.PI / 180;
                double cosStartAngle = Math.Cos(sinStartAngle);
                double cosEndAngle = Math.Cos(sinEndAngle);
                sinStartAngle = Math.Sin(sinStartAngle);
                sinEndAngle = Math.Sin(sinEndAngle);
                if (arcAngle > 0) {
                    lastStub = new double[] { cx + werx * cosStartAngle, cy - wery * sinStartAngle,
                                              cx + werx * (cosStartAngle - kappa * sinStartAngle), cy - wery * (sinStartAngle + kappa * cosStartAngle),
                                              cx + werx * (cosEndAngle + kappa * sinEndAngle), cy - wery * (sinEndAngle - kappa * cosEndAngle),
                                              cx + werx * cosEndAngle, cy - wery * sinEndAngle };
                } else {
                    lastStub = new double[] { cx + werx * cosStartAngle, cy - wery * sinStartAngle,
                                              cx + werx * (cosStartAngle + kappa * sinStartAngle), cy - wery * (sinStartAngle - kappa * cosStartAngle),
                                              cx + werx * (cosEndAngle - kappa * sinEndAngle), cy - wery * (sinEndAngle + kappa * cosEndAngle),
                                              cx + werx * cosEndAngle, cy - wery * sinEndAngle };
                }
                // The centre is rotated too, because versionToken 1 starts the figure there.
                EnableMenu(nextNames, lastCaption, cx, cy, timerLength, out cx, out cy);
                EnableMenu(nextNames, lastCaption, lastStub[0], lastStub[1], timerLength, out lastStub[0], out lastStub[1]);
                EnableMenu(nextNames, lastCaption, lastStub[2], lastStub[3], timerLength, out lastStub[2], out lastStub[3]);
                EnableMenu(nextNames, lastCaption, lastStub[4], lastStub[5], timerLength, out lastStub[4], out lastStub[5]);
                EnableMenu(nextNames, lastCaption, lastStub[6], lastStub[7], timerLength, out lastStub[6], out lastStub[7]);

                // Only the first segment writes a starting call. For 0 and 2, and for 3 when
                // parentVersion is false, the figure starts at the arc start. For 3 with
                // parentVersion, a straight segment to the arc start continues the current figure.
                // For 1 the figure starts at the centre with a straight line out to the arc,
                // forming a wedge.
                if (firstStub) {
                    switch (versionToken) {
                        case 0:
                        case 2:
                        case 3:
                            // With two bools, & evaluates both sides and gives the logical AND.
                            if (versionToken == 3 & parentVersion) {
                                ExtractSelection(reasonCount, lastStub[0], lastStub[1]);
                            } else {
                                CleanNetwork(reasonCount, lastStub[0], lastStub[1]);
                            }
                            break;
                        case 1:
                            CleanNetwork(reasonCount, cx, cy);
                            ExtractSelection(reasonCount, lastStub[0], lastStub[1]);
                            break;
                    }
                    firstStub = false;
                }

                // Each segment adds one curve from its own control points; its start is the
                // previous end point.
                OpenVector(reasonCount, lastStub[2], lastStub[3], lastStub[4], lastStub[5], lastStub[6], lastStub[7]);
            }

            // In C#, == binds tighter than &, which binds tighter than ||, so this reads (1) or
            // (2) or (3 and parentVersion). Those cases get the closing call.
            if (versionToken == 1 || versionToken == 2 || versionToken == 3 & parentVersion) {
                CheckAssistant(reasonCount);
            }
        }

        /// <summary>
        /// Writes the same arc as AttachDatabase but walks it backward, from the end of the sweep
        /// to its start. When versionToken is true, it writes no starting point and only adds
        /// curves.
        /// </summary>
        internal static void DetachSolution(Stream reasonCount, double nextNames, double lastCaption,
            double windowEnabled, double lineHeader, double generatorPosition, double parentVariable, double timerLength, bool versionToken) {
            double arcAngle;
            int c;
            if (Math.Abs(parentVariable) <= 90) {
                arcAngle = parentVariable;
                c = 1;
            } else {
                c = (int)Math.Ceiling(Math.Abs(parentVariable) / 90);
                arcAngle = parentVariable / c;
            }
            double werx = windowEnabled / 2;
            double wery = lineHeader / 2;
            double arc4 = arcAngle * Math.PI / (double)(4 * 90);
            double kappa = Math.Abs(4 * (1 - Math.Cos(arc4)) / (3 * Math.Sin(arc4)));

            List<double> stubs = new List<double>();
            bool firstStub = true;
            double[] lastStub = null;
            for (int p = 0; p < c; p++) {
                double cx = nextNames + windowEnabled / 2;
                double cy = lastCaption + lineHeader / 2;
                double sinStartAngle = (generatorPosition + p * arcAngle) * Math.PI / 180;
                double sinEndAngle = (generatorPosition + (p + 1) * arcAngle) * Math.PI / 180;
                double cosStartAngle = Math.Cos(sinStartAngle);
                double cosEndAngle = Math.Cos(sinEndAngle);
                sinStartAngle = Math.Sin(sinStartAngle);
                sinEndAngle = Math.Sin(sinEndAngle);
                if (arcAngle > 0) {
                    lastStub = new double[] { cx + werx * cosStartAngle, cy - wery * sinStartAngle,
                                              cx + werx * (cosStartAngle - kappa * sinStartAngle), cy - wery * (sinStartAngle + kappa * cosStartAngle),
                                              cx + werx * (cosEndAngle + kappa * sinEndAngle), cy - wery * (sinEndAngle - kappa * cosEndAngle),
                                              cx + werx * cosEndAngle, cy - wery * sinEndAngle };
                } else {
                    lastStub = new double[] { cx + werx * cosStartAngle, cy - wery * sinStartAngle,
                                              cx + werx * (cosStartAngle + kappa * sinStartAngle), cy - wery * (sinStartAngle - kappa * cosStartAngle),
                                              cx + werx * (cosEndAngle - kappa * sinEndAngle), cy - wery * (sinEndAngle + kappa * cosEndAngle),
                                              cx + werx * cosEndAngle, cy - wery * sinEndAngle };
                }
                EnableMenu(nextNames, lastCaption, cx, cy, timerLength, out cx, out cy);
                EnableMenu(nextNames, lastCaption, lastStub[0], lastStub[1], timerLength, out lastStub[0], out lastStub[1]);
                EnableMenu(nextNames, lastCaption, lastStub[2], lastStub[3], timerLength, out lastStub[2], out lastStub[3]);
                EnableMenu(nextNames, lastCaption, lastStub[4], lastStub[5], timerLength, out lastStub[4], out lastStub[5]);
                EnableMenu(nextNames, lastCaption, lastStub[6], lastStub[7], timerLength, out lastStub[6], out lastStub[7]);

                if (firstStub) {
                    // Coordinates are stored y first and x second; reversing the whole list later
                    // then yields x,y pairs in reverse point order. Example: one segment stored as
                    // y0,x0,y1,x1,y2,x2,y3,x3 reverses to x3,y3,x2,y2,x1,y1,x0,y0, which is the
                    // same curve from end to start.
                    stubs.Add(lastStub[1]);
                    stubs.Add(lastStub[0]);
                    firstStub = false;
                }
                stubs.Add(lastStub[3]);
                stubs.Add(lastStub[2]);
                stubs.Add(lastStub[5]);
                stubs.Add(lastStub[4]);
                stubs.Add(lastStub[7]);
                stubs.Add(lastStub[6]);
            }

            // Removing the last two entries before the reverse drops the arc's end point, so the
            // list begins directly with curve data.
            if (versionToken) {
                stubs.RemoveRange(stubs.Count - 2, 2);
            }
            // After reversal the list is one start pair (unless it was removed) followed by groups
            // of six: two control points and an end point per curve.
            stubs.Reverse();

            int i = 0;
            if (!versionToken) {
                // C# evaluates arguments left to right, so this passes stubs[0] then stubs[1] and
                // leaves i at 2.
                CleanNetwork(reasonCount, stubs[i++], stubs[i++]);
            }
            // The count after the optional start pair is always a multiple of six, one group per
            // segment.
            while (i < stubs.Count) {
                OpenVector(reasonCount, stubs[i], stubs[i + 1], stubs[i + 2], stubs[i + 3], stubs[i + 4], stubs[i + 5]);
                i += 6;
            }
        }

        /// <summary>
        /// One figure with a start point and a single curve given by two control points and an end
        /// point.
        /// </summary>
        internal static void HideConfig(Stream reasonCount, double nextNames, double lastCaption,
            double windowEnabled, double lineHeader, double generatorPosition, double parentVariable, double timerLength, double versionToken) {
            CleanNetwork(reasonCount, nextNames, lastCaption);
            OpenVector(reasonCount, windowEnabled, lineHeader, generatorPosition, parentVariable, timerLength, versionToken);
        }

        /// <summary>
        /// Writes a curve path from a flat array: the first pair starts it, each following group of
        /// six is one curve, and a closing call ends it. The length must be 2 plus a multiple of
        /// six.
        /// </summary>
        internal static void BuildPane(Stream reasonCount, double[] nextNames) {
            CleanNetwork(reasonCount, nextNames[0], nextNames[1]);

            for (int points = 2; points < nextNames.Length; points += 6) {
                OpenVector(reasonCount, nextNames[points], nextNames[points + 1],
                    nextNames[points + 2], nextNames[points + 3], nextNames[points + 4], nextNames[points + 5]);
            }
            CheckAssistant(reasonCount);
        }

        /// <summary>
        /// Writes a rotation matrix and a scale matrix before the text nextNames and a final token.
        /// The rotation is parentVariable degrees about an origin that is moved according to the -1
        /// flags. parentVersion and generatorList act as signs in the scale matrix, and when
        /// previousOptions is set, two fixed colour settings are written first.
        /// </summary>
        internal static void ResolveDialog(Stream reasonCount, string nextNames, double lastCaption, double windowEnabled,
            double lineHeader, double generatorPosition, double parentVariable, double timerLength, double versionToken,
            int parentVersion, int generatorList, bool previousOptions) {
            parentVariable = -parentVariable;
            // After the angle is negated, cosva holds its sine and sinva its cosine.
            double cosva = Math.Sin(Math.PI * parentVariable / 180);
            double sinva = Math.Cos(Math.PI * parentVariable / 180);
            // Default origin: (lastCaption, windowEnabled) moved by generatorPosition along the
            // rotated axis. Example: parentVariable 90 gives cosva -1 and sinva 0, so tx =
            // lastCaption + generatorPosition and ty = windowEnabled.
            double tx = lastCaption - generatorPosition * cosva;
            double ty = windowEnabled + generatorPosition * sinva;

            // The -1 flags choose the origin: both set rotates (x + lineHeader, y); only
            // parentVersion uses (x, y) as is; only generatorList rotates (x + lineHeader, y +
            // generatorPosition); neither keeps the default above. The rotation passes
            // -parentVariable, which is the angle as given.
            if ((parentVersion == -1) && (generatorList == -1)) {
                EnableMenu(lastCaption, windowEnabled, lastCaption + lineHeader, windowEnabled, -parentVariable, out tx, out ty);
            } else {
                if (parentVersion == -1) {
                    tx = lastCaption;
                    ty = windowEnabled;
                } else if (generatorList == -1) {
                    EnableMenu(lastCaption, windowEnabled, lastCaption + lineHeader, windowEnabled + generatorPosition,
                        -parentVariable, out tx, out ty);
                }
            }

            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24130));

            // new double[1] is a single zero component, so both colour settings are written with
            // the value 0 in a PdfGrayColorSpace.
            if (previousOptions) {
                JoinDirectory(reasonCount, NodeDictionary.UpdateCondition(14590));
                DisconnectBitmap(reasonCount, new PdfGrayColorSpace(), new double[1], 0, 1);
                DisableActivity(reasonCount, NodeDictionary.UpdateCondition(14590));
                NavigatePackage(reasonCount, new PdfGrayColorSpace(), new double[1], 0, 1);
            }

            // With a as the given angle, the six values are {cos a, -sin a, sin a, cos a, tx, ty}.
            DeviceService.TestDialog(reasonCount, new double[] { sinva, cosva, -cosva, sinva, tx, ty });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23934));
            // A parentVersion or generatorList of -1 flips the sign of that axis's scale; the y
            // scale also carries a minus sign of its own.
            DeviceService.TestDialog(reasonCount, new double[] { timerLength * generatorList, 0, 0, -versionToken * parentVersion, 0, 0 });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(23934));
            DeviceService.UpdateCondition(reasonCount, nextNames + NodeDictionary.UpdateCondition(24267));
        }

        /// <summary>
        /// Writes one complete block in a fixed order: OpenEditor's matrix and settings, then name
        /// and size, then the raw bytes, then the closing token. Its parameters shift one place:
        /// lineHeader becomes OpenEditor's int, and parentVersion is the angle.
        /// </summary>
        internal static void LoadForm(Stream reasonCount, byte[] nextNames, string lastCaption, double windowEnabled,
            int lineHeader, double generatorPosition, double parentVariable, double timerLength, double versionToken, double parentVersion) {
            OpenEditor(reasonCount, lineHeader, generatorPosition, parentVariable, timerLength, versionToken, parentVersion);
            DisconnectVector(reasonCount, lastCaption, windowEnabled);
            ListTextFile(reasonCount, nextNames);
            OpenSolution(reasonCount);
        }

        /// <summary>
        /// Writes an opening token, a matrix, a token, the int with its own token, and then two
        /// numeric settings through UpdateAspect and ViewStore.
        /// </summary>
        internal static void OpenEditor(Stream reasonCount, int nextNames, double lastCaption, double windowEnabled,
            double lineHeader, double generatorPosition, double parentVariable) {
            parentVariable = -parentVariable;
            double cosva = Math.Sin(Math.PI * parentVariable / 180);
            double sinva = Math.Cos(Math.PI * parentVariable / 180);

            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24280));
            // For angle a the matrix is {cos a, -sin a, -sin a, -cos a, e, f}; at a = 0 that is
            // {1, 0, 0, -1, e, f}, which keeps x and reverses y.
            DeviceService.TestDialog(reasonCount, new double[] { sinva, cosva, cosva, -sinva, lineHeader, generatorPosition });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24287));
            DeviceService.UpdateCondition(reasonCount, nextNames + NodeDictionary.UpdateCondition(24294));
            UpdateAspect(reasonCount, lastCaption);
            ViewStore(reasonCount, windowEnabled);
        }

        /// <summary>
        /// Passes the int, widened to long, through DeviceService.SelectQueue and then writes a
        /// token.
        /// </summary>
        internal static void EnableDirectory(Stream reasonCount, int nextNames) {
            DeviceService.SelectQueue(reasonCount, new long[] { nextNames });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24303));
        }

        /// <summary>
        /// Writes the whole array; the three-argument overload lets a caller write only the first
        /// lastCaption bytes.
        /// </summary>
        internal static void ListTextFile(Stream reasonCount, byte[] nextNames) {
            ListTextFile(reasonCount, nextNames, nextNames.Length);
        }

        internal static void ListTextFile(Stream reasonCount, byte[] nextNames, int lastCaption) {
            // The bytes go to the stream unchanged after a '[' byte; a count larger than the array
            // makes Stream.Write throw.
            reasonCount.WriteByte((byte)'[');
            reasonCount.Write(nextNames, 0, lastCaption);
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24310));
        }

        internal static void OrderEmulator(Stream reasonCount, double nextNames) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24321));
        }

        internal static void EditLine(Stream reasonCount, double nextNames, double lastCaption) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames, lastCaption });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24328));
        }

        /// <summary>
        /// Writes the name joined to the suffix token, then the number, then a closing token;
        /// LoadForm calls this between OpenEditor and the raw bytes.
        /// </summary>
        internal static void DisconnectVector(Stream reasonCount, string nextNames, double lastCaption) {
            DeviceService.UpdateCondition(reasonCount, nextNames + NodeDictionary.UpdateCondition(17869));
            DeviceService.TestDialog(reasonCount, new double[] { lastCaption });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24335));
        }

        internal static void OpenSolution(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24342));
        }

        internal static void UpdateAspect(Stream reasonCount, double nextNames) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24349));
        }

        internal static void ViewStore(Stream reasonCount, double nextNames) {
            DeviceService.TestDialog(reasonCount, new double[] { nextNames });
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24356));
        }

        /// <summary>
        /// Converts the name with ClientQueue.IncreaseRegistry, passing whether it already starts
        /// with a fixed prefix token, and then writes it followed by a token.
        /// </summary>
        internal static void CloseSelection(Stream reasonCount, string nextNames) {
            string name = ClientQueue.IncreaseRegistry(nextNames, nextNames.StartsWith(NodeDictionary.UpdateCondition(131)));
            DeviceService.UpdateCondition(reasonCount, name + NodeDictionary.UpdateCondition(24363));
        }

        /// <summary>
        /// Same name conversion, then the dictionary is serialized onto the same stream between the
        /// name and a closing token.
        /// </summary>
        internal static void CloseSelection(Stream reasonCount, string nextNames, PdfCosDictionary lastCaption) {
            string name = ClientQueue.IncreaseRegistry(nextNames, nextNames.StartsWith(NodeDictionary.UpdateCondition(131)));
            DeviceService.UpdateCondition(reasonCount, name + NodeDictionary.UpdateCondition(17869));
            // The serializer is created over this same stream, so the dictionary's bytes land
            // exactly between the two tokens.
            ProcessSerializer writer = new ProcessSerializer(0, reasonCount, new ComponentTree(), false);
            lastCaption.ExtractSelection(writer, 0L);
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24374));
        }

        /// <summary>
        /// Writes the name between an opening token and the closing token that CloseSelection's
        /// dictionary overload also uses; the name is not converted here.
        /// </summary>
        internal static void EditVector(Stream reasonCount, string nextNames) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24385) + nextNames + NodeDictionary.UpdateCondition(24374));
        }

        internal static void NavigateCommand(Stream reasonCount) {
            DeviceService.UpdateCondition(reasonCount, NodeDictionary.UpdateCondition(24394));
        }
    }
}
