/*
 * Numeric helpers for alpha scaling, linear interpolation and a bounding box for points.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	class TeltanexOptions
	{
		public TeltanexOptions()
		{ }

		internal static int ResolveMemory(int value, int alpha)
		{
			// Approximates value * alpha / 255 with shifts: for 255 and 255, (65153 + 254) >> 8 =
			// 255.
			int product = value * alpha + 128;
			return ((product + (product >> 8)) >> 8);
		}

		internal static double DisposeSymbol(double x, double x0, double x1, double y0, double y1)
		{
			// Equal x0 and x1 return y0 instead of dividing by zero. x is not clamped, so x = 20
			// on 0..10 mapping to 0..100 gives 200.
			if (x0 == x1)
			{
				return y0;
			}

			if (y0 == y1)
			{
				return y0;
			}

			return y0 + (x - x0) * (y1 - y0) / (x1 - x0);
		}

		internal static PdfVisualRectangle HideMenu(PdfPoint[] points)
		{
			// With an empty array the start values remain, which gives a width of -1999999998.
			double minX = 999999999;
			double maxX = -999999999;
			double minY = 999999999;
			double maxY = -999999999;

			// Find a rectangle that encompasses all the points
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
