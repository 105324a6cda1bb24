/*
 * Internal enum whose first five members match ActivatorSet's names and values.
 */
namespace MivaFen.Wpf
{
	internal enum NetworkLayout
	{
		queryToken = 0,
		dataInitialized = 1,
		currentNames = 2,
		nextTimer = 3,
		activeValues = 4,
		parentNames = 4
	} ;
}
