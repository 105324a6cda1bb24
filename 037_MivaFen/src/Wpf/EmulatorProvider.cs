/*
 * Parses a lookup whose subtables all share one type code and keeps them in parallel with the
 * offsets that BookmarkEditor.CopyForm fills in. Each offset is resolved from the lookup start and
 * sent to the parser for that type. Type 9 subtables are unwrapped through DirectoryScope and
 * tagged with their inner type. OpenTeltanex asks the subtables in order and stops at the first
 * one that says yes.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
  internal class EmulatorProvider:BookmarkEditor
  {
    /// <summary>
    /// Holds one parsed subtable per entry of containerInitialized, and null where the type code
    /// matched no case or a parser returned null.
    /// </summary>
    private ControlOptions[] address;
    internal EmulatorProvider()
    {
    }
    internal ControlOptions[] SearchDialog
    {
      get
      {
        return this.address;
      }
    }
    internal static EmulatorProvider ViewDrive(Stream handlerHeader, int timerID, TextFile uriMap)
    {
      long start_position = handlerHeader.Position;
      EmulatorProvider item = new EmulatorProvider();
      // A positive timerID is the expected byte length. For example, start 500 plus length 100 is
      // 600, so the item is flagged invalid when the stream is only 550 bytes long.
      if (timerID > 0)
      {
        item.IsValid = (start_position + timerID) <= handlerHeader.Length;
      }
      BookmarkEditor.CopyForm(item, handlerHeader);
      // Receives the inner type from DirectoryScope and is reused across iterations, so it is only
      // meaningful when the lookup type is 9.
      ushort docType = 0;
      item.address = new ControlOptions[item.containerInitialized.Length];
      for (int i = 0; i < item.containerInitialized.Length; i++)
      {
        // The stream is repositioned for every subtable because each parser leaves it at its own
        // end.
        handlerHeader.Seek(start_position + item.containerInitialized[i], SeekOrigin.Begin);
        switch (item.lastPropStore)
        {
          case 1:
            item.address[i] = ServerStream.ViewDrive(handlerHeader);
            break;
          case 2:
            item.address[i] = QueueCollection.ViewDrive(handlerHeader);
            break;
          case 3:
            item.address[i] = OutlineLayout.ViewDrive(handlerHeader);
            break;
          case 4:
            item.address[i] = MenuItemStream.ViewDrive(handlerHeader);
            break;
          case 5:
            item.address[i] = PluginOptions.ViewDrive(handlerHeader);
            break;
          case 6:
            item.address[i] = ProcessSettings.ViewDrive(handlerHeader);
            break;
          case 7:
            item.address[i] = WindowOptions.ViewDrive(handlerHeader, null);
            break;
          case 8:
            item.address[i] = DeviceQueue.ViewDrive(handlerHeader, null);
            break;
          case 9:
            item.address[i] = DirectoryScope.ViewDrive(handlerHeader, uriMap, out docType);
            break;
        }
        if (item.address[i] != null)
        {
          // Records the effective type on each subtable: the unwrapped code for type 9, otherwise
          // the lookup's own type.
          item.address[i].OrderDomain = ((item.lastPropStore == 9) ? docType : item.lastPropStore);
        }
      }
      return item;
    }
    internal override bool SearchQueue()
    {
      // Always returns false for this lookup kind.
      return false;
    }
    internal override bool OpenTeltanex(int handlerHeader)
    {
      bool use = false;
      // Null subtables are skipped. The result is true at the first match and false when nothing
      // matches or the array is empty.
      for (int i = 0; i < this.address.Length; i++)
      {
        if (this.address[i] == null)
        {
          continue;
        }
        use = this.address[i].OpenTeltanex(handlerHeader);
        if (use)
        {
          break;
        }
      }
      return use;
    }
    public override string ToString()
    {
      return MemoryInfo.BatchBuildMethod(131004);
    }
  }
}
