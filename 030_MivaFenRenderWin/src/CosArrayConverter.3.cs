/*
 * Converts a COS array whose elements are all numbers into a plain int or double array, element by
 * element in the same order.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
  internal class CosArrayConverter
  {
    public CosArrayConverter()
    {
    }

    internal static int[] ToIntArray(PdfCosArray array)
    {
      int[] values = new int[array.Length];
      for (int i = 0; i < values.Length; i++)
      {
        PdfCosNumber number = array[i] as PdfCosNumber;
        // The cast drops any fractional part of the number.
        values[i] = (int)number.Value;
      }
      return values;
    }

    internal static double[] ToDoubleArray(PdfCosArray array)
    {
      // A null array gives an empty array rather than an exception.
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
      return new double[0];
    }
  }
}
