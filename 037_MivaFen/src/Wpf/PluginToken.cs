/*
 * Values run 0 through 4, and generatorDisposed explicitly shares 4 with lockMap.
 */
namespace MivaFen.Wpf
{
	enum PluginToken
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow,
		lockMap,
		generatorDisposed = 4
	}
}
