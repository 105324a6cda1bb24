/*
 * A closed rectangle path written straight into exact-size buffers: corners (x0,y0), (x1,y0),
 * (x1,y1), (x0,y1) with a move, three lines and a close, the same layout as
 * GraphicPath.FromRectangle, so AsRectangle recognises it.
 */
using SD = System.Diagnostics;

namespace MivaFen.Render.Uwp
{
    internal class RectanglePath : MivaFen.Rendering.Core.ExtensibleGraphicPath
    {
        /// <summary>
        /// base(8) allocates 8 coordinates and 8 opcode bytes, of which 5 are used.
        /// </summary>
        internal RectanglePath(double[] rect)
            : base(8)
        {
            points[0] = rect[0]; points[1] = rect[1];
            points[2] = rect[2]; points[3] = rect[1];
            points[4] = rect[2]; points[5] = rect[3];
            points[6] = rect[0]; points[7] = rect[3];
            pointsCount = points.Length;
            pointsStart = 0;
            operators[0] = 0;
            operators[1] = operators[2] = operators[3] = 1; operators[4] = 5;
            operatorsCount = 5;
            operatorsStart = 0;
        }

        internal override void ClosePath()
        {
            // This path is already closed and must not be closed again.
        }
    }
}
