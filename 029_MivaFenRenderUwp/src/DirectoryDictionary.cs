/*
 * Copies the numbers of a COS array into a plain array, as truncated ints or as doubles; only the
 * double version accepts a null array.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Render.Uwp
{
    class DirectoryDictionary
    {
        internal static int[] JoinTemplate(PdfCosArray array)
        {
            var result = new int[array.Length];

            for (var i = 0; i < result.Length; i++)
            {
                var number = array[i] as PdfCosNumber;
                // Casting drops the fraction toward zero: 2.9 gives 2, -2.9 gives -2.
                result[i] = (int)number.Value;
            }

            return result;
        }

        internal static double[] LoadDrive(PdfCosArray array)
        {
            if (array != null)
            {
                var result = new double[array.Length];

                for (var i = 0; i < result.Length; i++)
                {
                    var number = array[i] as PdfCosNumber;
                    result[i] = number.Value;
                }

                return result;
            }

            // Null input gives an empty array, not null.
            return new double[0];
        }
    }
}
