/*
 * Looks up a ushort in managerAvailable by index and returns 0 when the index is greater than
 * namesAvailable.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class OutlineDictionary
	{
		internal uint nextData;

		internal ushort[] pathCache;

		internal ushort[] managerAvailable;

		internal uint namesAvailable;

		internal ushort ExtractControl(ushort nextData)
		{
			ushort result = 0;
			if (nextData <= namesAvailable)
			{
				result = managerAvailable[nextData];
			}
			return result;
		}
	}
}
