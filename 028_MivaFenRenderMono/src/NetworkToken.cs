/*
 * Builds a closed rectangle path from bounds laid out as [x0, y0, x1, y1], giving four corners and
 * five operator codes.
 */
using System;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    class NetworkToken : ExtensibleGraphicPath
    {
        internal NetworkToken(Double[] bounds) : base(8)
        {
            // Corners run (x0,y0), (x1,y0), (x1,y1), (x0,y1).
            this.points[0] = bounds[0];
            this.points[1] = bounds[1];

            this.points[2] = bounds[2];
            this.points[3] = bounds[1];

            this.points[4] = bounds[2];
            this.points[5] = bounds[3];

            this.points[6] = bounds[0];
            this.points[7] = bounds[3];

            this.pointsCount = this.points.Length;
            this.pointsStart = 0;

            this.operators[0] = 0x0;
            this.operators[1] = 0x1;
            this.operators[2] = 0x1;
            this.operators[3] = 0x1;
            this.operators[4] = 0x5;
            this.operatorsCount = 0x5;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// Overridden with an empty body, so calling it does nothing.
        /// </summary>
        internal override void ViewImage()
        {
        }
    }
}
