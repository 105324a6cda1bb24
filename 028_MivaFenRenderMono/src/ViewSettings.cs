/*
 * Evaluates a piecewise cubic kernel built from truncated cubes, each cube counting only for a
 * positive argument.
 */
namespace MivaFen.Render.Mono
{
    internal class ViewSettings : QueueLayout
    {
        internal ViewSettings()
            : base()
        {
            dataSet = 2;
        }

        internal override double DeleteDomain(double x)
        {
            // At x = 0 the terms are 8 - 4 * 1 + 0 - 0 = 4, so the value is 4 / 6 = 2/3; for x <=
            // -2 every term is 0.
            return (1.0 / 6.0) * (Cube(x + 2)
                - 4 * Cube(x + 1) + 6 * Cube(x)
                - 4 * Cube(x - 1));
        }

        private double Cube(double x)
        {
            // Non-positive arguments give 0, which makes each term switch on only past its knot.
            if (!(x <= 0))
                return x * x * x;

            return 0;
        }
    }
}
