/*
 * Builds and queries a map from glyph ID to coverage index, read from an OpenType coverage table.
 * InsertDisk reads a format word and a count. In format 1, each listed glyph ID maps to its
 * position in the list; in format 2, records of start, end and first index are expanded into one
 * entry per glyph. ReplaceAddin returns a glyph's index, or -1 when the glyph is absent.
 */
namespace MivaFen.Mono
{
  using System.Collections.Generic;
  using System.IO;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class AspectAttribute : OtfTable
  {
    //format 1 or 2
    private Dictionary<int, int> manager;

    internal AspectAttribute()
    {
      this.manager = new Dictionary<int, int>();
    }


    /// <summary>
    /// Maps parentOptions[i] to i for the first valuesPosition entries, so the array must hold at
    /// least that many items; a repeated ID keeps its last index.
    /// </summary>
    internal AspectAttribute(int[] parentOptions, int valuesPosition)
      : this()
    {
      for (int i = 0; i < valuesPosition; i++)
      {
        this.manager[parentOptions[i]] = i;
      }
    }

    internal static AspectAttribute InsertDisk(Stream parentOptions)
    {
      bool isValid = true;

      AspectAttribute result = new AspectAttribute();

      ushort format = OtfTable.SaveImage(parentOptions, ref isValid);

      ushort rangeCount = OtfTable.SaveImage(parentOptions, ref isValid);

      int data = 0;
      switch (format)
      {
        case 1:
          data = rangeCount;
          break;

        case 2:
          // Each format 2 range record takes three words, so the count is multiplied by three.
          data = rangeCount * 3;
          break;

        default:
          isValid = false;
          break;
      }

      // If the format is unknown or the count is zero, nothing more is read and the map stays
      // empty.
      if (data != 0)
      {
        ushort[] gData = new ushort[data];

        OtfTable.CheckStore(parentOptions, gData, ref isValid);

        switch (format)
        {
          case 1:
            for (int n = 0; n < gData.Length; n++)
            {
              result.manager[gData[n]] = n;
            }
            break;

          case 2:
            for (int n = 0; n < gData.Length; n += 3)
            {
              ushort startGlyphId = gData[n];
              ushort endGlyphId = gData[n + 1];
              ushort arrOffset = gData[n + 2];
              for (int i = startGlyphId; i <= endGlyphId; i++)
              {
                // Example: the range 10..12 with first index 5 maps 10→5, 11→6 and 12→7. A range
                // whose end is below its start adds nothing, and an overlapping later range
                // overwrites earlier entries.
                result.manager[i] = arrOffset++;
              }
            }
            break;
        }
      }

      return result;
    }

    internal int ReplaceAddin(int parentOptions)
    {
      if (this.manager.ContainsKey(parentOptions))
      {
        return manager[parentOptions];
      }
      return -1;
    }

    internal bool DisconnectBuilder(int parentOptions)
    {
      return this.manager.ContainsKey(parentOptions);
    }

    internal void OpenBitmap(int parentOptions)
    {
      this.manager.Remove(parentOptions);
    }
  }
}
