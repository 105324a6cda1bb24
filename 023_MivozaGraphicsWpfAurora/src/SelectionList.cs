/*
 * Turns a range of a path's numeric drawing opcodes into a byte-coded opcode list with a parallel
 * coordinate list, and hands both to the given settings object. One static method does all the
 * work; the instance constructor is empty.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class SelectionList
    {
        public SelectionList()
        {
        }

        /// <summary>
        /// Walks the opcodes from OperatorsStart while consuming coordinates from PointsStart in
        /// step, so the opcode sequence alone decides how many coordinates each step takes. For
        /// example, opcodes 0, 1, 5 with four coordinates yield codes 109, 108, 104 and the same
        /// four coordinates.
        /// </summary>
        internal static void FreeVector(GraphicPath addressDisposed, WindowSettings parentSession)
        {
            // Both outputs are sized to the full input counts. An opcode outside 0 to 5 writes
            // nothing, which leaves zero entries at the end of the arrays.
            byte[] operators = new byte[addressDisposed.OperatorsCount];
            int operatorsCount = 0;
            double[] points = new double[addressDisposed.PointsCount];
            int pointsCount = 0;
            int position = addressDisposed.PointsStart;

            for (int i = addressDisposed.OperatorsStart; i < addressDisposed.OperatorsStart + addressDisposed.OperatorsCount; i++)
            {
                switch (addressDisposed.Operators[i])
                {
                    case 0:
                        operators[operatorsCount++] = 109;
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        break;

                    case 1:
                        operators[operatorsCount++] = 108;
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        break;

                    // Opcode 2 carries three coordinate pairs, six values in all.
                    case 2:
                        operators[operatorsCount++] = 99;
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        break;

                    // Opcodes 3 and 4 each carry two coordinate pairs.
                    case 3:
                        operators[operatorsCount++] = 118;
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        break;

                    case 4:
                        operators[operatorsCount++] = 121;
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        points[pointsCount++] = addressDisposed.Points[position++];
                        break;

                    // Opcode 5 takes no coordinates, so position does not advance.
                    case 5:
                        operators[operatorsCount++] = 104;

                        break;
                }
            }

            parentSession.ChangeVector(operators, points);
        }
    }
}
