using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class PluginFactory
    {
        /// <summary>
        /// Returns the square root of the absolute determinant, a single scale factor that averages
        /// the x and y stretch; for M11=2, M22=8 and no skew, det=16 gives 4.
        /// </summary>
        internal static double BatchBuildLine(PdfMatrix rootManager)
        {
            return Math.Sqrt(Math.Abs(rootManager.M11 * rootManager.M22 - rootManager.M12 * rootManager.M21));
        }

        /// <summary>
        /// True when the matrix only scales or flips (both off-diagonal terms near zero) or only
        /// swaps axes (both diagonal terms near zero), with a tolerance of about 2.2e-16.
        /// </summary>
        internal static bool ExitXmlFile(PdfMatrix rootManager)
        {
            return (Math.Abs(rootManager.M12) < 2.220446049250313e-16
                   &&
                   Math.Abs(rootManager.M21) < 2.220446049250313e-16)
                   ||
                   (Math.Abs(rootManager.M11) < 2.220446049250313e-16
                   &&
                   Math.Abs(rootManager.M22) < 2.220446049250313e-16);
        }

        /// <summary>
        /// Reads the six numbers in the order m11, m12, m21, m22, dx, dy, so the array needs at
        /// least six elements.
        /// </summary>
        internal static PdfMatrix ShowEditor(PdfCosArray rootManager)
        {
            double m11 = rootManager.GetElementAsNumber(0);
            double m12 = rootManager.GetElementAsNumber(1);
            double m21 = rootManager.GetElementAsNumber(2);
            double m22 = rootManager.GetElementAsNumber(3);
            double dx = rootManager.GetElementAsNumber(4);
            double dy = rootManager.GetElementAsNumber(5);

            
            return new PdfMatrix(m11, m12, m21, m22, dx, dy);
        }

        /// <summary>
        /// Replaces the rectangle in fontHeader, as x0, y0, x1, y1, with its transformed bounding
        /// box in place.
        /// </summary>
        internal static void ReduceSelection(PdfMatrix rootManager, double[] fontHeader)
        {

            // With no skew or rotation, only the two corners need transforming.
            if (Math.Abs(rootManager.M12) < 2.220446049250313e-16 && Math.Abs(rootManager.M21) < 2.220446049250313e-16)
            {
                if (rootManager.M11 < 0)
                {
                    double temp = fontHeader[0];
                    fontHeader[0] = fontHeader[2];
                    fontHeader[2] = temp;
                }

                if (rootManager.M22 < 0)
                {
                    double temp = fontHeader[1];
                    fontHeader[1] = fontHeader[3];
                    fontHeader[3] = temp;
                }

                rootManager.TransformPoint(fontHeader[0], fontHeader[1], out fontHeader[0], out fontHeader[1]);
                rootManager.TransformPoint(fontHeader[2], fontHeader[3], out fontHeader[2], out fontHeader[3]);

                return;
            }

            // Otherwise all four corners are transformed, and the min and max of their coordinates
            // give the box.
            var points = new PdfPoint[]
            {
                new PdfPoint(fontHeader[0], fontHeader[1]),
                new PdfPoint(fontHeader[0], fontHeader[3]),
                new PdfPoint(fontHeader[2], fontHeader[3]),
                new PdfPoint(fontHeader[2], fontHeader[1])
            };

            rootManager.TransformPoints(points);

            fontHeader[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
            fontHeader[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
            fontHeader[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
            fontHeader[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
        }
    }
}
