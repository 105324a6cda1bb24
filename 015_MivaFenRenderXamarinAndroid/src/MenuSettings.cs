/*
 * Static helpers for PDF matrices and rectangles: an overall scale factor, a test for axis-aligned
 * transforms, building a matrix from a six-number array, and mapping a rectangle through a matrix
 * to its bounding box. MachineEpsilon, the gap between 1 and the next double, serves as the zero
 * tolerance.
 */
using System;

using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{

	class MenuSettings
	{
		const double MachineEpsilon = 2.220446049250313e-16;

		/// <summary>
		/// Square root of the absolute determinant; e.g. scales 2 and 8 give sqrt(16) = 4.
		/// </summary>
		internal static double DisableClient(PdfMatrix ctm)
		{
			return Math.Sqrt(Math.Abs((ctm.M11 * ctm.M22) - (ctm.M12 * ctm.M21)));
		}

		/// <summary>
		/// True when either the off-diagonal pair or the diagonal pair is near zero, so axes map
		/// onto axes, possibly swapped.
		/// </summary>
		internal static bool OpenDisk(PdfMatrix ctm)
		{
			if (Math.Abs(ctm.M12) < MachineEpsilon &&
				Math.Abs(ctm.M21) < MachineEpsilon)
			{
				return true;
			}
			else if (Math.Abs(ctm.M11) < MachineEpsilon &&
				Math.Abs(ctm.M22) < MachineEpsilon)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Reads elements 0 to 5 in the order a b c d e f.
		/// </summary>
		internal static PdfMatrix SplitDirectory(PdfCosArray array)
		{

			double a = array.GetElementAsNumber(0);
			double b = array.GetElementAsNumber(1);
			double c = array.GetElementAsNumber(2);
			double d = array.GetElementAsNumber(3);
			double e = array.GetElementAsNumber(4);
			double f = array.GetElementAsNumber(5);

			return new PdfMatrix(a, b, c, d, e, f);
		}

		/// <summary>
		/// Replaces values, read as x0 y0 x1 y1, with the bounds of the rectangle after m. With
		/// rotation or skew, all four corners are transformed and min/max taken.
		/// </summary>
		internal static void FreeConfig(PdfMatrix m, double[] values)
		{
			if ((Math.Abs(m.M12) >= MachineEpsilon) ||
				(Math.Abs(m.M21) >= MachineEpsilon))
			{
				var points = new PdfPoint[4]
				{
						new PdfPoint(values[0], values[1]),
						new PdfPoint(values[0], values[3]),
						new PdfPoint(values[2], values[3]),
						new PdfPoint(values[2], values[1])
				};

				m.TransformPoints(points);

				values[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
				values[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
				values[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
				values[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
			}
			else
			{
				// A negative scale flips an axis, so swapping first keeps values[0] <= values[2]
				// afterwards when it held before; e.g. x 0..10 under M11 = -1 becomes -10..0.
				if (m.M11 < 0)
				{

					double temp = values[0];
					values[0] = values[2];
					values[2] = temp;
				}

				if (m.M22 < 0)
				{

					double temp = values[1];
					values[1] = values[3];
					values[3] = temp;
				}

				m.TransformPoint(values[0], values[1], out values[0], out values[1]);
				m.TransformPoint(values[2], values[3], out values[2], out values[3]);
			}
		}


	}
}
