/*
 * An internal enumeration of five members valued implicitly from 0 through 4.
 */
namespace MivaFen.Wpf
{
    internal enum EmulatorAttribute
	{
		urlList,
		colorHeader,
		propStoreAvailable,
		nodeCount,
		activeVersion
	}
}
