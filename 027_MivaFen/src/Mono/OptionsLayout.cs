/*
 * Holds a count-sized array of 16-bit values read inline from a stream. Its UpdateToolbar override
 * returns the entry at key minus base. Example: with base 10, key 13 returns colorHandle[3], while
 * key 9 or any key beyond the array returns 0.
 */
namespace MivaFen.Mono
{
  using System.IO;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class OptionsLayout : BookmarkTree
  {

    internal OptionsLayout()
    {
    }

    private ushort[] colorHandle;

    internal static OptionsLayout InsertDisk(Stream parentOptions, uint valuesPosition)
    {
      OptionsLayout result = new OptionsLayout();

      // Each entry is two bytes, so a count larger than half the remaining bytes is treated as
      // corrupt: it is reset to zero and the table is marked invalid.
      if (valuesPosition > (parentOptions.Length - parentOptions.Position) / 2)
      {
        result.isValid = false;
        valuesPosition = 0;
      }

      result.colorHandle = new ushort[valuesPosition];
      OtfTable.CheckStore(parentOptions, result.colorHandle, ref result.isValid);

      return result;
    }

    internal override uint UpdateToolbar(ushort parentOptions, ushort valuesPosition)
    {
      if (parentOptions < valuesPosition || parentOptions - valuesPosition >= this.colorHandle.Length)
        return 0;
      return this.colorHandle[parentOptions - valuesPosition];
    }
  }
}
