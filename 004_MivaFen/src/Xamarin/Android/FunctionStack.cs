/*
 * Small numeric helpers: rounded 8-bit multiplication, linear range mapping and the bounding box
 * of a set of points.
 */
using System.Runtime.CompilerServices;
using MivaFen;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Interactive;
using MivaFen.Core.Objects;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class FunctionStack
	{
		/// <summary>
		/// Computes first × second / 255 with rounding and no division, for inputs in 0..255. For
		/// 255 × 255: 65025 + 128 = 65153, plus 254 gives 65407, and shifting by 8 gives 255. For
		/// 128 × 255 the result is 128.
		/// </summary>
		internal static int RemoveDevice(int first, int second)
		{
			int product = first * second + 128;
			product += product >> 8;
			return product >> 8;
		}

		/// <summary>
		/// Maps the value with no clamping, so inputs outside the source range extrapolate. A
		/// zero-width source or target range returns toStart. Example: 5 mapped from 0..10 onto
		/// 100..200 gives 150.
		/// </summary>
		internal static double SelectSymbol(double value, double fromStart, double fromEnd, double toStart, double toEnd)
		{
			if (fromStart == fromEnd)
			{
				return toStart;
			}
			if (toStart == toEnd)
			{
				return toStart;
			}
			return toStart + (value - fromStart) * (toEnd - toStart) / (fromEnd - fromStart);
		}

		internal static PdfVisualRectangle ResolvePage(PdfPoint[] points)
		{
			// The starting bounds act as sentinels. An empty array yields a negative width and
			// height, and coordinates beyond ±999999999 are not captured.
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
