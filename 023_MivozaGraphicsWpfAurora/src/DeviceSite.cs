/*
 * Rebuilds a path's commands as two flat arrays and passes them to a text target. ConnectCommand
 * reads the path's slice of operators, starting at OperatorsStart. It turns each operator into a
 * one-byte code and copies as many coordinates as that operator uses. It then hands both arrays to
 * target.ShowToolbox.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora;

internal class DeviceSite
{
    public DeviceSite()
    {
    }

    /// <summary>
    /// Walks the operator slice while sourcePoint moves through Points in step. Operators 0 and 1
    /// use 2 coordinates, 2 uses 6, 3 and 4 use 4, and 5 uses none. For example, operators [0, 2,
    /// 5] read 8 doubles.
    /// </summary>
    internal static void ConnectCommand(GraphicPath path, TextFile target)
    {
        byte[] operators = new byte[path.OperatorsCount];
        int operatorIndex = 0;

        // Sized from PointsCount, so that count must equal the coordinates the operators use; a
        // larger total runs past the array and throws IndexOutOfRangeException.
        double[] points = new double[path.PointsCount];
        int pointIndex = 0;

        int sourcePoint = path.PointsStart;
        int sourceOperator = path.OperatorsStart;
        while (sourceOperator < path.OperatorsStart + path.OperatorsCount)
        {
            // A value outside 0–5 matches no case: it writes no code, so that slot in operators
            // stays 0, and it copies no coordinates.
            switch (path.Operators[sourceOperator])
            {
                case 0:
                    operators[operatorIndex++] = 109;
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    break;
                case 1:
                    operators[operatorIndex++] = 108;
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    break;
                case 2:
                    operators[operatorIndex++] = 99;
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    break;
                case 3:
                    operators[operatorIndex++] = 118;
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    break;
                case 4:
                    operators[operatorIndex++] = 121;
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    points[pointIndex++] = path.Points[sourcePoint++];
                    break;
                case 5:
                    operators[operatorIndex++] = 104;
                    break;
            }
            // Only sourceOperator advances here, so an unmatched value still moves on rather than
            // looping forever.
            sourceOperator++;
        }

        target.ShowToolbox(operators, points);
    }
}
