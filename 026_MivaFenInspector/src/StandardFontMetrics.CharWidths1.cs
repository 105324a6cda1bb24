/*
 * Builds a lookup from characters to integers, reading each pair from SaveLine at ids eight apart.
 */
namespace MivaFen.Inspector
{
  using System.Collections.Generic;

  internal partial class StandardFontMetrics
  {
    private static void FillCharWidths1()
    {
      charWidths1 = new Dictionary<char, int>();
      for (int id = 1352850; id <= 1355362; id += 8)
      {
        // Indexer assignment lets a repeated character overwrite its earlier value instead of
        // throwing.
        charWidths1[(char)PaneManagerContextEditor.SaveLine(id)] = PaneManagerContextEditor.SaveLine(id + 4);
      }
    }
  }
}
