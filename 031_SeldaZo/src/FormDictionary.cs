using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class FormDictionary
	{
		/// <summary>
		/// Square root of the absolute determinant, the geometric mean scale. Example: scale 2 by 8
		/// gives sqrt(16) = 4.
		/// </summary>
		internal static double QuoteSymbol(PdfMatrix matrix)
		{
			return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
		}

		/// <summary>
		/// True when the matrix keeps axes aligned: either no shear terms, or a pure 90-degree swap
		/// where M11 and M22 are both near zero.
		/// </summary>
		internal static bool CloneMenu(PdfMatrix matrix)
		{
			if (!(Math.Abs(matrix.M12) < 2.2204460492503131E-16) || !(Math.Abs(matrix.M21) < 2.2204460492503131E-16))
			{
				if (Math.Abs(matrix.M11) < 2.2204460492503131E-16)
				{
					return Math.Abs(matrix.M22) < 2.2204460492503131E-16;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads six numbers in PDF matrix order a b c d e f; the array must hold at least six
		/// elements.
		/// </summary>
		internal static PdfMatrix BatchBuild(PdfCosArray values)
		{
			double m = values.GetElementAsNumber(0);
			double m2 = values.GetElementAsNumber(1);
			double m3 = values.GetElementAsNumber(2);
			double m4 = values.GetElementAsNumber(3);
			double offsetX = values.GetElementAsNumber(4);
			double offsetY = values.GetElementAsNumber(5);
			return new PdfMatrix(m, m2, m3, m4, offsetX, offsetY);
		}

		/// <summary>
		/// Maps bounds [x0, y0, x1, y1] through the matrix in place and leaves them ordered min to
		/// max.
		/// </summary>
		internal static void SortOutline(PdfMatrix matrix, double[] bounds)
		{
			// Axis-aligned case: only two corners need mapping, but a negative scale would flip
			// min and max, so they are swapped first.
			if (Math.Abs(matrix.M12) < 2.2204460492503131E-16 && Math.Abs(matrix.M21) < 2.2204460492503131E-16)
			{
				if (matrix.M11 < 0.0)
				{
					double num = bounds[0];
					bounds[0] = bounds[2];
					bounds[2] = num;
				}
				if (matrix.M22 < 0.0)
				{
					double num2 = bounds[1];
					bounds[1] = bounds[3];
					bounds[3] = num2;
				}
				matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
				matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
			}
			else
			{
				// With rotation or shear, all four corners are mapped and the enclosing box of the
				// results is taken.
				PdfPoint[] array = new PdfPoint[4]
				{
					new PdfPoint(bounds[0], bounds[1]),
					new PdfPoint(bounds[0], bounds[3]),
					new PdfPoint(bounds[2], bounds[3]),
					new PdfPoint(bounds[2], bounds[1])
				};
				matrix.TransformPoints(array);
				bounds[0] = Math.Min(Math.Min(array[0].X, array[1].X), Math.Min(array[2].X, array[3].X));
				bounds[1] = Math.Min(Math.Min(array[0].Y, array[1].Y), Math.Min(array[2].Y, array[3].Y));
				bounds[2] = Math.Max(Math.Max(array[0].X, array[1].X), Math.Max(array[2].X, array[3].X));
				bounds[3] = Math.Max(Math.Max(array[0].Y, array[1].Y), Math.Max(array[2].Y, array[3].Y));
			}
		}
	}
}
