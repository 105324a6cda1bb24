/*
 * Internal enum of named integer constants counted up from zero; its first five names and values
 * match ActivatorSet's, so casting a value between the two enums keeps the same name.
 */
namespace MivaFen.Wpf
{
	internal enum BitmapContext
	{
		/// <summary>
		/// Explicit values keep each member's number fixed even if lines are reordered.
		/// </summary>
		queryToken = 0,
		dataInitialized = 1,
		currentNames = 2,
		nextTimer = 3,
		activeValues = 4,
		parentNames = 5,
		queryCount = 6,
		managerEnabled = 7,
		filterLength = 8,
		handlerMap = 9,
		lastSession = 10,
		rootOptions = 11,
		rootOutput = 12,
		firstTimer = 13,
		reasonSet = 14,
		generatorList = 15,
		windowCount = 16,
		queryMap = 17,
		versionAvailable = 18,
		lockEnabled = 19,
		variableInstance = 20,
		syncObjectCount = 21,
		managerDisposed = 22,
		lastNode = 23,
		nextHandler = 24,
		dataCollection = 25,
		queryInitialized = 26,
		dataHandle = 27,
		optionsCount = 28,
		parentHandler = 29,
		currentPropStore = 30,
		versionDisposed = 21
	} ;
}
