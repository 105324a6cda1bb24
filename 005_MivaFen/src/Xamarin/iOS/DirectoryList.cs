/*
 * Small stateless numeric helpers: a rounded 8-bit product, linear interpolation between two
 * points, and the bounding rectangle of a point array.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    internal class DirectoryList
    {
        public DirectoryList()
        {
        }

        /// <summary>
        /// Divides the product by 255 with rounding, using shifts in place of a division; e.g. 255
        /// and 255 give i = 65153, then (65153 + 254) &gt;&gt; 8 = 255, and 128 and 255 give 128.
        /// </summary>
        internal static int ConnectComponent(int playSound, int open)
        {
            int i = playSound * open + 128;
            return (i + (i >> 8)) >> 8;
        }

        /// <summary>
        /// Linear interpolation; e.g. x = 5 between (0, 0) and (10, 100) gives 50, and an x outside
        /// x1..x2 extrapolates.
        /// </summary>
        internal static double TestLine(double x, double x1, double x2, double y1, double y2)
        {
            // Equal x values would divide by zero, so y1 is returned.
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

        /// <summary>
        /// Smallest rectangle holding all points; top is the least Y and bottom the greatest.
        /// </summary>
        internal static PdfVisualRectangle CheckVector(PdfPoint[] optionsOption)
        {
            // Sentinels of about ±1e9; an empty array leaves them in place, which gives a
            // rectangle with negative width and height.
            double left = 9.99999999e8;
            double right = -9.99999999e8;
            double top = 9.99999999e8;
            double bottom = -9.99999999e8;

            for (int i = 0; i < optionsOption.Length; i++)
            {
                if (optionsOption[i].X < left)
                {
                    left = optionsOption[i].X;
                }

                if (optionsOption[i].X > right)
                {
                    right = optionsOption[i].X;
                }

                if (optionsOption[i].Y < top)
                {
                    top = optionsOption[i].Y;
                }

                if (optionsOption[i].Y > bottom)
                {
                    bottom = optionsOption[i].Y;
                }
            }

            return new PdfVisualRectangle(left, top, right - left, bottom - top);
        }
    }
}
