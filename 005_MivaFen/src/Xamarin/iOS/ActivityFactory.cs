/*
 * Small numeric helpers for drawing: a rounded 8-bit alpha multiply, linear interpolation along a
 * segment, and the bounding rectangle of a set of points.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Filters;


namespace MivaFen.Xamarin.iOS
{
	internal class ActivityFactory
	{
		/// <summary>
		/// Approximates value * alpha / 255 with rounding, using shifts instead of a division. For
		/// example, 255 * 255 + 128 = 65153, and (65153 + 254) &gt;&gt; 8 = 255.
		/// </summary>
		internal static int BatchBuildLine(int value, int alpha)
		{
			int product = value * alpha + 128;
			return product + (product >> 8) >> 8;
		}

		internal static double NavigateProcess(double x, double x0, double x1, double y0, double y1)
		{
			// A vertical or flat segment returns y0, which avoids dividing by zero.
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

		internal static PdfVisualRectangle DisconnectForm(PdfPoint[] points)
		{
			// For an empty array the sentinels remain, which gives a negative width and height.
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
