/*
 * Five sequential constants, numbered 0 through 4 by the compiler's default counting.
 */
namespace MivaFen.Win
{
	internal enum NetworkQueue
	{
		lastFont,
		lastPath,
		wrapperCount,
		propStoreHeader,
		handlerHandle,
	}
}
