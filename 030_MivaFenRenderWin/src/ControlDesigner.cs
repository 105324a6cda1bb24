/*
 * Static helpers for 2D affine matrices: an average scale factor, a test for axis-aligned
 * matrices, building a matrix from a six-number array and mapping a bounding box through a matrix.
 */
using System;



using MivaFen.Core.Cos;

using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class ControlDesigner
    {
        public ControlDesigner() { }

        /// <summary>
        /// Returns the square root of the absolute determinant of the linear part. For example, a
        /// matrix scaling x by 2 and y by 8 gives sqrt(16) = 4.
        /// </summary>
        internal static double SplitReference(PdfMatrix matrix) 
        {
            return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// True when the off-diagonal pair is zero (no rotation or shear) or the diagonal pair is
        /// zero (axes swapped). Entries below double machine epsilon, 2.22e-16, count as zero.
        /// </summary>
        internal static bool DeployAspect(PdfMatrix matrix)
        {
            return (Math.Abs(matrix.M12) < 2.220446049250313e-16 && Math.Abs(matrix.M21) < 2.220446049250313e-16) || (Math.Abs(matrix.M11) < 2.220446049250313e-16 && Math.Abs(matrix.M22) < 2.220446049250313e-16);
        }

        /// <summary>
        /// Elements 0 to 5 of the array are read as numbers and passed in that order to the
        /// PdfMatrix constructor.
        /// </summary>
        internal static PdfMatrix SplitDockingPane(PdfCosArray array)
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
        /// Maps bounds, laid out as x0, y0, x1, y1, in place to the box that encloses them after
        /// transformation by the matrix.
        /// </summary>
        internal static void IncreaseXmlFile(PdfMatrix matrix, double[] bounds)
        {
            if (!(Math.Abs(matrix.M12) < 2.220446049250313e-16) || !(Math.Abs(matrix.M21) < 2.220446049250313e-16))
            {
                // With rotation or shear any corner may become an extreme, so all four are
                // transformed and the minimum and maximum of each axis are kept.
                PdfPoint[] corners = new PdfPoint[]
                {
                    new PdfPoint(bounds[0], bounds[1]),
                    new PdfPoint(bounds[0], bounds[3]),
                    new PdfPoint(bounds[2], bounds[3]),
                    new PdfPoint(bounds[2], bounds[1]),
                };
                matrix.TransformPoints(corners);
                bounds[0] = Math.Min(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[2].X, corners[3].X));
                bounds[1] = Math.Min(Math.Min(corners[0].Y, corners[1].Y), Math.Min(corners[2].Y, corners[3].Y));
                bounds[2] = Math.Max(Math.Max(corners[0].X, corners[1].X), Math.Max(corners[2].X, corners[3].X));
                bounds[3] = Math.Max(Math.Max(corners[0].Y, corners[1].Y), Math.Max(corners[2].Y, corners[3].Y));
            }
            else
            {
                // Without rotation or shear each axis maps on its own, so two points are enough. A
                // negative scale would reverse the order, so the coordinates are swapped first;
                // ordered input then stays ordered after the transform.
                if (matrix.M11 < 0)
                {
                    double temp = bounds[0];
                    bounds[0] = bounds[2];
                    bounds[2] = temp;
                }
                if (matrix.M22 < 0)
                {
                    double temp = bounds[1];
                    bounds[1] = bounds[3];
                    bounds[3] = temp;
                }
                matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
                matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
            }
        }
    }
}
