/*
 * A lookup table built from count+1 pairs of ushorts, mapping the first value of each pair to the
 * second. ProcessBookmark answers queries from that map.
 */
using System.Collections.Generic;
using System.IO;
namespace MivaFen.Xamarin.Mac
{
  internal class TeltanexAttribute:PluginQueue
  {
    private Dictionary<ushort, ushort> _menuSettings;

    internal TeltanexAttribute()
    {
    }

    internal static TeltanexAttribute ClearSymbol(Stream activeOptions)
    {
      TeltanexAttribute cmapTable = new TeltanexAttribute();
      uint num = MivaFen.Graphics.Fonts.Otf.OtfTable.ExitBitmap(activeOptions, ref cmapTable.isValid);
      ushort[] sourceContext;
      // Each pair is four bytes, so a count of 2 means three pairs and needs 12 remaining bytes.
      // If fewer remain, the table is marked invalid and the map stays empty.
      if (((long) num + 1L) * 4L > activeOptions.Length - activeOptions.Position)
      {
        cmapTable.isValid = false;
        sourceContext = new ushort[0];
      }
      else
        sourceContext = new ushort[((long) num + 1L) * 2L];
      MivaFen.Graphics.Fonts.Otf.OtfTable.JoinContext(activeOptions, sourceContext, ref cmapTable.isValid);
      cmapTable._menuSettings = new Dictionary<ushort, ushort>();
      for (int index = 0; index < sourceContext.Length; index += 2)
        cmapTable._menuSettings[sourceContext[index]] = sourceContext[index + 1];
      return cmapTable;
    }

    internal override uint ProcessBookmark(ushort activeOptions, ushort parentFilter)
    {
      // An unknown id returns 0. The second parameter is not used.
      if (!this._menuSettings.ContainsKey(activeOptions))
        return 0U;
      return (uint) this._menuSettings[activeOptions];
    }
  }
}
