/*
 * Three named values used as the kind of a logged entry.
 */
namespace MivaFen.View.Wpf
{
  internal enum NodeEditor
  {
    urlList,
    colorHeader,
    propStoreAvailable,
  }
}
