/*
 * Converts PDF COS arrays of numbers into plain CLR arrays. One method produces ints by truncating
 * each value, and the other produces doubles and turns a null array into an empty one.
 */
using MivaFen.Core.Cos;

namespace SeldaZo
{
    class BitmapCollection
    {
        /// <summary>
        /// Every element is expected to be a PdfCosNumber, and the int cast drops any fraction
        /// toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
        /// </summary>
        internal static int[] QuoteAction(PdfCosArray array)
        {
            int[] values = new int[array.Length];

            for (int i = 0; i < values.Length; i++)
            {
                PdfCosNumber num = array[i] as PdfCosNumber;
                values[i] = (int)num.Value;
            }

            return values;
        }

        internal static double[] SearchEditor(PdfCosArray array)
        {
            if (array != null)
            {
                double[] values = new double[array.Length];

                for (int i = 0; i < values.Length; i++)
                {
                    PdfCosNumber num = array[i] as PdfCosNumber;
                    values[i] = num.Value;
                }

                return values;
            }
            else
            {
                // A null array gives an empty array rather than null, so callers can loop over the
                // result without checking it.
                return new double[0];
            }
        }
    }
}
