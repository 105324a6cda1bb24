/*
 * Builds a closed rectangle path from bounds given as x1, y1, x2, y2, so bounds must hold at least
 * four values.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS;

internal class XmlFileSerializer : ExtensibleGraphicPath
{
    internal XmlFileSerializer(double[] bounds)
        : base(8)
    {
        // The corners run (x1,y1), (x2,y1), (x2,y2), (x1,y2). They are opened by BeginFigure,
        // joined by three LineTo operators and closed by CloseSubpath.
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


        operators[0] = XmlPathOperator.BeginFigure;
        operators[1] = XmlPathOperator.LineTo;
        operators[2] = XmlPathOperator.LineTo;
        operators[3] = XmlPathOperator.LineTo;
        operators[4] = XmlPathOperator.CloseSubpath;

        operatorsCount = 5;
        operatorsStart = 0;
    }

    internal override void BatchBuildActivator()
    {
    }
}
