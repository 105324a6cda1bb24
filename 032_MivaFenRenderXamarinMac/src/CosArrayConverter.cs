using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class CosArrayConverter
	{
		public CosArrayConverter()
		{
		}

		/// <summary>
		/// Every element must be a number; any other element makes the cast yield null and throws.
		/// Fractions are truncated toward zero.
		/// </summary>
		internal static int[] ToIntArray(PdfCosArray cosArray)
		{
			int[] array = new int[cosArray.Length];
			for (int i = 0; i < array.Length; i++)
			{
				PdfCosNumber pdfCosNumber = cosArray[i] as PdfCosNumber;
				array[i] = (int)pdfCosNumber.Value;
			}
			return array;
		}

		/// <summary>
		/// A null array yields an empty array rather than null; non-number elements throw as in
		/// ToIntArray.
		/// </summary>
		internal static double[] ToDoubleArray(PdfCosArray cosArray)
		{
			if (cosArray != null)
			{
				double[] array = new double[cosArray.Length];
				for (int i = 0; i < array.Length; i++)
				{
					PdfCosNumber pdfCosNumber = cosArray[i] as PdfCosNumber;
					array[i] = pdfCosNumber.Value;
				}
				return array;
			}
			return new double[0];
		}

	}
}
