/*
 * Fifteen named values, numbered zero to fourteen by declaration order.
 */
namespace MivaFen.View.Wpf
{
  internal enum PaneProvider
  {
    urlList,
    colorHeader,
    propStoreAvailable,
    nodeCount,
    activeVersion,
    keywordsCache,
    keywordsPosition,
    currentWrapper,
    lastId,
    lastPath,
    firstData,
    filterCollection,
    messageInstance,
    currentCategory,
    variableCount,
  }
}
