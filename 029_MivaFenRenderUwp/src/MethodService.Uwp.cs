/*
 * Geometry helpers for PDF transformation matrices: building one from a six-number array,
 * measuring its overall scale, testing whether it keeps rectangles axis-aligned, and mapping a
 * bounding box through it. Every method is static and stateless. HideBookmark edits its bounds
 * array in place, so callers read the result from the array they passed.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp;

internal class MethodService
{
    /// <summary>
    /// The smallest double step above 1.0, used as the tolerance for treating a matrix entry as
    /// zero.
    /// </summary>
    private const double Epsilon = 2.220446049250313e-16;

    /// <summary>
    /// Square root of the absolute determinant, which is the average linear scale factor; for a
    /// uniform scale by 3 the determinant is 9, giving 3.
    /// </summary>
    internal static double DisableNode(PdfMatrix matrix)
    {
        return Math.Sqrt(Math.Abs((matrix.M11 * matrix.M22) - (matrix.M12 * matrix.M21)));
    }

    /// <summary>
    /// True when either the off-diagonal terms or the diagonal terms are near zero, which holds for
    /// plain scaling and for quarter-turn rotations, where an axis-aligned box stays axis-aligned.
    /// </summary>
    internal static bool ResolveControl(PdfMatrix matrix)
    {
        return (Math.Abs(matrix.M12) < Epsilon && Math.Abs(matrix.M21) < Epsilon) || (Math.Abs(matrix.M11) < Epsilon && Math.Abs(matrix.M22) < Epsilon);
    }

    /// <summary>
    /// Elements 0 to 5 are read in PDF matrix order a b c d e f, so the array must hold at least
    /// six numeric entries.
    /// </summary>
    internal static PdfMatrix CheckToolbox(PdfCosArray array)
    {
        double xx = array.GetElementAsNumber(0);
        double xy = array.GetElementAsNumber(1);
        double yx = array.GetElementAsNumber(2);
        double yy = array.GetElementAsNumber(3);
        double dx = array.GetElementAsNumber(4);
        double dy = array.GetElementAsNumber(5);

        return new PdfMatrix(xx, xy, yx, yy, dx, dy);
    }

    /// <summary>
    /// Bounds are laid out as x0, y0, x1, y1 and are overwritten with the transformed box.
    /// </summary>
    internal static void HideBookmark(PdfMatrix matrix, double[] bounds)
    {
        if (Math.Abs(matrix.M12) < Epsilon && Math.Abs(matrix.M21) < Epsilon)
        {
            // A negative scale flips an axis, so the corners are swapped first to keep index 0
            // below index 2; with M11 = -2 and x0, x1 = 1, 3, the swap and transform give -6 and
            // -2.
            if (matrix.M11 < 0)
            {
                (bounds[2], bounds[0]) = (bounds[0], bounds[2]);
            }

            if (matrix.M22 < 0)
            {
                (bounds[3], bounds[1]) = (bounds[1], bounds[3]);
            }

            matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
            matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
        }
        else
        {
            // With rotation or skew, all four corners are transformed and their extremes become
            // the enclosing box.
            var points = new[]
            {
                                                                        new PdfPoint(bounds[0], bounds[1]),
                                                                        new PdfPoint(bounds[0], bounds[3]),
                                                                        new PdfPoint(bounds[2], bounds[3]),
                                                                        new PdfPoint(bounds[2], bounds[1])
                                                                    };
            matrix.TransformPoints(points);

            bounds[0] = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
            bounds[1] = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
            bounds[2] = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
            bounds[3] = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));
        }
    }
}
