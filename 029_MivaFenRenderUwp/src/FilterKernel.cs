namespace MivaFen.Render.Uwp
{
    internal class FilterKernel
    {
        protected double radius;
        internal double Radius => radius;

        internal virtual double GetWeight(double x)
        {
            return x;
        }
    }


    internal class TriangleFilterKernel : FilterKernel
    {
        internal TriangleFilterKernel()
        {
            radius = 1.0;
        }

        internal override double GetWeight(double x)
        {
            return 1.0 - x;
        }
    }


    internal class BSplineFilterKernel : FilterKernel
    {
        internal BSplineFilterKernel()
        {
            radius = 2.0;
        }

        internal override double GetWeight(double x)
        {
            return (double)1 / (double)6 * (PositiveCube(x + 2) - 4 * PositiveCube(x + 1) + 6 * PositiveCube(x) - 4 * PositiveCube(x - 1));
        }

        private double PositiveCube(double x)
        {
            return (x <= 0) ? (0) : (x * x * x);
        }

    }
}
