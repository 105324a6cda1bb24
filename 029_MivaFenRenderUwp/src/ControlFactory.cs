/*
 * Static helpers for 2D affine matrices: a scale estimate, a test for axis-aligned or
 * axis-swapping transforms, building a matrix from a six-number COS array, and mapping a rectangle
 * in place to its transformed bounds. IsRectilinear and TransformRectangle share the same
 * near-zero test on M12 and M21.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Objects;

using System;
using System.Linq;
using XPdf = MivaFen;

namespace MivaFen.Render.Uwp
{
    internal class ControlFactory
    {
        /// <summary>
        /// Matrix entries whose absolute value is below this tiny threshold count as zero.
        /// </summary>
        private const double Tolerance = 2.220446049250313e-16;

        /// <summary>
        /// Takes the square root of the absolute determinant of the linear part and ignores the
        /// offsets. Example: M11 = 2, M22 = 8 and zero off-diagonals give det 16, so the factor is
        /// 4.
        /// </summary>
        internal static double GetScaleFactor(MivaFen.Graphics.PdfMatrix matrix)
        {
            double determinant = matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21;

            return Math.Sqrt(Math.Abs(determinant));
        }

        internal static bool IsRectilinear(MivaFen.Graphics.PdfMatrix matrix)
        {
            // Near-zero off-diagonals mean scale or flip only. Otherwise the result is true only
            // when both diagonals are near zero, as in a 90-degree rotation.
            if (!(Math.Abs(matrix.M12) < Tolerance && Math.Abs(matrix.M21) < Tolerance))
            {
                if (Math.Abs(matrix.M11) < Tolerance)
                {
                    return Math.Abs(matrix.M22) < Tolerance;
                }
                return false;
            }
            return true;
        }

        internal static PdfMatrix FromArray(PdfCosArray array)
        {
            // Elements 0 to 5 are read in order as M11, M12, M21, M22, OffsetX, OffsetY.
            double m11 = (double)array.GetElementAsNumber(0);

            double m12 = (double)array.GetElementAsNumber(1);

            double m21 = (double)array.GetElementAsNumber(2);

            double m22 = (double)array.GetElementAsNumber(3);

            double offsetX = (double)array.GetElementAsNumber(4);

            double offsetY = (double)array.GetElementAsNumber(5);

            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// rectangle is [x1, y1, x2, y2] and is overwritten with the axis-aligned bounds of its
        /// transformed image.
        /// </summary>
        internal static void TransformRectangle(PdfMatrix matrix, double[] rectangle)
        {
            if (Math.Abs(matrix.M12) < Tolerance && Math.Abs(matrix.M21) < Tolerance)
            {
                // special case: axis aligned transform, use fast method
                if (matrix.M11 < 0)
                {
                    // A negative x scale reverses the x edges, so they are swapped first. With no
                    // offset, [0, 0, 10, 5] and M11 = -1 become [-10, 0, 0, 5], which keeps min
                    // before max.
                    double temp = rectangle[0];
                    rectangle[0] = rectangle[2];
                    rectangle[2] = temp;
                }
                if (matrix.M22 < 0)
                {
                    double temp = rectangle[1];
                    rectangle[1] = rectangle[3];
                    rectangle[3] = temp;
                }
                matrix.TransformPoint(rectangle[0], rectangle[1], out rectangle[0], out rectangle[1]);
                matrix.TransformPoint(rectangle[2], rectangle[3], out rectangle[2], out rectangle[3]);
                return;
            }

            // With rotation or shear any corner can become an extreme, so all four are transformed
            // and their min and max are taken.
            PdfPoint[] corners = new PdfPoint[4] {
            new PdfPoint(rectangle[0], rectangle[1]),
            new PdfPoint(rectangle[0], rectangle[3]),
            new PdfPoint(rectangle[2], rectangle[3]),
            new PdfPoint(rectangle[2], rectangle[1]) };

            matrix.TransformPoints(corners);

            rectangle[0] = Math.Min(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[2].X, corners[3].X));
            rectangle[1] = Math.Min(Math.Min(corners[0].Y, corners[1].Y), Math.Min(corners[2].Y, corners[3].Y));

            rectangle[2] = Math.Max(Math.Max(corners[0].X, corners[1].X), Math.Max(corners[2].X, corners[3].X));
            rectangle[3] = Math.Max(Math.Max(corners[0].Y, corners[1].Y), Math.Max(corners[2].Y, corners[3].Y));
        }
    }
}
