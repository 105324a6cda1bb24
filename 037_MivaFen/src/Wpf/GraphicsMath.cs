/*
 * Small numeric helpers: a rounded 8-bit multiply, linear interpolation, and an axis-aligned
 * bounding box over points.
 */
using MivaFen.Graphics;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class GraphicsMath
    {
        public  GraphicsMath()
        {
        }

        internal static int MultiplyDivide255(int value, int factor)
        {
            // Returns value*factor/255 rounded, using shifts instead of division. For example,
            // 128*128 gives t = 16512, and (16512+64)>>8 = 64, which matches 64.25 rounded.
            int t = (value * factor) + 128;
            return (t + (t >> 8)) >> 8;
        }

        internal static double Interpolate(double x, double xMin, double xMax, double yMin, double yMax)
        {
            // Equal x bounds return yMin, which avoids dividing by zero. For example, x = 5 on
            // 0..10 mapped to 0..100 gives 50.
            if (xMin == xMax)
            {
                return yMin;
            }

            if (yMin == yMax)
            {
                return yMin;
            }

            return yMin + (((x - xMin) * (yMax - yMin)) / (xMax - xMin));
        }

        internal static PdfVisualRectangle GetBoundingRectangle(PdfPoint[] points)
        {
            // The scan starts from sentinel values. An empty array therefore returns x and y of
            // 999999999 with negative width and height.
            double minX = 999999999;
            double maxX = -999999999;
            double minY = 999999999;
            double maxY = -999999999;
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].X < minX)
                {
                    minX = points[i].X;
                }

                if (points[i].X > maxX)
                {
                    maxX = points[i].X;
                }

                if (points[i].Y < minY)
                {
                    minY = points[i].Y;
                }

                if (points[i].Y > maxY)
                {
                    maxY = points[i].Y;
                }
            }
            return new PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
        }
    }
}
