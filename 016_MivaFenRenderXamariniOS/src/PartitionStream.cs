/*
 * Builds a flat list of (x, y, flags) vertices from path data, turning curves into runs of points,
 * and hands them back one at a time through AllocateEditor. OrderVector and CleanDirectory walk a
 * GraphicPath's operator codes. OrderVector maps each point through a PdfMatrix, while
 * CleanDirectory uses the points as given. Both append vertices through LoadDirectory, which wraps
 * each one via vertexFactory. Every curve goes through the single shared curveFlattener and then
 * AddFlattenedCurve. Reading follows readIndex, which UpdatePath sets and RegisterAction leaves
 * unchanged while it clears the list.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PartitionStream : OptionsInvoker
    {
        /// <summary>
        /// Creates an empty vertex list and one flattener seeded with zero coordinates and the
        /// given flatness; FormatSolution re-sets that flattener for each curve, so this one
        /// instance serves every curve.
        /// </summary>
        internal PartitionStream(double flatness, MenuAttribute vertexFactory)
        {
            previousCancel = new List<ServerHelper>();
            this.flatness = flatness;
            this.vertexFactory = vertexFactory;
            curveFlattener = new FunctionDictionary(0d, 0d, 0d, 0d, 0d, 0d, 0d, 0d, flatness, null);
        }

        /// <summary>
        /// Vertices in append order; each entry carries x, y and flags, read back by ReadVertex and
        /// GetVertexFlags.
        /// </summary>
        internal List<ServerHelper> previousCancel;

        private FunctionDictionary curveFlattener;
        private MenuAttribute vertexFactory;
        private double flatness;
        /// <summary>
        /// Position of the next vertex AllocateEditor returns; it only moves forward there, and
        /// only UpdatePath sets it directly.
        /// </summary>
        private int readIndex;

        /// <summary>
        /// Copies the stored coordinates into x and y and returns the vertex flags, so a caller
        /// gets all three from one lookup; index must lie within the list.
        /// </summary>
        private int ReadVertex(int index, ref double x, ref double y)
        {
            x = previousCancel[index].uriCache;
            y = previousCancel[index].handlerInitialized;
            return previousCancel[index].managerCache;
        }

        private int GetVertexFlags(int index)
        {
            return previousCancel[index].managerCache;
        }

        /// <summary>
        /// Empties the vertex list and sets the flatness for later curves; readIndex keeps its old
        /// value, so a reader should call UpdatePath before reading the new vertices.
        /// </summary>
        internal void RegisterAction(double flatness)
        {
            previousCancel.Clear();
            this.flatness = flatness;
        }

        /// <summary>
        /// Returns the flags of the next vertex and advances readIndex, or 0 once every vertex has
        /// been read; with two vertices and readIndex 0, three calls return the first flags, the
        /// second flags, then 0.
        /// </summary>
        internal override int AllocateEditor(ref double x, ref double y)
        {
            if (readIndex >= previousCancel.Count)
            {
                return 0;
            }

            return ReadVertex(readIndex++, ref x, ref y);
        }

        internal void LoadDirectory(double x, double y, int flags)
        {
            previousCancel.Add(vertexFactory.ViewStream(x, y, flags));
        }

        /// <summary>
        /// Appends a vertex with flag 1; both path walkers use it for operator 0.
        /// </summary>
        internal void EditGroup(double x, double y)
        {
            LoadDirectory(x, y, 1);
        }

        /// <summary>
        /// Appends a vertex with flag 2; both path walkers use it for operator 1, and
        /// AddFlattenedCurve substitutes the same value.
        /// </summary>
        internal void DisposeAspect(double x, double y)
        {
            LoadDirectory(x, y, 2);
        }

        internal override void UpdatePath(int index)
        {
            readIndex = index;
        }

        private void AddFlattenedCurve(FunctionDictionary flattener, int startIndex = 0, bool continuePath = true)
        {
            double x = 0;
            double y = 0;
            int flags;
            int extraFlags = 0;

            flattener.ListNetwork();

            // Each LoadToolbox call yields one point plus flags; the loop stops on the first flags
            // value for which FileLoader.ConnectBookmark is true, and that point is not appended.
            while (!FileLoader.ConnectBookmark(flags = flattener.LoadToolbox(ref x, ref y, ref extraFlags)))
            {
                // When continuePath is set and vertices already exist, flags for which
                // FileLoader.RegisterAction holds are replaced by 2 combined with extraFlags; on
                // an empty list they are kept as returned. The single & evaluates both operands.
                if (FileLoader.RegisterAction(flags) & continuePath)
                    if (previousCancel.Count > 0)
                        flags = 2 | extraFlags;

                LoadDirectory(x, y, flags | extraFlags);
            }
        }

        /// <summary>
        /// Checks only the last stored vertex: if FileLoader.ClearProject accepts its flags, one
        /// vertex at (0, 0) with flags 79 is appended; on an empty list nothing happens.
        /// </summary>
        internal void HideGroup()
        {
            if (previousCancel.Count > 0)
            {
                if (FileLoader.ClearProject(GetVertexFlags(previousCancel.Count - 1)))
                {
                    LoadDirectory(0, 0, 79);
                }
            }
        }

        /// <summary>
        /// Points are read two doubles per coordinate pair from PointsStart onward, and
        /// OperatorsCount codes are read from OperatorsStart. For example, operators 0, 1, 5 with
        /// points 0, 0, 10, 0 append (0, 0, 1) and (10, 0, 2), then run HideGroup.
        /// </summary>
        internal void OrderVector(GraphicPath path, PdfMatrix matrix, bool closePath, MethodList hints)
        {
            // x and y hold the current point after transformation, so it is passed as a curve
            // start without being transformed again.
            double x = 0;
            double y = 0;
            double c1x;
            double c1y;
            double c2x;
            double c2y;
            double endX;
            double endY;

            var pointIndex = path.PointsStart;
            var operatorIndex = path.OperatorsStart;

            while (operatorIndex < (path.OperatorsStart + path.OperatorsCount))
            {
                switch (path.Operators[operatorIndex])
                {
                    case 0:
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];
                        matrix.TransformPoint(ref x, ref y);

                        EditGroup(x, y);
                        break;

                    case 1:
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];
                        matrix.TransformPoint(ref x, ref y);

                        DisposeAspect(x, y);
                        break;

                    // Cubic segment: six doubles, giving two control points and an end point.
                    case 2:
                        c1x = path.Points[pointIndex++];
                        c1y = path.Points[pointIndex++];
                        c2x = path.Points[pointIndex++];
                        c2y = path.Points[pointIndex++];
                        endX = path.Points[pointIndex++];
                        endY = path.Points[pointIndex++];
                        matrix.TransformPoint(ref c1x, ref c1y);
                        matrix.TransformPoint(ref c2x, ref c2y);
                        matrix.TransformPoint(ref endX, ref endY);

                        curveFlattener.FormatSolution(x, y, c1x, c1y, c2x, c2y, endX, endY, flatness, hints);
                        AddFlattenedCurve(curveFlattener, 0, true);
                        // The end point becomes the start of the next segment.
                        x = endX;
                        y = endY;
                        break;

                    // Four doubles; the first control point is taken to be the current point.
                    case 3:
                        c2x = path.Points[pointIndex++];
                        c2y = path.Points[pointIndex++];
                        endX = path.Points[pointIndex++];
                        endY = path.Points[pointIndex++];
                        matrix.TransformPoint(ref c2x, ref c2y);
                        matrix.TransformPoint(ref endX, ref endY);

                        curveFlattener.FormatSolution(x, y, x, y, c2x, c2y, endX, endY, flatness, hints);
                        AddFlattenedCurve(curveFlattener, 0, true);
                        x = endX;
                        y = endY;
                        break;

                    // Four doubles; the second control point is set equal to the end point.
                    case 4:
                        c1x = path.Points[pointIndex++];
                        c1y = path.Points[pointIndex++];
                        endX = path.Points[pointIndex++];
                        endY = path.Points[pointIndex++];
                        matrix.TransformPoint(ref c1x, ref c1y);
                        matrix.TransformPoint(ref endX, ref endY);

                        curveFlattener.FormatSolution(x, y, c1x, c1y, endX, endY, endX, endY, flatness, hints);
                        AddFlattenedCurve(curveFlattener, 0, true);
                        x = endX;
                        y = endY;
                        break;

                    // Code 5 consumes no points and leaves the current point unchanged; codes
                    // outside 0 to 5 are skipped and also consume no points.
                    case 5:
                        HideGroup();
                        break;
                }
                operatorIndex++;
            }
            // closePath runs HideGroup once more after the loop, even if a code 5 already ran it.
            if (closePath)
                HideGroup();
        }

        /// <summary>
        /// Same operator walk as OrderVector, but the points are used as given, with no matrix
        /// applied.
        /// </summary>
        internal void CleanDirectory(GraphicPath path, bool closePath, MethodList hints)
        {
            double x = 0;
            double y = 0;
            double c1x;
            double c1y;
            double c2x;
            double c2y;
            double endX;
            double endY;

            var pointIndex = path.PointsStart;
            var operatorIndex = path.OperatorsStart;

            while (operatorIndex < (path.OperatorsStart + path.OperatorsCount))
            {
                switch (path.Operators[operatorIndex])
                {
                    case 0:
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];

                        EditGroup(x, y);
                        break;

                    case 1:
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];

                        DisposeAspect(x, y);
                        break;

                    case 2:
                        c1x = path.Points[pointIndex++];
                        c1y = path.Points[pointIndex++];
                        c2x = path.Points[pointIndex++];
                        c2y = path.Points[pointIndex++];
                        endX = path.Points[pointIndex++];
                        endY = path.Points[pointIndex++];

                        curveFlattener.FormatSolution(x, y, c1x, c1y, c2x, c2y, endX, endY, flatness, hints);
                        AddFlattenedCurve(curveFlattener, 0, true);
                        x = endX;
                        y = endY;
                        break;

                    case 3:
                        c2x = path.Points[pointIndex++];
                        c2y = path.Points[pointIndex++];
                        endX = path.Points[pointIndex++];
                        endY = path.Points[pointIndex++];

                        curveFlattener.FormatSolution(x, y, x, y, c2x, c2y, endX, endY, flatness, hints);
                        AddFlattenedCurve(curveFlattener, 0, true);
                        x = endX;
                        y = endY;
                        break;

                    case 4:
                        c1x = path.Points[pointIndex++];
                        c1y = path.Points[pointIndex++];
                        endX = path.Points[pointIndex++];
                        endY = path.Points[pointIndex++];

                        curveFlattener.FormatSolution(x, y, c1x, c1y, endX, endY, endX, endY, flatness, hints);
                        AddFlattenedCurve(curveFlattener, 0, true);
                        x = endX;
                        y = endY;
                        break;

                    case 5:
                        HideGroup();
                        break;
                }
                operatorIndex++;
            }
            if (closePath)
                HideGroup();
        }
    }
}
