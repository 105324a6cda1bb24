/*
 * Builds a rectangle path from a four-value array. It writes four corners and five operator codes
 * into the base path type's buffers and marks both as used from index zero.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class ContextType : ExtensibleGraphicPath
    {
        internal ContextType(double[] parent) : base(8)
        {
            // Corners are (p0,p1), (p2,p1), (p2,p3), (p0,p3); for {0,0,10,5} that gives (0,0),
            // (10,0), (10,5), (0,5).
            points[0] = parent[0];
            points[1] = parent[1];
            points[2] = parent[2];
            points[3] = parent[1];
            points[4] = parent[2];
            points[5] = parent[3];
            points[6] = parent[0];
            points[7] = parent[3];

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

        internal override void UnregisterNetwork()
        {

        }
    }
}
