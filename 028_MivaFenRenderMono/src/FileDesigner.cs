/*
 * Enumeration of 24 names numbered implicitly from 0 in declaration order, so fontMap is 0 and
 * previousUserData is 23.
 */
namespace MivaFen.Render.Mono
{
	internal enum FileDesigner
	{
		fontMap,
		namesMap,
		pathPosition,
		filterDisposed,
		previousOutput,
		fontHeader,
		rootReason,
		pathCount,
		reasonEnabled,
		activeCategory,
		messageInitialized,
		idHandle,
		idToken,
		querySet,
		lineCache,
		queryEnabled,
		currentLog,
		versionPosition,
		namesHeader,
		addressList,
		handlerLength,
		keywordsList,
		keywordsHandle,
		previousUserData
	}
}
