/*
 * Helpers for PDF affine matrices: building one from a six-number COS array, measuring its overall
 * scale, testing whether it maps axes onto axes, and transforming a rectangle. Rectangles are
 * four-element arrays x0, y0, x1, y1, rewritten in place. The static methods share no state and
 * need no call order.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ActionFactory
    {
        // Methods
        internal static double GenerateDockingPane(PdfMatrix matrix)
        {
            // Takes the square root of the absolute determinant, which is the single linear scale
            // with the same area change. For example, M11=2, M22=8 and no shear give sqrt(16)=4.
            return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        internal static bool HideCondition(PdfMatrix matrix)
        {
            // The threshold is double machine epsilon. The result is true when both off-diagonals
            // are zero (scale or flip), or when one is not but both diagonals are, as in a
            // 90-degree rotation.
            if (!(Math.Abs(matrix.M12) < 2.2204460492503131E-16) || !(Math.Abs(matrix.M21) < 2.2204460492503131E-16))
            {
                if (!(Math.Abs(matrix.M11) < 2.2204460492503131E-16)) return false;

                return Math.Abs(matrix.M22) < 2.2204460492503131E-16;
            }

            return true;
        }

        internal static PdfMatrix DisconnectDomain(PdfCosArray array)
        {
            // Elements are read in PDF matrix order a b c d e f, so the array needs at least six
            // entries.
            double M11 = array.GetElementAsNumber(0);
            double M12 = array.GetElementAsNumber(1);
            double M21 = array.GetElementAsNumber(2);
            double M22 = array.GetElementAsNumber(3);
            double M31 = array.GetElementAsNumber(4);
            double M32 = array.GetElementAsNumber(5);
            return new PdfMatrix(M11, M12, M21, M22, M31, M32);
        }

        internal static void EnablePackage(PdfMatrix matrix, double[] bounds)
        {
            // With no shear, a negative scale reverses its axis, so swapping first keeps an
            // ordered box ordered after mapping. For example, M11=-1 maps x 0..10 to -10..0.
            if (Math.Abs(matrix.M12) < 2.2204460492503131E-16 && Math.Abs(matrix.M21) < 2.2204460492503131E-16)
            {
                if (matrix.M11 < 0.0)
                {
                    var temp = bounds[0];
                    bounds[0] = bounds[2];
                    bounds[2] = temp;
                }
                if (matrix.M22 < 0.0)
                {
                    var temp = bounds[1];
                    bounds[1] = bounds[3];
                    bounds[3] = temp;
                }
                double x1;
                double y1;
                double x2;
                double y2;
                matrix.TransformPoint(bounds[0], bounds[1], out x1, out y1);
                matrix.TransformPoint(bounds[2], bounds[3], out x2, out y2);
                bounds[0] = x1;
                bounds[1] = y1;
                bounds[2] = x2;
                bounds[3] = y2;
                return;
            }

            // Otherwise all four corners are mapped and their extremes become the enclosing
            // axis-aligned box.
            var pdfPoints = new[] {
                new PdfPoint(bounds[0], bounds[1]),
                new PdfPoint(bounds[0], bounds[3]),
                new PdfPoint(bounds[2], bounds[3]),
                new PdfPoint(bounds[2], bounds[1])
            };
            matrix.TransformPoints(pdfPoints);
            bounds[0] = Math.Min(Math.Min(pdfPoints[0].X, pdfPoints[1].X), Math.Min(pdfPoints[2].X, pdfPoints[3].X));
            bounds[1] = Math.Min(Math.Min(pdfPoints[0].Y, pdfPoints[1].Y), Math.Min(pdfPoints[2].Y, pdfPoints[3].Y));
            bounds[2] = Math.Max(Math.Max(pdfPoints[0].X, pdfPoints[1].X), Math.Max(pdfPoints[2].X, pdfPoints[3].X));
            bounds[3] = Math.Max(Math.Max(pdfPoints[0].Y, pdfPoints[1].Y), Math.Max(pdfPoints[2].Y, pdfPoints[3].Y));
        }
    }
}
