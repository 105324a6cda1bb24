/*
 * A lookup table holding an array of uints whose size the caller sets; it returns the entry at the
 * given id minus a base id.
 */
using System.IO;
namespace MivaFen.Xamarin.Mac
{
  internal class TreeNodeConverter:PluginQueue
  {
    private uint[] _namesGrid;

    internal TreeNodeConverter()
    {
    }

    internal static TreeNodeConverter ClearSymbol(Stream activeOptions, uint parentFilter)
    {
      TreeNodeConverter locaTable = new TreeNodeConverter();
      // parentFilter sets the entry count, and UpdateMemory fills the array.
      locaTable._namesGrid = new uint[(int) parentFilter];
      MivaFen.Graphics.Fonts.Otf.OtfTable.UpdateMemory(activeOptions, locaTable._namesGrid, ref locaTable.isValid);
      return locaTable;
    }

    internal override uint ProcessBookmark(ushort activeOptions, ushort parentFilter)
    {
      // With a base of 10, id 13 returns entry 3. Ids below the base or past the end return 0.
      if ((int) activeOptions < (int) parentFilter || (int) activeOptions - (int) parentFilter >= this._namesGrid.Length)
        return 0U;
      return this._namesGrid[(int) activeOptions - (int) parentFilter];
    }
  }
}
