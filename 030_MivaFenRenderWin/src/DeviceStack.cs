/*
 * Static helpers for affine PdfMatrix values, with no shared state: reading a matrix from a Cos
 * array, measuring its scale, testing whether it keeps rectangles axis-aligned, and mapping a
 * rectangle to the bounding box of its image. Every near-zero test uses the tolerance
 * 2.220446049250313e-16.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{

    internal class DeviceStack
    {
        public DeviceStack() { }

        /// <summary>
        /// Square root of the absolute determinant, which is the geometric mean of the two axis
        /// scales. Scales of 2 and 8 give sqrt(16) = 4, and a mirrored matrix gives the same value.
        /// </summary>
        internal static double ReduceConnection(PdfMatrix namesList)
        {
            return (double)Math.Sqrt(Math.Abs((double)(namesList.M11 * namesList.M22 - namesList.M12 * namesList.M21)));
        }

        /// <summary>
        /// True when there is no rotation or shear, or when both diagonal terms are near zero so
        /// the matrix only swaps the axes. In either case an axis-aligned rectangle stays
        /// axis-aligned.
        /// </summary>
        internal static bool DeleteControl(PdfMatrix namesList)
        {
            if (Math.Abs(namesList.M12) < 2.220446049250313e-16 && Math.Abs(namesList.M21) < 2.220446049250313e-16)
            {
                return true;
            }

            if (Math.Abs(namesList.M11) < 2.220446049250313e-16)
            {
                return Math.Abs(namesList.M22) < 2.220446049250313e-16;
            }

            return false;
        }

        internal static PdfMatrix SelectConnection(Core.Cos.PdfCosArray namesList)
        {
            var m11 = namesList.GetElementAsNumber(0);
            var m12 = namesList.GetElementAsNumber(1);
            var m21 = namesList.GetElementAsNumber(2);
            var m22 = namesList.GetElementAsNumber(3);

            var dx = namesList.GetElementAsNumber(4);
            var dy = namesList.GetElementAsNumber(5);

            return new PdfMatrix(m11, m12, m21, m22, dx, dy);
        }

        internal static void JoinIcon(PdfMatrix namesList, double[] nextUri)
        {
            if (Math.Abs(namesList.M12) < 2.220446049250313e-16 && Math.Abs(namesList.M21) < 2.220446049250313e-16)
            {
                // A negative scale reverses the order of the edges, so the ends are swapped first.
                // With M11 = -1 and no translation, x from 0 to 10 becomes 10 and 0, which map to
                // -10 and 0, so x0 stays below x1.
                if (namesList.M11 < 0)
                {
                    var temp = nextUri[0];
                    nextUri[0] = nextUri[2];
                    nextUri[2] = temp;
                }

                if (namesList.M22 < 0)
                {
                    var temp = nextUri[1];
                    nextUri[1] = nextUri[3];
                    nextUri[3] = temp;
                }

                namesList.TransformPoint(nextUri[0], nextUri[1], out nextUri[0], out nextUri[1]);
                namesList.TransformPoint(nextUri[2], nextUri[3], out nextUri[2], out nextUri[3]);
                return;
            }

            // When an off-diagonal term is not near zero, all four corners are mapped and the
            // extremes of their coordinates become the box.
            var tempPoints = new PdfPoint[] { new PdfPoint(nextUri[0], nextUri[1]), new PdfPoint(nextUri[0], nextUri[3]), new PdfPoint(nextUri[2], nextUri[3]), new PdfPoint(nextUri[2], nextUri[1]) };
            namesList.TransformPoints(tempPoints);

            nextUri[0] = Math.Min(Math.Min(tempPoints[0].X, tempPoints[1].X), Math.Min(tempPoints[2].X, tempPoints[3].X));
            nextUri[1] = Math.Min(Math.Min(tempPoints[0].Y, tempPoints[1].Y), Math.Min(tempPoints[2].Y, tempPoints[3].Y));
            nextUri[2] = Math.Max(Math.Max(tempPoints[0].X, tempPoints[1].X), Math.Max(tempPoints[2].X, tempPoints[3].X));
            nextUri[3] = Math.Max(Math.Max(tempPoints[0].Y, tempPoints[1].Y), Math.Max(tempPoints[2].Y, tempPoints[3].Y));
        }
    }
}
