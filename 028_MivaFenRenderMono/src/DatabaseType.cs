/*
 * Builds a fixed path through the four corners of a rectangle given as four numbers. Its
 * QuoteAspect override does nothing.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono {
    internal class DatabaseType : ExtensibleGraphicPath {
        internal DatabaseType(double[] rectangle)
            : base(8) {
            // Corners go (r0,r1), (r2,r1), (r2,r3), (r0,r3). For {10, 20, 30, 40} that is (10,20),
            // (30,20), (30,40), (10,40). The array needs at least four elements.
            points[0] = rectangle[0];
            points[1] = rectangle[1];
            points[2] = rectangle[2];
            points[3] = rectangle[1];
            points[4] = rectangle[2];
            points[5] = rectangle[3];
            points[6] = rectangle[0];
            points[7] = rectangle[3];

            pointsCount = points.Length;
            pointsStart = 0;

            // There are five operator codes: 0 for the first corner, 1 for each of the next three,
            // then a final 5.
            operators[0] = 0;
            operators[1] = 1;
            operators[2] = 1;
            operators[3] = 1;
            operators[4] = 5;

            operatorsCount = 5;
            operatorsStart = 0;
        }

        internal override void QuoteAspect() {
        }
    }
}
