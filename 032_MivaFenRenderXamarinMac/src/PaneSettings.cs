/*
 * Declares an int-backed enumeration of twenty-four members, numbered one after another from zero.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
	internal enum PaneSettings
	{
		/// <summary>
		/// Each later member takes the next value, so firstSession is 23; the first three names and
		/// values match Stub's.
		/// </summary>
		previousFilter = 0,
		firstValues,
		lockHandle,
		nextPath,
		childManager,
		variableDisposed,
		urlPosition,
		parentPropStore,
		valuesAvailable,
		lineCache,
		syncObjectPosition,
		lockInitialized,
		childVersion,
		currentValues,
		previousNames,
		firstPropStore,
		propStorePosition,
		activeSession,
		nextCaption,
		containerAvailable,
		previousOptions,
		handlerInstance,
		logMap,
		firstSession
	}
}
