/*
 * Helpers for PDF transformation matrices: one builds a matrix from a six-number PDF array, and
 * others derive a single scale factor, test whether axis-aligned rectangles stay axis-aligned, and
 * map a rectangle through a matrix in place. A rectangle is a four-element array of x1, y1, x2,
 * y2.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class MatrixHelper
	{
		/// <summary>
		/// Matrix entries with a magnitude below this are treated as zero.
		/// </summary>
		private const double Tolerance = 2.220446049250313e-16;

		internal static double GetScaleFactor(PdfMatrix value)
		{
			// This is the square root of the absolute determinant; for example, scaling x by 2 and
			// y by 3 gives sqrt(6), about 2.449.
			return Math.Sqrt(Math.Abs(value.M11*value.M22 - value.M12*value.M21));
		}
		
		internal static bool PreservesRectangles(PdfMatrix value)
		{
			if(Math.Abs(value.M12)<Tolerance&&Math.Abs(value.M21)<Tolerance)
				return true;
			// A zero diagonal with nonzero off-diagonal entries swaps the axes, as a quarter turn
			// does.
			return (Math.Abs(value.M11)<Tolerance&&Math.Abs(value.M22)<Tolerance);
		}
		
		internal static PdfMatrix MatrixFromArray(PdfCosArray cArray)
		{
			
			// The six numbers are passed to the constructor in array order.
			double element0 = cArray.GetElementAsNumber(0);
			double element1 = cArray.GetElementAsNumber(1);
			double element2 = cArray.GetElementAsNumber(2);
			double element3 = cArray.GetElementAsNumber(3);
			double element4 = cArray.GetElementAsNumber(4);
			double element5 = cArray.GetElementAsNumber(5);
			
			return new PdfMatrix(element0, element1, element2, element3, element4, element5);
		}
		/// <summary>
		/// The rectangle is overwritten with its transformed bounds.
		/// </summary>
		internal static void TransformRectangle(PdfMatrix matrix, double[] points)
		{
			PdfPoint[] transformedPoints;
			
			if(Math.Abs(matrix.M12)<Tolerance&&Math.Abs(matrix.M21)<Tolerance)
			{
				// A negative scale reverses the order, so ends are swapped before transforming;
				// for example, with M11 = -1, x1 = 0 and x2 = 10 become -10 and 0, keeping x1 as
				// the minimum.
				if(matrix.M11<0.0)
				{
					//Switch points x1 and x2.
					double temp=points[0];
					points[0]=points[2];
					points[2]=temp;
				}
				
				if(matrix.M22<0.0)
				{
					//Switch points y1 and y2.
					double temp=points[1];
					points[1]=points[3];
					points[3]=temp;
				}

				//Transform x1.
				matrix.TransformPoint(points[0], points[1], ref points[0], ref points[1]);

				//Transform x2.
				matrix.TransformPoint(points[2], points[3], ref points[2], ref points[3]);
			}
			else
			{
				// A skewed or rotated matrix needs all four corners, and the result is their
				// bounding box.
				var point1=new PdfPoint(points[0], points[1]);
				var point2=new PdfPoint(points[0], points[3]);
				var point3=new PdfPoint(points[2], points[3]);
				var point4=new PdfPoint(points[2], points[1]);

				transformedPoints=new PdfPoint[]{point1, point2, point3, point4};

				matrix.TransformPoints(transformedPoints);

				points[0]=Math.Min(Math.Min(transformedPoints[0].X, transformedPoints[1].X), Math.Min(transformedPoints[2].X, transformedPoints[3].X));
				points[1]=Math.Min(Math.Min(transformedPoints[0].Y, transformedPoints[1].Y), Math.Min(transformedPoints[2].Y, transformedPoints[3].Y));
				points[2]=Math.Max(Math.Max(transformedPoints[0].X, transformedPoints[1].X), Math.Max(transformedPoints[2].X, transformedPoints[3].X));
				points[3]=Math.Max(Math.Max(transformedPoints[0].Y, transformedPoints[1].Y), Math.Max(transformedPoints[2].Y, transformedPoints[3].Y));
			}
		}
	}
}
