/*
 * Static helpers for PDF transformation matrices. One helper gives a matrix's overall scale as the
 * square root of its determinant. Another tests whether a matrix only scales, or only swaps the
 * axes. A third builds a matrix from a six-number COS array. The last maps a rectangle held as
 * [x1, y1, x2, y2] through a matrix in place, so that it ends as the new bounding box.
 */
namespace SeldaZo
{
	internal class ControlFactory
	{
		public ControlFactory()
		{
		}

		/// <summary>
		/// Returns sqrt(|M11*M22 - M12*M21|), the factor by which lengths grow on average. For
		/// example, scales 2 and 8 give sqrt(16) = 4, and a uniform scale of 3 gives 3.
		/// </summary>
		internal static double DisableSolution(MivaFen.Graphics.PdfMatrix item)
		{
			return System.Math.Sqrt(System.Math.Abs(item.M11 * item.M22 - item.M12 * item.M21));
		}

		/// <summary>
		/// True when both off-diagonal terms are below machine epsilon (pure scale or flip), or
		/// when both diagonal terms are (a quarter turn or axis swap). Otherwise false. For
		/// example, (0, 1, -1, 0) returns true.
		/// </summary>
		internal static bool EnableMenuItem(MivaFen.Graphics.PdfMatrix item)
		{
			if (System.Math.Abs(item.M12) < 2.220446049250313E-16)
				if (System.Math.Abs(item.M21) < 2.220446049250313E-16)
					return true;

			if (System.Math.Abs(item.M11) >= 2.220446049250313E-16)
				return false;
			else
				return System.Math.Abs(item.M22) < 2.220446049250313E-16;
		}

		/// <summary>
		/// Elements 0 to 5 map in order to M11, M12, M21, M22 and the two offsets, so the array
		/// must hold at least six numbers.
		/// </summary>
		internal static MivaFen.Graphics.PdfMatrix CloseAssistant(MivaFen.Core.Cos.PdfCosArray item)
		{
			return new MivaFen.Graphics.PdfMatrix
			(
				item.GetElementAsNumber(0),
				item.GetElementAsNumber(1),
				item.GetElementAsNumber(2),
				item.GetElementAsNumber(3),
				item.GetElementAsNumber(4),
				item.GetElementAsNumber(5)
			);
		}

		/// <summary>
		/// point is read and written as x1, y1, x2, y2 and must have at least four entries.
		/// </summary>
		internal static void LoadImage(MivaFen.Graphics.PdfMatrix item, double[] point)
		{
			if (System.Math.Abs(item.M12) < 2.220446049250313E-16)
			{
				if (System.Math.Abs(item.M21) < 2.220446049250313E-16)
				{
					// With no shear, a negative scale would reverse the order of the corners.
					// Swapping them first keeps point[0] <= point[2] after mapping when the input
					// was ordered. For example, M11 = -1 on x 1..3 gives -3..-1.
					if (item.M11 < 0)
					{
						double temp = point[0];
						point[0] = point[2];
						point[2] = temp;
					}

					if (item.M22 < 0)
					{
						double temp = point[1];
						point[1] = point[3];
						point[3] = temp;
					}

					item.TransformPoint(point[0], point[1], out point[0], out point[1]);
					item.TransformPoint(point[2], point[3], out point[2], out point[3]);
					return;
				}
			}

			// In the general case, all four corners are mapped and their extremes are kept, so a
			// rotated rectangle becomes the axis-aligned box that encloses it.
			var arrPoints = new MivaFen.Graphics.PdfPoint[4];
			arrPoints[0] = new MivaFen.Graphics.PdfPoint(point[0], point[1]);
			arrPoints[1] = new MivaFen.Graphics.PdfPoint(point[0], point[3]);
			arrPoints[2] = new MivaFen.Graphics.PdfPoint(point[2], point[3]);
			arrPoints[3] = new MivaFen.Graphics.PdfPoint(point[2], point[1]);
			item.TransformPoints(arrPoints);
			point[0] = System.Math.Min(System.Math.Min(arrPoints[0].X, arrPoints[1].X), System.Math.Min(arrPoints[2].X, arrPoints[3].X));
			point[1] = System.Math.Min(System.Math.Min(arrPoints[0].Y, arrPoints[1].Y), System.Math.Min(arrPoints[2].Y, arrPoints[3].Y));
			point[2] = System.Math.Max(System.Math.Max(arrPoints[0].X, arrPoints[1].X), System.Math.Max(arrPoints[2].X, arrPoints[3].X));
			point[3] = System.Math.Max(System.Math.Max(arrPoints[0].Y, arrPoints[1].Y), System.Math.Max(arrPoints[2].Y, arrPoints[3].Y));
		}
	}
}
