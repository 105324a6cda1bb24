/*
 * Builds a closed rectangle path from a bounds array read as x0, y0, x1, y1, which needs at least
 * four entries.
 */
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Win
{
    internal class FormConverter : ExtensibleGraphicPath
    {
        internal FormConverter(double[] bounds) : base(8)
        {
            // Corners run (x0,y0), (x1,y0), (x1,y1), (x0,y1), one x/y pair per two slots.
            this.points[0] = bounds[0];
            this.points[1] = bounds[1];
            this.points[2] = bounds[2];
            this.points[3] = bounds[1];
            this.points[4] = bounds[2];
            this.points[5] = bounds[3];
            this.points[6] = bounds[0];
            this.points[7] = bounds[3];
            this.pointsCount = this.points.Length;
            this.pointsStart = 0;
            // One operator per corner, followed by a final code 5.
            this.operators[0] = 0;
            this.operators[1] = 1;
            this.operators[2] = 1;
            this.operators[3] = 1;
            this.operators[4] = 5;
            this.operatorsCount = 5;
            this.operatorsStart = 0;
        }

        internal override void FindFunction()
        {
        }
    }
}
