/*
 * Flattens a GraphicPath into a list of command-tagged vertices taken from a shared PageInfo pool.
 * Each curve operator becomes line vertices through one reused DialogInvoker. ConnectCommand maps
 * every point through a matrix before adding it, while ResolveImage adds points as given; both
 * read the same operator codes and point array. The finished list is read back one vertex at a
 * time through ReduceTreeNode, whose position FormatAssembly sets, and ClearMenuItem empties it
 * for the next path. Vertices are shared pool nodes, so they stay intact only until the pool is
 * rewound and refilled.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Android
{
    internal class ConditionProvider : PartitionType
    {
        /// <summary>
        /// One subdivider serves every curve segment. Replace reloads it, so each segment's points
        /// replace the previous segment's.
        /// </summary>
        private DialogInvoker curve;
        private PageInfo vertexPool;
        /// <summary>
        /// Scale handed to the subdivider. Above 1 it tightens the flatness tests, so the same
        /// curve yields more vertices.
        /// </summary>
        private double approximationScale;
        /// <summary>
        /// Output vertices in path order. Each AddinSite holds x in childReason, y in uriLength and
        /// the command in rootSyncObject.
        /// </summary>
        internal List<AddinSite> filterSet;
        /// <summary>
        /// Read position for ReduceTreeNode. ClearMenuItem does not reset it, so readers rewind it
        /// with FormatAssembly.
        /// </summary>
        private int iteratorIndex;
        internal ConditionProvider(double scale, PageInfo pool)
        {
            filterSet = new List<AddinSite>();
            approximationScale = scale;
            vertexPool = pool;
            // DialogInvoker's constructor keeps none of these arguments; each segment's points and
            // pool arrive through Replace.
            curve = new DialogInvoker(0, 0, 0, 0, 0, 0, 0, 0, scale, null);
        }
        private int GetVertex(int index, ref double x, ref double y)
        {
            x = filterSet[index].childReason;
            y = filterSet[index].uriLength;
            return(filterSet[index].rootSyncObject);
        }
        private int GetCommand(int index)
        {
            return(filterSet[index].rootSyncObject);
        }
        /// <summary>
        /// Starts a new path at a new scale. The pool is not rewound here, so new vertices keep
        /// taking further pool nodes until PageInfo.FreeBitmap is called.
        /// </summary>
        internal void ClearMenuItem(double scale)
        {
            filterSet.Clear();
            approximationScale = scale;
        }
        /// <summary>
        /// Returns the next vertex's command and writes its coordinates. Once the list is exhausted
        /// it returns 0 and leaves x and y untouched.
        /// </summary>
        internal override int ReduceTreeNode(ref double x, ref double y)
        {
            if (iteratorIndex >= filterSet.Count)
                return(0);
            return GetVertex(iteratorIndex++, ref x, ref y);
        }
        /// <summary>
        /// Each call takes the next pool node, so the stored AddinSite may be a reused object whose
        /// earlier contents are overwritten.
        /// </summary>
        internal void AddAspect(double x, double y, int command)
        {
            filterSet.Add(vertexPool.UpdateWindow(x, y, command));
        }
        /// <summary>
        /// Adds a vertex with command 1; both path walkers use it for operator 0.
        /// </summary>
        internal void ShowMenu(double x, double y)
        {
            AddAspect(x, y, 1);
        }
        /// <summary>
        /// Adds a vertex with command 2; the walkers use it for operator 1, and curve points may be
        /// given the same command.
        /// </summary>
        internal void EditNetwork(double x, double y)
        {
            AddAspect(x, y, 2);
        }
        internal override void FormatAssembly(int index)
        {
            iteratorIndex = index;
        }
        /// <summary>
        /// Copies a subdivided curve into the list. ShowControl returns 1 for the curve's first
        /// point and 2 for each later one, and this is ORed with the point's flags (0 at the ends,
        /// 128 inside). The loop ends as soon as ReferenceConverter.CloseEditor accepts the
        /// command.
        /// </summary>
        private void ListServer(DialogInvoker source, int start = 0, bool solid = true)
        {
            double x = 0;
            double y = 0;
            int command;
            int flags = 0;
            // Rewinds the subdivider so the curve is read from its first point.
            source.CloneDockingPane();
            while (!ReferenceConverter.CloseEditor(command = source.ShowControl(ref x, ref y, ref flags)))
            {
                // When the command passes ReferenceConverter.ClearMenuItem, solid is set and
                // vertices already exist, the command becomes 2 with the flags, the same command
                // EditNetwork adds.
                if (ReferenceConverter.ClearMenuItem(command) & solid)
                {
                    if (filterSet.Count > 0)
                    {
                        command = 2 | flags;
                    }
                }
                AddAspect(x, y, command | flags);
            }
        }
        /// <summary>
        /// Appends a vertex (0, 0) with command 79 only when the list is non-empty and its last
        /// command passes ReferenceConverter.FreeXmlFile. An empty list gets nothing.
        /// </summary>
        internal void CloneLine()
        {
            if (filterSet.Count > 0)
            {
                if (ReferenceConverter.FreeXmlFile(GetCommand(filterSet.Count - 1)))
                {
                    AddAspect(0, 0, 79);
                }
            }
        }
        /// <summary>
        /// Each operator consumes a fixed number of x, y pairs from path.Points, starting at
        /// PointsStart: operators 0 and 1 take one point, 2 takes three, 3 and 4 take two, and 5
        /// takes none. lastX and lastY hold the current point after transformation, which becomes
        /// the first point of the next curve; before any point is read it is (0, 0).
        /// </summary>
        internal void ConnectCommand(GraphicPath path, PdfMatrix matrix, bool close, ResourceEventArgs pool)
        {
            double lastX = 0;
            double lastY = 0;
            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;
            // Operators are read from OperatorsStart for OperatorsCount entries. An unlisted code
            // consumes no points and adds nothing.
            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                case 0:
                    lastX = path.Points[pointIndex++];
                    lastY = path.Points[pointIndex++];
                    matrix.TransformPoint(ref lastX, ref lastY);
                    ShowMenu(lastX, lastY);
                    break;
                case 1:
                    lastX = path.Points[pointIndex++];
                    lastY = path.Points[pointIndex++];
                    matrix.TransformPoint(ref lastX, ref lastY);
                    EditNetwork(lastX, lastY);
                    break;
                case 2:
                    {
                        double x1 = path.Points[pointIndex++];
                        double y1 = path.Points[pointIndex++];
                        double x2 = path.Points[pointIndex++];
                        double y2 = path.Points[pointIndex++];
                        double x3 = path.Points[pointIndex++];
                        double y3 = path.Points[pointIndex++];
                        // Control points are transformed before subdivision, so flattening happens
                        // in the target coordinate space.
                        matrix.TransformPoint(ref x1, ref y1);
                        matrix.TransformPoint(ref x2, ref y2);
                        matrix.TransformPoint(ref x3, ref y3);
                        // Operator 2 builds a cubic from the current point, two control points and
                        // an end point.
                        curve.Replace(lastX, lastY, x1, y1, x2, y2, x3, y3, approximationScale, pool);
                        ListServer(curve, 0, true);
                        lastX = x3;
                        lastY = y3;
                        break;
                    }
                case 3:
                    {
                        double x2 = path.Points[pointIndex++];
                        double y2 = path.Points[pointIndex++];
                        double x3 = path.Points[pointIndex++];
                        double y3 = path.Points[pointIndex++];
                        matrix.TransformPoint(ref x2, ref y2);
                        matrix.TransformPoint(ref x3, ref y3);
                        // Operator 3 repeats the current point as the first control point, so only
                        // the second control point and the end point are read.
                        curve.Replace(lastX, lastY, lastX, lastY, x2, y2, x3, y3, approximationScale, pool);
                        ListServer(curve, 0, true);
                        lastX = x3;
                        lastY = y3;
                        break;
                    }
                case 4:
                    {
                        double x1 = path.Points[pointIndex++];
                        double y1 = path.Points[pointIndex++];
                        double x3 = path.Points[pointIndex++];
                        double y3 = path.Points[pointIndex++];
                        matrix.TransformPoint(ref x1, ref y1);
                        matrix.TransformPoint(ref x3, ref y3);
                        // Operator 4 repeats the end point as the second control point.
                        curve.Replace(lastX, lastY, x1, y1, x3, y3, x3, y3, approximationScale, pool);
                        ListServer(curve, 0, true);
                        lastX = x3;
                        lastY = y3;
                        break;
                    }
                case 5:
                    CloneLine();
                    break;
                }
                operatorIndex++;
            }
            // When close is set, one more CloneLine runs after all operators, in addition to any
            // run by operator 5.
            if (close)
            {
                CloneLine();
            }
        }
        /// <summary>
        /// Same operator walk as ConnectCommand, but with no matrix, so vertices stay in the path's
        /// own coordinates.
        /// </summary>
        internal void ResolveImage(GraphicPath path, bool close, ResourceEventArgs pool)
        {
            double lastX = 0;
            double lastY = 0;
            int pointIndex = path.PointsStart;
            for (int operatorIndex = path.OperatorsStart; operatorIndex < path.OperatorsStart + path.OperatorsCount; operatorIndex++)
            {
                switch (path.Operators[operatorIndex])
                {
                case 0:
                    lastX = path.Points[pointIndex++];
                    lastY = path.Points[pointIndex++];
                    ShowMenu(lastX, lastY);
                    break;
                case 1:
                    lastX = path.Points[pointIndex++];
                    lastY = path.Points[pointIndex++];
                    EditNetwork(lastX, lastY);
                    break;
                case 2:
                    {
                        double x1 = path.Points[pointIndex++];
                        double y1 = path.Points[pointIndex++];
                        double x2 = path.Points[pointIndex++];
                        double y2 = path.Points[pointIndex++];
                        double x3 = path.Points[pointIndex++];
                        double y3 = path.Points[pointIndex++];
                        curve.Replace(lastX, lastY, x1, y1, x2, y2, x3, y3, approximationScale, pool);
                        ListServer(curve, 0, true);
                        lastX = x3;
                        lastY = y3;
                        break;
                    }
                case 3:
                    {
                        double x2 = path.Points[pointIndex++];
                        double y2 = path.Points[pointIndex++];
                        double x3 = path.Points[pointIndex++];
                        double y3 = path.Points[pointIndex++];
                        curve.Replace(lastX, lastY, lastX, lastY, x2, y2, x3, y3, approximationScale, pool);
                        ListServer(curve, 0, true);
                        lastX = x3;
                        lastY = y3;
                        break;
                    }
                case 4:
                    {
                        double x1 = path.Points[pointIndex++];
                        double y1 = path.Points[pointIndex++];
                        double x3 = path.Points[pointIndex++];
                        double y3 = path.Points[pointIndex++];
                        curve.Replace(lastX, lastY, x1, y1, x3, y3, x3, y3, approximationScale, pool);
                        ListServer(curve, 0, true);
                        lastX = x3;
                        lastY = y3;
                        break;
                    }
                case 5:
                    CloneLine();
                    break;
                }
            }
            if (close)
            {
                CloneLine();
            }
        }
    }
}
