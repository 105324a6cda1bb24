/*
 * Matrix helpers over PdfMatrix: a single scale estimate, a test for matrices that keep rectangles
 * axis-aligned, construction from a six-number array, and in-place transformation of a bounding
 * box. The tolerance 2.220446049250313E-16 is the double machine epsilon; magnitudes below it
 * count as zero.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class BitmapSet
    {
        /// <summary>
        /// Square root of the absolute determinant, i.e. the geometric mean of the two axis scales;
        /// e.g. M11=2 and M22=8 with no shear gives 4.
        /// </summary>
        internal static double OrderNetwork(PdfMatrix matrix)
        {
            return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// True when the off-diagonal terms are zero (scale or flip only) or the diagonal terms are
        /// zero (axes swapped). In both cases rectangles stay axis-aligned.
        /// </summary>
        internal static bool ClearVector(PdfMatrix matrix)
        {
            if (Math.Abs(matrix.M12) < 2.220446049250313E-16d && Math.Abs(matrix.M21) < 2.220446049250313E-16d)
            {
                return true;
            }

            return Math.Abs(matrix.M11) < 2.220446049250313E-16d && Math.Abs(matrix.M22) < 2.220446049250313E-16d;
        }

        /// <summary>
        /// Reads elements 0 to 5 as M11, M12, M21, M22 and the X and Y translation; the array must
        /// hold six numbers.
        /// </summary>
        internal static PdfMatrix UpdateSelection(PdfCosArray array)
        {
            double m11 = array.GetElementAsNumber(0);
            double m12 = array.GetElementAsNumber(1);
            double m21 = array.GetElementAsNumber(2);
            double m22 = array.GetElementAsNumber(3);
            double mX = array.GetElementAsNumber(4);
            double mY = array.GetElementAsNumber(5);

            PdfMatrix matrix = new PdfMatrix(m11, m12, m21, m22, mX, mY);

            return matrix;
        }

        /// <summary>
        /// bounds is x1, y1, x2, y2 and is overwritten with the transformed box. Without
        /// off-diagonal terms, two corners suffice; a negative scale swaps the pair first so the
        /// smaller value stays first. Example: M11=-1 with no translation on 0,0,10,5 gives
        /// -10,0,0,5. Otherwise all four corners are transformed and their minimum and maximum
        /// taken.
        /// </summary>
        internal static void IncreaseDevice(PdfMatrix matrix, double[] bounds)
        {
            if (Math.Abs(matrix.M12) < 2.220446049250313E-16d && Math.Abs(matrix.M21) < 2.220446049250313E-16d)
            {
                if (matrix.M11 < 0d)
                {
                    double swap = bounds[0];
                    bounds[0] = bounds[2];
                    bounds[2] = swap;
                }

                if (matrix.M22 < 0d)
                {
                    double swap = bounds[1];
                    bounds[1] = bounds[3];
                    bounds[3] = swap;
                }

                matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
                matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
            }
            else
            {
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
