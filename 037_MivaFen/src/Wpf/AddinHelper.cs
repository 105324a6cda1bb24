/*
 * Maps seven members to explicit, non-contiguous integer values instead of sequential defaults.
 */
using MivaFen.Annotations;

namespace MivaFen.Wpf
{
	enum AddinHelper
	{
		logPosition = 9,
		managerInitialized = 12,
		pathHeader = 4096,
		firstWindow = 256,
		lockMap = 257,
		generatorDisposed = 258,
		nextPath = 4097
	}
}
