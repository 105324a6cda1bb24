/*
 * Builds a four-corner path from two opposite corners given as data[0..3], read as x0, y0, x1, y1.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    internal class DeviceRgb24ThreadPath : ExtensibleGraphicPath
    {
        internal DeviceRgb24ThreadPath(double[] data)
          : base(8)
        {
            // The corners go (x0,y0), (x1,y0), (x1,y1), (x0,y1) in that order, so data must hold
            // at least four values.
            points[0] = data[0];
            points[1] = data[1];

            points[2] = data[2];
            points[3] = data[1];

            points[4] = data[2];
            points[5] = data[3];

            points[6] = data[0];
            points[7] = data[3];

            pointsCount = points.Length;
            pointsStart = 0;

            // Five operator codes go with the four points: 0, then 1 three times, then 5, matching
            // operatorsCount.
            operators[0] = 0;
            operators[1] = 1;
            operators[2] = 1;
            operators[3] = 1;
            operators[4] = 5;

            operatorsCount = 5;
            operatorsStart = 0;

        }

        internal override void PrintActivity()
        {
            //Intentionally left empty
        }
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
