/*
 * Converts PDF arrays of numbers into int or double arrays for callers that need plain numeric
 * values.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.iOS
{
    class ServerEventArgs
    {
        public ServerEventArgs()
        {
        }

        /// <summary>
        /// Every element must be a PdfCosNumber; any other element, or a null array, throws.
        /// </summary>
        internal static int[] SaveCommand(PdfCosArray array)
        {
            var values = new int[array.Length];
            for (int i = 0; i < values.Length; i++)
            {
                var valueNumber = array[i] as PdfCosNumber;
                values[i] = (int)valueNumber.Value;
            }
            return values;
        }

        /// <summary>
        /// A null array yields an empty array; every element must still be a PdfCosNumber.
        /// </summary>
        internal static double[] AttachNetwork(PdfCosArray array)
        {
            if (array != null)
            {
                var values = new double[array.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    var valueNumber = array[i] as PdfCosNumber;
                    values[i] = valueNumber.Value;
                }
                return values;
            }
            return new double[] { };
        }
    }
}
