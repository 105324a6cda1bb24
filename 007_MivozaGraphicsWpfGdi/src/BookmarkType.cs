/*
 * Holds three version strings as constants, two of them visible assembly-wide.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
  internal class BookmarkType
  {
    private const string productVersion = "15.3.1";
    internal const string colorHeader = "15.3.1.0";
    internal const string propStoreAvailable = "15.3.1";
  }
}
