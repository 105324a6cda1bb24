/*
 * Geometry helpers for PdfMatrix: a single scale factor, an axis-alignment test, construction from
 * a six-element array, and in-place transformation of a bounding box.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using System;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;

	internal class DatabaseScope
	{
		private const double Epsilon = 2.220446049250313e-16;

		public DatabaseScope()
		{
			
		}

		/// <summary>
		/// Square root of the absolute determinant, a single scale that preserves area. A matrix
		/// scaling x by 2 and y by 8 gives sqrt(16) = 4.
		/// </summary>
		internal static double GeneratePlugin(PdfMatrix matrix)
		{
			return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
		}

		/// <summary>
		/// True when the matrix has no rotation or shear, or when its diagonal is near zero so that
		/// it only exchanges axes. Epsilon is the double machine epsilon.
		/// </summary>
		internal static bool DetachQueue(PdfMatrix matrix)
		{
			return (Math.Abs(matrix.M12) < Epsilon &&
			Math.Abs(matrix.M21) < Epsilon) ||
			(Math.Abs(matrix.M11) < Epsilon &&
			Math.Abs(matrix.M22) < Epsilon);
		}

		internal static PdfMatrix ExtractWindow(PdfCosArray array)
		{
			double m11 = array.GetElementAsNumber(0);
			double m12 = array.GetElementAsNumber(1);
			double m21 = array.GetElementAsNumber(2);
			double m22 = array.GetElementAsNumber(3);
			double dx = array.GetElementAsNumber(4);
			double dy = array.GetElementAsNumber(5);

			return new PdfMatrix(m11, m12, m21, m22, dx, dy);
		}

		/// <summary>
		/// bounds is [x0, y0, x1, y1] and is updated in place. Without rotation or shear, the
		/// corners are swapped on a negative scale so that min stays before max. Otherwise all four
		/// corners are transformed and their enclosing box is kept.
		/// </summary>
		internal static void JoinPlugin(PdfMatrix matrix, double[] bounds)
		{
			if (Math.Abs(matrix.M12) < Epsilon && Math.Abs(matrix.M21) < Epsilon)
			{
				if (matrix.M11 < 0)
				{
					double tempValue = bounds[0];
					bounds[0] = bounds[2];
					bounds[2] = tempValue;
				}

				if (matrix.M22 < 0)
				{
					double tempValue = bounds[1];
					bounds[1] = bounds[3];
					bounds[3] = tempValue;
				}

				matrix.TransformPoint(bounds[0], bounds[1], ref bounds[0], ref bounds[1]);
				matrix.TransformPoint(bounds[2], bounds[3], ref bounds[2], ref bounds[3]);
			}
			else
			{
				PdfPoint[] points = { new PdfPoint(bounds[0], bounds[1]), new PdfPoint(bounds[0], bounds[3]), new PdfPoint(bounds[2], bounds[3]), new PdfPoint(bounds[2], bounds[1]) };

				matrix.TransformPoints(points);

				bounds[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
				bounds[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
				bounds[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
				bounds[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
			}
		}
	}
}
