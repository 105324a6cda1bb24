using System;
using System.Linq;
using System.Drawing;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using Color = System.Drawing.Color;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// PdfMatrix helper methods.
	/// </summary>
	internal class MatrixHelper
	{
		#region private constants

		/// <summary>
		/// Matrix entries whose magnitude is below this value count as zero in the axis-aligned
		/// checks.
		/// </summary>
		private const double Tolerance = 2.220446049250313e-16;

		#endregion

		#region internal methods

		/// <summary>
		/// Calculates the uniform scale factor of the specified matrix.
		/// </summary>
		/// <param name="matrix">Matrix used for calculation of the scale factor.</param>
		/// <returns>The square root of the absolute value of the determinant.</returns>
		internal static double GetScaleFactor(PdfMatrix matrix)
		{
			// The absolute value keeps mirrored matrices positive. For example, scaling x by 2 and
			// y by 8 gives determinant 16 and factor 4. A degenerate matrix gives 0.
			return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21)); 
		}

		/// <summary>
		/// Determines whether the specified matrix keeps axis-aligned rectangles axis-aligned.
		/// </summary>
		/// <param name="matrix">Matrix to check.</param>
		/// <returns><c>true</c> if the matrix has no skew and no rotation other than by a multiple of 90 degrees; otherwise, <c>false</c>.</returns>
		internal static bool IsRectilinear(PdfMatrix matrix)
		{
			//In geometry, a transformation matrix is a square matrix 
			//that when used to multiply a geometric vector gives the position of that vector transformed 
			//when it is moved in space (for example, when it is rotated).
			//http://en.wikipedia.org/wiki/Transformation_matrix
			return (Math.Abs(matrix.M12) < Tolerance && Math.Abs(matrix.M21) < Tolerance)
					 || (Math.Abs(matrix.M11) < Tolerance && Math.Abs(matrix.M22) < Tolerance);
		}

		/// <summary>
		/// Converts array object to matrix.
		/// </summary>
		/// <param name="value">Array to convert.</param>
		/// <returns>Retuns instance of matrix.</returns>
		internal static PdfMatrix ToMatrix(PdfCosArray value)
		{
			// The elements are read in PDF order a b c d e f. The array is expected to hold at
			// least six numbers.
			var m11 = value.GetElementAsNumber(0);
			var m12 = value.GetElementAsNumber(1);
			var m21 = value.GetElementAsNumber(2);
			var m22 = value.GetElementAsNumber(3);
			var offsetX = value.GetElementAsNumber(4);
			var offsetY = value.GetElementAsNumber(5);

			return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
		}

		/// <summary>
		/// Fixes rectangle under transformation.
		/// </summary>
		/// <param name="matrix">Matrix used to transform rectangle.</param>
		/// <param name="value">Rectangle being transformed.</param>
		internal static void TransformRectangle(PdfMatrix matrix, double[] value)
		{
			//In geometry, a transformation matrix is a square matrix 
			//that when used to multiply a geometric vector gives the position of that vector transformed 
			//when it is moved in space (for example, when it is rotated).
			//http://en.wikipedia.org/wiki/Transformation_matrix
			if (Math.Abs(matrix.M12) < Tolerance && Math.Abs(matrix.M21) < Tolerance)
			{
				// A negative M11 mirrors the x axis. Swapping x0 and x2 first keeps value[0] the
				// smaller x after transforming. For example, with M11 = -1, xs 10 and 30 map to
				// -30 and -10 in that order.
				if (matrix.M11 < 0)
				{
					var temp = value[0];
					value[0] = value[2];
					value[2] = temp;
				}
				// A negative M22 mirrors the y axis. Swapping y0 and y2 first keeps value[1] the
				// smaller y after transforming.
				if (matrix.M22 < 0)
				{
					var temp = value[1];
					value[1] = value[3];
					value[3] = temp;
				}

				matrix.TransformPoint(value[0], value[1], out value[0], out value[1]);
				matrix.TransformPoint(value[2], value[3], out value[2], out value[3]);
			}
			else
			{
				// Rotation or skew can move any corner to an extreme. All four corners are
				// transformed, and the result is their bounding box. For example, a 90 degree
				// rotation of a 2 by 1 rectangle gives a 1 by 2 box.
				var points = new PdfPoint[] { 
						new PdfPoint(value[0], value[1]), 
						new PdfPoint(value[0], value[3]),
						new PdfPoint(value[2], value[3]), 
						new PdfPoint(value[2], value[1]) 
					};
				matrix.TransformPoints(points);

				// Minimum and maximum are taken over all corners, so value always ends with x0 <=
				// x2 and y0 <= y2.
				value[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
				value[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));

				value[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
				value[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
			}
		}

		#endregion
	}
}
