/*
 * Converts a PDF COS array of numbers into a plain .NET array with one element per entry, in the
 * same order. AllocateBuilder returns integers and SortVector returns doubles.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal   class EmulatorDictionary  
    {
            public EmulatorDictionary()
        {
        }

        internal static int[] AllocateBuilder(Core.Cos.PdfCosArray captionAvailable)
        {
            int[] vector = new int[captionAvailable.Length];

            for (int i = 0; i < vector.Length; i++)
            {
                Core.Cos.PdfCosNumber n = captionAvailable[i] as Core.Cos.PdfCosNumber;
                // The cast drops any fractional part toward zero, so 2.9 becomes 2 and -2.9
                // becomes -2.
                vector[i] = (int)n.Value;
            }

            return vector;
        }

        internal static double[] SortVector(Core.Cos.PdfCosArray captionAvailable)
        {
            if (captionAvailable != null)
            {
                double[] vector = new double[captionAvailable.Length];

                for (int i = 0; i < vector.Length; i++)
                {
                    Core.Cos.PdfCosNumber n = captionAvailable[i] as Core.Cos.PdfCosNumber;
                    vector[i] = n.Value;
                }

                return vector;
            }
            else
            {
                // A null input gives an empty array rather than null, so callers can loop over the
                // result without checking it first.
                return new double[0];
            }
        }
    }
}
