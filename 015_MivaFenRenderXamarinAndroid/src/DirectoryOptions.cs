/*
 * Static helpers for the 2-D affine matrices of PDF content. They build a matrix from a six-number
 * array, measure or test its linear part, and map an x1, y1, x2, y2 box through it in place, all
 * sharing one Epsilon below which an entry counts as zero.
 */
using System;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Допоміжні методи для матриць перетворення.
    /// </summary>
    internal class DirectoryOptions
    {
        /// <summary>
        /// Equals 2^-52, the gap between 1.0 and the next double, so only entries that are zero or
        /// nearly so pass the tests.
        /// </summary>
        private const double Epsilon = 2.220446049250313e-16;

        /// <summary>
        /// Обчислює коефіцієнт масштабу матриці.
        /// </summary>
        /// <param name="matrix">Матриця.</param>
        /// <returns>Множник.</returns>
        internal static double FreeDialog(PdfMatrix matrix)
        {
            // Square root of the absolute determinant of the linear part: M11 = 2, M22 = 8 with
            // zero off-diagonals gives sqrt(16) = 4, any rotation gives 1, and Dx, Dy play no
            // part.
            return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
        }

        /// <summary>
        /// Перевіряє, чи зберігає перетворення вирівнювання за осями.
        /// </summary>
        /// <param name="matrix">Матриця.</param>
        /// <returns>Значення, яке показує, чи перетворення зберігає вирівнювання за осями.</returns>
        internal static bool OpenNode(PdfMatrix matrix)
        {
            if ((Math.Abs(matrix.M12) < Epsilon) && (Math.Abs(matrix.M21) < Epsilon))
            {
                return true;
            }

            // Otherwise both diagonal entries must vanish, as in the quarter-turn (0, 1, -1, 0); a
            // 45-degree rotation fails both tests.
            return (Math.Abs(matrix.M11) < Epsilon) && (Math.Abs(matrix.M22) < Epsilon);
        }

        /// <summary>
        /// Створює перетворення.
        /// </summary>
        /// <param name="array">Матрична група.</param>
        /// <returns>Перетворювач.</returns>
        internal static PdfMatrix NavigateMenuItem(PdfCosArray array)
        {
            double M11 = array.GetElementAsNumber(0);
            double M12 = array.GetElementAsNumber(1);
            double M21 = array.GetElementAsNumber(2);
            double M22 = array.GetElementAsNumber(3);
            double Dx = array.GetElementAsNumber(4);
            double Dy = array.GetElementAsNumber(5);

            return new PdfMatrix(M11, M12, M21, M22, Dx, Dy);
        }

        /// <summary>
        /// Нормалізує обмежувальну рамку.
        /// </summary>
        /// <param name="matrix">Матриця.</param>
        /// <param name="rect">Прямокутник.</param>
        internal static void OrderMenuItem(PdfMatrix matrix, double[] rect)
        {
            // With no rotation or shear, two opposite corners are enough, but a negative scale
            // would reverse their order, so they are swapped first: with M11 = -1 and Dx = 0, [0,
            // 0, 10, 5] becomes [10, 0, 0, 5], then [-10, 0, 0, 5], keeping rect[0] <= rect[2].
            if ((Math.Abs(matrix.M12) < Epsilon) && (Math.Abs(matrix.M21) < Epsilon))
            {
                if (matrix.M11 < 0)
                {
                    double swap = rect[0];
                    rect[0] = rect[2];
                    rect[2] = swap;
                }

                if (matrix.M22 < 0)
                {
                    double swap = rect[1];
                    rect[1] = rect[3];
                    rect[3] = swap;
                }

                matrix.TransformPoint(rect[0], rect[1], out rect[0], out rect[1]);
                matrix.TransformPoint(rect[2], rect[3], out rect[2], out rect[3]);

                return;
            }
            else
            {
                // Rotation or shear turns the box into a parallelogram, so the result is rebuilt
                // from the extremes of all four transformed corners; a quarter-turn makes a 10 by
                // 5 box 5 by 10.
                PdfPoint[] points = new PdfPoint[]
                {
                    new PdfPoint(rect[0], rect[1]),
                    new PdfPoint(rect[0], rect[3]),
                    new PdfPoint(rect[2], rect[3]),
                    new PdfPoint(rect[2], rect[1])
                };

                matrix.TransformPoints(points);

                rect[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
                rect[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
                rect[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
                rect[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
            }
        }
    }
}
