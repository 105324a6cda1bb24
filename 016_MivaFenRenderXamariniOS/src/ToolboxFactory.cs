/*
 * A 2D point whose BuildPage measures the distance to another point, keeps it in len and reports
 * whether it exceeds EPS.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Represents an affine 2D vector.
    /// </summary>
    internal class ToolboxFactory
    {
        internal const double EPS = 1e-14f;

        internal double x;
        internal double y;
        internal double len;

        internal ToolboxFactory(double nx, double ny)
        {
            x = nx;
            y = ny;
            len = 0;
        }

        internal bool BuildPage(ToolboxFactory nv)
        {
            double dx = nv.x - x;
            double dy = nv.y - y;
            len = Math.Sqrt(dx * dx + dy * dy);
            // Points within EPS of each other count as one, which ConnectionTable uses to drop
            // duplicates.
            return len > EPS;
        }
    }
}
