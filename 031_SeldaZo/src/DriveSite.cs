using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics.Colorspace;
using MivaFen.Core.Filters;
using MivaFen.Core.File;

namespace SeldaZo
{
	internal class DriveSite
	{
		/// <summary>
		/// Calculate fast Sqrt(Abs(determinant)) value.
		/// </summary>
		internal static double InsertAssistant(PdfMatrix matrix)
		{
			// Absolute 2x2 determinant is the area scale of the matrix; its square root is the
			// average linear scale, e.g. scale(2,8) gives sqrt(16)=4.
			double path = System.Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21);	// полный определитель матрицы - Determinant

			return System.Math.Sqrt(path);
		}
		internal static bool CopyFunction(PdfMatrix matrix)
		{
			// True when the matrix keeps axes aligned: no shear terms, or a pure 90-degree style
			// swap where M11 and M22 are both near zero. 2.220446049250313E-16 is double machine
			// epsilon.
			if (System.Math.Abs(matrix.M12) < 2.220446049250313E-16 && System.Math.Abs(matrix.M21) < 2.220446049250313E-16)
			{
				return true;
			}
			if (System.Math.Abs(matrix.M11) >= 2.220446049250313E-16)
			{
				return false;
			}
			return System.Math.Abs(matrix.M22) < 2.220446049250313E-16;
		}
		/// <summary>
		/// Reads the six numbers of a PDF matrix array in order a b c d e f; the array must hold at
		/// least six elements.
		/// </summary>
		internal static PdfMatrix ReplacePartition(PdfCosArray in_arr)
		{
			double elementAsNumber = in_arr.GetElementAsNumber(0);
			double elementAsNumber2 = in_arr.GetElementAsNumber(1);
			double elementAsNumber3 = in_arr.GetElementAsNumber(2);
			double elementAsNumber4 = in_arr.GetElementAsNumber(3);
			double elementAsNumber5 = in_arr.GetElementAsNumber(4);
			double elementAsNumber6 = in_arr.GetElementAsNumber(5);
			return new PdfMatrix(elementAsNumber, elementAsNumber2, elementAsNumber3, elementAsNumber4, elementAsNumber5, elementAsNumber6);
		}
		/// <summary>
		/// Transforms the box (x0,y0,x1,y1) in place and keeps it ordered as min then max.
		/// </summary>
		internal static void EnableControl(PdfMatrix matrix, double[] points)
		{
			if (System.Math.Abs(matrix.M12) < 2.220446049250313E-16 && System.Math.Abs(matrix.M21) < 2.220446049250313E-16)
			{
				// A negative scale flips the axis, so the corners are swapped first to keep
				// points[0] <= points[2] after transforming.
				if (matrix.M11 < 0.0)
				{
					double num = points[0];
					points[0] = points[2];
					points[2] = num;
				}
				if (matrix.M22 < 0.0)
				{
					double num = points[1];
					points[1] = points[3];
					points[3] = num;
				}
				matrix.TransformPoint(points[0], points[1], out points[0], out points[1]);
				matrix.TransformPoint(points[2], points[3], out points[2], out points[3]);
			}
			else
			{
				// With rotation or shear all four corners are transformed and the axis-aligned
				// bounds of the result taken.
				PdfPoint[] array = new PdfPoint[] { new PdfPoint(points[0], points[1]), new PdfPoint(points[0], points[3]), new PdfPoint(points[2], points[3]), new PdfPoint(points[2], points[1]) };
				matrix.TransformPoints(array);
				points[0] = System.Math.Min(System.Math.Min(array[0].X, array[1].X), System.Math.Min(array[2].X, array[3].X));
				points[1] = System.Math.Min(System.Math.Min(array[0].Y, array[1].Y), System.Math.Min(array[2].Y, array[3].Y));
				points[2] = System.Math.Max(System.Math.Max(array[0].X, array[1].X), System.Math.Max(array[2].X, array[3].X));
				points[3] = System.Math.Max(System.Math.Max(array[0].Y, array[1].Y), System.Math.Max(array[2].Y, array[3].Y));
			}
		}
	}
}
