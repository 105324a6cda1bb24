/*
 * Geometry helpers for PdfMatrix: a scale factor, a test for axis-aligned mappings, building a
 * matrix from a six-number array, and mapping a rectangle to its transformed bounding box.
 * Tolerances use double machine epsilon.
 */
using System;

using MivaFen.Graphics;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Uwp
{
	internal class PluginLayout
	{
        /// <summary>
        /// Square root of the absolute determinant of the linear part, which is the mean scale.
        /// Scaling by 2 and 8 gives sqrt(16)=4.
        /// </summary>
        internal static double ExitDatabase(PdfMatrix rootPath)
        {
            return Math.Sqrt(Math.Abs(rootPath.M11 * rootPath.M22 - rootPath.M12 * rootPath.M21));
        }

        /// <summary>
        /// True when both off-diagonal terms or both diagonal terms are near zero, meaning pure
        /// axis scaling or an axis swap.
        /// </summary>
        internal static bool QuoteNode(PdfMatrix rootPath)
        {
            return (Math.Abs(rootPath.M12) < 2.220446049250313E-16 && Math.Abs(rootPath.M21) < 2.220446049250313E-16) || (Math.Abs(rootPath.M11) < 2.220446049250313E-16 && Math.Abs(rootPath.M22) < 2.220446049250313E-16);
        }

        internal static PdfMatrix ExtractAddin(PdfCosArray rootPath)
        {
            // Array elements 0-5 fill the six matrix coefficients in order.
            double m13 = rootPath.GetElementAsNumber(0);
            double m14 = rootPath.GetElementAsNumber(1);
            double m21 = rootPath.GetElementAsNumber(2);
            double m22 = rootPath.GetElementAsNumber(3);
            double m23 = rootPath.GetElementAsNumber(4);
            double m24 = rootPath.GetElementAsNumber(5);

            return new PdfMatrix(m13, m14, m21, m22, m23, m24);
        }

        /// <summary>
        /// Transforms rectangle [x1,y1,x2,y2] in place to the bounding box of its image, keeping
        /// x1&lt;=x2 and y1&lt;=y2 when the input does.
        /// </summary>
        internal static void FormatProject(PdfMatrix rootPath, double[] activeTimer)
        {
            if (Math.Abs(rootPath.M12) < 2.220446049250313E-16 && Math.Abs(rootPath.M21) < 2.220446049250313E-16)
            {
                // A negative scale reverses order, so the corners are swapped first and the mapped
                // values come out ascending.
                if (rootPath.M11 < 0)
                {
                    double x = activeTimer[0];
                    activeTimer[0] = activeTimer[2];
                    activeTimer[2] = x;
                }

                if (rootPath.M22 < 0)
                {
                    double y = activeTimer[1];
                    activeTimer[1] = activeTimer[3];
                    activeTimer[3] = y;
                }

                rootPath.TransformPoint(activeTimer[0], activeTimer[1], out activeTimer[0], out activeTimer[1]);
                rootPath.TransformPoint(activeTimer[2], activeTimer[3], out activeTimer[2], out activeTimer[3]);
            }
            else
            {
                // With rotation or shear, all four corners are mapped and their extremes taken.
                PdfPoint[] points = new PdfPoint[4];
                points[0] = new PdfPoint(activeTimer[0], activeTimer[1]);
                points[1] = new PdfPoint(activeTimer[0], activeTimer[3]);
                points[2] = new PdfPoint(activeTimer[2], activeTimer[3]);
                points[3] = new PdfPoint(activeTimer[2], activeTimer[1]);

                rootPath.TransformPoints(points);

                activeTimer[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
                activeTimer[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
                activeTimer[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
                activeTimer[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
            }
        }
    }
}
