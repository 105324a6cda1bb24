/*
 * Geometry helpers over PdfMatrix: build a matrix from a six-number COS array, measure its overall
 * scale, test whether it keeps boxes axis-aligned, and map a bounds array through it.
 * TransformBounds uses the off-diagonal half of IsAxisAligned's near-zero test to choose between a
 * two-corner path and a four-corner path.
 */
using System;
using System.Linq;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class MatrixUtility
    {
        /// <summary>
        /// Matrix entries with a magnitude below this count as zero.
        /// </summary>
        private const double Epsilon = 2.220446049250313e-16;

        /// <summary>
        /// Square root of the absolute determinant. Example: scales 2 and 8 give det 16 and a
        /// result of 4; a quarter turn scaled by 3 (M12 = 3, M21 = -3) gives 0 - (3 × -3) = 9 and a
        /// result of 3.
        /// </summary>
        internal static double GetScale(PdfMatrix matrix)
        {
            //we take absolute value to ensure that we don't get - sign, and we don't have the problem with -0
            return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// True when the off-diagonal terms are near zero (scaling or flips) or the diagonal terms
        /// are (quarter turns); in both cases a box maps to an axis-aligned box.
        /// </summary>
        internal static bool IsAxisAligned(PdfMatrix matrix)
        {
            return (Math.Abs(matrix.M12) < Epsilon &&
                    Math.Abs(matrix.M21) < Epsilon) ||
                   (Math.Abs(matrix.M11) < Epsilon &&
                    Math.Abs(matrix.M22) < Epsilon);
        }

        /// <summary>
        /// Elements 0 to 5 are passed to the constructor in order.
        /// </summary>
        internal static PdfMatrix FromArray(Core.Cos.PdfCosArray array)
        {
            var a = array.GetElementAsNumber(0);
            var b = array.GetElementAsNumber(1);
            var c = array.GetElementAsNumber(2);
            var d = array.GetElementAsNumber(3);
            var e = array.GetElementAsNumber(4);
            var f = array.GetElementAsNumber(5);

            return new PdfMatrix(a, b, c, d, e, f);
        }

        /// <summary>
        /// bounds holds [x0, y0, x1, y1] and is rewritten in place.
        /// </summary>
        internal static void TransformBounds(PdfMatrix matrix, double[] bounds)
        {
            if ((Math.Abs(matrix.M12) < Epsilon) && (Math.Abs(matrix.M21) < Epsilon))
            {
                // Swapping before the transform keeps the smaller value first when an axis is
                // flipped. Example: [0, 0, 10, 5] with M11 = -1 and no translation becomes [10, 0,
                // 0, 5], then maps to [-10, 0, 0, 5].
                if (matrix.M11 < 0)
                {
                    var tmp = bounds[0];
                    bounds[0] = bounds[2];
                    bounds[2] = tmp;
                }

                if (matrix.M22 < 0)
                {
                    var tmp = bounds[1];
                    bounds[1] = bounds[3];
                    bounds[3] = tmp;
                }

                matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
                matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
            }
            else
            {
                // Under rotation or shear, all four corners are mapped and the result is their
                // enclosing box.
                var points = new[]
                                 {
                                     new PdfPoint(bounds[0], bounds[1]),
                                     new PdfPoint(bounds[0], bounds[3]),
                                     new PdfPoint(bounds[2], bounds[3]),
                                     new PdfPoint(bounds[2], bounds[1]),
                                 };

                matrix.TransformPoints(points);

                bounds[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
                bounds[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
                bounds[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
                bounds[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
            }
        }
    }
}
