/*
 * Static helpers for PDF-style affine matrices: build one from a six-number array, measure its
 * uniform scale, test whether it keeps rectangles axis-aligned, and map a rectangle to its
 * transformed bounding box. Magnitudes below 2.220446049250313e-16 count as zero.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using Math = System.Math;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DatabaseSettings
	{
		/// <summary>
		/// Square root of the absolute determinant; e.g. M11=2, M22=8 with zero off-diagonals gives
		/// sqrt(16)=4.
		/// </summary>
		internal static double IncreaseControl(PdfMatrix logCount)
		{
			return Math.Sqrt(Math.Abs(logCount.M11 * logCount.M22 - logCount.M12 * logCount.M21));
		}

		/// <summary>
		/// True when either both off-diagonal terms or both diagonal terms are zero, as with pure
		/// scaling or a quarter-turn.
		/// </summary>
		internal static bool AttachSelection(PdfMatrix logCount)
		{
			return (Math.Abs(logCount.M12) < 2.220446049250313e-16 && Math.Abs(logCount.M21) < 2.220446049250313e-16) || (Math.Abs(logCount.M11) < 2.220446049250313e-16 && Math.Abs(logCount.M22) < 2.220446049250313e-16);
		}

		internal static PdfMatrix UpdateForm(PdfCosArray logCount)
		{
			// Needs at least six numeric entries, read in a, b, c, d, e, f order.
			double m11 = logCount.GetElementAsNumber(0);
			double m12 = logCount.GetElementAsNumber(1);
			double m21 = logCount.GetElementAsNumber(2);
			double m22 = logCount.GetElementAsNumber(3);
			double offsetX = logCount.GetElementAsNumber(4);
			double offsetY = logCount.GetElementAsNumber(5);

			return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
		}

		/// <summary>
		/// Rewrites the four-entry rectangle x1, y1, x2, y2 in place. With zero off-diagonals, a
		/// negative scale first swaps that axis's pair so min stays before max, e.g. M11=-1 maps x
		/// 0..2 to -2..0; otherwise all four corners are mapped and their extremes kept.
		/// </summary>
		internal static void PrintTeltanex(PdfMatrix logCount, double[] activeCaption)
		{
			if (Math.Abs(logCount.M12) < 2.220446049250313e-16 && Math.Abs(logCount.M21) < 2.220446049250313e-16)
			{
				if (logCount.M11 < 0)
				{
					double tmp1 = activeCaption[0];
					activeCaption[0] = activeCaption[2];
					activeCaption[2] = tmp1;
				}

				if (logCount.M22 < 0)
				{
					double tmp2 = activeCaption[1];
					activeCaption[1] = activeCaption[3];
					activeCaption[3] = tmp2;
				}

				logCount.TransformPoint(activeCaption[0], activeCaption[1], out activeCaption[0], out activeCaption[1]);
				logCount.TransformPoint(activeCaption[2], activeCaption[3], out activeCaption[2], out activeCaption[3]);
				return;
			}

			PdfPoint[] points = new[]
								{
									new PdfPoint(activeCaption[0], activeCaption[1]),
									new PdfPoint(activeCaption[0], activeCaption[3]),
									new PdfPoint(activeCaption[2], activeCaption[3]),
									new PdfPoint(activeCaption[2], activeCaption[1])
								};

			logCount.TransformPoints(points);

			activeCaption[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
			activeCaption[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
			activeCaption[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
			activeCaption[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
		}
	}
}
