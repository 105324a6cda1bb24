/*
 * Converts the operator and coordinate slice of a GraphicPath into new compact arrays and passes
 * them to a StoreTree through Join. Each source operator code from 0 to 5 becomes a byte code, and
 * a fixed number of coordinates is copied in step with it, so the point cursor only advances as
 * operators consume values.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class RegistryCollection
    {
        internal static void SelectToolbar(GraphicPath path, StoreTree target)
        {
            // Both arrays are sized to the full slice counts; an operator code outside 0 to 5
            // writes nothing and leaves a trailing zero slot, and copied points fill the points
            // array only as far as the operators consume them.
            byte[] operators = new byte[path.OperatorsCount];
            int operatorIndex = 0;
            double[] points = new double[path.PointsCount];
            int pointIndex = 0;
            // Example: operators [0, 1, 5] with four doubles yield operators [109, 108, 104] and
            // all four points, since 0 and 1 take two each and 5 takes none.
            int sourcePoint = path.PointsStart;
            int sourceOperator = path.OperatorsStart;
            while (sourceOperator < path.OperatorsStart + path.OperatorsCount)
            {
                switch (path.Operators[sourceOperator])
                {
                    case (0):
                        operators[operatorIndex++] = 109;
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    case (1):
                        operators[operatorIndex++] = 108;
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    case (2):
                        // Code 2 carries three coordinate pairs, six doubles in all.
                        operators[operatorIndex++] = 99;
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    case (3):
                        // Codes 3 and 4 each carry two coordinate pairs.
                        operators[operatorIndex++] = 118;

                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];

                        break;
                    case (4):
                        operators[operatorIndex++] = 121;
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        points[pointIndex++] = path.Points[sourcePoint++];
                        break;
                    case (5):
                        operators[operatorIndex++] = 104;
                        break;
                }
                sourceOperator++;
            }

            // Join receives the arrays even when unknown operators left unused slots at their
            // ends.
            target.Join(operators, points);
        }

    }
}
