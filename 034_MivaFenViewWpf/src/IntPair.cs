/*
 * Holds two mutable integers, first and second, set together at construction.
 */
namespace MivaFen.View.Wpf
{
	internal class IntPair
	{
		internal int first;

		internal int second;

		internal IntPair(int first, int second)
		{
			this.first = first;
			this.second = second;
		}
	}
}
