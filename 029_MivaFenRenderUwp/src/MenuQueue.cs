/*
 * Static helpers that read scale and axis alignment from a PdfMatrix and use them to map
 * rectangles. Epsilon is the double machine epsilon, used as the tolerance for treating a matrix
 * term as zero.
 */
using System;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core.Xfa;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class MenuQueue
    {
        private const double Epsilon = 2.220446049250313e-16;

        /// <summary>
        /// Average scale factor.
        /// </summary>
        internal static double LoadPath(PdfMatrix ctm)
        {
            // Returns the square root of the absolute determinant, the geometric mean of the two
            // axis scales. Scaling x by 2 and y by 8 gives sqrt(16) = 4.
            return System.Math.Sqrt(System.Math.Abs(ctm.M11 * ctm.M22 - ctm.M12 * ctm.M21));
        }

        internal static bool CopyDrive(PdfMatrix ctm)
        {
            // True when the matrix keeps axis-aligned rectangles axis-aligned. That holds when
            // both shear terms are near zero, or when both diagonal terms are, as in a 90-degree
            // rotation.
            if (System.Math.Abs(ctm.M12) < Epsilon && System.Math.Abs(ctm.M21) < Epsilon)
            {
                return true;
            }

            return System.Math.Abs(ctm.M11) < Epsilon && System.Math.Abs(ctm.M22) < Epsilon;
        }

        internal static PdfMatrix OrderDevice(PdfCosArray values)
        {
            // Entries 0 to 5 fill M11, M12, M21, M22, M31 and M32 in that order.
            double m11 = values.GetElementAsNumber(0);
            double m12 = values.GetElementAsNumber(1);
            double m21 = values.GetElementAsNumber(2);
            double m22 = values.GetElementAsNumber(3);
            double m31 = values.GetElementAsNumber(4);
            double m32 = values.GetElementAsNumber(5);

            return new PdfMatrix(m11, m12, m21, m22, m31, m32);
        }

        internal static void DisableProject(PdfMatrix ctm, double[] rectangle)
        {
            // rectangle holds x1, y1, x2, y2 and is overwritten. On the axis-aligned path, a
            // negative scale swaps the ends first so that ordered input stays ordered. With M11 =
            // -1 and no translation, 0, 0, 10, 5 becomes -10, 0, 0, 5.
            if (System.Math.Abs(ctm.M12) < Epsilon && System.Math.Abs(ctm.M21) < Epsilon)
            {
                if (ctm.M11 < 0)
                {
                    double tempValue = rectangle[0];

                    rectangle[0] = rectangle[2];
                    rectangle[2] = tempValue;
                }

                if (ctm.M22 < 0)
                {
                    double tempValue = rectangle[1];
                    rectangle[1] = rectangle[3];
                    rectangle[3] = tempValue;
                }
                ctm.TransformPoint(rectangle[0], rectangle[1], out rectangle[0], out rectangle[1]);
                ctm.TransformPoint(rectangle[2], rectangle[3], out rectangle[2], out rectangle[3]);
            }
            else
            {
                // Any other matrix may rotate or shear, so all four corners are transformed and
                // their bounding box is kept.
                PdfPoint[] points = {
                    new PdfPoint(rectangle[0], rectangle[1]),
                    new PdfPoint(rectangle[0], rectangle[3]),
                    new PdfPoint(rectangle[2], rectangle[3]),
                    new PdfPoint(rectangle[2], rectangle[1])
                };

                ctm.TransformPoints(points);

                rectangle[0] = System.Math.Min(System.Math.Min(points[0].X, points[1].X), System.Math.Min(points[2].X, points[3].X));
                rectangle[1] = System.Math.Min(System.Math.Min(points[0].Y, points[1].Y), System.Math.Min(points[2].Y, points[3].Y));
                rectangle[2] = System.Math.Max(System.Math.Max(points[0].X, points[1].X), System.Math.Max(points[2].X, points[3].X));
                rectangle[3] = System.Math.Max(System.Math.Max(points[0].Y, points[1].Y), System.Math.Max(points[2].Y, points[3].Y));
            }
        }
    }
}
