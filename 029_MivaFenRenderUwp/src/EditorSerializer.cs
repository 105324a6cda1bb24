/*
 * Declares an internal enum with twenty-four members, numbered by default from zero to
 * twenty-three. Its first five names appear in the same order as in ActivatorProvider, so those
 * members share the same values.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal enum EditorSerializer
	{
		nameMap,
		currentHandler,
		containerInstance,
		pathMap,
		handlerList,
		timerList,
		currentOutput,
		parentManager,
		addressList,
		propStore,
		timerInstance,
		firstSyncObject,
		nextData,
		wrapperEnabled,
		activeFilter,
		lockCollection,
		namesCollection,
		outputLength,
		outputEnabled,
		lockList,
		uriEnabled,
		parentSession,
		filterCount,
		nextTimer
	}
}
