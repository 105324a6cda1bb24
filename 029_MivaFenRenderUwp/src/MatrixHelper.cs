/*
 * Static helpers for six-number PdfMatrix transforms: building one from an array, measuring its
 * area scale, testing axis alignment, and mapping a bounding box through it. The near-zero tests
 * share one tolerance, and TransformBounds rewrites the caller's box in place.
 */
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using System;

namespace MivaFen.Render.Uwp {
    internal class MatrixHelper {
        /// <summary>
        /// Matrix terms whose magnitude is below this value count as zero in the alignment tests.
        /// </summary>
        private const double Tolerance = 2.220446049250313e-16;

        public MatrixHelper() {
        }

        /// <summary>
        /// Square root of the absolute determinant, giving one average scale: scaling x by 2 and y
        /// by 8 gives sqrt(16) = 4, and a pure rotation gives 1.
        /// </summary>
        internal static double GetScaleFactor(PdfMatrix matrix) {
            return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// True when the off-diagonal terms are near zero (scale or flip only) or the diagonal
        /// terms are (a quarter turn with scale), so axis-parallel rectangles stay axis-parallel.
        /// </summary>
        internal static bool IsAxisAligned(PdfMatrix matrix) {
            return (Math.Abs(matrix.M12) < Tolerance && Math.Abs(matrix.M21) < Tolerance) || (Math.Abs(matrix.M11) < Tolerance && Math.Abs(matrix.M22) < Tolerance);
        }

        /// <summary>
        /// Indices 0 to 5 become M11, M12, M21, M22, offsetX, offsetY in that order.
        /// </summary>
        internal static PdfMatrix FromArray(PdfCosArray values) {
            double m11 = values.GetElementAsNumber(0);
            double m12 = values.GetElementAsNumber(1);
            double m21 = values.GetElementAsNumber(2);
            double m22 = values.GetElementAsNumber(3);
            double offsetX = values.GetElementAsNumber(4);
            double offsetY = values.GetElementAsNumber(5);
            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// bounds holds x-min, y-min, x-max, y-max and is overwritten with the transformed box,
        /// still in min-then-max order.
        /// </summary>
        internal static void TransformBounds(PdfMatrix matrix, double[] bounds) {
            // With no rotation or shear each axis maps on its own, so two corners suffice; a
            // negative scale would reverse them, hence the swap first: [0,0,10,5] with M11 = -1
            // becomes [10,0,0,5], then [-10,0,0,5].
            if (Math.Abs(matrix.M12) < Tolerance && Math.Abs(matrix.M21) < Tolerance) {
                if (matrix.M11 < 0) {
                    double temp = bounds[0];
                    bounds[0] = bounds[2];
                    bounds[2] = temp;
                }

                if (matrix.M22 < 0) {
                    double temp = bounds[1];
                    bounds[1] = bounds[3];
                    bounds[3] = temp;
                }

                matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
                matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
            }
            else {
                // Otherwise all four corners are mapped, read back from this array, and enclosed
                // by their min and max.
                var tempCorners = new PdfPoint[] {
                    new PdfPoint(bounds[0], bounds[1]),
                    new PdfPoint(bounds[0], bounds[3]),
                    new PdfPoint(bounds[2], bounds[3]),
                    new PdfPoint(bounds[2], bounds[1])
                };

                matrix.TransformPoints(tempCorners);
                bounds[0] = Math.Min(Math.Min(tempCorners[0].X, tempCorners[1].X), Math.Min(tempCorners[2].X, tempCorners[3].X));
                bounds[1] = Math.Min(Math.Min(tempCorners[0].Y, tempCorners[1].Y), Math.Min(tempCorners[2].Y, tempCorners[3].Y));
                bounds[2] = Math.Max(Math.Max(tempCorners[0].X, tempCorners[1].X), Math.Max(tempCorners[2].X, tempCorners[3].X));
                bounds[3] = Math.Max(Math.Max(tempCorners[0].Y, tempCorners[1].Y), Math.Max(tempCorners[2].Y, tempCorners[3].Y));
            }
        }
    }
}
