/*
 * Holds a nine-element integer array, created once and exposed through ShowStub.
 */
namespace MivaFen.Wpf
{
	internal class SelectionService
	{
		internal SelectionService()
		{
			values = new int[9];
		}

		internal int[] ShowStub
		{
			get
			{
				return values;
			}
		}

		private int[] values;
	}
}
