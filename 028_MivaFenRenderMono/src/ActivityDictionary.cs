/*
 * Static helpers for 2D affine matrices. They build a matrix from a six-number array, test whether
 * it keeps axes aligned, estimate its scale, and map an axis-aligned box through it in place.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;

    internal class ActivityDictionary
    {
        /// <summary>
        /// Magnitudes below this value, the spacing of doubles near 1, are treated as zero by both
        /// tests below.
        /// </summary>
        private const double MachineEpsilon = 2.220446049250313e-16;

        /// <summary>
        /// True when both off-diagonal terms are near zero, or both diagonal terms are near zero,
        /// so an axis-aligned rectangle stays axis-aligned, possibly with x and y swapped.
        /// </summary>
        internal static bool CloneDirectory(PdfMatrix matrix)
        {
            return ((Math.Abs(matrix.M12) < MachineEpsilon) && (Math.Abs(matrix.M21) < MachineEpsilon)) || ((Math.Abs(matrix.M11) < MachineEpsilon) && (Math.Abs(matrix.M22) < MachineEpsilon));
        }

        /// <summary>
        /// Square root of the absolute determinant, used as one uniform scale. For M11=2, M22=3 and
        /// no shear it gives sqrt(6), about 2.449.
        /// </summary>
        internal static double BatchBuildTeltanex(PdfMatrix matrix)
        {
            return Math.Sqrt(Math.Abs((matrix.M11 * matrix.M22) - (matrix.M12 * matrix.M21)));
        }

        /// <summary>
        /// Replaces box, read as x0, y0, x1, y1, with its transformed bounds; box must hold at
        /// least four elements.
        /// </summary>
        internal static void DeployDatabase(PdfMatrix matrix, double[] box)
        {
            if ((Math.Abs(matrix.M12) >= MachineEpsilon) || (Math.Abs(matrix.M21) >= MachineEpsilon))
            {
                PdfPoint[] points = new PdfPoint[] { new PdfPoint(box[0], box[1]), new PdfPoint(box[0], box[3]), new PdfPoint(box[2], box[3]), new PdfPoint(box[2], box[1]) };
                matrix.TransformPoints(points);
                box[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
                box[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
                box[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
                box[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
            }
            else
            {
                // A negative scale would map the smaller coordinate past the larger one, so the
                // corners are swapped first to keep box[0] <= box[2] and box[1] <= box[3] after
                // mapping.
                if (matrix.M11 < 0)
                {
                    double temp = box[0];
                    box[0] = box[2];
                    box[2] = temp;
                }
                if (matrix.M22 < 0)
                {
                    double temp = box[1];
                    box[1] = box[3];
                    box[3] = temp;
                }

                matrix.TransformPoint(box[0], box[1], out box[0], out box[1]);
                matrix.TransformPoint(box[2], box[3], out box[2], out box[3]);
            }
        }

        /// <summary>
        /// Elements 0 to 5 go to the constructor in array order.
        /// </summary>
        internal static PdfMatrix Register(PdfCosArray array)
        {
            double a = array.GetElementAsNumber(0);
            double c = array.GetElementAsNumber(1);
            double b = array.GetElementAsNumber(2);
            double d = array.GetElementAsNumber(3);
            double tx = array.GetElementAsNumber(4);
            double ty = array.GetElementAsNumber(5);
            return new PdfMatrix(a, c, b, d, tx, ty);
        }
    }
}
