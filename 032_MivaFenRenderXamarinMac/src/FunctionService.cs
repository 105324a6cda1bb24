/*
 * Holds a 2D point plus the length of the segment to another point, as measured by the most recent
 * SaveDrive call.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class FunctionService
    {
        internal FunctionService(double x, double y)
        {
            this.X = x;
            this.Y = y;
            this.Distance = 0.0;
        }

        /// <summary>
        /// Overwrites Distance and reports whether the points are farther apart than MinDistance.
        /// For example, (0,0) to (3,4) stores 5 and returns true.
        /// </summary>
        internal bool SaveDrive(FunctionService other)
        {
            double num = other.X - this.X;
            double num2 = other.Y - this.Y;
            this.Distance = Math.Sqrt(num * num + num2 * num2);
            return this.Distance > FunctionService.MinDistance;
        }

        internal const double MinDistance = 9.9999998245167E-15;

        internal double X;

        internal double Y;

        internal double Distance;
    }
}
