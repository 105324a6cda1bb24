/*
 * Parses a count-prefixed run of MemoryDictionary records and a count-prefixed array of
 * ReferenceType records, each run located at its own offset from the table start. The
 * MemoryDictionary records are indexed by their DeployComponent value in a dictionary the
 * constructor creates empty, so QuoteSymbol is never null.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
  internal class TextFileSettings : OtfTable
  {
    private ushort _readLocation;
    private Dictionary<ushort, MemoryDictionary> _deployFilter;
    private ReferenceType[] _container;

    internal TextFileSettings()
    {
      this.tag = 1129270354U;
      this._deployFilter = new Dictionary<ushort, MemoryDictionary>();
    }

    internal Dictionary<ushort, MemoryDictionary> QuoteSymbol
    {
      get
      {
        return this._deployFilter;
      }
    }

    internal ReferenceType[] RemoveWindow
    {
      get
      {
        return this._container;
      }
    }

    internal static TextFileSettings ClearSymbol(Stream activeOptions, uint parentFilter)
    {
      // The table start, used as the base for both offsets.
      long position = activeOptions.Position;
      TextFileSettings glyphSet = new TextFileSettings();
      if (parentFilter > 0U)
        glyphSet.IsValid = position + (long) parentFilter <= activeOptions.Length;
      glyphSet._readLocation = OtfTable.ShowControl(activeOptions, ref glyphSet.isValid);
      // num1 counts MemoryDictionary records, num2 and num3 are the offsets of the two runs, and
      // num4 counts ReferenceType records.
      ushort num1 = OtfTable.ShowControl(activeOptions, ref glyphSet.isValid);
      uint num2 = OtfTable.ExitBitmap(activeOptions, ref glyphSet.isValid);
      uint num3 = OtfTable.ExitBitmap(activeOptions, ref glyphSet.isValid);
      ushort num4 = OtfTable.ShowControl(activeOptions, ref glyphSet.isValid);
      long position1 = activeOptions.Seek(position + (long) num2, SeekOrigin.Begin);
      for (int index = 0; index < (int) num1; ++index)
      {
        MemoryDictionary lookTable = MemoryDictionary.ClearSymbol(activeOptions, 0U);
        // A later record with the same key replaces an earlier one, so the dictionary can hold
        // fewer than num1 entries.
        glyphSet._deployFilter[lookTable.DeployComponent] = lookTable;
      }
      glyphSet._container = new ReferenceType[(int) num4];
      // Seeking again explicitly means the second run's position does not depend on how far the
      // first run read.
      long position2 = activeOptions.Seek(position + (long) num3, SeekOrigin.Begin);
      for (int index = 0; index < (int) num4; ++index)
        glyphSet._container[index] = ReferenceType.ClearSymbol(activeOptions, 0U);
      return glyphSet;
    }
  }
}
