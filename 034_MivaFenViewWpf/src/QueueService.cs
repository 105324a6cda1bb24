/*
 * Eleven named values, numbered zero to ten by declaration order.
 */
namespace MivaFen.View.Wpf
{
  internal enum QueueService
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
  }
}
