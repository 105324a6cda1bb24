/*
 * An internal enumeration of five members, from urlList at 0 through activeVersion at 4.
 */
using MivaFen.Core.Cos;
using MivaFen.Resources;

namespace MivaFen.Wpf
{
    internal enum EmulatorScope
	{
		urlList,
		colorHeader,
		propStoreAvailable,
		nodeCount,
		activeVersion
	}
}
