/*
 * Declares an internal enum with five members, holding the default values zero through four.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal enum ActivatorProvider
	{
		nameMap,
		currentHandler,
		containerInstance,
		pathMap,
		handlerList
	}
}
