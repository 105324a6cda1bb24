/*
 * Flattens one slice of a GraphicPath into a byte array of operator codes and a double array of
 * coordinates, then hands both arrays to a PaneService through LoadDomain.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Converts PDF graphic paths into operator codes and coordinates.
    /// </summary>
    internal class ToolbarInfo
    {
        /// <summary>
        /// Copies the operators and points of a graphic path into the target.
        /// </summary>
        /// <param name="path">The graphic path to convert.</param>
        /// <param name="target">The target that receives the operator codes and the coordinates.</param>
        internal static void QuoteSymbol(GraphicPath path, PaneService target)
        {
            // The codes are the ASCII letters of the PDF path operators: m, l, c, v, y and h. The
            // points array is sized from PointsCount, so that count has to cover every coordinate
            // the operators consume.
            var operators = new byte[path.OperatorsCount];
            var operatorIndex = 0;

            var points = new double[path.PointsCount];
            var pointIndex = 0;

            // The read cursor starts at PointsStart and moves separately from pointIndex, which
            // writes from zero.
            var sourcePoint = path.PointsStart;
            // Only the OperatorsCount entries from OperatorsStart are read. For example, m, l, h
            // gives operators 109, 108, 104 and points x0, y0, x1, y1.
            for (var i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
            {
                switch (path.Operators[i])
                {
                    // A move takes one point, stored as an x,y pair.
                    case PdfGraphicPathOperator.MoveToPoint:
                        operators[operatorIndex++] = 109;
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    case PdfGraphicPathOperator.LineToPoint:
                        operators[operatorIndex++] = 108;
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    // A full cubic curve takes three points: two control points and the end point,
                    // six doubles in all.
                    case PdfGraphicPathOperator.AppendBezierCurve:
                        operators[operatorIndex++] = 99;
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    // The v form takes two points, because its first control point is the current
                    // point.
                    case PdfGraphicPathOperator.AppendInitialPointReplicatedBezierCurve:
                        operators[operatorIndex++] = 118;
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    // The y form also takes two points, because its second control point equals
                    // the end point.
                    case PdfGraphicPathOperator.AppendFinalPointReplicatedBezierCurve:
                        operators[operatorIndex++] = 121;
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    // Closing a subpath uses no coordinates. An operator matched by no case writes
                    // no code and leaves a zero entry at the end of the operators array.
                    case PdfGraphicPathOperator.CloseSubPath:
                        operators[operatorIndex++] = 104;
                        break;
                }
            }

            target.LoadDomain(operators, points);
        }
    }
}
