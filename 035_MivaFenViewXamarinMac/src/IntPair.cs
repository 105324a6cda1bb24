/*
 * Mutable holder for two integers, set by the constructor and freely writable afterwards.
 */
namespace MivaFen.View.Xamarin.Mac
{
	internal class IntPair
	{
		internal int First;
		internal int Second;

		internal IntPair(int first, int second)
		{
			First = first;
			Second = second;
		}
	}
}
