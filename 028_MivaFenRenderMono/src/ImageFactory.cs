/*
 * Builds a flat vertex list for a graphic path, where each vertex is an AssemblyStack from the
 * FormOptions pool holding x, y and an integer command. DeleteContext (with a matrix) and
 * UncheckDisk (without) walk the path's operators, adding start and line points directly and
 * flattening curves through the shared PathConverter, whose points HideResource copies in. Close
 * operators, and the close flag at the end, go through DeployTextFile. Readers then call
 * FreeEmulator to set the cursor and UnregisterPackage to take vertices in order until it returns
 * 0.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class ImageFactory : MemoryList
    {

        #region Private Fields

        /// <summary>
        /// One converter is reused for every curve, and each IncreaseLine call replaces its points,
        /// so HideResource copies them out before the next curve is flattened.
        /// </summary>
        private PathConverter curve;

        private FormOptions pool;

        private double scale;

        /// <summary>
        /// Output vertices in path order; only ProcessDrive empties it, so successive paths
        /// accumulate until then.
        /// </summary>
        internal List<AssemblyStack> syncObjectToken;

        private int position;

        #endregion

        #region Internal Constructors

        internal ImageFactory(double scale, FormOptions pointPool)
        {
            syncObjectToken = new List<AssemblyStack>();
            this.scale = scale;
            pool = pointPool;
            // IncreaseLine supplies the real control points, scale and pool for each curve before
            // any point is read.
            curve = new PathConverter(0, 0, 0, 0, 0, 0, 0, 0, scale, null);
        }

        #endregion

        #region Private Functions

        private int DetachActivator(int index, ref double x, ref double y)
        {
            x = syncObjectToken[index].parentValues;
            y = syncObjectToken[index].nodeCache;
            return syncObjectToken[index].categoryList;
        }

        private int OrderFunction(int index)
        {
            return syncObjectToken[index].categoryList;
        }

        #endregion

        #region Internal Functions

        /// <summary>
        /// Starts a new path at a new scale; the read cursor is left as it is, so readers set it
        /// with FreeEmulator.
        /// </summary>
        internal void ProcessDrive(double scale)
        {
            syncObjectToken.Clear();
            this.scale = scale;
        }

        /// <summary>
        /// Returns the next vertex's command and coordinates and advances the cursor; at or past
        /// the end it returns 0 and leaves x and y unchanged.
        /// </summary>
        internal override int UnregisterPackage(ref double x, ref double y)
        {
            if (position >= syncObjectToken.Count)
                return 0;
            return DetachActivator(position++, ref x, ref y);
        }

        #endregion

        /// <summary>
        /// Appends a pooled vertex whose command is flags, e.g. 1 from SearchView, 2 from
        /// CheckStore, or 2 | 128 = 130 for a flattened curve's interior point.
        /// </summary>
        internal void QuoteMethod(double x, double y, int flags)
        {
            syncObjectToken.Add(pool.SortActivator(x, y, flags));
        }

        internal void SearchView(double x, double y)
        {
            QuoteMethod(x, y, 1);
        }

        internal void CheckStore(double x, double y)
        {
            QuoteMethod(x, y, 2);
        }

        internal override void FreeEmulator(int index)
        {
            position = index;
        }

        /// <summary>
        /// Copies the points of a flattened curve into the list. The converter is rewound first;
        /// JoinStub returns 1 for the first point, 2 for later ones and 0 when exhausted, and the
        /// loop ends when CommandEventArgs.OrderFunction accepts the returned command. Each point's
        /// own flags are ORed in, so an interior point flagged 128 is stored as 130.
        /// </summary>
        private void HideResource(PathConverter converter, int reserved = 0, bool continuePath = true)
        {
            double x = 0, y = 0;
            int command, flags = 0;
            converter.UncheckQueue();
            while (!CommandEventArgs.OrderFunction(command = converter.JoinStub(ref x, ref y, ref flags)))
            {
                // When CommandEventArgs.ProcessDrive accepts the command and vertices already
                // exist, the point is stored with command 2, as CheckStore's points are; with an
                // empty list or continuePath false the converter's command is kept.
                if (CommandEventArgs.ProcessDrive(command))
                    if (continuePath && syncObjectToken.Count > 0)
                        command = 0x02 | flags;
                QuoteMethod(x, y, command | flags);
            }
        }

        /// <summary>
        /// Used for Close operators and the close flag: if CommandEventArgs.CheckEditor accepts the
        /// last vertex's command, a vertex at (0, 0) with command 0x4f is appended; an empty list
        /// gets nothing.
        /// </summary>
        internal void DeployTextFile()
        {
            if (syncObjectToken.Count > 0 && CommandEventArgs.CheckEditor(OrderFunction(syncObjectToken.Count - 0x01)))
                QuoteMethod(0, 0, 0x4f);
        }

        /// <summary>
        /// Operators are read from OperatorsStart for OperatorsCount entries while pointIndex moves
        /// through Points two doubles per point: 2 values for StartFigure and Line, 6 for Bezier, 4
        /// for Bezier2 and Bezier3, none for Close. x and y hold the current point in transformed
        /// space, used as each curve's start; since points are transformed before flattening, curve
        /// tolerances apply to transformed distances.
        /// </summary>
        internal void DeleteContext(GraphicPath path, PdfMatrix matrix, bool close, DialogTree pointPool)
        {
            double x = 0, y = 0, cx1, cy1, cx2, cy2, ex, ey;
            int pointIndex = path.PointsStart, operatorIndex = path.OperatorsStart;
            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                // An operator matching no case adds nothing and consumes no points.
                switch (path.Operators[operatorIndex])
                {
                    case (int) PdfGraphicPathPointType.StartFigure:
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];
                        matrix.TransformPoint(ref x, ref y);
                        SearchView(x, y);
                        break;
                    case (int) PdfGraphicPathPointType.Line:
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];
                        matrix.TransformPoint(ref x, ref y);
                        CheckStore(x, y);
                        break;
                    case (int) PdfGraphicPathPointType.Bezier:
                        cx1 = path.Points[pointIndex++];
                        cy1 = path.Points[pointIndex++];
                        cx2 = path.Points[pointIndex++];
                        cy2 = path.Points[pointIndex++];
                        ex = path.Points[pointIndex++];
                        ey = path.Points[pointIndex++];
                        matrix.TransformPoint(ref cx1, ref cy1);
                        matrix.TransformPoint(ref cx2, ref cy2);
                        matrix.TransformPoint(ref ex, ref ey);
                        curve.IncreaseLine(x, y, cx1, cy1, cx2, cy2, ex, ey, scale, pointPool);
                        HideResource(curve);
                        x = ex;
                        y = ey;
                        break;
                    case (int) PdfGraphicPathPointType.Bezier2:
                        cx2 = path.Points[pointIndex++];
                        cy2 = path.Points[pointIndex++];
                        ex = path.Points[pointIndex++];
                        ey = path.Points[pointIndex++];
                        matrix.TransformPoint(ref cx2, ref cy2);
                        matrix.TransformPoint(ref ex, ref ey);
                        // Bezier2 stores only the second control point and the end, so the current
                        // point doubles as the first control point, e.g. from (0,0) with (4,4) and
                        // (8,0) the cubic is (0,0), (0,0), (4,4), (8,0).
                        curve.IncreaseLine(x, y, x, y, cx2, cy2, ex, ey, scale, pointPool);
                        HideResource(curve);
                        x = ex;
                        y = ey;
                        break;
                    case (int) PdfGraphicPathPointType.Bezier3:
                        cx1 = path.Points[pointIndex++];
                        cy1 = path.Points[pointIndex++];
                        ex = path.Points[pointIndex++];
                        ey = path.Points[pointIndex++];
                        matrix.TransformPoint(ref cx1, ref cy1);
                        matrix.TransformPoint(ref ex, ref ey);
                        // Bezier3 stores only the first control point and the end, and the end
                        // doubles as the second control point.
                        curve.IncreaseLine(x, y, cx1, cy1, ex, ey, ex, ey, scale, pointPool);
                        HideResource(curve);
                        x = ex;
                        y = ey;
                        break;
                    case (int) PdfGraphicPathPointType.Close:
                        // The current point is not reset, so a curve that follows without a
                        // StartFigure starts from the last point.
                        DeployTextFile();
                        break;
                }
                operatorIndex++;
            }
            // Runs the closing step once more when the caller asks, even if the path ended without
            // a Close operator.
            if (close)
                DeployTextFile();
        }

        /// <summary>
        /// Same walk as DeleteContext but with points used as stored, so curve tolerances apply to
        /// untransformed distances.
        /// </summary>
        internal void UncheckDisk(GraphicPath path, bool close, DialogTree pointPool)
        {
            double x = 0, y = 0, cx1, cy1, cx2, cy2, ex, ey;
            int pointIndex = path.PointsStart, operatorIndex = path.OperatorsStart;
            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    case (int) PdfGraphicPathPointType.StartFigure:
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];
                        SearchView(x, y);
                        break;
                    case (int) PdfGraphicPathPointType.Line:
                        x = path.Points[pointIndex++];
                        y = path.Points[pointIndex++];
                        CheckStore(x, y);
                        break;
                    case (int) PdfGraphicPathPointType.Bezier:
                        cx1 = path.Points[pointIndex++];
                        cy1 = path.Points[pointIndex++];
                        cx2 = path.Points[pointIndex++];
                        cy2 = path.Points[pointIndex++];
                        ex = path.Points[pointIndex++];
                        ey = path.Points[pointIndex++];
                        curve.IncreaseLine(x, y, cx1, cy1, cx2, cy2, ex, ey, scale, pointPool);
                        HideResource(curve);
                        x = ex;
                        y = ey;
                        break;
                    case (int) PdfGraphicPathPointType.Bezier2:
                        cx2 = path.Points[pointIndex++];
                        cy2 = path.Points[pointIndex++];
                        ex = path.Points[pointIndex++];
                        ey = path.Points[pointIndex++];
                        curve.IncreaseLine(x, y, x, y, cx2, cy2, ex, ey, scale, pointPool);
                        HideResource(curve);
                        x = ex;
                        y = ey;
                        break;
                    case (int) PdfGraphicPathPointType.Bezier3:
                        cx1 = path.Points[pointIndex++];
                        cy1 = path.Points[pointIndex++];
                        ex = path.Points[pointIndex++];
                        ey = path.Points[pointIndex++];
                        curve.IncreaseLine(x, y, cx1, cy1, ex, ey, ex, ey, scale, pointPool);
                        HideResource(curve);
                        x = ex;
                        y = ey;
                        break;
                    case (int) PdfGraphicPathPointType.Close:
                        DeployTextFile();
                        break;
                }
                operatorIndex++;
            }
            if (close)
                DeployTextFile();
        }
    }
}
