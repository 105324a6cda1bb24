/*
 * Helpers for affine PdfMatrix values. They build a matrix from six numbers in a COS array, give
 * the matrix's area scale, and test whether it keeps rectangles axis-aligned. They also map a box
 * stored as [x0, y0, x1, y1] through a matrix in place.
 */
using System;
using MivaFen.Graphics;
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class AddinCollection
    {
        /// <summary>
        /// Near-zero threshold for matrix terms; it equals 2^-52.
        /// </summary>
        private const double Epsilon = 2.220446049250313e-16;

        internal static double ResolveTemplate(PdfMatrix userDataInstance)
        {
            // Square root of the absolute determinant. For example, M11=2, M22=3 and zero
            // off-diagonals give sqrt(6) ≈ 2.449.
            return Math.Sqrt(Math.Abs(userDataInstance.M11 * userDataInstance.M22 - userDataInstance.M12 * userDataInstance.M21));
        }

        internal static bool SelectIcon(PdfMatrix userDataInstance)
        {
            // True when both off-diagonal terms are near zero. Otherwise it is true only when both
            // diagonal terms are near zero, which swaps the axes.
            if (!(Math.Abs(userDataInstance.M12) < Epsilon) ||
                !(Math.Abs(userDataInstance.M21) < Epsilon))
            {
                if (Math.Abs(userDataInstance.M11) < Epsilon)
                {
                    return Math.Abs(userDataInstance.M22) < Epsilon;
                }
                return false;
            }
            return true;
        }

        internal static MivaFen.Graphics.PdfMatrix SplitAction(MivaFen.Core.Cos.PdfCosArray userDataInstance)
        {
            // Reads elements 0 to 5 in array order, so the array needs at least six numbers.
            double f = userDataInstance.GetElementAsNumber(0);
            double num = userDataInstance.GetElementAsNumber(1);
            double num2 = userDataInstance.GetElementAsNumber(2);
            double num3 = userDataInstance.GetElementAsNumber(3);
            double num4 = userDataInstance.GetElementAsNumber(4);
            double num5 = userDataInstance.GetElementAsNumber(5);
            return new MivaFen.Graphics.PdfMatrix(f, num, num2, num3, num4, num5);
        }
        
        /// <summary>
        /// Overwrites timer, which needs at least four entries, with the transformed bounds.
        /// </summary>
        internal static void CleanImage(PdfMatrix userDataInstance, double[] timer)
        {
            if (Math.Abs(userDataInstance.M12) < Epsilon && Math.Abs(userDataInstance.M21) < Epsilon)
            {
                // A negative scale mirrors that axis, so the ends are swapped first. For example,
                // M11=-1 with x from 0 to 10 yields -10 to 0, smallest first.
                if (userDataInstance.M11 < 0.0)
                {
                    double num = timer[0];
                    timer[0] = timer[2];
                    timer[2] = num;
                }
                if (userDataInstance.M22 < 0.0)
                {
                    double num2 = timer[1];
                    timer[1] = timer[3];
                    timer[3] = num2;
                }
                PdfPoint pdfPoint = userDataInstance.TransformPoint(timer[0], timer[1]);
                PdfPoint pdfPoint2 = userDataInstance.TransformPoint(timer[2], timer[3]);
                timer[0] = pdfPoint.X;
                timer[1] = pdfPoint.Y;
                timer[2] = pdfPoint2.X;
                timer[3] = pdfPoint2.Y;
                return;
            }
            // With rotation or skew, all four corners are transformed and their bounding box is
            // kept.
            PdfPoint[] array = new PdfPoint[]
            {
                new PdfPoint(timer[0], timer[1]),
                new PdfPoint(timer[0], timer[3]),
                new PdfPoint(timer[2], timer[3]),
                new PdfPoint(timer[2], timer[1])
            };
            userDataInstance.TransformPoints(array);
            timer[0] = Math.Min(Math.Min(array[0].X, array[1].X), Math.Min(array[2].X, array[3].X));
            timer[1] = Math.Min(Math.Min(array[0].Y, array[1].Y), Math.Min(array[2].Y, array[3].Y));
            timer[2] = Math.Max(Math.Max(array[0].X, array[1].X), Math.Max(array[2].X, array[3].X));
            timer[3] = Math.Max(Math.Max(array[0].Y, array[1].Y), Math.Max(array[2].Y, array[3].Y));
        }
    }
}
