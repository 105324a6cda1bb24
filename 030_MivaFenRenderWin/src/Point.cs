/*
 * Holds a 2D point and tests whether another point lies farther than Epsilon from it, caching the
 * measured gap in Distance.
 */
namespace MivaFen.Render.Win
{
    internal class Point
    {
        internal const double Epsilon = 9.9999998245167E-15;
        internal double X;
        internal double Y;
        internal double Distance;
        internal Point(double x, double y)
        {
            X = x;
            Y = y;
            Distance = 0.0;
        }
        internal bool IsDistinctFrom(Point other)
        {
            double a = other.X - X;
            double b = other.Y - Y;
            // Distance keeps the last measured gap as a side effect and is overwritten on each
            // call.
            Distance = System.Math.Sqrt(a * a + b * b);
            return Distance > Point.Epsilon;
        }
    }
}
