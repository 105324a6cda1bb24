/*
 * Static helpers for PdfMatrix values: building one from a six-number array in the order m11, m12,
 * m21, m22, offsetX, offsetY, measuring its scale, testing whether it keeps axes aligned, and
 * mapping a bounding box through it in place. The box is a four-element array ordered x0, y0, x1,
 * y1.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    internal class IconSerializer
    {
        private const double MachineEpsilon = 2.220446049250313e-16;

        /// <summary>
        /// Square root of the absolute determinant, that is, of the area scale. Scaling x by 2 and
        /// y by 3 gives sqrt(6), about 2.449, and mirroring does not change the result.
        /// </summary>
        internal static double ToggleTemplate(PdfMatrix matrix)
        {
            return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// True when both off-diagonal terms are within MachineEpsilon of zero, or else when both
        /// diagonal terms are.
        /// </summary>
        internal static bool PrintDevice(PdfMatrix matrix)
        {
            if (!(Math.Abs(matrix.M12) < MachineEpsilon) || !(Math.Abs(matrix.M21) < MachineEpsilon))
            {
                if (Math.Abs(matrix.M11) < MachineEpsilon)
                {
                    return Math.Abs(matrix.M22) < MachineEpsilon;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        internal static PdfMatrix ClearMemory(PdfCosArray array)
        {
            var m11 = array.GetElementAsNumber(0);
            var m12 = array.GetElementAsNumber(1);
            var m21 = array.GetElementAsNumber(2);
            var m22 = array.GetElementAsNumber(3);
            var offsetX = array.GetElementAsNumber(4);
            var offsetY = array.GetElementAsNumber(5);

            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        internal static void LoadControl(PdfMatrix matrix, double[] bounds)
        {
            // Without off-diagonal terms, x and y map independently, so two corners are enough.
            // Swapping first on a negative scale keeps the result ordered: with zero offsets, [1,
            // 0, 3, 5] and M11 = -2 becomes [3, 0, 1, 5], then [-6, 0, -2, 5].
            if (Math.Abs(matrix.M12) < MachineEpsilon && Math.Abs(matrix.M21) < MachineEpsilon)
            {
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
                // Otherwise all four corners are transformed, and their extremes give the
                // axis-aligned box around the result.
                var points = new PdfPoint[]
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
