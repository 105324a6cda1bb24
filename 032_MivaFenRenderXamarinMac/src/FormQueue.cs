/*
 * Builds a closed rectangle directly in eight-slot arrays: shift {x0, y0, x1, y1} gives corners
 * (x0,y0), (x1,y0), (x1,y1), (x0,y1), joined by m, l, l, l, h.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    class FormQueue : ExtensibleGraphicPath
    {

        internal FormQueue(double[] shift) : base(8)
        {
            points[0] = shift[0];
            points[1] = shift[1];
            points[2] = shift[2];
            points[3] = shift[1];
            points[4] = shift[2];
            points[5] = shift[3];
            points[6] = shift[0];
            points[7] = shift[3];
            pointsCount = points.Length;
            pointsStart = 0;

            operators[0] = MOVE_TO;
            operators[1] = LINE_TO;
            operators[2] = LINE_TO;
            operators[3] = LINE_TO;
            operators[4] = CLOSE_PATH;
            operatorsCount = 5;
            operatorsStart = 0;
        }

        /// <summary>
        /// Left empty, so closing this path appends no second CLOSE_PATH.
        /// </summary>
        internal override void PrintServer()
        {
        }
    }
}
