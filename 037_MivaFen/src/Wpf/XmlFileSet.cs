/*
 * An internal enumeration in which explicit assignments make pairs share values: urlList and
 * colorHeader are 0, propStoreAvailable and nodeCount are 1, lastId and lastPath are 6, and
 * messageInstance and currentCategory are 9.
 */
using MivaFen.Core;

namespace MivaFen.Wpf
{
	internal enum XmlFileSet
	{
		urlList,
		colorHeader = 0,
		propStoreAvailable,
		nodeCount = 1,
		activeVersion,
		keywordsCache,
		keywordsPosition,
		currentWrapper,
		lastId,
		lastPath = 6,
		firstData,
		filterCollection,
		messageInstance,
		currentCategory = 9
	}
}
