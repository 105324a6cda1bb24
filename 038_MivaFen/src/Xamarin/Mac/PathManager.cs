/*
 * A lookup table that maps an id to a value: the id's index in a stored ushort list, multiplied by
 * a fixed uint step. It derives from PluginQueue and overrides ProcessBookmark to do this lookup.
 */
using System;
using System.IO;
namespace MivaFen.Xamarin.Mac
{
  internal class PathManager:PluginQueue
  {
    private uint _heightLength;
    private SelectionList _syncObjectMap;
    private ushort[] _idList;

    internal PathManager()
    {
    }

    internal static PathManager ClearSymbol(Stream activeOptions)
    {
      PathManager ltshTable = new PathManager();
      ltshTable._heightLength = MivaFen.Graphics.Fonts.Otf.OtfTable.ExitBitmap(activeOptions, ref ltshTable.isValid);
      ltshTable._syncObjectMap = SelectionList.ClearSymbol(activeOptions, 0U);
      uint num = MivaFen.Graphics.Fonts.Otf.OtfTable.ExitBitmap(activeOptions, ref ltshTable.isValid);
      // Each entry takes two bytes, so a count of 10 needs 20 remaining bytes. An oversized count
      // marks the table invalid and leaves the list empty instead of allocating it.
      if ((long) num * 2L > activeOptions.Length - activeOptions.Position)
      {
        ltshTable.isValid = false;
        ltshTable._idList = new ushort[0];
      }
      else
        ltshTable._idList = new ushort[num];
      MivaFen.Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, ltshTable._idList, ref ltshTable.isValid);
      return ltshTable;
    }

    internal override uint ProcessBookmark(ushort activeOptions, ushort parentFilter)
    {
      int num = Array.IndexOf<ushort>(this._idList, activeOptions);
      // An id found at index 3 with a step of 12 gives 36. An absent id gives 0, the same result
      // as an id at index 0. The second parameter is not used.
      return (uint) ((long) num != -1L ? unchecked ((long) (uint) num * (long) this._heightLength) : 0L);
    }
  }
}
