/*
 * Copies the numbers of a PDF COS array into plain int or double arrays, index for index.
 */
using MivaFen.Core.Cos;



namespace MivaFen.Render.Win
{
	internal class CosArrayConverter
	{
		internal static int[] ToIntArray(PdfCosArray cosArray)
		{
			int[] array = new int[(int)cosArray.Length];
			for (int i = 0; i < array.Length; i++)
			{
                PdfCosNumber pdfCosNumber = cosArray[i] as PdfCosNumber;
				// The cast truncates toward zero, so 2.7 becomes 2; a non-number element makes the
				// as-cast null and the read throws.
				array[i] = (int)pdfCosNumber.Value;
			}
			return array;
		}
        internal static double[] ToDoubleArray(PdfCosArray cosArray)
        {
            if (cosArray != null)
            {
                double[] array = new double[(int)cosArray.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    PdfCosNumber pdfCosNumber = cosArray[i] as PdfCosNumber;
                    array[i] = pdfCosNumber.Value;
                }
                return array;
            }
            // A null array yields an empty array rather than null.
            return new double[0];
        }
	}
}
