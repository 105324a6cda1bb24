/*
 * Builds a fixed path tracing the rectangle whose x values are rect[0] and rect[2] and whose y
 * values are rect[1] and rect[3].
 */
namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.Core;

    internal class LineConverter : ExtensibleGraphicPath
    {
        internal LineConverter(double[] rect)
            : base(8)
        {
            // The corners run (rect[0], rect[1]), (rect[2], rect[1]), (rect[2], rect[3]),
            // (rect[0], rect[3]); one operator 0 and three operators 1 cover the points, and
            // operator 5 ends the path.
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

            operators[0] = (byte)0;
            operators[1] = (byte)1;
            operators[2] = (byte)1;
            operators[3] = (byte)1;
            operators[4] = (byte)5;

            operatorsCount = 5;
            operatorsStart = 0;
        }

        internal override void OrderStore()
        {
        }
    }
}
