/*
 * Defines an int-backed enum of eleven consecutive values, zero through ten.
 */
namespace MivaFen.Wpf
{
	internal enum MemoryToken : int
	{
		valuesEnabled = 0,
		optionsCollection = 1,
		currentMessage = 2,
		currentLog = 3,
		firstId = 4,
		parentFilter = 5,
		colorHandle = 6,
		fontInitialized = 7,
		activeCategory = 8,
		syncObject = 9,
		parentAddress = 10
	}
}
