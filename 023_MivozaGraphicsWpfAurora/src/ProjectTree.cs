/*
 * Flattens the operator segment of a GraphicPath into two parallel arrays, one letter byte per
 * operator and a flat list of coordinate values, and hands both to the renderer in one call.
 * Points are taken in order from PointsStart, so each operator consumes exactly the coordinates
 * that follow the previous one's.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ProjectTree
    {
        internal static void ShowDatabase(GraphicPath path, ConfigEditor renderer)
        {
            // Sized one byte per operator. An operator value with no matching case leaves a zero
            // byte and consumes no points.
            var operators = new byte[path.OperatorsCount];
            var operatorIndex = 0;
            // Sized from PointsCount, so the consumed coordinates must fit. If fewer are consumed,
            // the tail stays zero. If more are consumed, indexing past the array throws.
            var points = new double[path.PointsCount];
            var pointIndex = 0;

            var sourceIndex = path.PointsStart;

            int index;
            for (index = path.OperatorsStart; index < path.OperatorsStart + path.OperatorsCount; index++)
            {
                switch (path.Operators[index])
                {
                    // Move and Line take one x,y pair each. For example, Move, Line, Close writes
                    // "m","l","h" and four values.
                    case GraphicPath.Operator.Move:
                        operators[operatorIndex++] = (byte) 'm';
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        break;
                    case GraphicPath.Operator.Line:
                        operators[operatorIndex++] = (byte) 'l';
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        break;
                    // A full Bezier takes three pairs, six values.
                    case GraphicPath.Operator.Bezier:
                        operators[operatorIndex++] = (byte) 'c';
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        break;
                    // Bezier3 and Bezier2 each take two pairs, four values, and differ only in
                    // their letter.
                    case GraphicPath.Operator.Bezier3:
                        operators[operatorIndex++] = (byte) 'v';
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        break;
                    case GraphicPath.Operator.Bezier2:
                        operators[operatorIndex++] = (byte) 'y';
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        points[pointIndex++] = path.Points[sourceIndex++];
                        break;
                    // Close consumes no coordinates.
                    case GraphicPath.Operator.Close:
                        operators[operatorIndex++] = (byte) 'h';
                        break;

                }
            }

            renderer.ClearDeployment(operators, points);
        }
    }
}
