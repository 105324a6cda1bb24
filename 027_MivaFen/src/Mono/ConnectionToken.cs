/*
 * Holds a list of 16-bit keys read from a stream. It turns the position of a key in that list into
 * a value scaled by a stored 32-bit stride, which it provides through BookmarkTree's UpdateToolbar
 * override.
 */
namespace MivaFen.Mono
{
  using System;
  using System.IO;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class ConnectionToken : BookmarkTree
  {

    internal ConnectionToken()
    {
    }

    private uint uriLength;
    private DockingPaneResolver sessionInitialized;
    private ushort[] firstFilter;

    internal static ConnectionToken InsertDisk(Stream parentOptions)
    {
      ConnectionToken result = new ConnectionToken();

      result.uriLength = OtfTable.SearchBookmark(parentOptions, ref result.isValid);
      result.sessionInitialized = DockingPaneResolver.InsertDisk(parentOptions, 0);
      uint num = OtfTable.SearchBookmark(parentOptions, ref result.isValid);
      // Each entry is two bytes, so a count larger than half the remaining bytes is treated as
      // corrupt: it is reset to zero and the table is marked invalid.
      if (num > (parentOptions.Length - parentOptions.Position) / 2)
      {
        result.isValid = false;
        num = 0;
      }
      result.firstFilter = new ushort[num];
      OtfTable.CheckStore(parentOptions, result.firstFilter, ref result.isValid);

      return result;
    }

    internal override uint UpdateToolbar(ushort parentOptions, ushort valuesPosition)
    {
      int index = Array.IndexOf<ushort>(this.firstFilter, parentOptions);
      // Example: with a stride of 12, a key at position 3 gives 36. A missing key returns 0, the
      // same result as a key at position 0, and the second argument is not consulted.
      return index != -1 ? (uint)index * uriLength : 0;
    }
  }
}
