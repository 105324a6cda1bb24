/*
 * Flattens one slice of a GraphicPath into two new arrays and hands them to an AssistantManager.
 * The slice is the operator codes from OperatorsStart for OperatorsCount entries, and the
 * coordinates from PointsStart. Each numeric operator code 0 to 5 becomes one ASCII letter byte.
 * The coordinate doubles that code owns are copied in order into a flat array. Both arrays then go
 * to DetachTeltanex in a single call.
 */
using MivaFen.Rendering.Core;
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class StubProvider
    {
        public StubProvider()
        {
        }
        /// <summary>
        /// Two read cursors walk the source arrays while two write cursors fill the new ones. Each
        /// code moves the point cursor by its own number of doubles, for example codes 0, 2, 5 read
        /// 2 + 6 + 0 = 8 doubles and write "m", "c", "h".
        /// </summary>
        internal static void EnableTextFile(GraphicPath path, AssistantManager target)
        {
            // Holds one byte per source operator; a code outside 0 to 5 writes nothing, so its
            // slot is left as byte 0.
            byte[] operators = new byte[path.OperatorsCount];
            int operatorIndex = 0;

            // Sized to PointsCount, so PointsCount must equal the total doubles the operators
            // consume or the copy runs past an array end.
            double[] points = new double[path.PointsCount];
            int pointIndex = 0;

            // Reads start at the slice offsets, while writes into the new arrays start at index 0.
            int pointNum = path.PointsStart;
            int operCnt = path.OperatorsStart;
            while (operCnt < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operCnt])
                {
                    case 0:
                        operators[operatorIndex++] = (byte)'m';
                        points[pointIndex++] = path.Points[pointNum++];
                        points[pointIndex++] = path.Points[pointNum++];
                        break;
                    case 1:
                        operators[operatorIndex++] = (byte)'l';
                        points[pointIndex++] = path.Points[pointNum++];
                        points[pointIndex++] = path.Points[pointNum++];
                        break;
                    case 2:
                        // Code 2 copies three x,y pairs, which is six doubles.
                        operators[operatorIndex++] = (byte)'c';
                        points[pointIndex++] = path.Points[pointNum++];
                        points[pointIndex++] = path.Points[pointNum++];

                        points[pointIndex++] = path.Points[pointNum++];
                        points[pointIndex++] = path.Points[pointNum++];

                        points[pointIndex++] = path.Points[pointNum++];
                        points[pointIndex++] = path.Points[pointNum++];
                        break;

                    case 3:
                        // Codes 3 and 4 each copy two x,y pairs.
                        operators[operatorIndex++] = (byte)'v';
                        points[pointIndex++] = path.Points[pointNum++];
                        points[pointIndex++] = path.Points[pointNum++];

                        points[pointIndex++] = path.Points[pointNum++];
                        points[pointIndex++] = path.Points[pointNum++];
                        break;

                    case 4:
                        operators[operatorIndex++] = (byte)'y';

                        points[pointIndex++] = path.Points[pointNum++];
                        points[pointIndex++] = path.Points[pointNum++];

                        points[pointIndex++] = path.Points[pointNum++];
                        points[pointIndex++] = path.Points[pointNum++];
                        break;

                    case 5:
                        // Code 5 consumes no coordinates.
                        operators[operatorIndex++] = (byte)'h';
                        break;
                }
                operCnt++;
            }

            target.DetachTeltanex(operators, points);
        }
    }

}
