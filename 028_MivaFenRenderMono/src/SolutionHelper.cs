/*
 * Converts PDF arrays of numbers to plain arrays: BatchBuildTeltanex truncates each value to int,
 * while CloneDirectory keeps doubles and returns an empty array for null.
 */
namespace MivaFen.Render.Mono
{
	class SolutionHelper
	{
		public SolutionHelper()
		{
		}

		internal static int[] BatchBuildTeltanex(MivaFen.Core.Cos.PdfCosArray array)
		{
			int[] result = new int[array.Length];

			for (int i = 0; i < result.Length; i++)
			{
				MivaFen.Core.Cos.PdfCosNumber number = array[i] as MivaFen.Core.Cos.PdfCosNumber;
				// The cast truncates toward zero, so 2.7 becomes 2.
				result[i] = (int)number.Value;
			}

			return result;
		}

		internal static double[] CloneDirectory(MivaFen.Core.Cos.PdfCosArray array)
		{
			if (array != null)
			{
				double[] result = new double[array.Length];

				for (int i = 0; i < result.Length; i++)
				{
					MivaFen.Core.Cos.PdfCosNumber number = array[i] as MivaFen.Core.Cos.PdfCosNumber;
					result[i] = number.Value;
				}

				return result;
			}
			else {
				return new double[0];
			}
		}
	}
}
