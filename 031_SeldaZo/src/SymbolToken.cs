using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System;

namespace SeldaZo
{
    internal class SymbolToken
    {
        public SymbolToken()
        {
        }

        /// <summary>
        /// Square root of the absolute determinant, so one number that scales a length the way the
        /// matrix scales area. Example: M11=2, M22=8, no skew gives sqrt(16) = 4. A reflection
        /// gives a negative determinant, so Abs keeps the root defined.
        /// </summary>
        internal static double QuoteAction(PdfMatrix matrix)
        {
            double scale = System.Math.Sqrt(System.Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
            return scale;
        }

        /// <summary>
        /// True when the matrix keeps axes axis-aligned: either no off-diagonal terms, or both
        /// diagonal terms near zero (a 90-degree swap of axes). The threshold is the
        /// double-precision machine epsilon.
        /// </summary>
        internal static bool SearchEditor(PdfMatrix matrix)
        {
            if (System.Math.Abs(matrix.M12) < 2.2204460492503133E-16 && System.Math.Abs(matrix.M21) < 2.2204460492503133E-16)
                return true;
            if (System.Math.Abs(matrix.M11) < 2.2204460492503133E-16)
                return System.Math.Abs(matrix.M22) < 2.2204460492503133E-16;
            return false;
        }
        /// <summary>
        /// Reads the six entries in array order 0..5 as M11, M12, M21, M22, OffsetX, OffsetY.
        /// </summary>
        internal static PdfMatrix SortAddin(PdfCosArray array)
        {
            double m11 = array.GetElementAsNumber(0);
            double m12 = array.GetElementAsNumber(1);
            double m21 = array.GetElementAsNumber(2);
            double m22 = array.GetElementAsNumber(3);
            double offsetX = array.GetElementAsNumber(4);
            double offsetY = array.GetElementAsNumber(5);
            return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// Transforms bounds in place. It expects [x0, y0, x1, y1] with x0 &lt;= x1 and y0 &lt;=
        /// y1, and keeps that order in the result.
        /// </summary>
        internal static void CopyAddin(PdfMatrix matrix, double[] bounds)
        {
            // Scale-only matrix: two corners are enough. A negative scale would flip min and max,
            // so they are swapped first. Example: M11=-1 and [0,0,10,5] become [10,0,0,5], which
            // maps to [-10,0,0,5].
            if (System.Math.Abs(matrix.M12) < 2.2204460492503133E-16 && System.Math.Abs(matrix.M21) < 2.2204460492503133E-16)
            {
                if (matrix.M11 < 0)
                {
                    double temp = bounds[0];
                    bounds[0] = bounds[2];
                    bounds[2] = temp;
                }

                if (matrix.M22 < 0)
                {
                    double temp = bounds[1];
                    bounds[1] = bounds[3];
                    bounds[3] = temp;
                }

                matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
                matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
            }
            else
            {
                // With rotation or skew, any corner can become the extreme one, so all four are
                // mapped and their bounding box is taken.
                PdfPoint[] tempPoints = new[]
                        {
                            new PdfPoint(bounds[0], bounds[1]),
                            new PdfPoint(bounds[0], bounds[3]),
                            new PdfPoint(bounds[2], bounds[3]),
                            new PdfPoint(bounds[2], bounds[1])
                        };

                matrix.TransformPoints(tempPoints);

                bounds[0] = System.Math.Min(System.Math.Min(tempPoints[0].X, tempPoints[1].X), System.Math.Min(tempPoints[2].X, tempPoints[3].X));
                bounds[1] = System.Math.Min(System.Math.Min(tempPoints[0].Y, tempPoints[1].Y), System.Math.Min(tempPoints[2].Y, tempPoints[3].Y));
                bounds[2] = System.Math.Max(System.Math.Max(tempPoints[0].X, tempPoints[1].X), System.Math.Max(tempPoints[2].X, tempPoints[3].X));
                bounds[3] = System.Math.Max(System.Math.Max(tempPoints[0].Y, tempPoints[1].Y), System.Math.Max(tempPoints[2].Y, tempPoints[3].Y));
            }
        }
    }
}
