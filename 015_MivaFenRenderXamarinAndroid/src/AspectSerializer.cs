/*
 * Converts PDF COS arrays of numbers into plain .NET arrays, one method truncating each value to
 * int and one keeping doubles.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    internal class AspectSerializer
    {
        public AspectSerializer()
        {
        }

        /// <summary>
        /// Each value is cast to int, which truncates toward zero, so 2.9 becomes 2 and -2.9
        /// becomes -2.
        /// </summary>
        internal static int[] HideFile(PdfCosArray array)
        {
            int[] output = new int[array.Length];
            for (int i = 0; i < output.Length; ++i)
            {
                PdfCosNumber n = array[i] as PdfCosNumber;
                output[i] = (int)n.Value;
            }

            return output;
        }

        internal static double[] CopyPackage(PdfCosArray array)
        {
            // A null array gives an empty array, not null.
            if (array != null)
            {
                double[] output = new double[array.Length];
                for (int i = 0; i < output.Length; ++i)
                {
                    PdfCosNumber n = array[i] as PdfCosNumber;
                    output[i] = n.Value;
                }

                return output;
            }
            else
                return new double[0];
        }
    }
}
