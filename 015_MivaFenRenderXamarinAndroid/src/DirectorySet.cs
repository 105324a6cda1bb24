/*
 * Converts COS arrays of numbers into plain int or double arrays, one element for each entry, in
 * order.
 */
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DirectorySet
    {
        #region classes
        public DirectorySet()
        {
        }

        internal static int[] UncheckDisk(PdfCosArray array)
        {
            // The array must not be null here, because its Length is read before any check.
            int[] result = new int[array.Length];

            for (int i = 0; i < result.Length; ++i)
            {
                // Any element that is not a PdfCosNumber gives null here, and reading Value on the
                // next line then throws.
                PdfCosNumber cosNumber = array[i] as PdfCosNumber;
                // The cast truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
                result[i] = (int)cosNumber.Value;
            }

            return result;
        }
        internal static double[] Clean(PdfCosArray array)
        {
            // Unlike UncheckDisk, a null array returns an empty array rather than throwing.
            if (array != null)
            {
                double[] result = new double[array.Length];
                for (int i = 0; i < result.Length; ++i)
                {
                    PdfCosNumber cosNumber = array[i] as PdfCosNumber;
                    result[i] = cosNumber.Value;
                }
                return result;
            }

            return new double[0];
        }
        #endregion
    }
}
