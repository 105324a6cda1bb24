/*
 * Static PdfMatrix helpers: a scale factor, an axis-alignment test, building a matrix from a
 * six-number array, and mapping a bounding box through a matrix.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Core.Interchange;
using MivaFen.Core.Rendering;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Core.Interactive.Forms;

namespace MivaFen.Render.Xamarin.iOS   
{
	internal class MemoryType
	{
		public MemoryType()
		{
		}

		internal static double FindView(PdfMatrix matrix)
		{
			// The square root of the absolute determinant gives an average scale, so M11 = 2, M22
			// = 8 and zero off-diagonals give sqrt(16) = 4.
			return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
		}
		
		internal static bool EditConnection(PdfMatrix matrix)
		{
			// True when both off-diagonals are near zero (no rotation or shear), or both diagonals
			// are, as in a 90-degree turn, with double epsilon as the threshold.
			return (Math.Abs(matrix.M12) < 2.220446049250313E-16 && Math.Abs(matrix.M21) < 2.220446049250313E-16) || (Math.Abs(matrix.M11) < 2.220446049250313E-16 && Math.Abs(matrix.M22) < 2.220446049250313E-16);
		}
		
		internal static PdfMatrix OrderImage(PdfCosArray array)
		{
			// Elements 0 to 5 go to the constructor in array order.
			double m11 = array.GetElementAsNumber(0);
			double m21 = array.GetElementAsNumber(1);
			
			double m12 = array.GetElementAsNumber(2);
			double m22 = array.GetElementAsNumber(3);
			
			double dx = array.GetElementAsNumber(4);
			double dy = array.GetElementAsNumber(5);
			
			return new PdfMatrix(m11, m21, m12, m22, dx, dy);
		}
		
		/// <summary>
		/// Bounds hold x0, y0, x1, y1 and are overwritten in place.
		/// </summary>
		internal static void NavigateTemplate(PdfMatrix matrix, double[] bounds)
		{
			if(Math.Abs(matrix.M12) < 2.220446049250313E-16 && Math.Abs(matrix.M21) < 2.220446049250313E-16)
			{
				// A negative scale flips an axis, so corners are swapped first to keep it ordered:
				// x from 0 to 10 with M11 = -1 becomes 10 and 0, then -10 and 0.
				if (matrix.M11 < 0)
				{
					var temp = bounds[0];
					bounds[0] = bounds[2];
					bounds[2] = temp;
				} //if
				
				if (matrix.M22 < 0)
				{
					var temp = bounds[1];
					bounds[1] = bounds[3];
					bounds[3] = temp;
				} //if
				
				matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
				matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
			} //if
			else
			{
				// All four corners are transformed and their min and max taken, giving the
				// enclosing axis-aligned box.
				PdfPoint[] points = new PdfPoint[]{new PdfPoint(bounds[0], bounds[1]), new PdfPoint(bounds[0], bounds[3]), new PdfPoint(bounds[2], bounds[3]), new PdfPoint(bounds[2], bounds[1])};
				
				matrix.TransformPoints(points);
				
				bounds[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
				bounds[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
				
				bounds[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
				bounds[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
			} //else
		} //NavigateTemplate
		
	} //MemoryType
}
