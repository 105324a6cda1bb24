/*
 * An internal enumeration of six members valued implicitly from 0 through 5.
 */
namespace MivaFen.Wpf
{
	internal enum TreeNodeEventArgs
	{
		urlList,
		colorHeader,
		propStoreAvailable,
		nodeCount,
		activeVersion,
		keywordsCache
	}
}
