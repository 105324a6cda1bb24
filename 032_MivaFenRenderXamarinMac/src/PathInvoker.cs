/*
 * Declares twenty-four constants, numbered 0 to 23 in declaration order.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal enum PathInvoker
	{
		variableID,
		categoryHeader,
		urlID,
		parentKeywords,
		activeUrl,
		childColor,
		firstAddress,
		previousUri,
		nextLog,
		currentVersion,
		keywordsAvailable,
		containerList,
		currentQuery,
		previousOptions,
		windowLength,
		userDataEnabled,
		nextHandler,
		categoryHandle,
		activeVariable,
		logInstance,
		activeSession,
		activeQuery,
		activePropStore,
		captionSet
	}
}
