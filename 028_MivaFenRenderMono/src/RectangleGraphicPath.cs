/*
 * Turns a four-number rectangle into a fixed closed path by writing its corner points and operator
 * codes straight into the base class's buffers.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class RectangleGraphicPath : ExtensibleGraphicPath
    {
        internal RectangleGraphicPath(double[] rect)
            : base(8)
        {
            // Corners are traced from rect[0..3] in order; for {0, 0, 10, 5} the pairs become
            // (0,0), (10,0), (10,5), (0,5). rect must hold at least four values.
            points[0] = rect[0];
            points[1] = rect[1];

            points[2] = rect[2];
            points[3] = rect[1];

            points[4] = rect[2];
            points[5] = rect[3];

            points[6] = rect[0];
            points[7] = rect[3];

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

        internal override void SearchToolbox() { }
    }
}
