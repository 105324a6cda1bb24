/*
 * Geometry helpers for affine matrices. They estimate a matrix's overall scale, test whether it
 * keeps rectangles axis-aligned, build a matrix from a six-number array, and map a rectangle to
 * its transformed bounding box, with a fast path when the matrix has no rotation or skew.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class DriveHelper
    {
        public DriveHelper()
        {
        }

        /// <summary>
        /// Square root of the absolute determinant, the geometric mean of the two axis scales.
        /// Scaling by 2 in x and 8 in y gives sqrt(16) = 4. Abs keeps mirrored matrices, whose
        /// determinant is negative, valid.
        /// </summary>
        internal static double RebuildXmlFile(PdfMatrix wrapper)
        {
            return Math.Sqrt(Math.Abs(wrapper.M11 * wrapper.M22 - wrapper.M12 * wrapper.M21));
        }

        /// <summary>
        /// True when axis-aligned rectangles stay axis-aligned: either both off-diagonal terms are
        /// near zero (scaling, flips) or both diagonal terms are (quarter turns, axis swaps). The
        /// threshold is double machine epsilon.
        /// </summary>
        internal static bool ProcessBookmark(PdfMatrix wrapper)
        {
            if (Math.Abs(wrapper.M12) < 2.2204460492503131E-16 && Math.Abs(wrapper.M21) < 2.2204460492503131E-16)
            {
                return true;
            }
            return Math.Abs(wrapper.M11) < 2.2204460492503131E-16 && Math.Abs(wrapper.M22) < 2.2204460492503131E-16;
        }

        /// <summary>
        /// Reads array elements 0 to 5 and passes them to the constructor in array order.
        /// </summary>
        internal static PdfMatrix SplitImage(PdfCosArray wrapper)
        {
            double element = wrapper.GetElementAsNumber(0);
            double f = wrapper.GetElementAsNumber(1);
            double j = wrapper.GetElementAsNumber(2);
            double d = wrapper.GetElementAsNumber(3);
            double a = wrapper.GetElementAsNumber(4);
            double b = wrapper.GetElementAsNumber(5);
            return new PdfMatrix(element, f, j, d, a, b);
        }

        /// <summary>
        /// pathEnabled holds a rectangle as x0, y0, x1, y1 and is overwritten in place with the
        /// transformed box.
        /// </summary>
        internal static void PublishTeltanex(PdfMatrix wrapper, double[] pathEnabled)
        {
            if (Math.Abs(wrapper.M12) < 2.2204460492503131E-16 && Math.Abs(wrapper.M21) < 2.2204460492503131E-16)
            {
                // A negative x scale reverses order, so x0 and x1 are swapped first to keep the
                // smaller x in slot 0. With M11 = -1, x0 2 and x1 5 are swapped to 5 and 2, which
                // map to -5 and -2.
                if (wrapper.M11 < 0.0)
                {
                    var num = pathEnabled[0];
                    var num2 = pathEnabled[2];
                    var num3 = num;
                    pathEnabled[0] = num2;
                    pathEnabled[2] = num3;
                }
                if (wrapper.M22 < 0.0)
                {
                    var num = pathEnabled[1];
                    var num4 = pathEnabled[3];
                    var num5 = num;
                    pathEnabled[1] = num4;
                    pathEnabled[3] = num5;
                }
                wrapper.TransformPoint(pathEnabled[0], pathEnabled[1], out pathEnabled[0], out pathEnabled[1]);
                wrapper.TransformPoint(pathEnabled[2], pathEnabled[3], out pathEnabled[2], out pathEnabled[3]);
                return;
            }
            // With rotation or skew, any corner can end up extreme, so all four corners are
            // transformed and their minimum and maximum taken.
            var array = new PdfPoint[4]
            {
                new PdfPoint(pathEnabled[0], pathEnabled[1]),
                new PdfPoint(pathEnabled[0], pathEnabled[3]),
                new PdfPoint(pathEnabled[2], pathEnabled[3]),
                new PdfPoint(pathEnabled[2], pathEnabled[1])
            };
            wrapper.TransformPoints(array);
            pathEnabled[0] = Math.Min(Math.Min(array[0].X, array[1].X), Math.Min(array[2].X, array[3].X));
            pathEnabled[1] = Math.Min(Math.Min(array[0].Y, array[1].Y), Math.Min(array[2].Y, array[3].Y));
            pathEnabled[2] = Math.Max(Math.Max(array[0].X, array[1].X), Math.Max(array[2].X, array[3].X));
            pathEnabled[3] = Math.Max(Math.Max(array[0].Y, array[1].Y), Math.Max(array[2].Y, array[3].Y));
        }
    }
}
