/*
 * Sixteen members valued implicitly 0 through 15 by position, so reordering them changes their
 * numbers.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Wpf
{
	enum PackageConverter
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow,
		lockMap,
		generatorDisposed,
		nextPath,
		addressInstance,
		filterMap,
		nextReason,
		nextHandler,
		keywordsList,
		currentNames,
		valuesDisposed,
		caption,
		pathHandle
	}
}
