/*
 * Helpers for PDF transformation matrices: overall scale, an axis-alignment test, reading a matrix
 * from an array, and mapping a bounding box in place.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace SeldaZo
{
  internal class PaneEventArgs
  {
    /// <summary>
    /// Double-precision machine epsilon, the tolerance for treating a component as zero.
    /// </summary>
    private const double Epsilon = 2.220446049250313e-16;

    /// <summary>
    /// Square root of the absolute determinant, an area-based scale: x scaled by 2 and y by 8 gives
    /// sqrt(16) = 4.
    /// </summary>
    internal static double EditEmulator(PdfMatrix matrix)
    {
      return Math.Sqrt(Math.Abs(matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21));
    }

    /// <summary>
    /// True when both off-diagonal or both diagonal components are near zero, so rectangles stay
    /// axis-aligned.
    /// </summary>
    internal static bool TestPartition(PdfMatrix matrix)
    {
      if (Math.Abs(matrix.M12) < PaneEventArgs.Epsilon && Math.Abs(matrix.M21) < PaneEventArgs.Epsilon)
        return true;
      else
        return Math.Abs(matrix.M11) < PaneEventArgs.Epsilon && Math.Abs(matrix.M22) < PaneEventArgs.Epsilon;
    }

    internal static PdfMatrix NavigateForm(PdfCosArray array)
    {
      double a22 = array.GetElementAsNumber(0);
      double a11 = array.GetElementAsNumber(1);
      double a21 = array.GetElementAsNumber(2);
      double a12 = array.GetElementAsNumber(3);
      double offsetX = array.GetElementAsNumber(4);
      double offsetY = array.GetElementAsNumber(5);
      return new PdfMatrix(a22, a11, a21, a12, offsetX, offsetY);
    }

    /// <summary>
    /// Maps bounds (x0, y0, x1, y1) in place. Without shear, the two corners are transformed
    /// directly, swapped first on a negative scale so that min stays first: with M11 = -1, x bounds
    /// 0 and 10 become -10 and 0. Otherwise all four corners are mapped and their extremes kept.
    /// </summary>
    internal static void ConnectOptions(PdfMatrix matrix, double[] bounds)
    {
      if (Math.Abs(matrix.M12) < PaneEventArgs.Epsilon && Math.Abs(matrix.M21) < PaneEventArgs.Epsilon)
      {
        if (matrix.M11 < 0.0)
        {
          double left = bounds[0];
          bounds[0] = bounds[2];
          bounds[2] = left;
        }
        if (matrix.M22 < 0.0)
        {
          double bottom = bounds[1];
          bounds[1] = bounds[3];
          bounds[3] = bottom;
        }
        matrix.TransformPoint(bounds[0], bounds[1], out bounds[0], out bounds[1]);
        matrix.TransformPoint(bounds[2], bounds[3], out bounds[2], out bounds[3]);
        return;
      }

      PdfPoint[] corners = new PdfPoint[4]
      {
        new PdfPoint(bounds[0], bounds[1]),
        new PdfPoint(bounds[0], bounds[3]),
        new PdfPoint(bounds[2], bounds[3]),
        new PdfPoint(bounds[2], bounds[1])
      };
      matrix.TransformPoints(corners);
      bounds[0] = Math.Min(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[2].X, corners[3].X));
      bounds[1] = Math.Min(Math.Min(corners[0].Y, corners[1].Y), Math.Min(corners[2].Y, corners[3].Y));
      bounds[2] = Math.Max(Math.Max(corners[0].X, corners[1].X), Math.Max(corners[2].X, corners[3].X));
      bounds[3] = Math.Max(Math.Max(corners[0].Y, corners[1].Y), Math.Max(corners[2].Y, corners[3].Y));
    }
  }
}
