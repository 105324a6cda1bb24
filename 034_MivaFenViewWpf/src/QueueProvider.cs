/*
 * Four named values, numbered zero to three by declaration order.
 */
namespace MivaFen.View.Wpf
{
  internal enum QueueProvider
  {
    urlList,
    colorHeader,
    propStoreAvailable,
    nodeCount,
  }
}
