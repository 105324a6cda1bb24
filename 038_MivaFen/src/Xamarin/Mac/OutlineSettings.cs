/*
 * Holds four fixed-size arrays as plain state: three of 17 entries and one of 256 integers, with
 * no methods.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class OutlineSettings
	{
		internal int[] addressInstance = new int[17];

		internal short[] queryHeader = new short[17];

		internal short[] currentCategory = new short[17];

		internal int[] urlHandle = new int[256];
	}
}
