/*
 * Computes 2D geometry in doubles and passes it, with fixed texts looked up through
 * ClientSettings.CloneDirectory, to BookmarkInvoker together with a caller-supplied Stream, one
 * call after another. On the geometry side, BatchBuildTeltanex turns a point about a centre,
 * ListPage clips a polygon against an axis-aligned box in four passes, and ResolveActivity splits
 * an elliptical arc into Bézier pieces of at most 90 degrees. Shape writers such as CopyTreeNode,
 * EnableToolbox, SaveMenu, DisconnectToolbar, HideQueue and ClearControl first build corner or
 * control points in an unturned box. They then turn each point about the box's (x, y) corner and
 * emit it through the small one-call writers ConnectIcon, OpenMenuItem, AddWindow, HideGroup and
 * ConnectSymbol. Every method is static and the class has no fields, so output order is exactly
 * the order of calls on the stream the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Mono
{
    /// <summary>
    /// Holds only static helpers; nothing is instantiated or cached, so the only thing calls share
    /// is the stream argument.
    /// </summary>
    internal class VectorLoader
    {
        #region Internal Static Methods

        /// <summary>
        /// Turns the point (nodeInstance, handlerID) about the centre (syncObjectHandle, firstNode)
        /// by nodeID degrees and returns it in lastCaption and optionsLength. The angle is measured
        /// with y reversed, and the result subtracts the sine, so a positive angle moves toward
        /// smaller y. Example: centre (0,0), point (1,0), 90 degrees gives radius 1 and angle 0 +
        /// 90, so the result is (cos 90, -sin 90) ≈ (0, -1). A point equal to the centre has radius
        /// 0 and comes back unchanged.
        /// </summary>
        internal static void BatchBuildTeltanex(double syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID, out double lastCaption, out double optionsLength)
        {
            lastCaption = nodeInstance;
            optionsLength = handlerID;

            double radius = Math.Sqrt((nodeInstance - syncObjectHandle) * (nodeInstance - syncObjectHandle) + (handlerID - firstNode) * (handlerID - firstNode));

            // Atan2 of the y-reversed offset gives the point's current angle in degrees, in the
            // range -180 to 180, and adding nodeID then turns it.
            double angle = Math.Atan2(firstNode - handlerID, nodeInstance - syncObjectHandle) * 180 / Math.PI;

            angle = angle + nodeID;
            lastCaption = syncObjectHandle + radius * Math.Cos(angle * Math.PI / 180);
            optionsLength = firstNode - radius * Math.Sin(angle * Math.PI / 180);
        }

        /// <summary>
        /// Wraps the array in a PdfMatrix and returns whatever its UncheckNode yields; the array
        /// goes straight to the constructor, so its length rules are PdfMatrix's.
        /// </summary>
        internal static double CloneDirectory(double[] syncObjectHandle)
        {
            PdfMatrix matrix = new PdfMatrix(syncObjectHandle);

            return matrix.UncheckNode();
        }

        /// <summary>
        /// Picks a six-number matrix for a quarter-turn of the box syncObjectHandle, read by index
        /// as [x0, y0, x1, y1], so that one of its corners lands on the origin. Only 0, 90, 180 and
        /// 270 are matched; any other value, such as -90 or 360, returns null.
        /// </summary>
        internal static double[] Register(double[] syncObjectHandle, int firstNode)
        {
            double[] result = null;

            switch (firstNode)
            {
                case 90: //90:

                    // Read as x' = a·x + c·y + e and y' = b·x + d·y + f, this is x' = -y + box[3]
                    // and y' = x - box[0], so the corner (box[0], box[3]) goes to (0, 0). For box
                    // [0, 0, 100, 200] the point (100, 0) goes to (200, 100).
                    result = new double[6] { 0, 1, -1, 0, syncObjectHandle[3], -syncObjectHandle[0] };
                    break;
                case 270: //270:

                    // Here x' = y - box[1] and y' = -x + box[2], which sends the corner (box[2],
                    // box[1]) to the origin.
                    result = new double[6] { 0, -1, 1, 0, -syncObjectHandle[1], syncObjectHandle[2] };
                    break;
                case 180: //180:

                    // Both axes are negated and shifted by box[2] and box[3], so (box[2], box[3])
                    // maps to (0, 0).
                    result = new double[6] { -1, 0, 0, -1, syncObjectHandle[2], syncObjectHandle[3] };
                    break;
                case 0: //0:

                    // No turn, only a shift by the lower corner, so (box[0], box[1]) maps to (0,
                    // 0).
                    result = new double[6] { 1, 0, 0, 1, -syncObjectHandle[0], -syncObjectHandle[1] };
                    break;

                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// True only when the rectangle reports every point as inside, and an empty array gives
        /// true. Once one point fails, &amp;&amp; skips IsPointInRectangle for the rest, though the
        /// loop still runs to the end. A null array throws on Length.
        /// </summary>
        internal static bool DeployDatabase(PdfStandardRectangle syncObjectHandle, PdfPoint[] firstNode)
        {
            bool result = true;

            for (int i = 0; i < firstNode.Length; i++)
                result = result && syncObjectHandle.IsPointInRectangle(firstNode[i]);
            return result;
        }

        internal static bool AddOutline(PdfStandardRectangle syncObjectHandle, PdfPoint[] firstNode)
        {
            // True when the rectangle's own AddOutline returns a non-empty array for these points;
            // the returned array itself is discarded.
            return syncObjectHandle.AddOutline(firstNode).Length != 0;
        }

        /// <summary>
        /// Clips the closed polygon firstNode to the box whose lower corner is syncObjectHandle[0]
        /// and upper corner is syncObjectHandle[1], one box edge per pass in Sutherland–Hodgman
        /// style: y ≤ top, then x ≤ right, then y ≥ bottom, then x ≥ left. Each pass reads the
        /// previous pass's output. The box array needs at least two points, and the comparisons
        /// assume [0] holds the smaller x and y.
        /// </summary>
        internal static PdfPoint[] ListPage(PdfPoint[] syncObjectHandle, PdfPoint[] firstNode)
        {
            // Example: triangle (0,0), (20,0), (0,20) against box (0,0)-(10,10). The first pass
            // gives (0,0), (20,0), (10,10), (0,10), and the second gives (0,0), (10,0), (10,10),
            // (0,10). The last two passes keep all four points, so the result is the box itself.
            List<PdfPoint> buffer = DisconnectFile(syncObjectHandle[1].Y, new List<PdfPoint>(firstNode));

            buffer = DisposeMethod(syncObjectHandle[1].X, buffer);
            buffer = SelectTreeNode(syncObjectHandle[0].Y, buffer);
            buffer = UncheckNode(syncObjectHandle[0].X, buffer);

            // ToArray copies the final list; a polygon lying wholly outside the box gives an empty
            // array.
            return buffer.ToArray();
        }

        #endregion Internal Static Methods

        #region Private Static Methods

        /// <summary>
        /// Keeps the part of the polygon with y ≤ limit. For each edge from a point to the next,
        /// the start point is kept when inside. An intersection is added only when the edge
        /// strictly crosses the limit, so an end lying exactly on the limit is kept on its own turn
        /// and not added twice. An empty list returns empty.
        /// </summary>
        private static List<PdfPoint> DisconnectFile(double syncObjectHandle, List<PdfPoint> firstNode)
        {
            List<PdfPoint> buffer = new List<PdfPoint>();

            int index = 0;

            while (index < firstNode.Count)
            {
                PdfPoint point1 = firstNode[index];
                // The last point pairs with the first, so the polygon's closing edge is clipped
                // too.
                PdfPoint point2 = index == firstNode.Count - 1 ? firstNode[0] : firstNode[index + 1];

                // A point exactly on the limit counts as inside.
                if (point1.Y <= syncObjectHandle)
                    buffer.Add(point1);

                if ((point1.Y < syncObjectHandle && point2.Y > syncObjectHandle) || (point1.Y > syncObjectHandle && point2.Y < syncObjectHandle))
                {
                    // A vertical edge has no finite slope, so its crossing is taken directly at
                    // its own x; the slope route through ReplaceGroup would divide by zero.
                    if (point1.X == point2.X)
                    {
                        buffer.Add(new PdfPoint(point1.X, syncObjectHandle));
                    }
                    else
                    {
                        // A strictly crossing edge has different y values, so the slope that
                        // CloneTextFile divides by is nonzero.
                        PdfPoint point = CloneTextFile(syncObjectHandle, point1, point2);

                        buffer.Add(point);
                    }
                }
                index++;
            }
            return buffer;
        }

        /// <summary>
        /// Same pass as DisconnectFile with the axes swapped: keeps x ≤ limit and adds the point on
        /// the line x = limit wherever an edge strictly crosses it.
        /// </summary>
        private static List<PdfPoint> DisposeMethod(double syncObjectHandle, List<PdfPoint> firstNode)
        {
            List<PdfPoint> buffer = new List<PdfPoint>();

            int index = 0;

            while (index < firstNode.Count)
            {
                PdfPoint point1 = firstNode[index];
                PdfPoint point2 = index == firstNode.Count - 1 ? firstNode[0] : firstNode[index + 1];

                if (point1.X <= syncObjectHandle)
                    buffer.Add(point1);

                if ((point1.X < syncObjectHandle && point2.X > syncObjectHandle) || (point1.X > syncObjectHandle && point2.X < syncObjectHandle))
                {
                    // A horizontal edge meets the line at its own y, so no slope arithmetic is
                    // needed. A strictly crossing edge cannot be vertical, so DeleteNode's
                    // division by the x difference is nonzero.
                    if (point1.Y == point2.Y)
                    {
                        buffer.Add(new PdfPoint(syncObjectHandle, point1.Y));
                    }
                    else
                    {
                        PdfPoint point = DeleteNode(syncObjectHandle, point1, point2);

                        buffer.Add(point);
                    }
                }
                index++;
            }
            return buffer;
        }

        /// <summary>
        /// Mirror of DisconnectFile for the lower bound: keeps y ≥ limit, with the same crossing
        /// test and intersection.
        /// </summary>
        private static List<PdfPoint> SelectTreeNode(double syncObjectHandle, List<PdfPoint> firstNode)
        {
            List<PdfPoint> buffer = new List<PdfPoint>();

            int index = 0;

            while (index < firstNode.Count)
            {
                PdfPoint point1 = firstNode[index];
                PdfPoint point2 = index == firstNode.Count - 1 ? firstNode[0] : firstNode[index + 1];

                if (point1.Y >= syncObjectHandle)
                    buffer.Add(point1);

                if ((point1.Y > syncObjectHandle && point2.Y < syncObjectHandle) || (point1.Y < syncObjectHandle && point2.Y > syncObjectHandle))
                {
                    if (point1.X == point2.X)
                    {
                        buffer.Add(new PdfPoint(point1.X, syncObjectHandle));
                    }
                    else
                    {
                        PdfPoint point = CloneTextFile(syncObjectHandle, point1, point2);

                        buffer.Add(point);
                    }
                }
                index++;
            }
            return buffer;
        }

        /// <summary>
        /// Mirror of DisposeMethod for the left bound: keeps x ≥ limit.
        /// </summary>
        private static List<PdfPoint> UncheckNode(double syncObjectHandle, List<PdfPoint> firstNode)
        {
            List<PdfPoint> buffer = new List<PdfPoint>();

            int index = 0;

            while (index < firstNode.Count)
            {
                PdfPoint point1 = firstNode[index];
                PdfPoint point2 = index == firstNode.Count - 1 ? firstNode[0] : firstNode[index + 1];

                if (point1.X >= syncObjectHandle)
                    buffer.Add(point1);

                if ((point1.X < syncObjectHandle && point2.X > syncObjectHandle) || (point1.X > syncObjectHandle && point2.X < syncObjectHandle))
                {
                    if (point1.Y == point2.Y)
                    {
                        buffer.Add(new PdfPoint(syncObjectHandle, point1.Y));
                    }
                    else
                    {
                        PdfPoint point = DeleteNode(syncObjectHandle, point1, point2);

                        buffer.Add(point);
                    }
                }
                index++;
            }
            return buffer;
        }

        /// <summary>
        /// Finds the point at x = limit on the line through the two points, using y = m·x + c.
        /// Example: (0,5)-(10,15) gives m 1 and c 5, so limit 8 yields (8, 13).
        /// </summary>
        private static PdfPoint DeleteNode(double syncObjectHandle, PdfPoint firstNode, PdfPoint nodeInstance)
        {
            double num1, num2;

            ReplaceGroup(firstNode, nodeInstance, out num1, out num2);

            return new PdfPoint { X = syncObjectHandle, Y = num1 * syncObjectHandle + num2 };
        }

        /// <summary>
        /// Finds the point at y = limit on the line through the two points, solving x = (y − c) /
        /// m. Example: (0,5)-(10,15) with limit 10 gives (5, 10).
        /// </summary>
        private static PdfPoint CloneTextFile(double syncObjectHandle, PdfPoint firstNode, PdfPoint nodeInstance)
        {
            double num1, num2;

            ReplaceGroup(firstNode, nodeInstance, out num1, out num2);

            return new PdfPoint { X = (syncObjectHandle - num2) / num1, Y = syncObjectHandle };
        }

        /// <summary>
        /// Returns the slope m and y-intercept c of the line through two points, in nodeInstance
        /// and handlerID. Here c is written as (y1·x2 − y2·x1)/(x2 − x1), which equals y1 − m·x1.
        /// Equal x values give infinity or NaN rather than an exception, and the callers here reach
        /// it only for edges whose x values differ.
        /// </summary>
        private static void ReplaceGroup(PdfPoint syncObjectHandle, PdfPoint firstNode, out double nodeInstance, out double handlerID)
        {
            nodeInstance = (firstNode.Y - syncObjectHandle.Y) / (firstNode.X - syncObjectHandle.X);

            handlerID = (syncObjectHandle.Y * firstNode.X - firstNode.Y * syncObjectHandle.X) / (firstNode.X - syncObjectHandle.X);
        }

        /// <summary>
        /// Approximates an arc of an ellipse by cubic Bézier pieces and returns them as a flat
        /// array of eight numbers per piece: start point, two control points, end point. The
        /// ellipse fills the box at (syncObjectHandle, firstNode) of width nodeInstance and height
        /// handlerID. nodeID is the start angle and lastCaption the sweep, both in degrees, and y
        /// is taken as cy − b·sin, so positive angles go toward smaller y.
        /// </summary>
        internal static double[] ResolveActivity(double syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID, double lastCaption)
        {
            double fragmentAngle;
            int fragmentCount;

            // A sweep of up to 90 degrees either way uses one piece, and a larger one is cut into
            // equal pieces of at most 90. Example: 200 degrees gives ceil(200/90) = 3 pieces of
            // 66.67 each, and -200 gives 3 pieces of -66.67.
            if (Math.Abs(lastCaption) <= 90f)
            {
                fragmentAngle = lastCaption;
                fragmentCount = 1;
            }
            else
            {
                fragmentCount = (int)Math.Ceiling(Math.Abs(lastCaption) / 90f);
                fragmentAngle = lastCaption / fragmentCount;
            }

            // Each piece fills its own eight slots starting at 8·i.
            double[] points = new double[fragmentCount * 8];

            double a = (double)(nodeInstance / 2);

            double b = (double)(handlerID / 2);

            // d is half of one piece's angle, in radians (angle·π/360).
            double d = (double)(fragmentAngle * Math.PI / 360);

            // k is the control-arm length as a fraction of the radius: 4(1 − cos d)/(3 sin d),
            // which equals 4/3·tan(angle/4). For a 90-degree piece d is π/4 and k ≈ 0.5523. Abs
            // keeps k positive, so the sweep direction comes only from the sign choice in the
            // branches below.
            double k = (double)Math.Abs(4 * (1 - Math.Cos(d)) / (3 * Math.Sin(d)));

            for (int i = 0; i < fragmentCount; i++)
            {
                double cx = syncObjectHandle + nodeInstance / 2;
                double cy = firstNode + handlerID / 2;

                // Piece i runs from start + i·piece to start + (i+1)·piece degrees, converted to
                // radians.
                double a1 = (double)((nodeID + i * fragmentAngle) * 2 * Math.PI / 360);
                double a2 = (double)((nodeID + (i + 1) * fragmentAngle) * 2 * Math.PI / 360);

                double cosa1 = (double)Math.Cos(a1);
                double cosa2 = (double)Math.Cos(a2);
                double sina1 = (double)Math.Sin(a1);
                double sina2 = (double)Math.Sin(a2);

                // For a positive sweep, the first control point moves from the start along the
                // tangent (−sin, cos), scaled per axis by a and b with y reversed, and the second
                // moves back from the end along its tangent. Example: box 0,0,100,50, start 0,
                // sweep 90 gives centre (50,25), start (100,25), controls (100, 11.19) and (77.61,
                // 0), and end (50, 0).
                if (fragmentAngle > 0)
                {
                    points[8 * i + 0] = cx + a * cosa1;
                    points[8 * i + 1] = cy - b * sina1;
                    points[8 * i + 2] = cx + a * (cosa1 - k * sina1);
                    points[8 * i + 3] = cy - b * (sina1 + k * cosa1);

                    points[8 * i + 4] = cx + a * (cosa2 + k * sina2);
                    points[8 * i + 5] = cy - b * (sina2 - k * cosa2);
                    points[8 * i + 6] = cx + a * cosa2;
                    points[8 * i + 7] = cy - b * sina2;
                }
                else
                {
                    // A negative sweep runs the other way, so every tangent term changes sign.
                    points[8 * i + 0] = cx + a * cosa1;
                    points[8 * i + 1] = cy - b * sina1;
                    points[8 * i + 2] = cx + a * (cosa1 + k * sina1);
                    points[8 * i + 3] = cy - b * (sina1 - k * cosa1);

                    points[8 * i + 4] = cx + a * (cosa2 - k * sina2);
                    points[8 * i + 5] = cy - b * (sina2 + k * cosa2);
                    points[8 * i + 6] = cx + a * cosa2;
                    points[8 * i + 7] = cy - b * sina2;
                }
            }

            return points;
        }

        /// <summary>
        /// Emits one of four fixed sequences chosen by the angle lastCaption. Each begins with the
        /// key 24837 text, a pair of coordinates and the key 24854 text. The pair depends on the
        /// angle: 0 uses (firstNode, nodeID), 90 uses (firstNode, nodeInstance), 180 uses
        /// (handlerID, nodeInstance), and 270 or -90 uses (handlerID, nodeID). The blocks test
        /// exact integers, so at most one runs and any other angle emits nothing.
        /// </summary>
        internal static void UncheckGroup(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID, int lastCaption)
        {
            if (lastCaption == 0)
            {
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24837));
                BookmarkInvoker.Register(syncObjectHandle, new double[2] { firstNode, nodeID });
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24854));
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24861));
            }

            if (lastCaption == 90)
            {
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24837));
                BookmarkInvoker.Register(syncObjectHandle, new double[2] { firstNode, nodeInstance });
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24854));
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24894));
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24861));
            }

            if (lastCaption == 180)
            {
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24837));
                BookmarkInvoker.Register(syncObjectHandle, new double[2] { handlerID, nodeInstance });
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24854));
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24927));
            }

            // -90 is treated as the same turn as 270, while -180 and -270 match no block.
            if (lastCaption == 270 || lastCaption == -90)
            {
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24837));
                BookmarkInvoker.Register(syncObjectHandle, new double[2] { handlerID, nodeID });
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24854));
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24960));
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24861));
            }
        }

        /// <summary>
        /// Emits one number and then a fixed text; DisableDevice, NavigateLine and ExitActivity
        /// below have the same shape with their own keys.
        /// </summary>
        internal static void FindPlugin(System.IO.Stream syncObjectHandle, double firstNode)
        {
            BookmarkInvoker.Register(syncObjectHandle, new double[1] { firstNode });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24993));
        }

        internal static void DisableDevice(System.IO.Stream syncObjectHandle, double firstNode)
        {
            BookmarkInvoker.Register(syncObjectHandle, new double[1] { firstNode });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24998));
        }
        /// <summary>
        /// The int is widened to double for the one-element array; ExitActivity does the same.
        /// </summary>
        internal static void NavigateLine(System.IO.Stream syncObjectHandle, int firstNode)
        {
            BookmarkInvoker.Register(syncObjectHandle, new double[1] { firstNode });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25003));
        }
        internal static void ExitActivity(System.IO.Stream syncObjectHandle, int firstNode)
        {
            BookmarkInvoker.Register(syncObjectHandle, new double[1] { firstNode });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25008));
        }
        /// <summary>
        /// A null array emits only the key 25013 text and stops. Otherwise the array, a separator
        /// text, the single number nodeInstance and a closing text are emitted in that order. An
        /// empty but non-null array still takes this second path.
        /// </summary>
        internal static void CloneReference(System.IO.Stream syncObjectHandle, double[] firstNode, double nodeInstance)
        {
            if (firstNode == null)
            {
                BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25013));
                return;
            }

            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25028));

            BookmarkInvoker.Register(syncObjectHandle, firstNode);
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25031));
            BookmarkInvoker.Register(syncObjectHandle, new double[1] { nodeInstance });

            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25036));
        }

        /// <summary>
        /// Emits six numbers followed by the key 24854 text, the same pairing ChangeComponent uses
        /// for its two matrices.
        /// </summary>
        internal static void TestAction(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID, double lastCaption, double optionsLength)
        {
            BookmarkInvoker.Register(syncObjectHandle, new double[6] { firstNode, nodeInstance, handlerID, nodeID, lastCaption, optionsLength });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24854));
        }

        /// <summary>
        /// The caller's string is passed unchanged in its own call, ahead of a fixed text;
        /// AttachConfig, ReduceResource and SortTemplate have the same two-call form with different
        /// keys.
        /// </summary>
        internal static void ListBuilder(System.IO.Stream syncObjectHandle, string firstNode)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, firstNode);
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25041));
        }
        internal static void NavigatePage(System.IO.Stream syncObjectHandle)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25050));
        }
        internal static void CleanSolution(System.IO.Stream syncObjectHandle)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24832));
        }
        internal static void SortBuilder(System.IO.Stream syncObjectHandle)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25055));
        }
        internal static void ClearServer(System.IO.Stream syncObjectHandle)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25064));
        }
        internal static void AttachConfig(System.IO.Stream syncObjectHandle, string firstNode)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, firstNode);
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25075));
        }
        internal static void ReduceResource(System.IO.Stream syncObjectHandle, string firstNode)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, firstNode);
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25084));
        }

        /// <summary>
        /// Writes the colour components and then the colour space's CloseDockingPane text plus a
        /// fixed operator. CloseDockingPane below writes the same pair using HideTeltanex.
        /// </summary>
        internal static void Enable(System.IO.Stream syncObjectHandle, PdfColorSpace firstNode, double[] nodeInstance, int handlerID, int nodeID)
        {
            // handlerID and nodeID travel with the components into the three-argument Register
            // overload, and this class does not read them itself.
            BookmarkInvoker.Register(syncObjectHandle, nodeInstance, handlerID, nodeID);
            BookmarkInvoker.CloneDirectory(syncObjectHandle, firstNode.CloseDockingPane + ClientSettings.CloneDirectory(25093));
        }

        /// <summary>
        /// Both leading parts are optional: a null array skips the numbers, and a null name skips
        /// the name together with its trailing key 18831 text. The final fixed text is always
        /// emitted, and HideTeltanex below differs only in that final key.
        /// </summary>
        internal static void ResolveAspect(System.IO.Stream syncObjectHandle, PdfColorSpace firstNode, string nodeInstance, double[] handlerID, int nodeID, int lastCaption)
        {
            if (handlerID != null)
            {
                BookmarkInvoker.Register(syncObjectHandle, handlerID, nodeID, lastCaption);
            }

            if (nodeInstance != null)
            {
                BookmarkInvoker.CloneDirectory(syncObjectHandle, nodeInstance + ClientSettings.CloneDirectory(18831));
            }
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25096));
        }

        /// <summary>
        /// ChangeComponent calls this before Enable, each with the gray color space and a single
        /// component 0.
        /// </summary>
        internal static void CloseDockingPane(System.IO.Stream syncObjectHandle, PdfColorSpace firstNode, double[] nodeInstance, int handlerID, int nodeID)
        {
            BookmarkInvoker.Register(syncObjectHandle, nodeInstance, handlerID, nodeID);
            BookmarkInvoker.CloneDirectory(syncObjectHandle, firstNode.HideTeltanex + ClientSettings.CloneDirectory(25093));
        }
        /// <summary>
        /// Differs from ResolveAspect only in the closing key, 25105 instead of 25096.
        /// </summary>
        internal static void HideTeltanex(System.IO.Stream syncObjectHandle, PdfColorSpace firstNode, string nodeInstance, double[] handlerID, int nodeID, int lastCaption)
        {
            if (handlerID != null)
            {
                BookmarkInvoker.Register(syncObjectHandle, handlerID, nodeID, lastCaption);
            }

            if (nodeInstance != null)
            {
                BookmarkInvoker.CloneDirectory(syncObjectHandle, nodeInstance + ClientSettings.CloneDirectory(18831));
            }
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25105));
        }

        /// <summary>
        /// Each parameterless writer from here to ConnectSymbol emits a single fixed text and
        /// nothing else.
        /// </summary>
        internal static void AllocateMethod(System.IO.Stream syncObjectHandle)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25114));
        }

        internal static void EnableAssembly(System.IO.Stream syncObjectHandle)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25119));
        }

        internal static void GenerateImage(System.IO.Stream syncObjectHandle)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25124));
        }

        internal static void AllocateCondition(System.IO.Stream syncObjectHandle)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25131));
        }

        internal static void CleanDockingPane(System.IO.Stream syncObjectHandle)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25136));
        }

        internal static void ResolveEmulator(System.IO.Stream syncObjectHandle)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25143));
        }
        internal static void SortTemplate(System.IO.Stream syncObjectHandle, string firstNode)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, firstNode);
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25148));
        }
        /// <summary>
        /// Emitted after the last point of a shape by CopyTreeNode, IncreasePackage and
        /// UnregisterSymbol, and by HideQueue for some positions.
        /// </summary>
        internal static void ConnectSymbol(System.IO.Stream syncObjectHandle)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25157));
        }

        /// <summary>
        /// Emits one point and a fixed text. Most shape writers below use it for the first point of
        /// an outline, and later points go through OpenMenuItem, AddWindow or HideGroup.
        /// </summary>
        internal static void ConnectIcon(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance)
        {
            BookmarkInvoker.Register(syncObjectHandle, new double[2] { firstNode, nodeInstance });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25162));
        }
        /// <summary>
        /// Emits one point and its own fixed text; used for the straight-line points that follow an
        /// outline's first point.
        /// </summary>
        internal static void OpenMenuItem(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance)
        {
            BookmarkInvoker.Register(syncObjectHandle, new double[2] { firstNode, nodeInstance });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25167));
        }

        /// <summary>
        /// Emits six numbers and a fixed text. HideQueue, ClearControl and the other shape writers
        /// pass two control points and then the end point of one Bézier piece.
        /// </summary>
        internal static void HideGroup(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID, double lastCaption, double optionsLength)
        {
            BookmarkInvoker.Register(syncObjectHandle, new double[6] { firstNode, nodeInstance, handlerID, nodeID, lastCaption, optionsLength });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25172));
        }

        /// <summary>
        /// Emits four numbers and a fixed text under key 25177; AddWindow below has the same shape
        /// with key 25182.
        /// </summary>
        internal static void ResolveDisk(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID)
        {
            BookmarkInvoker.Register(syncObjectHandle, new double[4] { firstNode, nodeInstance, handlerID, nodeID });

            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25177));
        }

        /// <summary>
        /// EnableToolbox passes a turned box corner as the first pair and the point just past that
        /// corner as the second, so each call takes the path around one corner.
        /// </summary>
        internal static void AddWindow(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID)
        {
            BookmarkInvoker.Register(syncObjectHandle, new double[4] { firstNode, nodeInstance, handlerID, nodeID });

            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25182));
        }

        /// <summary>
        /// A two-point segment: the first point goes through ConnectIcon and the second through
        /// OpenMenuItem, with no closing text.
        /// </summary>
        internal static void FreeServer(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID)
        {
            ConnectIcon(syncObjectHandle, firstNode, nodeInstance);
            OpenMenuItem(syncObjectHandle, handlerID, nodeID);
        }
        /// <summary>
        /// Outlines the rectangle at (firstNode, nodeInstance) of width handlerID and height
        /// nodeID, turned by lastCaption degrees about its (x, y) corner and closed with
        /// ConnectSymbol. That corner is the rotation centre, so it is emitted without turning.
        /// Example: box 0,0,10,5 at 90 degrees gives the corners (0,0), (0,-10), (5,-10), (5,0).
        /// </summary>
        internal static void CopyTreeNode(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID, double lastCaption)
        {
            double x1, y1, x2, y2, x3, y3;

            BatchBuildTeltanex(firstNode, nodeInstance, firstNode + handlerID, nodeInstance, lastCaption, out x1, out y1);
            BatchBuildTeltanex(firstNode, nodeInstance, firstNode + handlerID, nodeInstance + nodeID, lastCaption, out x2, out y2);
            BatchBuildTeltanex(firstNode, nodeInstance, firstNode, nodeInstance + nodeID, lastCaption, out x3, out y3);

            ConnectIcon(syncObjectHandle, firstNode, nodeInstance);
            OpenMenuItem(syncObjectHandle, x1, y1);
            OpenMenuItem(syncObjectHandle, x2, y2);
            OpenMenuItem(syncObjectHandle, x3, y3);
            ConnectSymbol(syncObjectHandle);
        }

        /// <summary>
        /// Builds a rectangle at (firstNode, nodeInstance), sized handlerID by nodeID, with each
        /// corner cut back by lastCaption/2 along x and optionsLength/2 along y, then turns it by
        /// outputList degrees about (x, y). x0..x3 are the corners in the order (x, y), (x+w, y),
        /// (x+w, y+h), (x, y+h), and sx0..sx7 are the two cut points beside each corner.
        /// </summary>
        internal static void EnableToolbox(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID, double lastCaption, double optionsLength, double outputList)
        {
            double x0 = firstNode;
            double y0 = nodeInstance;

            double x1 = firstNode + handlerID;
            double y1 = nodeInstance;

            double x2 = firstNode + handlerID;
            double y2 = nodeInstance + nodeID;

            double x3 = firstNode;
            double y3 = nodeInstance + nodeID;

            // Example: box 0,0,100,50 with 20 and 10 gives sx0 (10,0), sx1 (90,0), sx2 (100,5) and
            // sx3 (100,45).
            double sx0 = x0 + lastCaption / 2;
            double sy0 = y0;

            double sx1 = x1 - lastCaption / 2;
            double sy1 = y1;

            double sx2 = x1;
            double sy2 = y1 + optionsLength / 2;

            double sx3 = x2;
            double sy3 = y2 - optionsLength / 2;

            double sx4 = x2 - lastCaption / 2;
            double sy4 = y2;

            double sx5 = x3 + lastCaption / 2;
            double sy5 = y3;

            double sx6 = x3;
            double sy6 = y3 - optionsLength / 2;

            double sx7 = x0;
            double sy7 = y0 + optionsLength / 2;

            double dx1, dy1, dx2, dy2, dx3, dy3, dsx0, dsy0, dsx1, dsy1, dsx2, dsy2, dsx3, dsy3, dsx4, dsy4, dsx5, dsy5, dsx6, dsy6, dsx7, dsy7;

            // The corner (x0, y0) is the rotation centre and would come back unchanged, so only
            // the other three corners and the eight cut points are turned.
            BatchBuildTeltanex(firstNode, nodeInstance, x1, y1, outputList, out dx1, out dy1);
            BatchBuildTeltanex(firstNode, nodeInstance, x2, y2, outputList, out dx2, out dy2);
            BatchBuildTeltanex(firstNode, nodeInstance, x3, y3, outputList, out dx3, out dy3);

            BatchBuildTeltanex(firstNode, nodeInstance, sx0, sy0, outputList, out dsx0, out dsy0);

            BatchBuildTeltanex(firstNode, nodeInstance, sx1, sy1, outputList, out dsx1, out dsy1);
            BatchBuildTeltanex(firstNode, nodeInstance, sx2, sy2, outputList, out dsx2, out dsy2);

            BatchBuildTeltanex(firstNode, nodeInstance, sx3, sy3, outputList, out dsx3, out dsy3);
            BatchBuildTeltanex(firstNode, nodeInstance, sx4, sy4, outputList, out dsx4, out dsy4);

            BatchBuildTeltanex(firstNode, nodeInstance, sx5, sy5, outputList, out dsx5, out dsy5);
            BatchBuildTeltanex(firstNode, nodeInstance, sx6, sy6, outputList, out dsx6, out dsy6);

            BatchBuildTeltanex(firstNode, nodeInstance, sx7, sy7, outputList, out dsx7, out dsy7);

            // The path starts at the first cut point on the side from (x0, y0) to (x1, y1). Each
            // side then adds a straight point followed by an AddWindow around the next corner, and
            // the last one goes around (x0, y0) back to the start.
            ConnectIcon(syncObjectHandle, dsx0, dsy0);

            OpenMenuItem(syncObjectHandle, dsx1, dsy1);
            AddWindow(syncObjectHandle, dx1, dy1, dsx2, dsy2);

            OpenMenuItem(syncObjectHandle, dsx3, dsy3);
            AddWindow(syncObjectHandle, dx2, dy2, dsx4, dsy4);

            OpenMenuItem(syncObjectHandle, dsx5, dsy5);
            AddWindow(syncObjectHandle, dx3, dy3, dsx6, dsy6);

            OpenMenuItem(syncObjectHandle, dsx7, dsy7);
            AddWindow(syncObjectHandle, x0, y0, dsx0, dsy0);
        }

        /// <summary>
        /// Draws the same cut-corner outline as EnableToolbox but with cubic corners. a and b are
        /// the corner half-sizes from lastCaption and optionsLength, and the control points sit
        /// 0.55·a or 0.55·b from each straight end toward its corner. The sixteen points run once
        /// around the box, are turned by outputList degrees about (x, y), and go out as a start
        /// point followed by four rounds of a straight point and a curve.
        /// </summary>
        internal static void SaveMenu(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID, double lastCaption, double optionsLength, double outputList)
        {
            double color = (double)(0.55);

            double a = lastCaption / 2;
            double b = optionsLength / 2;

            // Example: box 0,0,100,50 with 20 and 10 gives a 10 and b 5, x0 10, x1 90, controls
            // (95.5, 0) and (100, 2.25), and corner end (100, 5).
            double x0 = firstNode + a;
            double y0 = nodeInstance;

            double x1 = firstNode + handlerID - a;
            double y1 = nodeInstance;

            double x2 = x1 + color * a;
            double y2 = nodeInstance;

            double x3 = firstNode + handlerID;
            double y3 = nodeInstance + b - color * b;

            double x4 = firstNode + handlerID;
            double y4 = nodeInstance + b;

            double x5 = firstNode + handlerID;
            double y5 = nodeInstance + nodeID - b;

            double x6 = firstNode + handlerID;
            double y6 = y5 + color * b;

            double x7 = firstNode + handlerID - a + color * a;
            double y7 = nodeInstance + nodeID;

            double x8 = firstNode + handlerID - a;
            double y8 = nodeInstance + nodeID;

            double x9 = firstNode + a;
            double y9 = nodeInstance + nodeID;

            double x10 = x9 - color * a;
            double y10 = nodeInstance + nodeID;

            double x11 = firstNode;
            double y11 = nodeInstance + nodeID - b + color * b;

            double x12 = firstNode;
            double y12 = nodeInstance + nodeID - b;

            double x13 = firstNode;
            double y13 = nodeInstance + b;

            double x14 = firstNode;
            double y14 = nodeInstance + b - color * b;

            double x15 = firstNode + a - color * a;
            double y15 = nodeInstance;

            double c0, d0, c1, d1, c2, d2, c3, d3, c4, d4, c5, d5, c6, d6, c7, d7, c8, d8, c9, d9, c10, d10, c11, d11, c12, d12, c13, d13, c14, d14, c15, d15;

            BatchBuildTeltanex(firstNode, nodeInstance, x0, y0, outputList, out c0, out d0);
            BatchBuildTeltanex(firstNode, nodeInstance, x1, y1, outputList, out c1, out d1);
            BatchBuildTeltanex(firstNode, nodeInstance, x2, y2, outputList, out c2, out d2);
            BatchBuildTeltanex(firstNode, nodeInstance, x3, y3, outputList, out c3, out d3);
            BatchBuildTeltanex(firstNode, nodeInstance, x4, y4, outputList, out c4, out d4);
            BatchBuildTeltanex(firstNode, nodeInstance, x5, y5, outputList, out c5, out d5);
            BatchBuildTeltanex(firstNode, nodeInstance, x6, y6, outputList, out c6, out d6);
            BatchBuildTeltanex(firstNode, nodeInstance, x7, y7, outputList, out c7, out d7);
            BatchBuildTeltanex(firstNode, nodeInstance, x8, y8, outputList, out c8, out d8);
            BatchBuildTeltanex(firstNode, nodeInstance, x9, y9, outputList, out c9, out d9);
            BatchBuildTeltanex(firstNode, nodeInstance, x10, y10, outputList, out c10, out d10);
            BatchBuildTeltanex(firstNode, nodeInstance, x11, y11, outputList, out c11, out d11);
            BatchBuildTeltanex(firstNode, nodeInstance, x12, y12, outputList, out c12, out d12);
            BatchBuildTeltanex(firstNode, nodeInstance, x13, y13, outputList, out c13, out d13);
            BatchBuildTeltanex(firstNode, nodeInstance, x14, y14, outputList, out c14, out d14);
            BatchBuildTeltanex(firstNode, nodeInstance, x15, y15, outputList, out c15, out d15);

            ConnectIcon(syncObjectHandle, c0, d0);

            OpenMenuItem(syncObjectHandle, c1, d1);
            HideGroup(syncObjectHandle, c2, d2, c3, d3, c4, d4);

            OpenMenuItem(syncObjectHandle, c5, d5);
            HideGroup(syncObjectHandle, c6, d6, c7, d7, c8, d8);

            OpenMenuItem(syncObjectHandle, c9, d9);
            HideGroup(syncObjectHandle, c10, d10, c11, d11, c12, d12);

            OpenMenuItem(syncObjectHandle, c13, d13);
            // The final curve reuses c0, d0 as its end, so the outline finishes exactly at its
            // start point.
            HideGroup(syncObjectHandle, c14, d14, c15, d15, c0, d0);
        }
        /// <summary>
        /// Builds a polyline from a flat array of x, y pairs: the first pair starts it, each later
        /// pair is a straight point, and ConnectSymbol follows. The array needs an even length of
        /// at least two; an odd length reads past the end on its last pair and throws.
        /// </summary>
        internal static void IncreasePackage(System.IO.Stream syncObjectHandle, double[] firstNode)
        {
            ConnectIcon(syncObjectHandle, firstNode[0], firstNode[1]);

            for (int i = 2; i < firstNode.Length; i += 2)
                OpenMenuItem(syncObjectHandle, firstNode[i], firstNode[i + 1]);

            ConnectSymbol(syncObjectHandle);
        }
        /// <summary>
        /// Each inner array becomes its own closed polyline, in array order; a null inner array
        /// throws inside IncreasePackage.
        /// </summary>
        internal static void SplitSymbol(System.IO.Stream syncObjectHandle, double[][] firstNode)
        {
            for (int i = 0; i < firstNode.Length; i++)
                IncreasePackage(syncObjectHandle, firstNode[i]);
        }

        /// <summary>
        /// Draws the full ellipse inscribed in the box at (firstNode, nodeInstance) of width
        /// handlerID and height nodeID as four cubic pieces, turned by lastCaption degrees about
        /// (x, y). It starts at (x+w, y+h/2) and passes through the mid-side points x4, x7 and x10
        /// before returning to x13, which equals the start. The points between them are control
        /// points set 0.55 of the half-width or half-height away from each mid-side point.
        /// </summary>
        internal static void DisconnectToolbar(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID, double lastCaption)
        {
            double color = (double)(0.55);

            // Example: box 0,0,100,50 gives start (100,25), controls (100, 38.75) and (77.5, 50),
            // then (50, 50).
            double x1 = firstNode + handlerID;
            double y1 = nodeInstance + nodeID / 2;

            double x2 = firstNode + handlerID;
            double y2 = y1 + color * nodeID / 2;

            double x3 = firstNode + handlerID / 2 + color * handlerID / 2;
            double y3 = nodeInstance + nodeID;

            double x4 = firstNode + handlerID / 2;
            double y4 = nodeInstance + nodeID;

            double x5 = firstNode + handlerID / 2 - color * handlerID / 2;
            double y5 = nodeInstance + nodeID;

            double x6 = firstNode;
            double y6 = y1 + color * nodeID / 2;

            double x7 = firstNode;
            double y7 = y1;

            double x8 = firstNode;
            double y8 = y1 - color * nodeID / 2;

            double x9 = firstNode + handlerID / 2 - color * handlerID / 2;
            double y9 = nodeInstance;

            double x10 = firstNode + handlerID / 2;
            double y10 = nodeInstance;

            double x11 = firstNode + handlerID / 2 + color * handlerID / 2;
            double y11 = nodeInstance;

            double x12 = firstNode + handlerID;
            double y12 = y1 - color * nodeID / 2;

            double x13 = firstNode + handlerID;
            double y13 = y1;

            double dx1, dy1, dx2, dy2, dx3, dy3, dx4, dy4, dx5, dy5, dx6, dy6, dx7, dy7, dx8, dy8, dx9, dy9, dx10, dy10, dx11, dy11, dx12, dy12, dx13, dy13;

            BatchBuildTeltanex(firstNode, nodeInstance, x1, y1, lastCaption, out dx1, out dy1);
            BatchBuildTeltanex(firstNode, nodeInstance, x2, y2, lastCaption, out dx2, out dy2);
            BatchBuildTeltanex(firstNode, nodeInstance, x3, y3, lastCaption, out dx3, out dy3);
            BatchBuildTeltanex(firstNode, nodeInstance, x4, y4, lastCaption, out dx4, out dy4);
            BatchBuildTeltanex(firstNode, nodeInstance, x5, y5, lastCaption, out dx5, out dy5);
            BatchBuildTeltanex(firstNode, nodeInstance, x6, y6, lastCaption, out dx6, out dy6);
            BatchBuildTeltanex(firstNode, nodeInstance, x7, y7, lastCaption, out dx7, out dy7);
            BatchBuildTeltanex(firstNode, nodeInstance, x8, y8, lastCaption, out dx8, out dy8);
            BatchBuildTeltanex(firstNode, nodeInstance, x9, y9, lastCaption, out dx9, out dy9);
            BatchBuildTeltanex(firstNode, nodeInstance, x10, y10, lastCaption, out dx10, out dy10);
            BatchBuildTeltanex(firstNode, nodeInstance, x11, y11, lastCaption, out dx11, out dy11);
            BatchBuildTeltanex(firstNode, nodeInstance, x12, y12, lastCaption, out dx12, out dy12);
            BatchBuildTeltanex(firstNode, nodeInstance, x13, y13, lastCaption, out dx13, out dy13);

            // The start point is emitted alone, and each HideGroup supplies two controls and the
            // next mid-side point.
            ConnectIcon(syncObjectHandle, dx1, dy1);
            HideGroup(syncObjectHandle, dx2, dy2, dx3, dy3, dx4, dy4);
            HideGroup(syncObjectHandle, dx5, dy5, dx6, dy6, dx7, dy7);
            HideGroup(syncObjectHandle, dx8, dy8, dx9, dy9, dx10, dy10);
            HideGroup(syncObjectHandle, dx11, dy11, dx12, dy12, dx13, dy13);
        }

        /// <summary>
        /// Draws the elliptical arc in the box at (firstNode, nodeInstance) of size handlerID by
        /// nodeID, from lastCaption degrees through a sweep of optionsLength, turned by outputList
        /// about (x, y), and emits it piece by piece instead of returning it. nodePosition sets how
        /// the arc starts: 0, 2 and 3 begin at the arc's first point (3 with nodeAvailable reaches
        /// it by a straight point instead), and 1 begins at the ellipse centre with a straight
        /// point to the arc. Positions 1, 2, and 3 with nodeAvailable are then closed.
        /// </summary>
        internal static void HideQueue(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID, double lastCaption, double optionsLength, double outputList, int nodePosition, bool nodeAvailable)
        {
            double fragmentAngle;
            int fragmentCount;

            // Uses the same split as ResolveActivity, at most 90 degrees per piece.
            if (Math.Abs(optionsLength) <= 90f)
            {
                fragmentAngle = optionsLength;
                fragmentCount = 1;
            }
            else
            {
                fragmentCount = (int)Math.Ceiling(Math.Abs(optionsLength) / 90f);
                fragmentAngle = optionsLength / fragmentCount;
            }


            double a = handlerID / 2;
            double b = nodeID / 2;

            double d = (double)(fragmentAngle * Math.PI / 360);

            // A zero sweep makes d zero and the formula 0/0, so k is pinned to 0 and the single
            // piece has its controls on its end points.
            double k = d == 0 ? 0 : (double)Math.Abs(4 * (1 - Math.Cos(d)) / (3 * Math.Sin(d)));

            bool first = true;

            double[] points = null;

            for (int i = 0; i < fragmentCount; i++)
            {
                // The centre is recomputed on each pass but never changes; the rotation centre
                // below is the box corner (firstNode, nodeInstance), not this centre.
                double cx = firstNode + handlerID / 2;
                double cy = nodeInstance + nodeID / 2;

                double a1 = (double)((lastCaption + i * fragmentAngle) * 2 * Math.PI / 360);
                double a2 = (double)((lastCaption + (i + 1) * fragmentAngle) * 2 * Math.PI / 360);

                double cosa1 = (double)Math.Cos(a1);
                double cosa2 = (double)Math.Cos(a2);
                double sina1 = (double)Math.Sin(a1);
                double sina2 = (double)Math.Sin(a2);

                if (fragmentAngle > 0)
                {
                    // Uses the same point formulas as ResolveActivity, built one piece at a time.
                    points = new double[8] { cx + a * cosa1, cy - b * sina1, cx + a * (cosa1 - k * sina1), cy - b * (sina1 + k * cosa1), cx + a * (cosa2 + k * sina2), cy - b * (sina2 - k * cosa2), cx + a * cosa2, cy - b * sina2 };
                }
                else
                {
                    points = new double[8] { cx + a * cosa1, cy - b * sina1, cx + a * (cosa1 + k * sina1), cy - b * (sina1 - k * cosa1), cx + a * (cosa2 - k * sina2), cy - b * (sina2 + k * cosa2), cx + a * cosa2, cy - b * sina2 };
                }

                double dcx, dcy, dx1, dy1, dx2, dy2, dx3, dy3, dx4, dy4;

                // The ellipse centre is turned as well because position 1 starts the path there.
                BatchBuildTeltanex(firstNode, nodeInstance, cx, cy, outputList, out dcx, out dcy);
                BatchBuildTeltanex(firstNode, nodeInstance, points[0], points[1], outputList, out dx1, out dy1);
                BatchBuildTeltanex(firstNode, nodeInstance, points[2], points[3], outputList, out dx2, out dy2);
                BatchBuildTeltanex(firstNode, nodeInstance, points[4], points[5], outputList, out dx3, out dy3);
                BatchBuildTeltanex(firstNode, nodeInstance, points[6], points[7], outputList, out dx4, out dy4);

                // Only the first piece emits a starting point; each later piece begins at the
                // previous piece's end.
                if (first)
                {
                    // Values other than 0 to 3 match no case, so no starting point is emitted,
                    // only the pieces.
                    switch (nodePosition)
                    {
                        case 0:
                        case 2:
                        case 3:
                            // & on two plain bools gives the same result as &&, just without
                            // short-circuiting.
                            if (nodePosition == 3 & nodeAvailable)
                            {
                                OpenMenuItem(syncObjectHandle, dx1, dy1);
                            }
                            else
                            {
                                ConnectIcon(syncObjectHandle, dx1, dy1);
                            }
                            break;
                        case 1:
                            ConnectIcon(syncObjectHandle, dcx, dcy);
                            OpenMenuItem(syncObjectHandle, dx1, dy1);
                            break;
                    }
                    first = false;
                }

                HideGroup(syncObjectHandle, dx2, dy2, dx3, dy3, dx4, dy4);
            }

            // & binds tighter than ||, so this reads as position 1, or 2, or (3 and
            // nodeAvailable); position 0 and plain 3 leave the arc open.
            if (nodePosition == 1 || nodePosition == 2 || nodePosition == 3 & nodeAvailable)
            {
                ConnectSymbol(syncObjectHandle);
            }
        }

        /// <summary>
        /// Builds the same arc as HideQueue but emits it backwards, from the sweep's end to its
        /// start. When nodePosition is true, the arc's end point is dropped and only curves are
        /// emitted. Otherwise that end point comes first through ConnectIcon.
        /// </summary>
        internal static void ClearControl(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID, double lastCaption, double optionsLength, double outputList, bool nodePosition)
        {
            double fragmentAngle;
            int fragmentCount;

            if (Math.Abs(optionsLength) <= 90f)
            {
                fragmentAngle = optionsLength;
                fragmentCount = 1;
            }
            else
            {
                fragmentCount = (int)Math.Ceiling(Math.Abs(optionsLength) / 90f);
                fragmentAngle = optionsLength / fragmentCount;
            }

            double a = handlerID / 2;
            double b = nodeID / 2;

            double d = (double)(fragmentAngle * Math.PI / 360);

            double k = (double)Math.Abs(4 * (1 - Math.Cos(d)) / (3 * Math.Sin(d)));

            List<double> points = new List<double>();

            bool first = true;

            double[] part = null;

            for (int i = 0; i < fragmentCount; i++)
            {
                double cx = firstNode + handlerID / 2;
                double cy = nodeInstance + nodeID / 2;

                double a1 = (double)((lastCaption + i * fragmentAngle) * 2 * Math.PI / 360);
                double a2 = (double)((lastCaption + (i + 1) * fragmentAngle) * 2 * Math.PI / 360);

                double cosa1 = (double)Math.Cos(a1);
                double cosa2 = (double)Math.Cos(a2);
                double sina1 = (double)Math.Sin(a1);
                double sina2 = (double)Math.Sin(a2);

                if (fragmentAngle > 0)
                {
                    part = new double[8] { cx + a * cosa1, cy - b * sina1, cx + a * (cosa1 - k * sina1), cy - b * (sina1 + k * cosa1), cx + a * (cosa2 + k * sina2), cy - b * (sina2 - k * cosa2), cx + a * cosa2, cy - b * sina2 };
                }
                else
                {
                    part = new double[8] { cx + a * cosa1, cy - b * sina1, cx + a * (cosa1 + k * sina1), cy - b * (sina1 - k * cosa1), cx + a * (cosa2 - k * sina2), cy - b * (sina2 + k * cosa2), cx + a * cosa2, cy - b * sina2 };
                }

                double dcx, dcy, dx1, dy1, dx2, dy2, dx3, dy3, dx4, dy4;

                BatchBuildTeltanex(firstNode, nodeInstance, cx, cy, outputList, out dcx, out dcy);
                BatchBuildTeltanex(firstNode, nodeInstance, part[0], part[1], outputList, out dx1, out dy1);
                BatchBuildTeltanex(firstNode, nodeInstance, part[2], part[3], outputList, out dx2, out dy2);
                BatchBuildTeltanex(firstNode, nodeInstance, part[4], part[5], outputList, out dx3, out dy3);
                BatchBuildTeltanex(firstNode, nodeInstance, part[6], part[7], outputList, out dx4, out dy4);

                // Only the first piece records its start point; each later piece's start equals
                // the previous end, so only its controls and end are added.
                if (first)
                {
                    // Each point is stored as y then x, so the single Reverse below yields x, y
                    // pairs in reversed point order. Example with two pieces: [y1,x1,
                    // y2,x2,y3,x3,y4,x4, y2',x2',y3',x3',y4',x4'] reverses to [x4',y4',
                    // x3',y3',x2',y2',x4,y4, x3,y3,x2,y2,x1,y1]. That is a start at the last end,
                    // then each piece with its controls swapped and the previous end as its new
                    // end.
                    points.Add(dy1);
                    points.Add(dx1);
                    first = false;
                }

                points.Add(dy2);
                points.Add(dx2);
                points.Add(dy3);
                points.Add(dx3);
                points.Add(dy4);
                points.Add(dx4);
            }

            if (nodePosition)
            {
                // Drops y4', x4' of the last piece, which after reversal would be the first point,
                // leaving a count that is an exact multiple of six.
                points.RemoveRange(points.Count - 2, 2);
            }

            points.Reverse();

            int index = 0;

            // Arguments are evaluated left to right, so this passes points[0] then points[1] and
            // leaves index at 2.
            if (!nodePosition)
                ConnectIcon(syncObjectHandle, points[index++], points[index++]);

            // From here on the list is whole groups of six, two controls then an end point. One
            // 90-degree piece gives 2 + 6 values, or 6 when nodePosition is true.
            while (index < points.Count)
            {
                HideGroup(syncObjectHandle, points[index], points[index + 1], points[index + 2], points[index + 3], points[index + 4], points[index + 5]);
                index += 6;
            }
        }

        /// <summary>
        /// Emits a single curve: its start through ConnectIcon, then two controls and an end
        /// through HideGroup, with no closing text.
        /// </summary>
        internal static void InsertEmulator(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance, double handlerID, double nodeID, double lastCaption, double optionsLength, double outputList, double nodePosition)
        {
            ConnectIcon(syncObjectHandle, firstNode, nodeInstance);
            HideGroup(syncObjectHandle, handlerID, nodeID, lastCaption, optionsLength, outputList, nodePosition);
        }
        /// <summary>
        /// Builds a closed path from a flat array: the first x, y pair starts it, each following
        /// group of six is one curve, and ConnectSymbol ends it. The length must be 2 plus a
        /// multiple of six, or the last group reads past the end.
        /// </summary>
        internal static void UnregisterSymbol(System.IO.Stream syncObjectHandle, double[] firstNode)
        {
            ConnectIcon(syncObjectHandle, firstNode[0], firstNode[1]);

            for (int i = 2; i < firstNode.Length; i += 6)
                HideGroup(syncObjectHandle, firstNode[i], firstNode[i + 1], firstNode[i + 2], firstNode[i + 3], firstNode[i + 4], firstNode[i + 5]);

            ConnectSymbol(syncObjectHandle);
        }

        #endregion Private Static Methods

        #region WatermarkRotation

        /// <summary>
        /// Emits the text run firstNode placed at (nodeInstance, handlerID), turned by
        /// optionsLength degrees and scaled by outputList horizontally and nodePosition vertically.
        /// nodeAvailable and colorCount act as sign factors on the vertical and horizontal scale,
        /// and -1 in either one also changes which point becomes the origin. The calls run in this
        /// order: an opening fixed text, the optional filterHeader block, a
        /// rotation-and-translation matrix, a scale matrix, and then the text with its closing key.
        /// </summary>
        internal static void ChangeComponent(System.IO.Stream syncObjectHandle, string firstNode, double nodeInstance, double handlerID, double nodeID, double lastCaption, double optionsLength, double outputList, double nodePosition, int nodeAvailable, int colorCount, bool filterHeader)
        {
            // After this, the matrix uses the negated angle, while the BatchBuildTeltanex calls
            // pass -optionsLength, which is the caller's original value.
            optionsLength = -optionsLength;

            double sinWatermarkRotation = Math.Sin(Math.PI * optionsLength / 180);
            double cosWatermarkRotation = Math.Cos(Math.PI * optionsLength / 180);

            // Default origin: (nodeInstance, handlerID) moved by lastCaption along the turned y
            // axis. Example: angle 0 gives sin 0 and cos 1, so the origin is (nodeInstance,
            // handlerID + lastCaption).
            double x = nodeInstance - lastCaption * sinWatermarkRotation;
            double y = handlerID + lastCaption * cosWatermarkRotation;

            if (nodeAvailable == -1 && colorCount == -1)
            {
                // With both factors -1, the origin is the point nodeID further along x, turned
                // about (nodeInstance, handlerID).
                BatchBuildTeltanex(nodeInstance, handlerID, nodeInstance + nodeID, handlerID, -optionsLength, out x, out y);
            }
            else if (nodeAvailable == -1)
            {
                // With only the vertical factor -1, the origin is (nodeInstance, handlerID) with
                // no shift.
                x = nodeInstance;
                y = handlerID;
            }
            else if (colorCount == -1)
            {
                // With only the horizontal factor -1, the origin is the point nodeID along x and
                // lastCaption along y, turned about (nodeInstance, handlerID).
                BatchBuildTeltanex(nodeInstance, handlerID, nodeInstance + nodeID, handlerID + lastCaption, -optionsLength, out x, out y);
            }

            // Emits the same key 25050 text that NavigatePage emits, opening the sequence.
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25050));

            // When filterHeader is set, a single gray component 0 is given through both
            // CloseDockingPane and Enable, each preceded by the same key 15432 text, before the
            // matrices.
            if (filterHeader)
            {
                ReduceResource(syncObjectHandle, ClientSettings.CloneDirectory(15432));

                CloseDockingPane(syncObjectHandle, PdfGrayColorSpace.Instance, new double[1] { 0 }, 0, 1);

                AttachConfig(syncObjectHandle, ClientSettings.CloneDirectory(15432));

                Enable(syncObjectHandle, PdfGrayColorSpace.Instance, new double[1] { 0 }, 0, 1);
            }


            // Rotation plus translation, in the form [cos, sin, -sin, cos, x, y].
            BookmarkInvoker.Register(syncObjectHandle, new double[6] { cosWatermarkRotation, sinWatermarkRotation, -sinWatermarkRotation, cosWatermarkRotation, x, y });

            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24854));


            // Scales by outputList·colorCount horizontally and -nodePosition·nodeAvailable
            // vertically; with both factors 1 the vertical scale is negative.
            BookmarkInvoker.Register(syncObjectHandle, new double[6] { outputList * colorCount, 0, 0, -nodePosition * nodeAvailable, 0, 0 });

            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(24854));

            BookmarkInvoker.CloneDirectory(syncObjectHandle, firstNode + ClientSettings.CloneDirectory(25187));
        }

        #endregion WatermarkRotation

        #region AppendImage

        /// <summary>
        /// Runs four writers in a fixed order on one stream: the placement from PublishMenuItem,
        /// the name and number from GenerateContext, the raw bytes from UncheckDomain, and then
        /// DeleteMethod's fixed text.
        /// </summary>
        internal static void ResolveToolbox(System.IO.Stream syncObjectHandle, byte[] firstNode, string nodeInstance, double handlerID, int nodeID, double lastCaption, double optionsLength, double outputList, double nodePosition, double nodeAvailable)
        {
            // Arguments shift position: nodeID becomes PublishMenuItem's integer, lastCaption and
            // optionsLength go on to DeleteIcon and TestMenuItem, outputList and nodePosition
            // become the matrix offsets, and nodeAvailable is the angle.
            PublishMenuItem(syncObjectHandle, nodeID, lastCaption, optionsLength, outputList, nodePosition, nodeAvailable);

            GenerateContext(syncObjectHandle, nodeInstance, handlerID);

            UncheckDomain(syncObjectHandle, firstNode);

            DeleteMethod(syncObjectHandle);
        }

        /// <summary>
        /// Emits a fixed opening text, the matrix [cos, sin, sin, -cos, nodeID, lastCaption] and
        /// another fixed text. Then come the integer firstNode as decimal text with its own key,
        /// and the two single numbers through DeleteIcon and TestMenuItem. Example: angle 0 gives
        /// [1, 0, 0, -1, nodeID, lastCaption].
        /// </summary>
        internal static void PublishMenuItem(System.IO.Stream syncObjectHandle, int firstNode, double nodeInstance, double handlerID, double nodeID, double lastCaption, double optionsLength)
        {
            optionsLength = -optionsLength;

            double sinRotate = Math.Sin(Math.PI * optionsLength / 180);
            double cosRotate = Math.Cos(Math.PI * optionsLength / 180);

            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25200));
            BookmarkInvoker.Register(syncObjectHandle, new double[6] { cosRotate, sinRotate, sinRotate, -cosRotate, nodeID, lastCaption });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25207));
            BookmarkInvoker.CloneDirectory(syncObjectHandle, firstNode.ToString() + ClientSettings.CloneDirectory(25214));

            DeleteIcon(syncObjectHandle, nodeInstance);
            TestMenuItem(syncObjectHandle, handlerID);
        }

        internal static void JoinBookmark(System.IO.Stream syncObjectHandle, int firstNode)
        {
            // The int is widened into a one-element long array for BookmarkInvoker.DeployDatabase,
            // and a fixed text follows.
            BookmarkInvoker.DeployDatabase(syncObjectHandle, new long[] { firstNode });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25223));
        }

        internal static void UncheckDomain(System.IO.Stream syncObjectHandle, byte[] firstNode)
        {
            // Emits the whole array; the overload below takes an explicit byte count.
            UncheckDomain(syncObjectHandle, firstNode, firstNode.Length);
        }

        /// <summary>
        /// The data bypasses BookmarkInvoker: an opening '[' byte and the first nodeInstance bytes
        /// go straight to the stream, and then a fixed text follows. A count above the array length
        /// makes Stream.Write throw, and a count of 0 emits only the '[' and the closing text.
        /// </summary>
        internal static void UncheckDomain(System.IO.Stream syncObjectHandle, byte[] firstNode, int nodeInstance)
        {
            syncObjectHandle.WriteByte((byte)'[');
            syncObjectHandle.Write(firstNode, 0, nodeInstance);
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25230));
        }

        internal static void UpdateNetwork(System.IO.Stream syncObjectHandle, double firstNode)
        {
            // Emits one number and a fixed text; RemoveDomain below does the same with a pair.
            BookmarkInvoker.Register(syncObjectHandle, new double[1] { firstNode });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25241));
        }

        internal static void RemoveDomain(System.IO.Stream syncObjectHandle, double firstNode, double nodeInstance)
        {
            BookmarkInvoker.Register(syncObjectHandle, new double[2] { firstNode, nodeInstance });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25248));
        }

        internal static void GenerateContext(System.IO.Stream syncObjectHandle, string firstNode, double nodeInstance)
        {
            // The name is joined with the key 18831 text into one call, as in ResolveAspect, and
            // then the number and a closing text follow.
            BookmarkInvoker.CloneDirectory(syncObjectHandle, firstNode + ClientSettings.CloneDirectory(18831));

            BookmarkInvoker.Register(syncObjectHandle, new double[1] { nodeInstance });

            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25255));

        }

        internal static void DeleteMethod(System.IO.Stream syncObjectHandle)
        {
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25262));
        }

        internal static void DeleteIcon(System.IO.Stream syncObjectHandle, double firstNode)
        {
            // Called by PublishMenuItem after the matrix; it emits one number with its own key, as
            // TestMenuItem does next.
            BookmarkInvoker.Register(syncObjectHandle, new double[1] { firstNode });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25269));
        }

        internal static void TestMenuItem(System.IO.Stream syncObjectHandle, double firstNode)
        {
            BookmarkInvoker.Register(syncObjectHandle, new double[1] { firstNode });
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25276) );
        }

        internal static void ToggleAssembly(System.IO.Stream syncObjectHandle, string firstNode)
        {
            // The name is first passed through ComponentTable.ListPage together with whether it
            // begins with the key 131 text. That result, not the raw name, is emitted with the
            // closing text.
            string txt = ComponentTable.ListPage(firstNode, firstNode.StartsWith(ClientSettings.CloneDirectory(131)));

            BookmarkInvoker.CloneDirectory(syncObjectHandle, txt + ClientSettings.CloneDirectory(25283));
        }
        internal static void ToggleAssembly(System.IO.Stream syncObjectHandle, string firstNode, PdfCosDictionary nodeInstance)
        {
            // Uses the same name conversion as the overload above.
            string txt = ComponentTable.ListPage(firstNode, firstNode.StartsWith(ClientSettings.CloneDirectory(131)));

            BookmarkInvoker.CloneDirectory(syncObjectHandle, txt + ClientSettings.CloneDirectory(18831));

            // Between the key 18831 text and the key 25294 closing text, the dictionary's
            // OpenMenuItem runs with a new FunctionContext built over the same stream.
            FunctionContext updateContext = new FunctionContext(0, syncObjectHandle, new ConfigEventArgs(), false);
            nodeInstance.OpenMenuItem(updateContext, 0L);

            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25294));
        }

        internal static void ChangeConnection(System.IO.Stream syncObjectHandle, string firstNode)
        {
            // The raw string goes out between two fixed texts in a single call, with no
            // ComponentTable conversion. Its closing key, 25294, matches the dictionary overload
            // of ToggleAssembly.
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25305) + firstNode + ClientSettings.CloneDirectory(25294));
        }

        internal static void ResolveQueue(System.IO.Stream syncObjectHandle)
        {
            // Emits one fixed text and nothing else.
            BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25314));
        }

        #endregion AppendImage
    }
}
