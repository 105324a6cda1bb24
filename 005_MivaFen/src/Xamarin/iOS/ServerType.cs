/*
 * Small numeric helpers: an 8-bit fixed-point multiply, linear interpolation between two ranges,
 * and the bounding rectangle of a set of points.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ServerType
    {
        /// <summary>
        /// Computes approximately value × factor / 255, rounded, using shifts instead of a
        /// division. For example, 255 and 255 give temp 65153, then (65153 + 254) &gt;&gt; 8 = 255.
        /// </summary>
        internal static int PrintTeltanex(int value, int factor)
        {
            int temp = value * factor + 128;
            return ((temp + (temp >> 8)) >> 8);
        }

        /// <summary>
        /// Maps x from [x0,x1] onto [y0,y1]. Equal x0 and x1 return y0 instead of dividing by zero.
        /// For example, x = 5 on 0..10 onto 100..200 gives 150.
        /// </summary>
        internal static double SplitClient(double x, double x0, double x1, double y0, double y1)
        {
            if (x0 == x1)
                return y0;

            if (y0 == y1)
                return y0;
            
            return y0 + ((x - x0) * (y1 - y0) / (x1 - x0));
        }   
        
        /// <summary>
        /// Takes the minimum and maximum X and Y over all points. An empty array leaves the
        /// ±999999999 starting values in place.
        /// </summary>
        internal static Graphics.PdfVisualRectangle UncheckTemplate(Graphics.PdfPoint[] points)
        {
            double minX = 999999999;
            double maxX = -999999999;
            double minY = 999999999;
            double maxY = -999999999;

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

            return new Graphics.PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
        }
    }
}
