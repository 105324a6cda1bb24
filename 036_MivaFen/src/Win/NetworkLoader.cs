/*
 * Enumeration of five members, implicitly valued 0 through 4 in declaration order.
 */
namespace MivaFen.Win
{
	internal enum NetworkLoader
	{
		lastFont,
		lastPath,
		wrapperCount,
		propStoreHeader,
		handlerHandle,
	}
}
