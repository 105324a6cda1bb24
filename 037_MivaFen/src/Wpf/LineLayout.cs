/*
 * Defines an enum starting at -1, so default value 0 is optionsCollection.
 */
namespace MivaFen.Wpf
	{
	internal enum LineLayout
	{
		valuesEnabled = -1,
		optionsCollection = 0,
		currentMessage = 1,
		currentLog = 2,
		firstId = 3,
		parentFilter = 4,
		colorHandle = 5,
		fontInitialized = 6
	}
}
