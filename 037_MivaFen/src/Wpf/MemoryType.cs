/*
 * Reads a two-field record: a 16-bit value kept as an int, and an offset to a SymbolLoader
 * resolved against a base that the caller supplies.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
  internal class MemoryType:OtfTable
  {
    private int previousWindow;
    private SymbolLoader propStore;
    public MemoryType()
      : base()
    {
    }
    internal int ExitToolbox
    {
      get
      {
        return this.previousWindow;
      }
    }
    internal SymbolLoader CloseProcess
    {
      get
      {
        return this.propStore;
      }
    }
    internal static MemoryType ViewDrive(Stream handlerHeader, uint timerID)
    {
      MemoryType item = new MemoryType();
      item.previousWindow = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort key = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      // A zero offset means the entry is absent, and propStore stays null.
      if (key != 0)
      {
        // The position is saved and restored so the caller's next record is read right after this
        // one; for example, base 200 plus key 40 seeks to 240 and then returns.
        long start_position = handlerHeader.Position;
        handlerHeader.Seek(timerID + key, SeekOrigin.Begin);
        item.propStore = SymbolLoader.ViewDrive(handlerHeader);
        handlerHeader.Position = start_position;
      }
      return item;
    }
  }
}
