using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Converts a path's operator and point runs into parallel streams: one command byte per
    /// operator and one double per coordinate, in operator order.
    /// </summary>
    internal class CommandFactory
    {
        private const byte SubPathOperator = 0;
        private const byte LineOperator = 1;
        private const byte CurveToOperator = 2;
        private const byte CurveToVOperator = 3;
        private const byte CurveToYOperator = 4;
        private const byte ClosePathOperator = 5;

        internal static void PrintForm(GraphicPath path, ActivatorType target)
        {
            // Sized to OperatorsCount because each operator emits exactly one command byte, so the
            // buffer is filled completely only when every operator code is recognised.
            byte[] commandStream = new byte[path.OperatorsCount];
            int commandStreamLength = 0;

            // Sized to PointsCount, assuming the path's points hold exactly the coordinates its
            // operators consume. Too few points makes a copy below throw IndexOutOfRangeException.
            double[] operandsStream = new double[path.PointsCount];
            int operandsStreamLength = 0;

            int pointsStart = path.PointsStart;

            int operatorsStart = path.OperatorsStart;
            int operatorsEnd = path.OperatorsStart + path.OperatorsCount;
            while (operatorsStart < operatorsEnd)
            {
                // An unknown operator code adds no command and consumes no points, which leaves a
                // trailing zero byte in the command stream.
                switch (path.Operators[operatorsStart])
                {
                    case SubPathOperator:
                        commandStream[commandStreamLength++] = (byte)'m';
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        break;
                    case LineOperator:
                        commandStream[commandStreamLength++] = (byte)'l';
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        break;
                    case CurveToOperator:
                        commandStream[commandStreamLength++] = (byte)'c';
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        break;
                    // The 'v' and 'y' curves take two points (four values), not three. The omitted
                    // control point is implied by the operator.
                    case CurveToVOperator:
                        commandStream[commandStreamLength++] = (byte)'v';
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        break;
                    case CurveToYOperator:
                        commandStream[commandStreamLength++] = (byte)'y';
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        operandsStream[operandsStreamLength++] = path.Points[pointsStart++];
                        break;
                    // Close-path has no operands, so pointsStart does not advance.
                    case ClosePathOperator:
                        commandStream[commandStreamLength++] = (byte)'h';
                        break;
                }
                operatorsStart++;
            }
            target.RemoveStream(commandStream, operandsStream);
        }
    }
}
