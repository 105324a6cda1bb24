/*
 * Mutable vertex record: position in urlList and colorHeader, then red, green, blue.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
  internal class MenuItemSite
  {
    internal double urlList;
    internal double colorHeader;
    internal double propStoreAvailable;
    internal double nodeCount;
    internal double activeVersion;
  }
}
