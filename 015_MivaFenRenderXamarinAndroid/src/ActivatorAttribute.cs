/*
 * Computes a cubic weight for distance x from cubes that treat non-positive arguments as zero: x =
 * 0 gives 4/6, x = ±1 gives 1/6 and x = 2 gives 0.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ActivatorAttribute : TreeNodeTree
    {
        internal ActivatorAttribute()
        {
            lockID = 2;
        }

        internal override double AllocateOptions(double x)
        {
            return (1.0 / 6) * (Cube(x + 2) - 4 * Cube(x + 1) + 6 * Cube(x) - 4 * Cube(x - 1));
        }

        private double Cube(double x)
        {
            if(!(x <= 0))
            {
                return x * x * x;
            }

            return 0;
        }
    }
}
