/*
 * Static helpers for 2D affine matrices: a scale estimate, a test for axis-aligned matrices,
 * building a matrix from a six-number array, and mapping a rectangle through a matrix in place.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class StubEventArgs
    {
        /// <summary>
        /// Square root of the absolute determinant of the linear part. M11 = 2 and M22 = 8 with no
        /// skew give sqrt(16) = 4, and Math.Abs drops the sign that a flip introduces.
        /// </summary>
        internal static double CleanFunction(PdfMatrix transformMatrix)
        {
            double x = (transformMatrix.M11 * transformMatrix.M22) - (transformMatrix.M12 * transformMatrix.M21);
            return Math.Sqrt(Math.Abs(x));
        }


        /// <summary>
        /// True when the matrix maps axis-aligned boxes to axis-aligned boxes. Either both
        /// off-diagonal terms are below the tolerance (scale or flip only), or both diagonal terms
        /// are (the axes are swapped).
        /// </summary>
        internal static bool GenerateActivity(PdfMatrix transformMatrix)
        {
            if ((Math.Abs(transformMatrix.M12) < 2.220446049250313e-16) && (Math.Abs(transformMatrix.M21) < 2.220446049250313e-16))
            {
                return true;
            }

            return ((Math.Abs(transformMatrix.M11) < 2.220446049250313e-16) && (Math.Abs(transformMatrix.M22) < 2.220446049250313e-16));
        }


        /// <summary>
        /// Reads six numbers in order as M11, M12, M21, M22, dx, dy.
        /// </summary>
        internal static PdfMatrix HideConnection(PdfCosArray matrixArray)
        {
            double m11 = matrixArray.GetElementAsNumber(0);
            double m12 = matrixArray.GetElementAsNumber(1);
            double m21 = matrixArray.GetElementAsNumber(2);
            double m22 = matrixArray.GetElementAsNumber(3);
            double dx = matrixArray.GetElementAsNumber(4);
            double dy = matrixArray.GetElementAsNumber(5);

            return new PdfMatrix(m11, m12, m21, m22, dx, dy);
        }

        /// <summary>
        /// Maps the box [x0, y0, x1, y1] in boundaries through the matrix, in place. Without
        /// off-diagonal terms only two corners are transformed, and a negative scale first swaps
        /// that axis's coordinates so an ordered box stays ordered: M11 = -1 on [0, 0, 10, 5] swaps
        /// to x0 = 10, x1 = 0, which map to -10 and 0 plus dx. Otherwise all four corners are
        /// transformed and their bounding box is stored, which can be larger than the rotated
        /// shape.
        /// </summary>
        internal static void CloseView(PdfMatrix transformMatrix, double[] boundaries)
        {
            if ((Math.Abs(transformMatrix.M12) < 2.220446049250313e-16) && (Math.Abs(transformMatrix.M21) < 2.220446049250313e-16))
            {
                if (transformMatrix.M11 < 0)
                {
                    var temp = boundaries[0];
                    boundaries[0] = boundaries[2];
                    boundaries[2] = temp;
                }

                if (transformMatrix.M22 < 0)
                {
                    var temp = boundaries[1];
                    boundaries[1] = boundaries[3];
                    boundaries[3] = temp;
                }

                transformMatrix.TransformPoint(boundaries[0], boundaries[1], out boundaries[0], out boundaries[1]);
                transformMatrix.TransformPoint(boundaries[2], boundaries[3], out boundaries[2], out boundaries[3]);

                return;
            }

            var points = new[] { new PdfPoint(boundaries[0], boundaries[1]), new PdfPoint(boundaries[0], boundaries[3]), new PdfPoint(boundaries[2], boundaries[3]), new PdfPoint(boundaries[2], boundaries[1]) };
            transformMatrix.TransformPoints(points);

            boundaries[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
            boundaries[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
            boundaries[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
            boundaries[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
        }

    }
}
