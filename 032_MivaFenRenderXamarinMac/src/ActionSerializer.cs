/*
 * Static helpers for an affine transform in PDF form. They read one from a six-number array,
 * measure its overall scale, test whether it keeps axis-aligned boxes axis-aligned, and map a
 * bounding box through it. The box mapping uses the same zero test as the alignment check to
 * choose a two-corner path or a four-corner path.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ActionSerializer
    {
        /// <summary>
        /// Coefficients whose magnitude is below this count as zero in both the alignment test and
        /// the box mapping.
        /// </summary>
        private const double Tolerance = 2.220446049250313e-16;

        public ActionSerializer()
        {
        }

        /// <summary>
        /// Returns the square root of the absolute determinant as one scale factor. For a matrix
        /// scaling x by 2 and y by 8 the determinant is 16 and the result is 4. The sign is
        /// dropped, so mirrored matrices give the same value.
        /// </summary>
        internal static double AddClient(PdfMatrix matrix)
        {
            return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// True when both off-diagonal terms are near zero (pure scale, possibly mirrored) or both
        /// diagonal terms are near zero (axes swapped). These are the two cases where a rectangle
        /// maps to a rectangle.
        /// </summary>
        internal static bool FindView(PdfMatrix matrix)
        {
            return (Math.Abs(matrix.M12) < Tolerance && Math.Abs(matrix.M21) < Tolerance) || (Math.Abs(matrix.M11) < Tolerance && Math.Abs(matrix.M22) < Tolerance);
        }

        /// <summary>
        /// Reads elements 0 to 5 in order as M11, M12, M21, M22, TX and TY, so the array needs at
        /// least six numeric entries.
        /// </summary>
        internal static PdfMatrix DeployCommand(PdfCosArray array)
        {
            var m11 = array.GetElementAsNumber(0);
            var m12 = array.GetElementAsNumber(1);
            var m21 = array.GetElementAsNumber(2);
            var m22 = array.GetElementAsNumber(3);
            var tx = array.GetElementAsNumber(4);
            var ty = array.GetElementAsNumber(5);

            return new PdfMatrix(m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Overwrites bounds, laid out as x1, y1, x2, y2, with the box that encloses the
        /// transformed rectangle.
        /// </summary>
        internal static void PublishDatabase(PdfMatrix matrix, double[] bounds)
        {
            // Without shear or rotation, two opposite corners are enough. A negative scale flips
            // its axis, so that axis's coordinates are swapped first to keep the lower result in
            // the first slot. With M11 = -1, no translation and bounds 0,0,10,5, the swap gives
            // 10,0,0,5 and the transform gives -10,0,0,5. This ordering holds when the input has
            // x1 <= x2 and y1 <= y2.
            if (Math.Abs(matrix.M12) < Tolerance && Math.Abs(matrix.M21) < Tolerance)
            {
                if (matrix.M11 < 0)
                {
                    var x = bounds[0];
                    bounds[0] = bounds[2];
                    bounds[2] = x;
                }

                if (matrix.M22 < 0)
                {
                    var x = bounds[1];
                    bounds[1] = bounds[3];
                    bounds[3] = x;
                }

                matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
                matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
            }
            else
            {
                // Otherwise all four corners are mapped and the min and max of their coordinates
                // are taken, since any corner can become an extreme.
                var corners = new PdfPoint[] { new PdfPoint(bounds[0], bounds[1]), new PdfPoint(bounds[0], bounds[3]), new PdfPoint(bounds[2], bounds[3]), new PdfPoint(bounds[2], bounds[1]) };

                matrix.TransformPoints(corners);

                bounds[0] = Math.Min(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[2].X, corners[3].X));
                bounds[1] = Math.Min(Math.Min(corners[0].Y, corners[1].Y), Math.Min(corners[2].Y, corners[3].Y));
                bounds[2] = Math.Max(Math.Max(corners[0].X, corners[1].X), Math.Max(corners[2].X, corners[3].X));
                bounds[3] = Math.Max(Math.Max(corners[0].Y, corners[1].Y), Math.Max(corners[2].Y, corners[3].Y));
            }
        }
    }
}
