/*
 * Static PdfMatrix helpers: a scale factor, a test for matrices that keep rectangles axis-aligned,
 * construction from a six-number array, and transforming a bounding box in place.
 */
using MivaFen.Graphics;
using System;

namespace MivaFen.Render.Win
{
    internal class VectorService
    {
        /// <summary>
        /// Square root of the absolute determinant, which is the geometric mean of the axis scales:
        /// scaling by 2 and 8 gives sqrt(16) = 4.
        /// </summary>
        internal static double AllocateWindow(PdfMatrix matrix)
        {
            return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// True when both off-diagonal entries or both diagonal entries are near zero, which is
        /// either a scale without rotation or a swap of the axes. In both cases an axis-aligned box
        /// stays axis-aligned.
        /// </summary>
        internal static bool AllocateConnection(PdfMatrix matrix)
        {
            return (Math.Abs(matrix.M12) < 2.220446049250313E-16 && Math.Abs(matrix.M21) < 2.220446049250313E-16) ||
                (Math.Abs(matrix.M11) < 2.220446049250313E-16 && Math.Abs(matrix.M22) < 2.220446049250313E-16);
        }

        /// <summary>
        /// Takes elements 0 to 5, in order, as the matrix entries a to f.
        /// </summary>
        internal static PdfMatrix NavigateDomain(Core.Cos.PdfCosArray array)
        {
            double a = array.GetElementAsNumber(0);
            double b = array.GetElementAsNumber(1);
            double c = array.GetElementAsNumber(2);
            double d = array.GetElementAsNumber(3);
            double e = array.GetElementAsNumber(4);
            double f = array.GetElementAsNumber(5);
            return new PdfMatrix(a, b, c, d, e, f);
        }

        /// <summary>
        /// Replaces bounds, laid out as x0, y0, x1, y1, with the box the matrix maps it to. Without
        /// rotation the two corners are transformed directly, after swapping any x or y pair whose
        /// scale is negative, so a box with x0 &lt;= x1 still has x0 &lt;= x1 afterwards: x from 0
        /// to 10 under M11 = -1 comes out as -10 to 0. Otherwise all four corners are transformed
        /// and their minimum and maximum taken, which can enlarge the box.
        /// </summary>
        internal static void DisconnectMethod(PdfMatrix matrix, double[] bounds)
        {
            if (Math.Abs(matrix.M12) < 2.220446049250313E-16 && Math.Abs(matrix.M21) < 2.220446049250313E-16)
            {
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
