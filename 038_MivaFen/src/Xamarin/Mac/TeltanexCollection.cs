/*
 * Reads a ushort index array and a uint value array, then answers a two-level lookup. The first
 * argument picks a starting index from the ushort array, and the second is added to it to choose a
 * uint. The ushort array follows the header directly, while the uint array is read from an offset
 * measured from the table start.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Xamarin.Mac
{
  internal class TeltanexCollection:OtfTable
  {
    private ushort _readLocation;
    private ushort _localLength;
    private uint[] _activeLength;
    private ushort[] _cacheLength;

    internal TeltanexCollection()
    {
      this.tag = 1129333068U;
    }

    internal uint[] AttachComponent
    {
      get
      {
        return this._activeLength;
      }
    }

    internal static TeltanexCollection ClearSymbol(Stream activeOptions, uint parentFilter)
    {
      // Recorded before any reads, because the uint array's offset is measured from here.
      long position = activeOptions.Position;
      TeltanexCollection glyphCache = new TeltanexCollection();
      if (parentFilter > 0U)
        glyphCache.IsValid = position + (long) parentFilter <= activeOptions.Length;
      glyphCache._readLocation = OtfTable.ShowControl(activeOptions, ref glyphCache.isValid);
      glyphCache._localLength = OtfTable.ShowControl(activeOptions, ref glyphCache.isValid);
      ushort num1 = OtfTable.ShowControl(activeOptions, ref glyphCache.isValid);
      // Both arrays are sized from header counts before any data is read, so the counts must be
      // read first.
      glyphCache._cacheLength = new ushort[(int) num1];
      ushort num2 = OtfTable.ShowControl(activeOptions, ref glyphCache.isValid);
      glyphCache._activeLength = new uint[(int) num2];
      uint num3 = OtfTable.ExitBitmap(activeOptions, ref glyphCache.isValid);
      OtfTable.JoinContext(activeOptions, glyphCache._cacheLength, ref glyphCache.isValid);
      // num3 is the offset from the table start. For example, a table at 200 with an offset of 64
      // reads the uint array from 264.
      long position1 = activeOptions.Seek(position + (long) num3, SeekOrigin.Begin);
      OtfTable.UpdateMemory(activeOptions, glyphCache._activeLength, ref glyphCache.isValid);
      return glyphCache;
    }

    internal uint CleanAssistant(int activeOptions, int parentFilter)
    {
      if (activeOptions < 0 || activeOptions >= this._cacheLength.Length)
        return 0U;
      // A stored base of 5 with parentFilter 2 selects index 7. Either index out of range returns
      // 0, which cannot be told apart from a stored zero.
      int index = (int) this._cacheLength[activeOptions] + parentFilter;
      if (index < 0 || index >= this._activeLength.Length)
        return 0U;
      return this._activeLength[index];
    }
  }
}
