/*
 * Converts COS arrays of numbers into plain int or double arrays through two stateless static
 * helpers.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ContextResolver
	{
		public ContextResolver()
		{

		}

		internal static int[] SelectReference(MivaFen.Core.Cos.PdfCosArray lineInstance)
		{
			int[] ret = new int[lineInstance.Length];

			for (int i = 0; i < ret.Length; ++i)
			{
				// Every element is expected to be a PdfCosNumber.
				PdfCosNumber item = lineInstance[i] as PdfCosNumber;
				// The cast truncates toward zero, so 2.7 becomes 2.
				ret[i] = (int)item.Value;
			}
			return ret;
		}

		internal static double[] SaveOptions(MivaFen.Core.Cos.PdfCosArray lineInstance)
		{
			if (lineInstance != null)
			{
				double[] ret = new double[lineInstance.Length];

				for (int i = 0; i < ret.Length; ++i)
				{
					PdfCosNumber item = lineInstance[i] as PdfCosNumber;
					ret[i] = item.Value;
				}
				return ret;
			}
			// A null array yields an empty array rather than null.
			return new double[0];

		}

	}
}
