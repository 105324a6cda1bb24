/*
 * A 2D point that can measure and record its distance to another point.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DatabaseProvider
    {
        internal const double eps = 9.9999998245167E-15;
        internal double x;
        internal double y;
        internal double distanceTo;

        internal DatabaseProvider(double x, double y)
        {
            this.x = x;
            this.y = y;
            distanceTo = 0.0;
        }

        /// <summary>
        /// Stores the distance to pt2 in distanceTo and returns true only if it exceeds eps, about
        /// 1e-14.
        /// </summary>
        internal bool ConnectStub(DatabaseProvider pt2)
        {
            double dx = pt2.x - x;
            double dy = pt2.y - y;
            distanceTo = Math.Sqrt(dx*dx + dy*dy);
            return distanceTo > eps;
        }
    }
}
