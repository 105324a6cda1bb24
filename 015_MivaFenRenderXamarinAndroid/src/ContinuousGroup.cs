/*
 * Filter kernels for ClientSite: each one sets its radius in lockHeader, read through
 * ReduceTeltanex, and UnregisterIcon returns the weight at distance x.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// The base kernel has radius 0 and returns x itself.
    /// </summary>
    internal class EmulatorSet
    {
        protected double lockHeader;

        public EmulatorSet()
        {
        }

        internal double ReduceTeltanex
        {
            get
            {
                return this.lockHeader;
            }
        }

        internal virtual double UnregisterIcon(double x)
        {
            return x;
        }
    }

    /// <summary>
    /// Triangle kernel of radius 1: weight 1 at the centre, falling linearly to 0 at distance 1.
    /// </summary>
    internal class ConditionSerializer : EmulatorSet
    {
        internal ConditionSerializer()
        {
            this.lockHeader = 1.0;
        }

        internal override double UnregisterIcon(double x)
        {
            return 1.0 - x;
        }
    }

    internal class ConnectionDesigner : EmulatorSet
    {
        internal ConnectionDesigner()
        {
            this.lockHeader = 2.0;
        }

        /// <summary>
        /// Cubic B-spline of radius 2 built from truncated cubes: 2/3 at x 0, 1/6 at x 1, and 0
        /// from x 2 on.
        /// </summary>
        internal override double UnregisterIcon(double x)
        {
            return 0.16666666666666666 * (this.PositiveCube(x + 2.0) - 4.0 * this.PositiveCube(x + 1.0) + 6.0 * this.PositiveCube(x) - 4.0 * this.PositiveCube(x - 1.0));
        }

        private double PositiveCube(double x)
        {
            if (x <= 0.0)
            {
                return 0.0;
            }
            return x * x * x;
        }
    }
}
