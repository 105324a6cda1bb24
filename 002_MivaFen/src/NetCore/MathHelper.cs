/*
 * Small numeric helpers: rounded scaling of 0–255 values by an alpha, linear interpolation, and
 * the axis-aligned bounding rectangle of a point set.
 */
using MivaFen.Graphics;

namespace MivaFen.NetCore
{
	internal class MathHelper
	{
		#region library internal methods

		internal static int MultiplyAlpha(int value, int alpha)
		{
			// This is a fast rounded value*alpha/255. For 255 and 255, t is 65153, and
			// (65153+254)>>8 gives 255.
			int t = value * alpha + 128;
			return ((t + (t >> 8)) >> 8);
		}

		internal static double Interpolate(double x, double x0, double x1, double y0, double y1)
		{
			// Equal x ends would divide by zero, so y0 is returned instead.
			if (x0 == x1)
			{
				return y0;
			}
			else if (y0 == y1)
			{
				return y0;
			}
			else
			{
				return y0 + ((x - x0) * (y1 - y0)) / (x1 - x0);
			}
		}

		internal static PdfVisualRectangle GetBounds(PdfPoint[] points)
		{
			double l = 9.99999999e8;
			double r = -9.99999999e8;
			double b = 9.99999999e8;
			double t = -9.99999999e8;

			for (int i = 0; i < points.Length; i++)
			{
				if (points[i].X < l)
				{
					l = points[i].X;
				}
				if (points[i].X > r)
				{
					r = points[i].X;
				}

				if (points[i].Y < b)
				{
					b = points[i].Y;
				}
				if (points[i].Y > t)
				{
					t = points[i].Y;
				}
			}

			return new PdfVisualRectangle(l, b, r - l, t - b);
		}
		#endregion
	}
}
