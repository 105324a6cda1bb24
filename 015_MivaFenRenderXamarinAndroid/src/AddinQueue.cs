/*
 * Builds a closed rectangle path from a four-value array read as x0, y0, x1, y1, tracing the
 * corners (x0,y0), (x1,y0), (x1,y1), (x0,y1) with one move, three lines and a close.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Rendering.Core;

    internal class AddinQueue : ExtensibleGraphicPath
    {
        internal AddinQueue(double[] rectangle) : base(8)
        {
            this.points[0] = rectangle[0];
            this.points[1] = rectangle[1];

            this.points[2] = rectangle[2];
            this.points[3] = rectangle[1];

            this.points[4] = rectangle[2];
            this.points[5] = rectangle[3];

            this.points[6] = rectangle[0];
            this.points[7] = rectangle[3];

            this.pointsCount = this.points.Length;
            this.pointsStart = 0;

            this.operators[0] = MOVE_TO;
            this.operators[1] = LINE_TO;
            this.operators[2] = LINE_TO;
            this.operators[3] = LINE_TO;
            this.operators[4] = CLOSE_PATH;
            this.operatorsCount = 5;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// Empty, so the close the base class appends is not added a second time.
        /// </summary>
        internal override void EnableMenu()
        {
        }
    }
}
