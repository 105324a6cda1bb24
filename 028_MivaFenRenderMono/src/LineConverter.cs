/*
 * Builds a fixed closed rectangle path from bounds given as x0, y0, x1, y1.
 */
namespace MivaFen.Render.Mono
{
    using MivaFen.Rendering.Core;

    internal class LineConverter : ExtensibleGraphicPath
    {
        #region methods
        internal LineConverter(double[] bounds)
            : base(8)
        {
            // The corners are (x0,y0), (x1,y0), (x1,y1), (x0,y1). For example, bounds {0,0,10,5}
            // give (0,0), (10,0), (10,5), (0,5).
            points[0] = bounds[0];
            points[1] = bounds[1];

            points[2] = bounds[2];
            points[3] = bounds[1];

            points[4] = bounds[2];
            points[5] = bounds[3];

            points[6] = bounds[0];
            points[7] = bounds[3];

            pointsCount = points.Length;

            pointsStart = 0;

            // There are five operator codes for four points: 0 for the first point, 1 for each of
            // the next three, and a final 5.
            operators[0] = 0;
            operators[1] = 1;
            operators[2] = 1;
            operators[3] = 1;
            operators[4] = 5;

            operatorsCount = 5;

            operatorsStart = 0;
        }

        /// <summary>
        /// Overridden to do nothing, so the prebuilt rectangle is left as it is.
        /// </summary>
        internal override void SortAddin()
        {
            return;
        }
        #endregion
    }
}
