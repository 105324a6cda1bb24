/*
 * Converts a PdfCosArray of numbers into a plain int or double array, keeping the element order.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
	internal class MethodType
	{
		internal static int[] FreeDialog(PdfCosArray array)
		{
			int[] retVal = new int[array.Length];

			for (int i = 0; i < retVal.Length; i++)
			{
				// An element that is not a PdfCosNumber becomes null here, so reading its Value
				// throws.
				PdfCosNumber number = array[i] as PdfCosNumber;
				// The cast truncates toward zero: 2.9 becomes 2, and -2.9 becomes -2.
				retVal[i] = (int)number.Value;
			}

			return retVal;
		}

		internal static double[] OpenNode(PdfCosArray array)
		{
			// A null array yields an empty result here, while FreeDialog would throw on
			// array.Length.
			if (array != null)
			{
				double[] retVal = new double[array.Length];

				for (int i = 0; i < retVal.Length; i++)
				{
					PdfCosNumber number = array[i] as PdfCosNumber;
					retVal[i] = number.Value;
				}

				return retVal;
			}
			else
			{
				return new double[0];
			}
		}
	}
}
