/*
 * Declares an internal enumeration whose twenty-four members take the implicit values zero through
 * twenty-three in declaration order, so reordering or inserting members changes their numbers.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal enum OutlineQueue
	{
		activeValues,
		urlDisposed,
		keywordsMap,
		versionSet,
		valuesLength,
		nextData,
		variable,
		handlerInstance,
		namesSet,
		lastUrl,
		variableAvailable,
		addressCount,
		filterHandle,
		idCollection,
		childReason,
		queryInstance,
		timerID,
		userDataCache,
		keywordsID,
		previousReason,
		outputCollection,
		parentKeywords,
		session,
		rootSession
	}
}
