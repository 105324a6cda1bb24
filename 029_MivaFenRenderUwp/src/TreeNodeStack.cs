/*
 * Static helpers for PDF affine matrices that share no state. ChangeGroup gives one overall scale
 * factor, and ConnectView tests whether a matrix keeps the axes parallel or swaps them.
 * CloseEmulator builds a PdfMatrix from a six-number array, and QuotePlugin maps a bounding box
 * through a matrix in place.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

// ReSharper disable once CheckNamespace
namespace MivaFen.Render.Uwp
{
    internal class TreeNodeStack
    {
        internal static double ChangeGroup(PdfMatrix matrix)
        {
            // The square root of the absolute determinant averages the two axis scales
            // geometrically: M11 = 2 and M22 = 8 with no skew gives sqrt(16) = 4.
            return Math.Sqrt(Math.Abs(matrix.M11*matrix.M22 - matrix.M12*matrix.M21));
        }

        internal static bool ConnectView(PdfMatrix matrix)
        {
            // True when both off-diagonal terms are within the tolerance, so each axis maps onto
            // itself, or when both diagonal terms are, so x and y swap as in a 90-degree rotation.
            return Math.Abs(matrix.M12) < 2.220446049250313e-16 && Math.Abs(matrix.M21) < 2.220446049250313e-16 ||
                   Math.Abs(matrix.M11) < 2.220446049250313e-16 && Math.Abs(matrix.M22) < 2.220446049250313e-16;
        }

        internal static PdfMatrix CloseEmulator(PdfCosArray array)
        {
            // Elements 0 to 5 map in order to M11, M12, M21, M22 and the two offsets, so the array
            // must hold at least six numbers.
            var m11 = array.GetElementAsNumber(0);
            var m12 = array.GetElementAsNumber(1);
            var m21 = array.GetElementAsNumber(2);
            var m22 = array.GetElementAsNumber(3);
            var offsetX = array.GetElementAsNumber(4);
            var offsetY = array.GetElementAsNumber(5);
            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        internal static void QuotePlugin(PdfMatrix matrix, double[] bounds)
        {
            // bounds is [x0, y0, x1, y1] and is overwritten. With no rotation or skew only two
            // corners are transformed, and a negative scale first swaps that axis's pair to keep
            // the result ordered. With M11 = -1 and x from 0 to 10, the swap gives 10 and 0, which
            // transform to -10 and 0.
            if (Math.Abs(matrix.M12) < 2.220446049250313e-16 && Math.Abs(matrix.M21) < 2.220446049250313e-16)
            {
                if (matrix.M11 < 0)
                {
                    var left = bounds[0];
                    bounds[0] = bounds[2];
                    bounds[2] = left;
                }

                if (matrix.M22 < 0)
                {
                    var bottom = bounds[1];
                    bounds[1] = bounds[3];
                    bounds[3] = bottom;
                }

                matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
                matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
            }
            else
            {
                // Otherwise all four corners are transformed, and the new box takes their minimum
                // and maximum on each axis so it covers the whole rotated or skewed rectangle.
                var points = new[]
                {
                    new PdfPoint(bounds[0], bounds[1]),
                    new PdfPoint(bounds[0], bounds[3]),
                    new PdfPoint(bounds[2], bounds[3]),
                    new PdfPoint(bounds[2], bounds[1])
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
