/*
 * Turns a SolutionList of numeric elements into a plain array by reading each Component's
 * AddMethod. The int version casts every value to int, and the double version returns an empty
 * array for a null list.
 */
namespace MivaFen.Inspector
{
    internal class PackageManager
    {
        internal static int[] OrderPartition(SolutionList lineAvailable)
        {
			int[] result = new int[lineAvailable.OpenQueue];
			for (int index = 0; index < result.Length; index += 1)
			{
				Component number = lineAvailable[index] as Component;
				result[index] = (int)number.AddMethod;
			}
			return result;
		}

		internal static double[] NavigateXmlFile(SolutionList lineAvailable)
		{
			if (lineAvailable != null)
			{
				double[] result = new double[lineAvailable.OpenQueue];
				for (int index = 0; index < result.Length; index += 1)
				{
					Component number = lineAvailable[index] as Component;
					result[index] = number.AddMethod;
				}
				return result;
			}
			else
			{
				return new double[0];
			}
		}
    }
}
