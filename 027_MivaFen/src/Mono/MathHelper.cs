/*
 * Small numeric helpers: a rounded product of two 0–255 values scaled back to 0–255, linear
 * interpolation between two points, and the bounding rectangle of a point array.
 */
using MivaFen.Graphics;

namespace MivaFen.Mono
{
    class MathHelper
    {
        internal static int MultiplyNormalized(int value1, int value2)
        {
            // Adding 128 and then folding the high byte back in divides by 255 with rounding: 255
            // * 255 + 128 = 65153, then (65153 + 254) >> 8 gives 255.
            int value = value1 * value2 + 128;
            return (value + (value >> 8)) >> 8;
        }

        internal static double Interpolate(double x, double x1, double x2, double y1, double y2)
        {
            // Equal x values would make the divisor below zero, so y1 is returned instead.
            if (x1 == x2)
                return y1;

            if (y1 == y2)
                return y1;

            return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
        }

        internal static PdfVisualRectangle GetBounds(PdfPoint[] points)
        {
            double minX = 9.99999999E08, maxX = -9.99999999E08, minY = 9.99999999E08, maxY = -9.99999999E08;
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].X < minX)
                    minX = points[i].X;
                if (points[i].X > maxX)
                    maxX = points[i].X;
                if (points[i].Y < minY)
                    minY = points[i].Y;
                if (points[i].Y > maxY)
                    maxY = points[i].Y;
            }
            return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
        }
    }
}
