/*
 * Converts PDF COS arrays of number objects into plain int or double arrays, reading each
 * element's Value in index order.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class SolutionLayout
    {
        public SolutionLayout()
        {
        }

        internal static int[] OrderNetwork(PdfCosArray activeOptions)
        {
            var vector = new int[activeOptions.Length];
            for (int i = 0; i < vector.Length; i++)
            {
                var value = activeOptions[i] as PdfCosNumber;
                // A fractional Value is truncated toward zero, so 2.9 becomes 2 and -2.9 becomes
                // -2.
                vector[i] = (int)value.Value;
            }
            return vector;
        }

        internal static double[] ClearVector(PdfCosArray activeOptions)
        {
            if (activeOptions != null)
            {
                var vector = new double[activeOptions.Length];
                for (int i = 0; i < vector.Length; i++)
                {
                    var value = activeOptions[i] as PdfCosNumber;
                    vector[i] = value.Value;
                }
                return vector;
            }
            // A null array yields an empty array, whereas OrderNetwork reads Length directly and
            // throws on null.
            return new double[0];
        }
    }
}
