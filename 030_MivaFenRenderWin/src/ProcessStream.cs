/*
 * Builds a fixed four-corner path from rect given as x1, y1, x2, y2, with the points in the order
 * (x1,y1), (x2,y1), (x2,y2), (x1,y2).
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class ProcessStream : ExtensibleGraphicPath
    {
        internal ProcessStream(double[] rect)
            : base(8)
        {
            this.points[0] = rect[0];
            this.points[1] = rect[1];
            this.points[2] = rect[2];
            this.points[3] = rect[1];
            this.points[4] = rect[2];
            this.points[5] = rect[3];
            this.points[6] = rect[0];
            this.points[7] = rect[3];
            this.pointsCount = this.points.Length;
            this.pointsStart = 0;
            // Five operator codes for four points: one code for the first point, a shared code for
            // the next three, and a fifth, final code.
            this.operators[0] = 0;
            this.operators[1] = 1;
            this.operators[2] = 1;
            this.operators[3] = 1;
            this.operators[4] = 5;
            this.operatorsCount = 5;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// Overridden with an empty body, so calling it leaves the preset points and operators
        /// unchanged.
        /// </summary>
        internal override void FreeSelection()
        {
        }
    }
}
