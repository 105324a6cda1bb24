/*
 * Numeric helpers: rounded division of a product by 255, linear interpolation, and the bounding
 * rectangle of points.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
    class PathInvoker
    {
        public PathInvoker()
        {
        }

        /// <summary>
        /// Rounded value*factor/255 without division: 128 and 128 give 16512, adding 16512 &gt;&gt;
        /// 8 = 64 gives 16576, and 16576 &gt;&gt; 8 = 64 (exact 64.25).
        /// </summary>
        internal static int PublishDevice(int value, int factor)
        {
            int t = value * factor + 128;
            t = t + (t >> 8);
            return (t >> 8);
        }

        /// <summary>
        /// Linear map from [x0, x1] to [y0, y1], extrapolating outside it; equal x0 and x1 return
        /// y0 instead of dividing by zero.
        /// </summary>
        internal static double ListMethod(double x, double x0, double x1, double y0, double y1)
        {
            if (x0 == x1)
                return y0;

            if (y0 == y1)
                return y0;

            return y0 + ((x - x0) * (y1 - y0) / (x1 - x0));
        }

        internal static PdfVisualRectangle UpdateWindow(PdfPoint[] points)
        {
            // An empty array leaves these sentinels, giving negative width and height.
            double xmin = 9.99999999E+08;
            double xmax = -9.99999999E+08;
            double ymin = 9.99999999E+08;
            double ymax = -9.99999999E+08;

            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].X < xmin)
                    xmin = points[i].X;
                if (points[i].X > xmax)
                    xmax = points[i].X;

                if (points[i].Y < ymin)
                    ymin = points[i].Y;
                if (points[i].Y > ymax)
                    ymax = points[i].Y;
            }

            return new PdfVisualRectangle(xmin, ymin, xmax - xmin, ymax - ymin);
        }
    }
}
