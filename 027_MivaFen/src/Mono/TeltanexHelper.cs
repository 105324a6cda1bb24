/*
 * Small numeric helpers for colour math, range mapping and bounding boxes of point sets.
 */
using MivaFen.Graphics;

namespace MivaFen.Mono
{
    class TeltanexHelper
    {
        public TeltanexHelper()
        {
        }

        /// <summary>
        /// Approximates first*second/255 with rounding using shifts. Example: 255*255+128 = 65153,
        /// 65153&gt;&gt;8 = 254, and (254+65153)&gt;&gt;8 = 255. Likewise 128*255 gives 128.
        /// </summary>
        internal static int AddCondition(int first, int second)
        {
            int result = first * second + 128;

            return ((result >> 8) + result) >> 8;
        }

        /// <summary>
        /// Maps value linearly from one range onto another without clamping. Example: 5 mapped from
        /// 0–10 onto 100–200 gives 150, and 20 gives 300. A zero-width range on either side returns
        /// toStart, which also avoids dividing by zero.
        /// </summary>
        internal static double UncheckAction(double value, double fromStart, double fromEnd, double toStart , double toEnd)
        {
            if (fromStart == fromEnd)
            {
                return toStart;
            }
            else if (toStart == toEnd)
            {
                return toStart;
            }
            else
            {
                return toStart + (value - fromStart) * (toEnd - toStart) / (fromEnd - fromStart);
            }
        }

        /// <summary>
        /// Returns the smallest axis-aligned box holding all points, as the minimum corner plus
        /// width and height. An empty array leaves the starting values in place and gives a
        /// negative size.
        /// </summary>
        internal static PdfVisualRectangle HidePackage(PdfPoint[] points)
        {
            double minX = 999999999.0;
            double maxX = -999999999.0;
            double minY = 999999999.0;
            double maxY = -999999999.0;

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
