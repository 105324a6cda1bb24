/*
 * Converts PDF COS arrays of numbers into plain .NET arrays: GeneratePlugin truncates each value
 * to int, while DetachQueue keeps the doubles.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac {
    internal class PaneAttribute {
        public PaneAttribute() {
        }
        /// <summary>
        /// Expects a non-null array whose elements are all PdfCosNumber; unlike DetachQueue, it has
        /// no fallback for null.
        /// </summary>
        internal static int[] GeneratePlugin(PdfCosArray array) {
            int[] values = new int[array.Length];
            for (int index = 0; index < values.Length; index++) {
                PdfCosNumber number = array[index] as PdfCosNumber;
                values[index] = (int)number.Value;
            }
            return values;
        }
        internal static double[] DetachQueue(PdfCosArray array) {
            if (array != null) {
                double[] values = new double[array.Length];
                for (int index = 0; index < values.Length; index++) {
                    PdfCosNumber number = array[index] as PdfCosNumber;
                    values[index] = number.Value;
                }
                return values;
            }
            // A null array yields an empty array rather than null.
            return new double[0];
        }
    }
}
