/*
 * Enumeration in which several pairs of names share one value, so neither the runtime nor a switch
 * can tell them apart.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum DatabaseStream
	{
		wrapperHeader = 0,
		syncObjectCollection = 0,
		urlCount = 1,
		rootQuery = 1,
		address = 2,
		childPath = 3,
		firstId = 4,
		userDataCount = 5,
		cancelMap = 6,
		variableCount = 6,
		propStoreHandle = 7,
		optionsInitialized = 8,
		rootVersion = 9,
		generatorID = 9,
	}
}
