/*
 * Enumeration of 25 members numbered consecutively from 0, so each value equals its position in
 * declaration order.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum SymbolSet
	{
		wrapperHeader = 0,
		syncObjectCollection = 1,
		urlCount = 2,
		rootQuery = 3,
		address = 4,
		childPath = 5,
		firstId = 6,
		userDataCount = 7,
		cancelMap = 8,
		variableCount = 9,
		propStoreHandle = 10,
		optionsInitialized = 11,
		rootVersion = 12,
		generatorID = 13,
		generatorCollection = 14,
		currentValues = 15,
		nextFont = 16,
		wrapperToken = 17,
		timerMap = 18,
		lastWrapper = 19,
		containerHandle = 20,
		lineAvailable = 21,
		idCount = 22,
		lineHandle = 23,
		/// <summary>
		/// Highest value; a member added after it without a value would become 25.
		/// </summary>
		nextReason = 24,
	}
}
