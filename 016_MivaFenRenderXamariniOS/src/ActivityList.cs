/*
 * Supplies the cubic B-spline weight at distance i as 1/6·(f(i+2) − 4f(i+1) + 6f(i) − 4f(i−1)),
 * with f(t)=t³ for positive t and 0 otherwise; at i=0 the weight is 4/6.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ActivityList : QueueResolver
    {
        internal ActivityList()
        {
            this.syncObjectCollection = 2d;
        }

        internal override double ToggleOptions(double i)
        {
            return 1d / 6d * (this.ResolveCommand(i + 2d) - (4d * this.ResolveCommand(i + 1d)) + (6d * this.ResolveCommand(i)) - (4d * this.ResolveCommand(i - 1d)));
        }

        private double ResolveCommand(double t)
        {
            return t <= 0d ? 0d : t * t * t;
        }
    }
}
