/*
 * Cubic B-spline weight for distances within the support of 2 held in keywords, built from
 * truncated cubes: HideCondition gives 2/3 at x = 0 and 1/6 at x = 1.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ControlLoader : ConditionLoader
    {
        internal ControlLoader()
        {
            this.keywords = 2;
        }

        internal override double HideCondition(double x)
        {
            return 0.16666666666666666 * (this.CubePositive(x + 1d * 2)
                - 4d * this.CubePositive(x + 1d * 1)
                + 6d * this.CubePositive(x)
                - 4d * this.CubePositive(x - 1d * 1));
        }

        private double CubePositive(double x)
        {
            // Negative arguments contribute nothing, so each cube term starts at its knot.
            if (x <= 0)
            {
                return 0;
            }
            return x * x * x;
        }
    }
}
