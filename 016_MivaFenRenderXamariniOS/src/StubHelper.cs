/*
 * Builds a closed four-corner path from an array [a, b, c, d], giving points (a,b), (c,b), (c,d)
 * and (a,d). For example, [0, 0, 10, 20] becomes (0,0), (10,0), (10,20), (0,20). The array needs
 * at least four elements.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class StubHelper : ExtensibleGraphicPath
    {

        internal StubHelper(double[] previousOutput)
            : base(8)
        {

            this.points[0] = (double)previousOutput[0];
            this.points[1] = (double)previousOutput[1];
            this.points[2] = (double)previousOutput[2];
            this.points[3] = (double)previousOutput[1];
            this.points[4] = (double)previousOutput[2];
            this.points[5] = (double)previousOutput[3];
            this.points[6] = (double)previousOutput[0];
            this.points[7] = (double)previousOutput[3];

            this.pointsCount = this.points.Length;
            this.pointsStart = 0;

            // There are five operator codes for four points: one leading code, three repeated
            // codes and a final code 5.
            this.operators[0] = 0;
            this.operators[1] = 1;
            this.operators[2] = 1;
            this.operators[3] = 1;
            this.operators[4] = 5;

            this.operatorsCount = 5;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// This override has an empty body, so calling it on this path does nothing.
        /// </summary>
        internal override void ShowQueue()
        {
        }
    }
}
