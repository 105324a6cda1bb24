/*
 * Turns a GraphicPath's operator codes and point values into an array of one-letter commands and a
 * flat array of coordinates, then passes both to ControlList.Allocate. Operators are read from
 * OperatorsStart for OperatorsCount entries, and points are consumed in step from PointsStart.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    internal class NodeType
    {
        public NodeType()
        {

        }

        /// <summary>
        /// commands is sized to OperatorsCount and coordinates to PointsCount. If the operators
        /// need more values than PointsCount, the write past the end of coordinates throws
        /// IndexOutOfRangeException. If they need fewer, coordinates ends with zeros.
        /// </summary>
        internal static void ReduceConnection(MivaFen.Rendering.Core.GraphicPath path, ControlList target)
        {
            byte[] commands = new byte[path.OperatorsCount];
            int commandIndex = 0;
            double[] coordinates = new double[path.PointsCount];
            int coordinateIndex = 0;
            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;
            while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[operatorIndex])
                {
                    // Codes 0 and 1 each take one x,y pair, so a move followed by a line uses four
                    // values.
                    case 0:
                        {
                            commands[commandIndex++] = (byte)'m';
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            break;
                        }
                    case 1:
                        {
                            commands[commandIndex++] = (byte)'l';
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            break;
                        }
                    // Code 2 takes three pairs, which is six values. Codes 3 and 4 take two pairs
                    // each.
                    case 2:
                        {
                            commands[commandIndex++] = (byte)'c';
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            break;
                        }
                    case 3:
                        {
                            commands[commandIndex++] = (byte)'v';
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            break;
                        }
                    case 4:
                        {
                            commands[commandIndex++] = (byte)'y';
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            coordinates[coordinateIndex++] = path.Points[pointIndex++];
                            break;
                        }
                    // Code 5 takes no points. For example, codes 0, 1, 5 give the commands m, l, h
                    // and four coordinates.
                    case 5:
                        {
                            commands[commandIndex++] = (byte)'h';
                            break;
                        }
                }

                // A code outside 0 to 5 writes nothing, so each one leaves an extra zero byte at
                // the end of commands.
                operatorIndex++;
            }

            // Both arrays are passed at their allocated lengths, not trimmed to commandIndex or
            // coordinateIndex.
            target.Allocate(commands, coordinates);
        }
    }
}
