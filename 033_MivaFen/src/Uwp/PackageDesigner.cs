/*
 * Reads a small header at the current stream position, jumps to the offset it names, and hands the
 * stream to one of eight parsers chosen by the type number in that header, which is also reported
 * through the out parameter.
 */
using System.IO;

namespace MivaFen.Uwp
{
  internal class PackageDesigner
    : TreeNodeConverter
  {
    public PackageDesigner()
    {
    }

    internal static TreeNodeConverter CleanPath(Stream logCollection, StreamTree childUrl, out ushort keywordsEnabled)
    {
      // The offset read below counts from this start position, so the stream must sit at the
      // header's first byte on entry.
      long positions = logCollection.Position;

      bool panelVisible = true;

      MivaFen.Graphics.Fonts.Otf.OtfTable.LoadVector(logCollection, ref panelVisible);
      keywordsEnabled = MivaFen.Graphics.Fonts.Otf.OtfTable.LoadVector(logCollection, ref panelVisible);
      uint preferencesSeek = MivaFen.Graphics.Fonts.Otf.OtfTable.ListTeltanex(logCollection, ref panelVisible);

      long lSeek = logCollection.Seek(positions + preferencesSeek, SeekOrigin.Begin);

      // Types outside 1 to 8 return null with the stream already moved to the target offset; types
      // 7 and 8 pass null as the parser's second argument.
      switch (keywordsEnabled)
      {
        case 1:
          return StoreManager.CleanPath(logCollection);
        case 2:
          return StubEditor.CleanPath(logCollection);
        case 3:
          return ActionSerializer.CleanPath(logCollection);
        case 4:
          return NodeConverter.CleanPath(logCollection);
        case 5:
          return FileResolver.CleanPath(logCollection);
        case 6:
          return AssemblyService.CleanPath(logCollection);
        case 7:
          return NetworkSet.CleanPath(logCollection, null);
        case 8:
          return NodeLayout.CleanPath(logCollection, null);
        default:
          return null;
      }
    }

    public override string ToString()
    {
      return "Extension positioning lookup";
    }
  }
}
