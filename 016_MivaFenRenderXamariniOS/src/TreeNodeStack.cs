using System;
using MivaFen.Graphics;
using MivaFen.Core.Cos;


namespace MivaFen.Render.Xamarin.iOS
{
    internal class TreeNodeStack
	{
		internal static Double DisposeResource(PdfMatrix matrix)
		{
			// Square root of the absolute determinant, the geometric-mean scale of both axes; e.g.
			// [2 0 0 8] gives sqrt(16) = 4.
			return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
		}

		internal static Boolean FreeControl(PdfMatrix matrix)
		{
			// Machine epsilon tolerance: true when there is no shear or rotation, or when the
			// diagonal is zero (a 90-degree style swap of axes).
			if (Math.Abs(matrix.M12) < 2.220446049250313e-16 && Math.Abs(matrix.M21) < 2.220446049250313e-16)
			{
				return true;
			}
			else
			{
				return (Math.Abs(matrix.M11) < 2.220446049250313e-16 && Math.Abs(matrix.M22) < 2.220446049250313e-16);
			}
		}

		/// <summary>
		/// Reads the six numbers in a, b, c, d, e, f order; the array must hold at least six
		/// elements.
		/// </summary>
		internal static PdfMatrix ReduceDialog(PdfCosArray values)
		{
			Double m11 = values.GetElementAsNumber(0);
			Double m12 = values.GetElementAsNumber(1);
			Double m21 = values.GetElementAsNumber(2);
			Double m22 = values.GetElementAsNumber(3);
			Double offsetX = values.GetElementAsNumber(4);
			Double offsetY = values.GetElementAsNumber(5);

			return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
		}

		/// <summary>
		/// Maps [x1, y1, x2, y2] in place to the transformed box, keeping the first pair as the
		/// minimum corner.
		/// </summary>
		internal static void InsertBookmark(PdfMatrix matrix, Double[] bounds)
		{
			if (Math.Abs(matrix.M12) < 2.220446049250313e-16 && Math.Abs(matrix.M21) < 2.220446049250313e-16)
			{
				//Axis-aligned transform (without rotation)
				if (matrix.M11 < 0)
				{
					Double temp1 = bounds[0];
					bounds[0] = bounds[2];
					bounds[2] = temp1;
				}

				if (matrix.M22 < 0)
				{
					Double temp2 = bounds[1];
					bounds[1] = bounds[3];
					bounds[3] = temp2;
				}

                matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
                matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
            }
			else
			{
				//Transform with rotation
				PdfPoint[] points = new PdfPoint[] { new PdfPoint(bounds[0], bounds[1]), new PdfPoint(bounds[0], bounds[3]), new PdfPoint(bounds[2], bounds[3]), new PdfPoint(bounds[2], bounds[1]) };
				matrix.TransformPoints(points);

				bounds[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
				bounds[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
				bounds[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
				bounds[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
			}
		}
	}
}
