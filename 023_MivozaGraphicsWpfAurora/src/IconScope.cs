/*
 * Copies one GraphicPath's slice of operators and coordinates into two new compact arrays and
 * passes them to glyphPath.PublishConnection. Each path operator becomes a fixed byte code. The
 * matching coordinates are copied in order from a cursor that starts at PointsStart. The number of
 * coordinates an operator consumes depends on its kind, so operator order keeps the two arrays in
 * step.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class IconScope
    {
        internal static void InsertAssistant(GraphicPath path, MethodQueue glyphPath)
        {
            // Both arrays are sized to the counts the path reports; only operators from
            // OperatorsStart to OperatorsStart + OperatorsCount are read.
            var operators = new byte[path.OperatorsCount];
            var operatorIndex = 0;
            var points = new double[path.PointsCount];
            var pointIndex = 0;

            // p advances independently of o, by the number of coordinates each operator uses.
            var p = path.PointsStart;

            // Example: MoveTo, LineTo, ClosePath over points 1,2,3,4 gives operators 109,108,104
            // and points 1,2,3,4.
            for (var o = path.OperatorsStart; o < path.OperatorsStart + path.OperatorsCount; o++)
            {
                switch (path.Operators[o])
                {
                    case PdfPathPaintingOperator.pathOperatorMoveTo:
                        {
                            operators[operatorIndex++] = 109;
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            break;
                        }
                    case PdfPathPaintingOperator.pathOperatorLineTo:
                        {
                            operators[operatorIndex++] = 108;
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            break;
                        }
                    // A cubic curve takes three x,y pairs, six values in total.
                    case PdfPathPaintingOperator.pathOperatorCubicCurveTo:
                        {
                            operators[operatorIndex++] = 99;
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            break;
                        }
                    // This curve form and CurveTo13 below each take two x,y pairs.
                    case PdfPathPaintingOperator.pathOperatorCurveTo23:
                        {
                            operators[operatorIndex++] = 118;
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            break;
                        }
                    case PdfPathPaintingOperator.pathOperatorCurveTo13:
                        {
                            operators[operatorIndex++] = 121;
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            points[pointIndex++] = path.Points[p++];
                            break;
                        }
                    // Closing a path consumes no coordinates.
                    case PdfPathPaintingOperator.pathOperatorClosePath:
                        {
                            operators[operatorIndex++] = 104;
                            break;
                        }
                    default: break;
                }
            }
            glyphPath.PublishConnection(operators, points);
        }

    }
}
