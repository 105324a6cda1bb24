/*
 * Small numeric helpers: integer scaling with rounding, straight-line interpolation between two
 * points, and the axis-aligned bounding box of a point array.
 */
namespace MivaFen.Uwp
{
	internal class ActivityConverter
	{
		public ActivityConverter()
		{
		}

		internal static int ChangeGroup(int value, int factor)
		{
			var ret = value * factor + 128;
			// Example: value 255 and factor 255 give 65153, then (254 + 65153) >> 8 = 255.
			return ((ret >> 8) + ret) >> 8;
		}

		internal static double ConnectView(double x, double x0, double x1, double y0, double y1)
		{
			// Equal x bounds would divide by zero, so y0 is returned.
			if (x0 == x1)
				return y0;

			if (y0 == y1)
				return y0;

			return y0 + ((x - x0) * (y1 - y0)) / (x1 - x0);
		}

		internal static MivaFen.Graphics.PdfVisualRectangle CloseEmulator (MivaFen.Graphics.PdfPoint[] points)
		{
			// An empty array keeps these sentinels, giving a negative width and height.
			var minX = 9.99999999E+08;
			var maxX = -9.99999999E+08;

			var minY = 9.99999999E+08;
			var maxY = -9.99999999E+08;

			for (var i = 0; i < points.Length; i++)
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

			return new Graphics.PdfVisualRectangle (minX, minY, (maxX - minX), (maxY - minY));
		}
	}
}
