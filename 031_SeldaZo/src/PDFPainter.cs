/*
 * Turns a graphic path's operator and coordinate arrays into a flat list of typed points,
 * flattening each curve segment into straight-line points through a reused NetworkType.
 * ReplaceBuilder and FormatQueue walk the path, add move and line points directly, and send curve
 * operators to FlattenCurve. Points are held in pooled linked nodes from FileEventArgs, whose
 * objects are rewritten in place after the pool is rewound. The finished list is read back one
 * point per UncheckStore call, starting from the position last set by EnableMethod.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    /// <summary>
    /// Collects points in syncObjectID in the order they are added, and keeps a separate read
    /// cursor for reading them back.
    /// </summary>
    internal class PartitionOptions : SelectionProvider
    {
        /// <summary>
        /// Each entry stores x in userDataInitialized, y in valuesAvailable and the point code in
        /// userDataAvailable.
        /// </summary>
        internal List<ToolboxList> syncObjectID;

        /// <summary>
        /// One flattener, created once and reloaded by LoadDomain for each curve segment, so two
        /// curves are never flattened at the same time.
        /// </summary>
        private NetworkType curveFlattener;

        /// <summary>
        /// Supplies the node objects; entries in syncObjectID are pool nodes, not private copies.
        /// </summary>
        private FileEventArgs pointPool;

        /// <summary>
        /// Passed to every LoadDomain call, so a change made through SortEditor only affects curves
        /// flattened afterwards.
        /// </summary>
        private double tolerance;

        /// <summary>
        /// Index of the next point UncheckStore returns; it is moved only by UncheckStore and
        /// EnableMethod.
        /// </summary>
        private int readIndex;

        internal PartitionOptions(double tolerance, FileEventArgs pointPool)
        {
            syncObjectID = new List<ToolboxList>();

            this.tolerance = tolerance;
            this.pointPool = pointPool;

            // The placeholder zero coordinates and null buffer are replaced by the first
            // LoadDomain call before any flattening.
            curveFlattener = new NetworkType(0, 0, 0, 0, 0, 0, 0, 0, tolerance, null);
        }

        /// <summary>
        /// Copies the node's coordinates into x and y and returns its point code.
        /// </summary>
        private int GetPoint(int index, ref double x, ref double y)
        {
            x = syncObjectID[index].userDataInitialized;
            y = syncObjectID[index].valuesAvailable;
            return syncObjectID[index].userDataAvailable;
        }

        private int GetPointType(int index)
        {
            return syncObjectID[index].userDataAvailable;
        }

        /// <summary>
        /// Empties the point list and sets the tolerance for later curves; readIndex and the node
        /// pool are left as they are.
        /// </summary>
        internal void SortEditor(double tolerance)
        {
            syncObjectID.Clear();
            this.tolerance = tolerance;
        }

        /// <summary>
        /// Returns the next point's code and coordinates and advances the cursor, or returns 0 once
        /// all points are read, leaving x and y unchanged.
        /// </summary>
        internal override int UncheckStore(ref double x, ref double y)
        {
            if (readIndex >= syncObjectID.Count)
            {
                return 0;
            }
            else
            {
                return GetPoint(readIndex++, ref x, ref y);
            }
        }

        /// <summary>
        /// Takes the next node from the pool, overwriting it if the pool already holds one at that
        /// position, and appends it.
        /// </summary>
        internal void PrintPage(double x, double y, int pointType)
        {
            syncObjectID.Add(pointPool.BatchBuild(x, y, pointType));
        }

        /// <summary>
        /// Adds a point with code 1, used for operator 0.
        /// </summary>
        internal void UncheckDatabase(double x, double y)
        {
            PrintPage(x, y, 1);
        }

        /// <summary>
        /// Adds a point with code 2, used for operator 1.
        /// </summary>
        internal void TestContext(double x, double y)
        {
            PrintPage(x, y, 2);
        }

        /// <summary>
        /// Sets where the next UncheckStore read starts; 0 reads the list from the start.
        /// </summary>
        internal override void EnableMethod(int index)
        {
            readIndex = index;
        }

        /// <summary>
        /// Pulls points from the loaded flattener and appends each one; depth is not read, and
        /// every caller here keeps the default joinPrevious of true.
        /// </summary>
        private void FlattenCurve(NetworkType curve, int depth = 0, bool joinPrevious = true)
        {
            double x = 0;
            double y = 0;

            int pointKind;
            int pointFlags = 0;

            // Called once on the flattener before any point is pulled from JoinReference.
            curve.RegisterQueue();

            // Each pass reads one point with its kind and flags, and the loop ends as soon as
            // ActivatorSet.SortEditor accepts the returned kind.
            while (!ActivatorSet.SortEditor(pointKind = curve.JoinReference(ref x, ref y, ref pointFlags)))
            {
                if (ActivatorSet.PrintPage(pointKind))
                {
                    if (joinPrevious)
                    {
                        if (syncObjectID.Count > 0)
                        {
                            // When the list already holds points, a kind accepted by
                            // ActivatorSet.PrintPage is replaced by 2, the same code line points
                            // get; for example flags 0 turns it into 2.
                            pointKind = 2 | pointFlags;
                        }
                    }

                }

                // pointFlags, which JoinReference may set, is merged into every stored code.
                PrintPage(x, y, (pointKind | pointFlags));

            }
        }

        /// <summary>
        /// Closes the current figure by appending a point with code 79 at (0, 0), but only when the
        /// list is non-empty and ActivatorSet.InsertForm accepts the last point's code.
        /// </summary>
        internal void SortAction()
        {
            if (syncObjectID.Count > 0)
            {
                if (ActivatorSet.InsertForm(GetPointType(syncObjectID.Count - 1)))
                {
                    PrintPage(0, 0, 79);
                }
            }
        }

        /// <summary>
        /// Works like FormatQueue, except that each point read from the path is first mapped
        /// through matrix.
        /// </summary>
        internal void ReplaceBuilder(GraphicPath path, MivaFen.Graphics.PdfMatrix matrix, bool closePath, BitmapStream pointBuffer)
        {
            double currentX = 0;
            double currentY = 0;

            double x1, y1, x2, y2, x3, y3;

            // The point cursor moves by two values per coordinate pair: 2 for operators 0 and 1, 6
            // for operator 2, 4 for operators 3 and 4, and none for 5 or any other code.
            int pointIndex = path.PointsStart;

            for (int operatorIndex = path.OperatorsStart;
                    operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
            {
                switch (path.Operators[operatorIndex])
                {
                    // For example, operators 0, 1 with points 10, 20, 30, 40 add (10, 20, code 1)
                    // and then (30, 40, code 2).
                    case 0:
                        currentX = path.Points[pointIndex++];
                        currentY = path.Points[pointIndex++];
                        matrix.TransformPoint(ref currentX, ref currentY);

                        UncheckDatabase(currentX, currentY);

                        break;
                    case 1:
                        currentX = path.Points[pointIndex++];
                        currentY = path.Points[pointIndex++];
                        matrix.TransformPoint(ref currentX, ref currentY);

                        TestContext(currentX, currentY);

                        break;
                    // Full curve with two control points and an end point; it starts from the
                    // current point, which is still (0, 0) if no earlier operator set one.
                    case 2:
                        
                        x1 = path.Points[pointIndex++];
                        y1 = path.Points[pointIndex++];
                        x2 = path.Points[pointIndex++];
                        y2 = path.Points[pointIndex++];
                        x3 = path.Points[pointIndex++];
                        y3 = path.Points[pointIndex++];

                        matrix.TransformPoint(ref x1, ref y1);
                        matrix.TransformPoint(ref x2, ref y2);
                        matrix.TransformPoint(ref x3, ref y3);

                        // The current point is already in transformed space, so all four points
                        // given to the flattener are in the same coordinates.
                        curveFlattener.LoadDomain(currentX, currentY, x1, y1, x2, y2,
                            x3, y3, tolerance, pointBuffer);

                        FlattenCurve(curveFlattener);

                        // The curve's end point becomes the start point for the next segment.
                        currentX = x3;
                        currentY = y3;

                        break;
                    // Curve whose first control point is the current point; only the second
                    // control point and the end point are read.
                    case 3:
                        
                        x2 = path.Points[pointIndex++];
                        y2 = path.Points[pointIndex++];
                        x3 = path.Points[pointIndex++];
                        y3 = path.Points[pointIndex++];

                        matrix.TransformPoint(ref x2, ref y2);
                        matrix.TransformPoint(ref x3, ref y3);

                        curveFlattener.LoadDomain(currentX, currentY, currentX, currentY, x2, y2,
                            x3, y3, tolerance, pointBuffer);

                        FlattenCurve(curveFlattener);

                        currentX = x3;
                        currentY = y3;

                        break;
                    // Curve whose second control point is the end point; only the first control
                    // point and the end point are read.
                    case 4:
                        x1 = path.Points[pointIndex++];
                        y1 = path.Points[pointIndex++];
                        x3 = path.Points[pointIndex++];
                        y3 = path.Points[pointIndex++];

                        matrix.TransformPoint(ref x1, ref y1);
                        matrix.TransformPoint(ref x3, ref y3);

                        curveFlattener.LoadDomain(currentX, currentY, x1, y1, x3, y3,
                            x3, y3, tolerance, pointBuffer);

                        FlattenCurve(curveFlattener);

                        currentX = x3;
                        currentY = y3;

                        break;
                    // An explicit close in the path, handled the same way as closePath at the end.
                    case 5:
                        SortAction();
                        break;
                }
            }

            // closePath adds one more close after the last operator; when the path's own last
            // operator is 5, SortAction runs twice, each time checking the current last point.
            if (closePath)
            {
                SortAction();
            }
        }

        /// <summary>
        /// Reads the path's coordinates exactly as stored, without any matrix, and builds points
        /// the same way as ReplaceBuilder.
        /// </summary>
        internal void FormatQueue(GraphicPath path, bool closePath, BitmapStream pointBuffer)
        {
            double currentX = 0;
            double currentY = 0;

            double x1, y1, x2, y2, x3, y3;

            int pointIndex = path.PointsStart;

            for (int operatorIndex = path.OperatorsStart;
                    operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
            {
                switch (path.Operators[operatorIndex])
                {
                    case 0:
                        currentX = path.Points[pointIndex++];
                        currentY = path.Points[pointIndex++];

                        UncheckDatabase(currentX, currentY);

                        break;
                    case 1:
                        currentX = path.Points[pointIndex++];
                        currentY = path.Points[pointIndex++];

                        TestContext(currentX, currentY);

                        break;
                    case 2:
                        x1 = path.Points[pointIndex++];
                        y1 = path.Points[pointIndex++];
                        x2 = path.Points[pointIndex++];
                        y2 = path.Points[pointIndex++];
                        x3 = path.Points[pointIndex++];
                        y3 = path.Points[pointIndex++];

                        curveFlattener.LoadDomain(currentX, currentY, x1, y1, x2, y2,
                            x3, y3, tolerance, pointBuffer);

                        FlattenCurve(curveFlattener);

                        currentX = x3;
                        currentY = y3;

                        break;
                    case 3:
                        
                        x2 = path.Points[pointIndex++];
                        y2 = path.Points[pointIndex++];
                        x3 = path.Points[pointIndex++];
                        y3 = path.Points[pointIndex++];

                        curveFlattener.LoadDomain(currentX, currentY, currentX, currentY, x2, y2,
                            x3, y3, tolerance, pointBuffer);

                        FlattenCurve(curveFlattener);

                        currentX = x3;
                        currentY = y3;

                        break;
                    case 4:
                        x1 = path.Points[pointIndex++];
                        y1 = path.Points[pointIndex++];
                        x3 = path.Points[pointIndex++];
                        y3 = path.Points[pointIndex++];

                        curveFlattener.LoadDomain(currentX, currentY, x1, y1, x3, y3,
                            x3, y3, tolerance, pointBuffer);

                        FlattenCurve(curveFlattener);

                        currentX = x3;
                        currentY = y3;

                        break;
                    case 5:
                        SortAction();
                        break;
                }
            }

            if (closePath)
            {
                SortAction();
            }
        }
    }

    /// <summary>
    /// Pool of ToolboxList nodes chained through colorHandle behind a sentinel head node that is
    /// never handed out.
    /// </summary>
    internal class FileEventArgs
    {
        private ToolboxList head;

        private ToolboxList current;

        internal FileEventArgs()
        {
            FindView();
        }

        /// <summary>
        /// Returns the node after current, creating it only when the chain ends there, so nodes
        /// already in the chain are reused after SortOutline.
        /// </summary>
        internal ToolboxList BatchBuild(double x, double y, int pointType)
        {
            ToolboxList n = current.colorHandle;

            if (n == null)
            {
                n = new ToolboxList(x, y, pointType);
                current.colorHandle = n;
            }
            else
            {
                n.userDataInitialized = x;
                n.valuesAvailable = y;

                n.userDataAvailable = pointType;
            }

            // Moving current forward means the next call hands out the node after this one.
            current = current.colorHandle;

            return n;
        }

        /// <summary>
        /// Rewinds the pool so that later BatchBuild calls overwrite existing nodes from the start,
        /// and any list still holding them sees the new values.
        /// </summary>
        internal void SortOutline()
        {
            current = head;
        }

        /// <summary>
        /// Starts a new chain from a fresh sentinel, so later calls create new nodes instead of
        /// reusing old ones.
        /// </summary>
        internal void FindView()
        {
            head = current = new ToolboxList(0, 0, 0);
        }
    }

    /// <summary>
    /// The same pooling scheme as FileEventArgs, built from StreamLayout nodes.
    /// </summary>
    internal class BitmapStream
    {
        private StreamLayout head;

        private StreamLayout current;

        internal BitmapStream()
        {
            FindView();
        }

        internal StreamLayout BatchBuild(double x, double y, int pointType)
        {
            StreamLayout n = current.colorHandle;

            if (n == null)
            {
                n = new StreamLayout(x, y, pointType);
                current.colorHandle = n;
            }
            else
            {
                // StreamLayout keeps x in userDataAvailable, y in userDataInitialized and the code
                // in valuesAvailable, a different field order from ToolboxList.
                n.userDataAvailable = x;
                n.userDataInitialized = y;
                n.valuesAvailable = pointType;
            }

            current = current.colorHandle;

            return n;
        }

        internal void SortOutline()
        {
            current = head;
        }

        internal void FindView()
        {
            head = current = new StreamLayout(0, 0, 0);
        }
    }

    /// <summary>
    /// Pooled point node holding x, y and a point code; colorHandle links it to the next node in a
    /// BitmapStream chain.
    /// </summary>
    internal class StreamLayout
    {
        internal double userDataAvailable;
        internal double userDataInitialized;
        internal int valuesAvailable;
        internal StreamLayout colorHandle;

        internal StreamLayout(double x, double y, int pointType)
        {
            this.userDataAvailable = x;
            this.userDataInitialized = y;

            this.valuesAvailable = pointType;
        }
    }
}
