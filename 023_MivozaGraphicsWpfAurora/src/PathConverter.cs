/*
 * Copies a GraphicPath's operators and point values, starting at their Start offsets, into a
 * command byte array and a coordinate array, then hands both to AuroraPath.SetData. Each operator
 * code from 0 to 5 becomes one fixed command byte and consumes 2, 2, 6, 4, 4 or 0 point values in
 * that order. Any other code adds no command and consumes no values.
 */
namespace Mivoza.Graphics.Wpf.Aurora {
    using MivaFen.Rendering.Core;
    
    
    internal class PathConverter {
        public PathConverter() {
        }
        
        internal static void Convert(GraphicPath path, AuroraPath builder) {
            // Sized for one command per operator and one coordinate per stored value. PointsCount
            // counts single numbers, since every point here uses two.
            byte[] commands = new byte[path.OperatorsCount];
            int commandCount = 0;
            double[] coordinates = new double[path.PointsCount];
            int coordinateCount = 0;
            int pointIndex = path.PointsStart;
            int operatorIndex = path.OperatorsStart;
            // Operators are walked in order while pointIndex advances by what each one consumes,
            // so the two sequences must stay in step. Operators 0, 1, 5 use 2 + 2 + 0 = 4 values.
            while ((operatorIndex < (path.OperatorsStart + path.OperatorsCount))) {
                switch (path.Operators[operatorIndex]) {
                    case 0:
                        commands[commandCount++] = ((byte)(109));
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        break;
                    case 1:
                        commands[commandCount++] = ((byte)(108));
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        break;
                    case 2:
                        // Code 2 consumes three points, six values in all.
                        commands[commandCount++] = ((byte)(99));
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        break;
                    case 3:
                        // Codes 3 and 4 both consume two points but map to different command
                        // bytes.
                        commands[commandCount++] = ((byte)(118));
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        break;
                    case 4:
                        commands[commandCount++] = ((byte)(121));
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        coordinates[coordinateCount++] = path.Points[pointIndex++];
                        break;
                    case 5:
                        // Code 5 consumes no coordinates.
                        commands[commandCount++] = ((byte)(104));
                        break;
                }
                operatorIndex = (operatorIndex + 1);
            }
            builder.SetData(commands, coordinates);
        }
    }
}
