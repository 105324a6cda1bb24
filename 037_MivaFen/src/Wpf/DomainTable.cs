/*
 * Groups four preallocated arrays: three of 17 entries and one of 256.
 */
namespace MivaFen.Wpf
{
	internal class DomainTable
	{
		internal int[] firstFont = new int[17];

		internal short[] categoryMap = new short[17];

		internal short[] fontInstance = new short[17];

		internal int[] childNode = new int[256];
	}
}
