using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Converts number arrays.
    /// </summary>
    internal class StreamLayout
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StreamLayout"/> class.
        /// </summary>
        public StreamLayout()
        {
        }

        /// <summary>
        /// Convert PdfCosArray to int array.
        /// </summary>
        /// <param name="source">The source array.</param>
        /// <returns>Converted array.</returns>
        internal static int[] SplitToolbox(PdfCosArray source)
        {
            int[] result = new int[source.Length];

            for (int index = 0; index < result.Length; index++)
            {
                // Every element must be a PdfCosNumber. Any other element gives null and throws on
                // Value.
                PdfCosNumber number = source[index] as PdfCosNumber;
                // The cast truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
                result[index] = (int)number.Value;
            }

            return result;
        }

        internal static double[] AllocateStore(PdfCosArray source)
        {
            // A null array gives an empty result instead of throwing. The int version has no such
            // check.
            if (source != null)
            {
                double[] result = new double[source.Length];

                for (int index = 0; index < result.Length; index++)
                {
                    PdfCosNumber number = source[index] as PdfCosNumber;
                    result[index] = number.Value;
                }

                return result;
            }
            else
            {
                return new double[0];
            }
        }
    }
}
