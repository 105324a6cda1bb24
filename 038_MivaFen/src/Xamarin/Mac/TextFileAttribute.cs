/*
 * Parses a uint header, two embedded OutlineLayout records, two ushorts and four bytes. It then
 * reads an array of eight-byte DomainLoader records stored at an offset from a base the caller
 * supplies. Each record is read after an explicit seek, so where one DomainLoader read leaves the
 * stream never affects the next.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Xamarin.Mac
{
  internal class TextFileAttribute:OtfTable
  {
    private uint _initOffset;
    private uint _macMax;
    private OutlineLayout _regionDeclaration;
    private OutlineLayout _typeDeclaration;
    private ushort _linkCount;
    private ushort _replicaLength;
    private byte _thisComponent;
    private byte _nameType;
    private byte _modeRectangle;
    private byte _classOrigin;
    private DomainLoader[] _filterInitialized;

    internal TextFileAttribute()
    {
    }

    internal ushort OpenLine
    {
      get
      {
        return this._linkCount;
      }
    }

    internal ushort CloseAssembly
    {
      get
      {
        return this._replicaLength;
      }
    }

    internal DomainLoader[] AddTextFile
    {
      get
      {
        return this._filterInitialized;
      }
    }

    /// <summary>
    /// parentFilter is an optional length check from the current position. messageCount is the
    /// absolute base to which the record-array offset num1 is added.
    /// </summary>
    internal static TextFileAttribute ClearSymbol(Stream activeOptions, uint parentFilter, uint messageCount)
    {
      long position = activeOptions.Position;
      TextFileAttribute hdmxTable = new TextFileAttribute();
      if (parentFilter > 0U)
        hdmxTable.IsValid = position + (long) parentFilter <= activeOptions.Length;
      // The first uint is the record array's offset relative to messageCount.
      uint num1 = OtfTable.ExitBitmap(activeOptions, ref hdmxTable.isValid);
      hdmxTable._initOffset = OtfTable.ExitBitmap(activeOptions, ref hdmxTable.isValid);
      hdmxTable._macMax = OtfTable.ExitBitmap(activeOptions, ref hdmxTable.isValid);
      // This read keeps the following reads aligned; its value is not kept.
      uint num2 = OtfTable.ExitBitmap(activeOptions, ref hdmxTable.isValid);
      // Both OutlineLayout reads receive length 0, so they do no bounds check of their own.
      hdmxTable._regionDeclaration = OutlineLayout.ClearSymbol(activeOptions, 0U);
      hdmxTable._typeDeclaration = OutlineLayout.ClearSymbol(activeOptions, 0U);
      hdmxTable._linkCount = OtfTable.ShowControl(activeOptions, ref hdmxTable.isValid);
      hdmxTable._replicaLength = OtfTable.ShowControl(activeOptions, ref hdmxTable.isValid);
      hdmxTable._thisComponent = OtfTable.UnregisterContext(activeOptions, ref hdmxTable.isValid);
      hdmxTable._nameType = OtfTable.UnregisterContext(activeOptions, ref hdmxTable.isValid);
      hdmxTable._modeRectangle = OtfTable.UnregisterContext(activeOptions, ref hdmxTable.isValid);
      hdmxTable._classOrigin = OtfTable.UnregisterContext(activeOptions, ref hdmxTable.isValid);
      long position1 = activeOptions.Seek((long) (messageCount + num1), SeekOrigin.Begin);
      // Records are eight bytes each, so 5 records starting at position 1000 need 40 bytes from
      // there. If fewer remain, the table is marked invalid and given an empty array.
      if ((long) hdmxTable._macMax * 8L > activeOptions.Length - ((long) messageCount + (long) num1))
      {
        hdmxTable.isValid = false;
        hdmxTable._filterInitialized = new DomainLoader[0];
      }
      else
        hdmxTable._filterInitialized = new DomainLoader[hdmxTable._macMax];
      for (uint index = 0; (long) index < (long) hdmxTable._filterInitialized.Length; ++index)
      {
        // Record i starts at base plus offset plus 8 times i. For example, with base 0 and offset
        // 32, record 2 starts at 48.
        long position2 = activeOptions.Seek((long) (messageCount + num1 + index * 8U), SeekOrigin.Begin);
        // Each DomainLoader receives base plus offset as its own base.
        hdmxTable._filterInitialized[(int) index] = DomainLoader.ClearSymbol(activeOptions, 0U, messageCount + num1);
      }
      return hdmxTable;
    }
  }
}
