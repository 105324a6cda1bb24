/*
 * Builds a closed four-corner rectangle path from an array holding two x values and two y values.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class WindowManager : ExtensibleGraphicPath
    {
        /// <summary>
        /// rect is read as x0, y0, x1, y1 and must have at least four entries. The corners go
        /// (x0,y0), (x1,y0), (x1,y1), (x0,y1), so {0,0,10,5} gives (0,0), (10,0), (10,5), (0,5).
        /// </summary>
        internal WindowManager(double[] rect)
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

            // One MoveTo, three LineTo and a ClosePath use the four point pairs in order, and the
            // close joins the last corner back to the first.
            this.operators[0] = (int)ExtensiblePdfGraphicPathOperator.MoveTo;
            this.operators[1] = (int)ExtensiblePdfGraphicPathOperator.LineTo;
            this.operators[2] = (int)ExtensiblePdfGraphicPathOperator.LineTo;
            this.operators[3] = (int)ExtensiblePdfGraphicPathOperator.LineTo;
            this.operators[4] = (int)ExtensiblePdfGraphicPathOperator.ClosePath;
            this.operatorsCount = 5;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// The override has an empty body, so calling it leaves this path unchanged.
        /// </summary>
        internal override void BuildDomain()
        {
        }
    }
}
