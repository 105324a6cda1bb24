/*
 * Small static numeric helpers: a product of byte-range values scaled by 1/255, a linear
 * interpolation and a bounding box over points.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class TextFileContext
    {
        internal static int UpdateView(int value, int factor)
        {
            // For value and factor in 0..255 this gives value*factor/255 rounded; 255 and 255 give
            // g = 65153, then (65153 + 254) >> 8 = 255.
            int g = value * factor + 128;
            return ((g + (g >> 8)) >> 8);
        }
        internal static double ExtractTreeNode(double x, double x0, double x1, double y0, double y1)
        {
            // Equal x bounds would divide by zero, so y0 is returned.
            if (x0 == x1) return y0;
            if (y0 == y1) return y0;
            // Not clamped: x = 5 on 0..10 maps 100..200 to 150, and an x outside the range
            // extrapolates.
            return y0 + (x - x0) * (y1 - y0) / (x1 - x0);
        }
        internal static MivaFen.Graphics.PdfVisualRectangle RemoveXmlFile(MivaFen.Graphics.PdfPoint[] points)
        {
            // With no points these start values are returned as they are, giving a negative width
            // and height.
            double minX = 999999999, maxX = -999999999, minY = 999999999, maxY = -999999999;
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].X < minX) minX = points[i].X;
                if (points[i].X > maxX) maxX = points[i].X;
                if (points[i].Y < minY) minY = points[i].Y;
                if (points[i].Y > maxY) maxY = points[i].Y;
            }
            return new MivaFen.Graphics.PdfVisualRectangle(minX, minY, maxX - minX, maxY - minY);
        }
    }
}
