/*
 * Provides static PdfMatrix helpers that build a matrix from a six-element Cos array and answer
 * geometric questions about it, chiefly how a rectangle given as x0, y0, x1, y1 maps to a new
 * axis-aligned box. No state is kept beyond the tolerance below which a matrix entry counts as
 * zero, so the helpers can be called in any order.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp;

internal class AddinLoader {
    private const double MatrixTolerance = 2.220446049250313e-16;

    public AddinLoader() {}
    /// <summary>
    /// Returns the square root of the absolute determinant, the geometric mean of the two axis
    /// scalings. For example, M11 = 2, M22 = -2 and zero shear give a determinant of -4 and a
    /// result of 2.
    /// </summary>
    internal static double ChangePage(PdfMatrix matrix) {
        return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
    }
    /// <summary>
    /// True when the off-diagonals are near zero (only scaling or flipping) or the diagonals are
    /// near zero (x and y swapped). In both cases an axis-aligned rectangle stays axis-aligned.
    /// </summary>
    internal static bool ChangePartition(PdfMatrix matrix) {
        if (Math.Abs(matrix.M12) < MatrixTolerance && Math.Abs(matrix.M21) < MatrixTolerance)
        {
            return true;
        }
        return Math.Abs(matrix.M11) < MatrixTolerance && Math.Abs(matrix.M22) < MatrixTolerance;
    }
    /// <summary>
    /// Reads elements 0 to 5 as M11, M12, M21, M22 and then the two offsets, in that order.
    /// </summary>
    internal static PdfMatrix BuildStub(PdfCosArray array) {
        var m11 = array.GetElementAsNumber(0);
        var m12 = array.GetElementAsNumber(1);
        var m21 = array.GetElementAsNumber(2);
        var m22 = array.GetElementAsNumber(3);
        var offsetX = array.GetElementAsNumber(4);
        var offsetY = array.GetElementAsNumber(5);
        return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
    }
    /// <summary>
    /// Rewrites bounds in place as the transformed box. It takes bounds as x0, y0, x1, y1 with x0
    /// &lt;= x1 and y0 &lt;= y1, and keeps that order in the result.
    /// </summary>
    internal static void CleanActivator(PdfMatrix matrix, double[] bounds) {
        if (Math.Abs(matrix.M12) < MatrixTolerance &&
            Math.Abs(matrix.M21) < MatrixTolerance)
        {
            // With no shear, mapping two corners is enough. Swapping first on a negative scale
            // keeps bounds[0] <= bounds[2]: with zero offsets, M11 = -1 turns 0..10 into -10..0
            // rather than 0..-10.
            if (matrix.M11 < 0)
            {
                Double swapX = bounds[0];
                bounds[0] = bounds[2];
                bounds[2] = swapX;
            }

            if (matrix.M22 < 0)
            {
                Double swapY = bounds[1];
                bounds[1] = bounds[3];
                bounds[3] = swapY;
            }

            matrix.TransformPoint(bounds[0], bounds[1], out bounds[0],
                out bounds[1]);
            matrix.TransformPoint(bounds[2], bounds[3], out bounds[2],
                out bounds[3]);
            return;
        }

        // Otherwise all four corners are mapped and the result is their enclosing box, because
        // rotation or shear can make any corner the extreme one.
        var corners = new PdfPoint[4];
        corners[0] = new PdfPoint(bounds[0], bounds[1]);
        corners[1] = new PdfPoint(bounds[0], bounds[3]);
        corners[2] = new PdfPoint(bounds[2], bounds[3]);
        corners[3] = new PdfPoint(bounds[2], bounds[1]);
        matrix.TransformPoints(corners);
        bounds[0] = Math.Min(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[2].X, corners[3].X));
        bounds[1] = Math.Min(Math.Min(corners[0].Y, corners[1].Y), Math.Min(corners[2].Y, corners[3].Y));
        bounds[2] = Math.Max(Math.Max(corners[0].X, corners[1].X), Math.Max(corners[2].X, corners[3].X));
        bounds[3] = Math.Max(Math.Max(corners[0].Y, corners[1].Y), Math.Max(corners[2].Y, corners[3].Y));
    }
}
