/*
 * Members run 0 through 6 in declaration order, then skip ahead.
 */
namespace MivaFen.Wpf
{
	enum AspectEventArgs
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow,
		lockMap,
		generatorDisposed,
		nextPath,
		/// <summary>
		/// Explicit 16 restarts numbering, so the following members take 17 through 21.
		/// </summary>
		addressInstance = 16,
		filterMap,
		nextReason,
		nextHandler,
		keywordsList,
		currentNames
	}
}
