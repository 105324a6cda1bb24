/*
 * Small numeric helpers: rounded scaling of 0–255 channel values, linear interpolation between two
 * points, and the axis-aligned bounds of a set of points.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
    internal class GraphicsMath
    {
        internal static int MultiplyDiv255(int value, int factor)
        {
            // Computes value * factor / 255, rounded, using shifts instead of division. For 255 *
            // 255, ret = 65153, and (254 + 65153) >> 8 = 255.
            int ret = value * factor + 128;
            return ((ret >> 8) + ret) >> 8;
        }

        internal static double Interpolate(double x, double x1, double x2, double y1, double y2)
        {
            // Equal x endpoints would divide by zero, so the first y is returned; equal y values
            // already give that constant.
            if (x1 == x2)
            {
                return y1;
            }
            if (y1 == y2)
            {
                return y1;
            }
            return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
        }

        internal static PdfVisualRectangle GetBoundingRectangle(PdfPoint[] points)
        {
            // With an empty array the sentinels are never replaced, giving left and top of
            // 999999999 and a width and height of -1999999998.
            double minX = 999999999.0, maxX = -999999999.0, minY = 999999999.0, maxY = -999999999.0;

            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].X < minX)
                {
                    minX = (points[i].X);
                }
                if (points[i].X > maxX)
                {
                    maxX = (points[i].X);
                }
                if (points[i].Y < minY)
                {
                    minY = (points[i].Y);
                }
                if (points[i].Y > maxY)
                {
                    maxY = (points[i].Y);
                }
            }

            return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
        }
    }
}
