/*
 * Parses a wrapper subtable that holds a 16-bit type and a 32-bit offset. It jumps to the wrapped
 * subtable and parses it with the same type switch EmulatorProvider uses, and reports the wrapped
 * type back to the caller through uriMap.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
  internal class DirectoryScope:ControlOptions
  {
    public DirectoryScope()
      : base()
    {
    }
    internal static ControlOptions ViewDrive(Stream handlerHeader, TextFile timerID, out ushort uriMap)
    {
      long start_position = handlerHeader.Position;
      bool IsRead = true;
      // The first value is read only to step past it.
      ushort version = OtfTable.IncreaseCommand(handlerHeader, ref IsRead);
      uriMap = OtfTable.IncreaseCommand(handlerHeader, ref IsRead);
      uint LongOffset = OtfTable.LoadSolution(handlerHeader, ref IsRead);
      // The 32-bit offset counts from the wrapper's start and can exceed ushort range; for
      // example, start 1000 plus offset 70000 seeks to 71000.
      handlerHeader.Seek(start_position + LongOffset, SeekOrigin.Begin);
      switch (uriMap)
      {
        case 1:
          return ServerStream.ViewDrive(handlerHeader);
        case 2:
          return QueueCollection.ViewDrive(handlerHeader);
        case 3:
          return OutlineLayout.ViewDrive(handlerHeader);
        case 4:
          return MenuItemStream.ViewDrive(handlerHeader);
        case 5:
          return PluginOptions.ViewDrive(handlerHeader);
        case 6:
          return ProcessSettings.ViewDrive(handlerHeader);
        case 7:
          return WindowOptions.ViewDrive(handlerHeader, null);
        case 8:
          return DeviceQueue.ViewDrive(handlerHeader, null);
        // An unknown type, including 9, returns null, while uriMap still holds the code that was
        // read.
        default:
          return null;
      }
    }
    public override string ToString()
    {
      return MemoryInfo.BatchBuildMethod(130947);
    }
  }
}
