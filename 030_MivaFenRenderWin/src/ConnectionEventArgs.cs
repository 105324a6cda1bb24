/*
 * Static helpers for PdfMatrix: building one from a six-number PdfCosArray, measuring its overall
 * scale, testing whether it keeps axes aligned, and mapping a bounding box through it in place.
 * Tests for zero compare against Tolerance rather than exact equality.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class ConnectionEventArgs
    {
        private const double Tolerance = 2.220446049250313e-16;

        /// <summary>
        /// Square root of the absolute determinant, the geometric mean of the axis scales. M11=2,
        /// M22=8 and others 0 give sqrt(16)=4.
        /// </summary>
        internal static double ListClient(PdfMatrix matrix)
        {
            return Math.Sqrt(Math.Abs((matrix.M11*matrix.M22) - (matrix.M12*matrix.M21)));
        }

        /// <summary>
        /// True when the off-diagonal terms are near zero (scaling or flips) or the diagonal terms
        /// are (axes swapped). In both cases axis-aligned rectangles stay axis-aligned.
        /// </summary>
        internal static bool NavigateActivity(PdfMatrix matrix)
        {
            if (Math.Abs(matrix.M12) < Tolerance && Math.Abs(matrix.M21) < Tolerance)
            {
                return true;
            }
            if (Math.Abs(matrix.M11) < Tolerance && Math.Abs(matrix.M22) < Tolerance)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Array elements 0 to 5 map in order to M11, M12, M21, M22, offsetX and offsetY.
        /// </summary>
        internal static PdfMatrix AttachFile(PdfCosArray array)
        {
            var m11 = array.GetElementAsNumber(0);
            var m12 = array.GetElementAsNumber(1);
            var m21 = array.GetElementAsNumber(2);
            var m22 = array.GetElementAsNumber(3);
            var offsetX = array.GetElementAsNumber(4);
            var offsetY = array.GetElementAsNumber(5);
            var matrix = new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
            return matrix;
        }

        /// <summary>
        /// Replaces bounds (x1, y1, x2, y2) with the box of the transformed rectangle. For
        /// near-diagonal matrices a negative scale first swaps the pair, so [0,0,10,5] with M11=-1
        /// becomes [10,0,0,5] and maps to [-10,0,0,5] with no offset. Other matrices transform all
        /// four corners and take the minima and maxima.
        /// </summary>
        internal static void ReduceNetwork(PdfMatrix matrix, double[] bounds)
        {
            if (Math.Abs(matrix.M12) < Tolerance && Math.Abs(matrix.M21) < Tolerance)
            {
                if (matrix.M11 < 0)
                {
                    var swapX = bounds[0];
                    bounds[0] = bounds[2];
                    bounds[2] = swapX;
                }
                if (matrix.M22 < 0)
                {
                    var swapY = bounds[1];
                    bounds[1] = bounds[3];
                    bounds[3] = swapY;
                }
                matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
                matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
                return;
            }
            var corner = new PdfPoint(bounds[0], bounds[1]);
            var corner1 = new PdfPoint(bounds[0], bounds[3]);
            var corner2 = new PdfPoint(bounds[2], bounds[3]);
            var corner3 = new PdfPoint(bounds[2], bounds[1]);
            var corners = new[] { corner, corner1, corner2, corner3 };
            matrix.TransformPoints(corners);
            bounds[0] = Math.Min(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[2].X, corners[3].X));
            bounds[1] = Math.Min(Math.Min(corners[0].Y, corners[1].Y), Math.Min(corners[2].Y, corners[3].Y));
            bounds[2] = Math.Max(Math.Max(corners[0].X, corners[1].X), Math.Max(corners[2].X, corners[3].X));
            bounds[3] = Math.Max(Math.Max(corners[0].Y, corners[1].Y), Math.Max(corners[2].Y, corners[3].Y));
        }
    }
}
