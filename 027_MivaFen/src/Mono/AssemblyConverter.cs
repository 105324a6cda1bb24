/*
 * Reads a fixed header of 32-bit, 16-bit and byte fields, then a run of 8-byte records whose count
 * comes from the header. The first 32-bit word is added to the caller's base addressCollection to
 * find where the record array starts; that word is not stored, and neither is the fourth. Each
 * record is read by StreamService, which also receives the array's absolute start. If the array
 * would run past the end of the stream, the record count drops to zero, which yields an empty,
 * invalid table.
 */
namespace MivaFen.Mono
{
  using System;
  using System.IO;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class AssemblyConverter : OtfTable
  {
    internal AssemblyConverter()
    {
    }

    private uint outputHeader;
    private uint activePath;
    private SymbolContext rootCaption;
    private SymbolContext childMessage;
    private ushort lastUrl;
    private ushort dataMap;
    private byte logHandle;
    private byte timerCollection;
    private byte queryHandle;
    private byte firstCaption;
    private StreamService[] previousSession;

    internal ushort CopySymbol
    {
      get
      {
        return this.lastUrl;
      }
    }

    internal ushort LoadMenu
    {
      get
      {
        return this.dataMap;
      }
    }

    internal StreamService[] FreeContext
    {
      get
      {
        return this.previousSession;
      }
    }

    internal static AssemblyConverter InsertDisk(Stream parentOptions, uint valuesPosition, uint addressCollection)
    {
      long startPos = parentOptions.Position;

      AssemblyConverter result = new AssemblyConverter();

      // The bounds check runs only when a nonzero declared length is given.
      if (valuesPosition > 0) //Prevent OutOfMemoryException
      {
        result.IsValid = startPos + valuesPosition <= parentOptions.Length;
      }

      uint firstVar = OtfTable.SearchBookmark(parentOptions, ref result.isValid);
      result.outputHeader = OtfTable.SearchBookmark(parentOptions, ref result.isValid);
      result.activePath = OtfTable.SearchBookmark(parentOptions, ref result.isValid);
      uint sessionIdentify = OtfTable.SearchBookmark(parentOptions, ref result.isValid);
      // Both SymbolContext values are read inline at the current position, with no seek, so they
      // must stay in this order between the 32-bit words and the 16-bit fields.
      result.rootCaption = SymbolContext.InsertDisk(parentOptions, 0);
      result.childMessage = SymbolContext.InsertDisk(parentOptions, 0);
      result.lastUrl = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.dataMap = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.logHandle = OtfTable.SaveToolbox(parentOptions, ref result.isValid);
      result.timerCollection = OtfTable.SaveToolbox(parentOptions, ref result.isValid);
      result.queryHandle = OtfTable.SaveToolbox(parentOptions, ref result.isValid);
      result.firstCaption = OtfTable.SaveToolbox(parentOptions, ref result.isValid);

      // The sum is computed in long so the uint values cannot wrap. Example: base 1000, array
      // offset 64 and 10 records need 1000 + 64 + 80 = 1144 bytes in the stream.
      if ((long)addressCollection + firstVar + (long)result.activePath * 8 > parentOptions.Length)
      {
        result.isValid = false;
        result.activePath = 0;
      }

      parentOptions.Seek(addressCollection + firstVar, SeekOrigin.Begin);
      result.previousSession = new StreamService[result.activePath];
      for (uint i = 0; i < result.activePath; i++)
      {
        // The stream is repositioned before each record at an 8-byte stride, so however far
        // StreamService moves the stream, the next record is still read from the right place.
        parentOptions.Seek(addressCollection + firstVar + i * 8, SeekOrigin.Begin);
        result.previousSession[i] = StreamService.InsertDisk(parentOptions, 0, addressCollection + firstVar);
      }

      return result;
    }
  }
}
