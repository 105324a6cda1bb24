/*
 * Defines an enum valued zero through six, then sixteen through twenty-one, which leaves seven to
 * fifteen unnamed.
 */
namespace MivaFen.Wpf
{
	internal enum ProjectSettings
	{
		valuesEnabled = 0,
		optionsCollection = 1,
		currentMessage = 2,
		currentLog = 3,
		firstId = 4,
		parentFilter = 5,
		colorHandle = 6,
		fontInitialized = 16,
		activeCategory = 17,
		syncObject = 18,
		parentAddress = 19,
		urlDisposed = 20,
		urlLength = 21
	}
}
