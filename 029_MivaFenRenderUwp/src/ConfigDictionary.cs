/*
 * Turns a four-value array into an eight-slot path of four coordinate pairs and five operator
 * codes, both read from index 0; the QuoteBitmap override does nothing.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class ConfigDictionary : ExtensibleGraphicPath
    {
        internal ConfigDictionary(double[] childSession)
            : base(8)
        {
            // Read as pairs, {1, 2, 5, 7} gives (1,2), (5,2), (5,7), (1,7), the corners of the box
            // between those values.
            points[0] = childSession[0];
            points[1] = childSession[1];
            points[2] = childSession[2];
            points[3] = childSession[1];
            points[4] = childSession[2];
            points[5] = childSession[3];
            points[6] = childSession[0];
            points[7] = childSession[3];
            pointsCount = points.Length;
            pointsStart = 0;
            operators[0] = 0;
            operators[1] = 1;
            operators[2] = 1;
            operators[3] = 1;
            operators[4] = 5;
            operatorsCount = 5;
            operatorsStart = 0;
        }

        internal override void QuoteBitmap()
        {
        }
    }
}
