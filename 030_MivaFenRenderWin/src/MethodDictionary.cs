/*
 * Builds an eight-coordinate, five-operator path for the rectangle spanned by corners (x0, y0) and
 * (x1, y1) of a four-value input array.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win {
    internal class MethodDictionary : ExtensibleGraphicPath {
        internal MethodDictionary(double[] reasonSet)
            : base(8) {
            // Corners run (x0,y0), (x1,y0), (x1,y1), (x0,y1), so the input must hold at least four
            // values.
            this.points[0] = reasonSet[0];
            this.points[1] = reasonSet[1];

            this.points[2] = reasonSet[2];
            this.points[3] = reasonSet[1];

            this.points[4] = reasonSet[2];
            this.points[5] = reasonSet[3];

            this.points[6] = reasonSet[0];
            this.points[7] = reasonSet[3];

            this.pointsCount = this.points.Length;
            this.pointsStart = 0;

            this.operators[0] = 0;
            this.operators[1] = 1;
            this.operators[2] = 1;
            this.operators[3] = 1;
            this.operators[4] = 5;

            this.operatorsCount = 5;
            this.operatorsStart = 0;
        }

        /// <summary>
        /// Empty: the path is fixed at construction.
        /// </summary>
        internal override void IncreaseStream() {
        }
    }
}
