/*
 * Internal enum naming five consecutive integer values, zero through four.
 */
namespace MivaFen.Wpf
{
	internal enum ActivatorSet
	{
		queryToken = 0,
		dataInitialized = 1,
		currentNames = 2,
		nextTimer = 3,
		activeValues = 4
	} ;
}
