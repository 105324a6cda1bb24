/*
 * Closed rectangular path built from a four-value coordinate array, with an empty UncheckSelection
 * override.
 */
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Uwp
{
    internal class EditorQueue : ExtensibleGraphicPath
    {
        internal EditorQueue(double[] coordinates)
            : base(8)
        {
            // Corners go (c0,c1), (c2,c1), (c2,c3), (c0,c3). For example, [0,0,10,5] gives (0,0),
            // (10,0), (10,5), (0,5), drawn as one move, three lines and a close.
            points[0] = coordinates[0];
            points[1] = coordinates[1];
            points[2] = coordinates[2];
            points[3] = coordinates[1];
            points[4] = coordinates[2];
            points[5] = coordinates[3];
            points[6] = coordinates[0];
            points[7] = coordinates[3];
            pointsCount = points.Length;
            pointsStart = 0;
            operators[0] = PdfOperatorType.Move;
            operators[1] = PdfOperatorType.Line;
            operators[2] = PdfOperatorType.Line;
            operators[3] = PdfOperatorType.Line;
            operators[4] = PdfOperatorType.Close;
            operatorsCount = 5;
            operatorsStart = 0;
        }

        internal override void UncheckSelection()
        {
        }
    }

}
