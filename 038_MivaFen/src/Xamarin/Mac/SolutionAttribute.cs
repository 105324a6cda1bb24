/*
 * Names six integer constants, 0 through 5, as compile-time values.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class SolutionAttribute
	{
		internal const int previousFilter = 0;

		internal const int firstValues = 1;

		internal const int lockHandle = 2;

		internal const int nextPath = 3;

		internal const int childManager = 4;

		internal const int variableDisposed = 5;
	}
}
