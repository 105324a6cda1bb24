/*
 * Builds a closed rectangular path from a bounds array read as x1, y1, x2, y2, so that array needs
 * at least four elements.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{

    internal class SymbolInfo : ExtensibleGraphicPath
    {
        internal SymbolInfo(double[] bounds)
            : base(8)
        {
            // The corners are stored in order (x1,y1), (x2,y1), (x2,y2), (x1,y2).
            points[0] = bounds[0]; points[1] = bounds[1];
            points[2] = bounds[2]; points[3] = bounds[1];
            points[4] = bounds[2]; points[5] = bounds[3];
            points[6] = bounds[0]; points[7] = bounds[3];
            pointsCount = points.Length;
            // There is one operator for each of the four corners plus a fifth one, code 5, making
            // five in all.
            pointsStart = 0; operators[0] = (byte)0; operators[1] = (byte)1;
            operators[2] = (byte)1; operators[3] = (byte)1; operators[4] = (byte)5;
            operatorsCount = 5; operatorsStart = 0;
        }

        internal override void BatchBuildOutline() { }

    }
}
