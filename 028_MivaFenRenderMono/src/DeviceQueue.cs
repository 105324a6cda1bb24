/*
 * Converts COS arrays of numbers into plain int or double arrays, one element per entry in order.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Render.Mono
{
	internal class DeviceQueue
	{
		internal static int[] JoinNode(
			PdfCosArray fontMap)
		{
			int[] array = new int[fontMap.Length];
			for (int i = 0; i < array.Length; i++)
			{
				PdfCosNumber pdfCosNumber = (fontMap[i] as PdfCosNumber);
				// The cast to int truncates toward zero, so 2.7 becomes 2.
				array[i] = (int)pdfCosNumber.Value;
			}
			return array;
		}

		internal static double[] ReduceCondition(
			PdfCosArray fontMap)
		{
			// A null array yields an empty result rather than null.
			if (fontMap != null)
			{
				double[] array = new double[fontMap.Length];
				for (int i = 0; i < array.Length; i++)
				{
					PdfCosNumber pdfCosNumber = (fontMap[i] as PdfCosNumber);
					array[i] = pdfCosNumber.Value;
				}
				return array;
			}
			return new double[0];
		}
	}
}
