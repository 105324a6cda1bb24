/*
 * Builds a closed four-corner path from a four-number array, with x values at indices 0 and 2 and
 * y values at indices 1 and 3.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class TextFileEventArgs : ExtensibleGraphicPath
    {
        internal TextFileEventArgs(double[] rectangle)
        : base(8)
        {

            // For [0,0,10,5] the corners are (0,0), (10,0), (10,5) and (0,5), in that order.
            this.points[0] = rectangle[0];
            this.points[1] = rectangle[1];
            this.points[2] = rectangle[2];
            this.points[3] = rectangle[1];
            this.points[4] = rectangle[2];
            this.points[5] = rectangle[3];
            this.points[6] = rectangle[0];
            this.points[7] = rectangle[3];
            this.pointsCount = points.Length;
            this.pointsStart = 0;

            // Four points need five operators: one MoveTo, three LineTo and a ClosePath back to
            // the first corner.
            this.operators[0] = (byte)PdfGraphicPathOperator.MoveTo;
            this.operators[1] = (byte)PdfGraphicPathOperator.LineTo;
            this.operators[2] = (byte)PdfGraphicPathOperator.LineTo;
            this.operators[3] = (byte)PdfGraphicPathOperator.LineTo;
            this.operators[4] = (byte)PdfGraphicPathOperator.ClosePath;

            this.operatorsCount = 5;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// Empty override, so this call leaves the rectangle path unchanged.
        /// </summary>
        internal override void UnregisterBuilder()
        {

        }
    }
}
