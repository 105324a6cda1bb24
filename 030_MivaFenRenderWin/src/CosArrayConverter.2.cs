/*
 * Converts PDF array objects into plain int or double arrays by reading each element as a
 * PdfCosNumber and copying its value in order.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
  internal class CosArrayConverter
  {
    public CosArrayConverter() { }

    internal static int[] ToIntArray(PdfCosArray array)
    {
      int[] values = new int[array.Length];

      for (int i = 0; i < values.Length; i++)
      {
        PdfCosNumber number = array[i] as PdfCosNumber;
        // The cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
        values[i] = (int)number.Value;
      }

      return values;
    }

    internal static double[] ToDoubleArray(PdfCosArray array)
    {
      if (array != null)
      {
        double[] values = new double[array.Length];

        for (int i = 0; i < values.Length; i++)
        {
          PdfCosNumber number = array[i] as PdfCosNumber;
          values[i] = number.Value;
        }

        return values;
      }

      // A null array yields an empty array instead of null, so callers can loop over the result
      // without checking.
      return new double[0];
    }
  }
}
