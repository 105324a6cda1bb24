/*
 * Geometry helpers for PdfMatrix: a single scale factor, a test for axis-aligned transforms, a
 * matrix built from a six-number array, and a bounding box mapped through a matrix. OpenPackage
 * uses the same tolerance test as EditComponent to choose between a two-corner path and a
 * four-corner one.
 */
using System;
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class AspectResolver
	{		
		private const double Epsilon = 2.220446049250313e-16;

		/// <summary>
		/// Square root of the absolute determinant of the linear part: scaling by 2 and 8 gives det
		/// 16 and a result of 4.
		/// </summary>
		internal static double SortPane(PdfMatrix m)
		{
			var det = System.Math.Abs(m.M11 * m.M22 - m.M12 * m.M21);
			var scale = System.Math.Sqrt(det);
			return scale;
		}
		
		/// <summary>
		/// True when both off-diagonal terms or both diagonal terms are near zero, as in a 90
		/// degree turn; either way an axis-aligned box stays axis-aligned.
		/// </summary>
		internal static bool EditComponent(PdfMatrix m)
		{
			if(System.Math.Abs(m.M12) < Epsilon && System.Math.Abs(m.M21) < Epsilon)
				return true;

			if(System.Math.Abs(m.M11) < Epsilon && System.Math.Abs(m.M22) < Epsilon)
				return true;

			return false;
		}
		
		internal static PdfMatrix ClearPlugin(PdfCosArray array)
		{
			double m11 = array.GetElementAsNumber(0);
			double m12 = array.GetElementAsNumber(1);
			double m21 = array.GetElementAsNumber(2);
			double m22 = array.GetElementAsNumber(3);
			double m31 = array.GetElementAsNumber(4);
			double m32 = array.GetElementAsNumber(5);

			return new PdfMatrix(m11, m12, m21, m22, m31, m32);
		}
		
		/// <summary>
		/// Transforms bound (x0, y0, x1, y1) in place. Without rotation, a negative scale would
		/// reverse the corners, so they are swapped first: M11 = -1 maps x 0..10 to 0..-10, and the
		/// swap gives -10..0. With rotation, all four corners are mapped and their extremes taken.
		/// </summary>
		internal static void OpenPackage(PdfMatrix m, double[] bound)
		{
			if(System.Math.Abs(m.M12) < Epsilon && System.Math.Abs(m.M21) < Epsilon)
			{
				// transform not rotating
				if(m.M11 < 0)
				{
					var t = bound[0];
					bound[0] = bound[2];
					bound[2] = t;
				}
				if(m.M22 < 0)
				{
					var t = bound[1];
					bound[1] = bound[3];
					bound[3] = t;
				}
				
				m.TransformPoint(bound[0], bound[1], out bound[0], out bound[1]);
				m.TransformPoint(bound[2], bound[3], out bound[2], out bound[3]);
			}
			else
			{
				// transform is rotating
				var v = new PdfPoint[]
				{
					new PdfPoint(bound[0], bound[1]),
					new PdfPoint(bound[0], bound[3]),
					new PdfPoint(bound[2], bound[3]),
					new PdfPoint(bound[2], bound[1]),
				};
				m.TransformPoints(v);

				bound[0] = System.Math.Min(System.Math.Min(v[0].X, v[1].X), System.Math.Min(v[2].X, v[3].X));
				bound[1] = System.Math.Min(System.Math.Min(v[0].Y, v[1].Y), System.Math.Min(v[2].Y, v[3].Y));
				bound[2] = System.Math.Max(System.Math.Max(v[0].X, v[1].X), System.Math.Max(v[2].X, v[3].X));
				bound[3] = System.Math.Max(System.Math.Max(v[0].Y, v[1].Y), System.Math.Max(v[2].Y, v[3].Y));
			}
		}
	}
}
