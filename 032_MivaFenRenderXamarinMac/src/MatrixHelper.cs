/*
 * Matrix utilities for rendering. They compute an overall scale from the determinant, test axis
 * alignment with double epsilon as tolerance, build a matrix from a six-number array, and map a
 * rectangle to its transformed bounding box.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MatrixHelper
	{
		public MatrixHelper()
		{
		}

		/// <summary>
		/// The square root of the absolute determinant is the geometric mean of the axis scales, so
		/// scales 2 and 8 give 4.
		/// </summary>
		internal static double GetScaleFactor(PdfMatrix matrix)
		{
			return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
		}

		/// <summary>
		/// True for pure scaling or flipping with zero off-diagonals, or for a quarter-turn layout
		/// with zero diagonals.
		/// </summary>
		internal static bool IsAxisAligned(PdfMatrix matrix)
		{
			return (Math.Abs(matrix.M12) < 2.220446049250313E-16 && Math.Abs(matrix.M21) < 2.220446049250313E-16 || (Math.Abs(matrix.M11) < 2.220446049250313E-16 && Math.Abs(matrix.M22) < 2.220446049250313E-16));
		}

		/// <summary>
		/// Passes elements 0 to 5 to the PdfMatrix constructor in that order.
		/// </summary>
		internal static PdfMatrix FromArray(PdfCosArray array)
		{
			double xx = array.GetElementAsNumber(0);
			double xy = array.GetElementAsNumber(1);
			double yx = array.GetElementAsNumber(2);
			double yy = array.GetElementAsNumber(3);
			double dx = array.GetElementAsNumber(4);
			double dy = array.GetElementAsNumber(5);
			return new PdfMatrix(xx, xy, yx, yy, dx, dy);
		}

		/// <summary>
		/// The rectangle is x1, y1, x2, y2 and is updated in place.
		/// </summary>
		internal static void TransformRectangle(PdfMatrix matrix, double[] rectangle)
		{
			if (Math.Abs(matrix.M12) < 2.220446049250313E-16 && Math.Abs(matrix.M21) < 2.220446049250313E-16)
			{
				// A negative scale would reverse the corners, so they are swapped first to keep x1
				// <= x2. With M11 = -1 and no offset, [0, 0, 10, 5] maps to x from -10 to 0.
				if (matrix.M11 < 0.0)
				{
					double swap = rectangle[0];
					rectangle[0] = rectangle[2];
					rectangle[2] = swap;
				}
				if (matrix.M22 < 0.0)
				{
					double swap = rectangle[1];
					rectangle[1] = rectangle[3];
					rectangle[3] = swap;
				}
				matrix.TransformPoint(rectangle[0], rectangle[1], out rectangle[0], out rectangle[1]);
				matrix.TransformPoint(rectangle[2], rectangle[3], out rectangle[2], out rectangle[3]);
				return;
			}
			// Any other matrix maps all four corners and keeps their bounding box.
			PdfPoint[] points = new PdfPoint[]
			{
				new PdfPoint(rectangle[0], rectangle[1]),
				new PdfPoint(rectangle[0], rectangle[3]),
				new PdfPoint(rectangle[2], rectangle[3]),
				new PdfPoint(rectangle[2], rectangle[1])
			};
			matrix.TransformPoints(points);
			rectangle[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
			rectangle[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
			rectangle[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
			rectangle[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
		}

	}
}
