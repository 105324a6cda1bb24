/*
 * Static helpers for 2D affine matrices. They read a matrix from a six-number array, measure its
 * overall scale, test whether it keeps rectangles aligned to the axes, and map a bounding box
 * through it in place. Every near-zero test on a matrix entry compares against MachineEpsilon, so
 * tiny rounding noise in an entry still counts as zero.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class MatrixHelper
    {
        /// <summary>
        /// The gap between 1.0 and the next larger double; an entry whose magnitude is below it is
        /// treated as exactly zero.
        /// </summary>
        private const double MachineEpsilon = 2.220446049250313e-16;

        public MatrixHelper()
        {
        }

        internal static double GetScale(Graphics.PdfMatrix matrix)
        {
            // Square root of the absolute determinant, the factor by which lengths scale on
            // average: scaling x by 2 and y by 8 gives determinant 16 and scale 4. Abs keeps
            // mirrored matrices, whose determinant is negative, from giving NaN.
            return System.Math.Sqrt(System.Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// Checks if transformation matrix keeps rectangles aligned to the axes.
        /// </summary>
        internal static bool IsAxisAligned(Graphics.PdfMatrix matrix)
        {
            // True for pure scaling (both off-diagonal entries zero) and for quarter turns or axis
            // swaps (both diagonal entries zero); any other rotation or shear tilts rectangle
            // edges.
            return (
                System.Math.Abs(matrix.M12) < MachineEpsilon && System.Math.Abs(matrix.M21) < MachineEpsilon ||
                System.Math.Abs(matrix.M11) < MachineEpsilon && System.Math.Abs(matrix.M22) < MachineEpsilon
                );
        }

        internal static Graphics.PdfMatrix FromArray(Core.Cos.PdfCosArray array)
        {
            // Elements 0 to 5 are taken in the order m11, m12, m21, m22, offsetX, offsetY, so
            // elements 4 and 5 are the translation.
            var m11 = array.GetElementAsNumber(0);
            var m12 = array.GetElementAsNumber(1);
            var m21 = array.GetElementAsNumber(2);
            var m22 = array.GetElementAsNumber(3);
            var offsetX = array.GetElementAsNumber(4);
            var offsetY = array.GetElementAsNumber(5);

            return new Graphics.PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        internal static void TransformBounds(Graphics.PdfMatrix matrix, double[] values)
        {
            // values holds x0, y0, x1, y1 and is overwritten with the transformed box. Without
            // rotation or shear each axis maps on its own, so two opposite corners are enough, and
            // a negative scale reverses their order; with M11 = -1 and x0 = 0, x1 = 10, the swap
            // makes the results -10 and 0 rather than 0 and -10.
            if (System.Math.Abs(matrix.M12) < MachineEpsilon && System.Math.Abs(matrix.M21) < MachineEpsilon)
            {
                if (matrix.M11 < 0)
                {
                    var buffer = values[0];
                    values[0] = values[2];
                    values[2] = buffer;
                }

                if (matrix.M22 < 0)
                {
                    var buffer = values[1];
                    values[1] = values[3];
                    values[3] = buffer;
                }

                matrix.TransformPoint(values[0], values[1], out values[0], out values[1]);
                matrix.TransformPoint(values[2], values[3], out values[2], out values[3]);
            }
            else
            {
                // transform coordinates of all four corners
                var points = new Graphics.PdfPoint[] {
                    new Graphics.PdfPoint(values[0], values[1]),
                    new Graphics.PdfPoint(values[0], values[3]),
                    new Graphics.PdfPoint(values[2], values[3]),
                    new Graphics.PdfPoint(values[2], values[1])
                    };

                // Otherwise the box is the min and max of all four mapped corners; a quarter-turn
                // matrix also takes this path.
                matrix.TransformPoints(points);

                values[0] = System.Math.Min(System.Math.Min(points[0].X, points[1].X), System.Math.Min(points[2].X, points[3].X));
                values[1] = System.Math.Min(System.Math.Min(points[0].Y, points[1].Y), System.Math.Min(points[2].Y, points[3].Y));
                values[2] = System.Math.Max(System.Math.Max(points[0].X, points[1].X), System.Math.Max(points[2].X, points[3].X));
                values[3] = System.Math.Max(System.Math.Max(points[0].Y, points[1].Y), System.Math.Max(points[2].Y, points[3].Y));
            }
        }
    }
}
