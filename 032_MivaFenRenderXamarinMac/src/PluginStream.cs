/*
 * Applies PDF transform matrices to rendering geometry. It gives a matrix's area scale factor and
 * tests whether it keeps axes aligned. It also builds a matrix from a six-number PDF array and
 * maps a bounding box through a matrix in place.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    class PluginStream
    {
        /// <summary>
        /// Equal to the double machine epsilon, used to treat tiny matrix terms as zero.
        /// </summary>
        const double Epsilon = 2.220446049250313e-16;

        /// <summary>
        /// Square root of the absolute determinant; scales of 2 and 3 give √6 ≈ 2.449.
        /// </summary>
        internal static double RemovePane(PdfMatrix matrix)
        {
            return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// True when both off-diagonal terms or both diagonal terms are near zero, so axes map onto
        /// axes.
        /// </summary>
        internal static bool CloneOptions(PdfMatrix matrix)
        {
            if (Math.Abs(matrix.M12) < Epsilon && Math.Abs(matrix.M21) < Epsilon)
            {
                return true;
            }

            return Math.Abs(matrix.M11) < Epsilon && Math.Abs(matrix.M22) < Epsilon;
        }

        /// <summary>
        /// Passes array elements 0 to 5 to the constructor in order; fewer elements depend on
        /// GetElementAsNumber.
        /// </summary>
        internal static PdfMatrix CloneDialog(PdfCosArray array)
        {
            double m11 = array.GetElementAsNumber(0);
            double m21 = array.GetElementAsNumber(1);
            double m12 = array.GetElementAsNumber(2);
            double m22 = array.GetElementAsNumber(3);
            double m31 = array.GetElementAsNumber(4);
            double m32 = array.GetElementAsNumber(5);
            return new PdfMatrix(m11, m21, m12, m22, m31, m32);
        }

        /// <summary>
        /// bounds holds x0, y0, x1, y1 and is overwritten with the transformed box.
        /// </summary>
        internal static void SplitCommand(PdfMatrix matrix, double[] bounds)
        {
            if (Math.Abs(matrix.M12) < Epsilon && Math.Abs(matrix.M21) < Epsilon)
            {
                // A negative scale would flip the corners, so they are swapped first to keep x0
                // and x1 in their order.
                if (matrix.M11 < 0)
                {
                    var temp = bounds[0];
                    bounds[0] = bounds[2];
                    bounds[2] = temp;
                }

                if (matrix.M22 < 0)
                {
                    var temp = bounds[1];
                    bounds[1] = bounds[3];
                    bounds[3] = temp;
                }

                matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
                matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
            }
            else
            {
                // With rotation or shear, all four corners are mapped and their min and max form
                // the enclosing box.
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
