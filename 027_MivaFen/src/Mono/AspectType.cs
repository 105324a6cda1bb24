/*
 * Numeric helpers: rounded scaling of a product by 255, linear interpolation, and the bounding box
 * of a point array.
 */
namespace MivaFen.Mono
{
    internal class AspectType
    {
        internal static int SortPane(int value, int factor)
        {
            // Divides value*factor by 255 with rounding, using shifts: 255*255+128 is 65153,
            // adding 65153>>8 (254) gives 65407, and >>8 yields 255.
            int num = value * factor + 128;
            return num + (num >> 8) >> 8;
        }

        internal static double EditComponent(double x, double x0, double x1, double y0, double y1)
        {
            // Equal x0 and x1 would divide by zero, so y0 is returned. Equal y values make the
            // line flat at y0.
            if (x0 == x1)
            {
                return y0;
            }

            if (y0 == y1)
            {
                return y0;
            }

            return y0 + (((x - x0) * (y1 - y0)) / (x1 - x0));
        }

        internal static MivaFen.Graphics.PdfVisualRectangle ClearPlugin(MivaFen.Graphics.PdfPoint[] points)
        {
            // These are sentinel extremes; an empty array leaves them as they are in the returned
            // rectangle.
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

            return new MivaFen.Graphics.PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
        }
    }
}
