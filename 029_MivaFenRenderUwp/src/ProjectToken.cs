/*
 * Builds a fixed four-corner path from a rectangle array, taking entries 0 and 2 as x values and 1
 * and 3 as y values.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class ProjectToken : ExtensibleGraphicPath
    {
        /// <summary>
        /// rectangle needs at least four entries; {0, 0, 10, 20} gives corners (0,0), (10,0),
        /// (10,20), (0,20).
        /// </summary>
        internal ProjectToken(double[] rectangle) : base(8)
        {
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
            // Five operator entries follow the four corners; operatorsCount covers all five.
            operators[0] = 0;
            operators[1] = 1;
            operators[2] = 1;
            operators[3] = 1;
            operators[4] = 5;
            operatorsCount = 5;
            operatorsStart = 0;
        }

        #region Internal methods

        /// <summary>
        /// Does nothing, so the points set in the constructor stay as they are.
        /// </summary>
        internal override void RebuildResource()
        {
        }

        #endregion
    }
}
