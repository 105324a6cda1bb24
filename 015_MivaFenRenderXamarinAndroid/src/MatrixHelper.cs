/*
 * Static helpers for PDF affine matrices. They build a matrix from a six-number COS array, measure
 * its scale, test whether it keeps the axes aligned, and map a bounding box through it. Nothing is
 * kept between calls.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class MatrixHelper
    {
        /// <summary>
        /// Double machine epsilon; matrix entries smaller than this in magnitude count as zero.
        /// </summary>
        private const double Tolerance = 2.220446049250313e-16;

        /// <summary>
        /// The square root of the absolute determinant of the linear part: a uniform scale of 2
        /// gives 4 and then 2, and any rotation gives 1.
        /// </summary>
        internal static double GetScaleFactor(PdfMatrix matrix)
        {
            return System.Math.Sqrt(System.Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// Passes scales and flips (off-diagonals near zero) and quarter-turns that swap axes (both
        /// diagonals near zero); anything else fails.
        /// </summary>
        internal static bool IsAxisAligned(PdfMatrix matrix)
        {
            if ((System.Math.Abs(matrix.M12) < Tolerance) && (System.Math.Abs(matrix.M21) < Tolerance))
                return true;

            if (System.Math.Abs(matrix.M11) < Tolerance)
                return System.Math.Abs(matrix.M22) < Tolerance;

            return false;
        }

        /// <summary>
        /// Elements 0 to 5 go to the constructor in order.
        /// </summary>
        internal static PdfMatrix FromArray(PdfCosArray array)
        {
            double a = array.GetElementAsNumber(0);
            double b = array.GetElementAsNumber(1);
            double c = array.GetElementAsNumber(2);
            double d = array.GetElementAsNumber(3);
            double e = array.GetElementAsNumber(4);
            double f = array.GetElementAsNumber(5);

            return new PdfMatrix(a, b, c, d, e, f);
        }

        internal static void TransformBounds(PdfMatrix matrix, double[] bounds)
        {
            if ((System.Math.Abs(matrix.M12) < Tolerance) && (System.Math.Abs(matrix.M21) < Tolerance))
            {
                // bounds is x0, y0, x1, y1, overwritten in place; swapping on a negative scale
                // keeps the smaller value first: with M11 = -1, x 0..10 becomes 10, 0 and maps to
                // -10, 0.
                if (matrix.M11 < 0)
                {
                    double tmp = bounds[0];
                    bounds[0] = bounds[2];
                    bounds[2] = tmp;
                }

                if (matrix.M22 < 0)
                {
                    double tmp = bounds[1];
                    bounds[1] = bounds[3];
                    bounds[3] = tmp;
                }

                matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
                matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
            }
            else
            {
                // Rotation or skew: map all four corners and take each axis's min and max,
                // enclosing the turned rectangle.
                PdfPoint[] points = new PdfPoint[]
                {
                    new PdfPoint(bounds[0], bounds[1]),
                    new PdfPoint(bounds[0], bounds[3]),
                    new PdfPoint(bounds[2], bounds[3]),
                    new PdfPoint(bounds[2], bounds[1])
                };

                matrix.TransformPoints(points);

                bounds[0] = System.Math.Min(System.Math.Min(points[0].X, points[1].X), System.Math.Min(points[2].X, points[3].X));
                bounds[1] = System.Math.Min(System.Math.Min(points[0].Y, points[1].Y), System.Math.Min(points[2].Y, points[3].Y));
                bounds[2] = System.Math.Max(System.Math.Max(points[0].X, points[1].X), System.Math.Max(points[2].X, points[3].X));
                bounds[3] = System.Math.Max(System.Math.Max(points[0].Y, points[1].Y), System.Math.Max(points[2].Y, points[3].Y));
            }
        }
    }
}
