/*
 * Reads a fixed record of twelve single-byte values. Ten are kept, all but one reinterpreted as
 * signed, and the last two are read only to consume them. TextFileAttribute reads two of these
 * back to back, so the exact number of reads here decides where its following fields start.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Xamarin.Mac
{
  internal class OutlineLayout:OtfTable
  {
    private sbyte _readOptions;
    private sbyte _autoSymbol;
    private byte _assistantMax;
    private sbyte _hostCount;
    private sbyte _modeValue;
    private sbyte _loadID;
    private sbyte _codeStore;
    private sbyte _manageObject;
    private sbyte _nativeKind;
    private sbyte _queueInstance;

    internal OutlineLayout()
    {
      this.tag = 1128418371U;
    }

    /// <summary>
    /// When parentFilter is positive, it checks that that many bytes remain from the starting
    /// position. With zero, which TextFileAttribute passes, no check is made.
    /// </summary>
    internal static OutlineLayout ClearSymbol(Stream activeOptions, uint parentFilter)
    {
      long position = activeOptions.Position;
      OutlineLayout vheaTable = new OutlineLayout();
      if (parentFilter > 0U)
        vheaTable.IsValid = position + (long) parentFilter <= activeOptions.Length;
      // The byte is cast to sbyte, so a raw 0xFF becomes -1 and 0x80 becomes -128.
      vheaTable._readOptions = (sbyte) OtfTable.UnregisterContext(activeOptions, ref vheaTable.isValid);
      vheaTable._autoSymbol = (sbyte) OtfTable.UnregisterContext(activeOptions, ref vheaTable.isValid);
      // This value stays unsigned, unlike its neighbours.
      vheaTable._assistantMax = OtfTable.UnregisterContext(activeOptions, ref vheaTable.isValid);
      vheaTable._hostCount = (sbyte) OtfTable.UnregisterContext(activeOptions, ref vheaTable.isValid);
      vheaTable._modeValue = (sbyte) OtfTable.UnregisterContext(activeOptions, ref vheaTable.isValid);
      vheaTable._loadID = (sbyte) OtfTable.UnregisterContext(activeOptions, ref vheaTable.isValid);
      vheaTable._codeStore = (sbyte) OtfTable.UnregisterContext(activeOptions, ref vheaTable.isValid);
      vheaTable._manageObject = (sbyte) OtfTable.UnregisterContext(activeOptions, ref vheaTable.isValid);
      vheaTable._nativeKind = (sbyte) OtfTable.UnregisterContext(activeOptions, ref vheaTable.isValid);
      vheaTable._queueInstance = (sbyte) OtfTable.UnregisterContext(activeOptions, ref vheaTable.isValid);
      // These two values are discarded. The reads must remain so the stream ends past the whole
      // record.
      byte num1 = OtfTable.UnregisterContext(activeOptions, ref vheaTable.isValid);
      byte num2 = OtfTable.UnregisterContext(activeOptions, ref vheaTable.isValid);
      return vheaTable;
    }
  }
}
