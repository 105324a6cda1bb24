/*
 * Static numeric helpers: an integer product scaled back down with rounding, a linear remap
 * between two intervals, and the axis-aligned bounding rectangle of a point array.
 */
using MivaFen.Graphics;

namespace MivaFen.Win
{
    internal class GroupStream
    {
        public GroupStream()
        {
        }

        internal static int QuotePackage(int first, int second)
        {
            // Adding 128, then hash + (hash >> 8) shifted right by 8, scales the product down by
            // about 255 with rounding and no division: 255 and 255 give 65153, then 65407 >> 8 =
            // 255; 128 and 255 give 128.
            int hash = first * second + 128;
            return ((hash + (hash >> 8)) >> 8);
        }

        internal static double OpenNode(double value, double fromStart, double fromEnd, double toStart, double toEnd)
        {
            // A zero-width source interval or a single-value target returns toStart instead of
            // dividing; otherwise 5 in 0..10 maps onto 100..200 as 150.
            if (fromStart == fromEnd)
            {
                return toStart;
            }
            else
            {
                if (toStart == toEnd) return toStart;
                return toStart + (value - fromStart) * (toEnd - toStart) / (fromEnd - fromStart);
            }
        }

        internal static PdfVisualRectangle LoadAspect(PdfPoint[] points)
        {
            // The starting values are ±9.99999999E+8, so an empty array yields a rectangle at
            // (9.99999999E+8, 9.99999999E+8) with width and height -1.999999998E+9.
            double minX = 9.99999999E+8;
            double maxX = -9.99999999E+8;
            double minY = 9.99999999E+8;
            double maxY = -9.99999999E+8;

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
