/*
 * Turns a four-number rectangle into a four-corner ExtensibleGraphicPath by filling the inherited
 * point and operator arrays directly and setting their counts and start offsets.
 */
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class BitmapType : ExtensibleGraphicPath
    {
        internal BitmapType(double[] rectangle)
            : base(8)
        {
            // The rectangle needs four entries; {10,20,110,70} gives corners (10,20), (110,20),
            // (110,70), (10,70).
            points[0] = rectangle[0];
            points[1] = rectangle[1];
            points[2] = rectangle[2];
            points[3] = rectangle[1];
            points[4] = rectangle[2];
            points[5] = rectangle[3];
            points[6] = rectangle[0];
            points[7] = rectangle[3];

            pointsCount = points.Length;
            pointsStart = 0;

            operators[0] = 0;
            operators[1] = 1;
            operators[2] = 1;
            operators[3] = 1;
            operators[4] = 5;

            operatorsCount = 5;
            operatorsStart = 0;
        }

        internal override void PrintResource()
        {
        }
    }
}
