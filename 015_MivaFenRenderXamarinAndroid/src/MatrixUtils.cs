/*
 * Answers geometric questions about affine PdfMatrix values, builds a matrix from a six-number COS
 * array, and maps a bounding box through a matrix in place. Every "is zero" test compares an
 * absolute value against the shared MachineEpsilon tolerance.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;
	using MivaFen.Graphics;
	using MivaFen.Core.Cos;

	internal class MatrixUtils
	{
		/// <summary>
		/// This is the double-precision machine epsilon; matrix terms smaller than this are treated
		/// as exactly zero.
		/// </summary>
		private const double MachineEpsilon = 2.220446049250313e-16;

		#region static double GetScale(PdfMatrix matrix)

		internal static double GetScale(PdfMatrix matrix)
		{
			// Takes the square root of the absolute determinant, which is the mean scale over both
			// axes; for example, diag(2, 8) gives sqrt(16) = 4. Reflections still give a positive
			// result.
			return System.Math.Sqrt(System.Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
		}

		#endregion

		#region static bool IsAxisAligned(PdfMatrix matrix)

		internal static bool IsAxisAligned(PdfMatrix matrix)
		{
			// This is true for pure scaling (no off-diagonal terms) and for quarter-turn rotations
			// or axis swaps (no diagonal terms).
			return
				(System.Math.Abs(matrix.M12) < MachineEpsilon &&
				System.Math.Abs(matrix.M21) < MachineEpsilon) ||
				(System.Math.Abs(matrix.M11) < MachineEpsilon &&
				System.Math.Abs(matrix.M22) < MachineEpsilon);
		}

		#endregion

		#region static PdfMatrix FromArray(PdfCosArray array)

		internal static PdfMatrix FromArray(PdfCosArray array)
		{
			// Elements are read in the PDF order a b c d e f, where the last two are the
			// translation.
			double m11 = array.GetElementAsNumber(0);
			double m12 = array.GetElementAsNumber(1);
			double m21 = array.GetElementAsNumber(2);
			double m22 = array.GetElementAsNumber(3);
			double dx = array.GetElementAsNumber(4);
			double dy = array.GetElementAsNumber(5);

			return new PdfMatrix(m11, m12, m21, m22, dx, dy);
		}

		#endregion

		#region  static void TransformBounds(PdfMatrix matrix, double[] bounds)

		internal static void TransformBounds(PdfMatrix matrix, double[] bounds)
		{
			// The bounds array holds x0, y0, x1, y1. This fast path handles scale plus
			// translation, where corners stay corners.
			if ((System.Math.Abs(matrix.M12) < MachineEpsilon) && (System.Math.Abs(matrix.M21) < MachineEpsilon))
			{
				// A negative scale reverses order, so the ends are swapped before transforming to
				// keep min before max. For example, with M11 = -1 and x from 0 to 10, the swap
				// gives 10 and 0, which then map to -10 and 0.
				if (matrix.M11 < 0)
				{
					double tmp = bounds[0];

					bounds[0] = bounds[2];
					bounds[2] = tmp;
				}
				if (matrix.M22 < 0)
				{
					double tmp = bounds[1];

					bounds[1] = bounds[3];
					bounds[3] = tmp;
				}

				matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
				matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
			}
			else
			{
				// When there is rotation or shear, any corner can become extreme. So all four
				// corners are transformed, and the enclosing box is taken from their min and max.
				var points = new PdfPoint[] { new PdfPoint(bounds[0], bounds[1]), new PdfPoint(bounds[0], bounds[3]), new PdfPoint(bounds[2], bounds[3]), new PdfPoint(bounds[2], bounds[1]) };

				matrix.TransformPoints(points);

				bounds[0] = System.Math.Min(System.Math.Min(points[0].X, points[1].X), System.Math.Min(points[2].X, points[3].X));
				bounds[1] = System.Math.Min(System.Math.Min(points[0].Y, points[1].Y), System.Math.Min(points[2].Y, points[3].Y));
				bounds[2] = System.Math.Max(System.Math.Max(points[0].X, points[1].X), System.Math.Max(points[2].X, points[3].X));
				bounds[3] = System.Math.Max(System.Math.Max(points[0].Y, points[1].Y), System.Math.Max(points[2].Y, points[3].Y));
			}
		}

		#endregion
	}
}
