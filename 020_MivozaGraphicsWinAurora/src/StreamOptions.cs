/*
 * Converts a slice of a path's operator and point arrays into two flat arrays and hands both to
 * the outline in a single AddOutline call. One array gets one command byte per operator, and the
 * other gets the point values that operator consumes, in the same order. The instance has no
 * state, and only the static method does any work.
 */
namespace Mivoza.Graphics.Win.Aurora {
    internal class StreamOptions {
        public StreamOptions() {
        
        }
        internal static void ListClient(MivaFen.Rendering.Core.GraphicPath path, GroupHelper outline) {
        // The arrays are sized to the slice counts, so any command or coordinate slot that the
        // loop never writes stays zero.
        byte[] commands = new byte[path.OperatorsCount];
        int commandIndex = 0;
        double[] coordinates = new double[path.PointsCount];
        int coordinateIndex = 0;
        // Reading starts at the slice offsets while writing starts at zero, so the output arrays
        // hold only this path's slice.
        int pointIndex = path.PointsStart;
        int operatorIndex = path.OperatorsStart;
        while (operatorIndex < path.OperatorsStart + path.OperatorsCount)
        {
            // The operator code sets how many point values follow. Codes 0 and 1 take two, 2 takes
            // six, 3 and 4 take four, and 5 takes none. For example, operators 0, 2, 5 give three
            // commands and eight coordinates.
            switch (path.Operators[operatorIndex])
            {
            case 0:
                commands[commandIndex++] = 109;
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                break;
            case 1:
                commands[commandIndex++] = 108;
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                break;
            case 2:
                commands[commandIndex++] = 99;
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                break;
            case 3:
                commands[commandIndex++] = 118;
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                break;
            case 4:
                commands[commandIndex++] = 121;
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                coordinates[coordinateIndex++] = path.Points[pointIndex++];
                break;
            // Code 5 reads no points, so the point cursor stays where it is for the next operator.
            case 5:
                commands[commandIndex++] = 104;
                break;
            }
            // This advances for every operator, including codes outside 0 to 5, which write
            // nothing and consume no points.
            operatorIndex++;
        }
        // The outline receives both arrays as they are, and they are built fresh on each call.
        outline.AddOutline(commands, coordinates);
        }
    }
}
