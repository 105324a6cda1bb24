/*
 * A plain record of three flags, an int and an eight-byte buffer.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class OutlineResolver
	{
		internal bool previousFilter;

		internal int firstValues;

		internal bool lockHandle;

		internal bool nextPath;

		internal byte[] childManager = new byte[8];
	}
}
