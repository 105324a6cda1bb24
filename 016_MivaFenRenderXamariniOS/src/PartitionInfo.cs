/*
 * Converts PdfCosArray contents into plain numeric arrays.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class PartitionInfo
	{
		public PartitionInfo()
		{
		}

		/// <summary>
		/// Requires a non-null array whose elements are all PdfCosNumber; the int cast truncates,
		/// so 2.9 becomes 2.
		/// </summary>
		internal static int[] BatchBuildLine(PdfCosArray resolveServer)
		{
			int[] retVal = new int[resolveServer.Length];
			for (int i = 0; i < retVal.Length; i++)
			{
				PdfCosNumber cosNumber = resolveServer[i] as PdfCosNumber;
				retVal[i] = (int)cosNumber.Value;
			}
			return retVal;
		}

		internal static double[] NavigateProcess(PdfCosArray resolveServer)
		{
			// A null array gives an empty result instead of failing.
			if (resolveServer != null)
			{
				double[] retVal = new double[resolveServer.Length];
				for (int i = 0; i < retVal.Length; i++)
				{
					PdfCosNumber cosNumber = resolveServer[i] as PdfCosNumber;
					retVal[i] = cosNumber.Value;
				}
				return retVal;
			}

			return new double[] { };
		}
	}
}
