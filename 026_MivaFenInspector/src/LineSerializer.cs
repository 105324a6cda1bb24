using System.IO;

namespace MivaFen.Inspector
{
  /// <summary>
  /// Maps a single glyph to a sequence of glyphs, with one sequence for each coverage index.
  /// </summary>
  internal class LineSerializer : ServerEventArgs
  {
    private ushort lastQuery;
    private ushort managerMap;
    private PathAttribute logInitialized;
    private ushort[][] previousOptions;

    public LineSerializer()
    {
    }

    internal ushort AddWindow
    {
      get => this.lastQuery;
      set => this.lastQuery = value;
    }

    internal ushort AllocateSymbol
    {
      get => this.managerMap;
      set => this.managerMap = value;
    }

    internal PathAttribute SaveToolbar
    {
      get => this.logInitialized;
      set => this.logInitialized = value;
    }

    internal ushort[][] PublishOptions
    {
      get => this.previousOptions;
      set => this.previousOptions = value;
    }

    /// <summary>
    /// Looks the glyph up in the coverage table; this throws if no coverage table was read.
    /// </summary>
    internal override bool ReplaceStream(int lineAvailable) => (this.logInitialized.UncheckDockingPane(lineAvailable) == PaneManagerContextEditor.SaveLine(1630975) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1630979);

    /// <summary>
    /// Offsets to the coverage table and to each sequence are measured from the subtable start
    /// captured here.
    /// </summary>
    internal static LineSerializer QuotePackage(Stream lineAvailable)
    {
      long position = lineAvailable.Position;
      LineSerializer lineSerializer = new LineSerializer();
      lineSerializer.lastQuery = ViewCollection.UpdateAddin(lineAvailable, ref lineSerializer.uriToken);
      lineSerializer.managerMap = ViewCollection.UpdateAddin(lineAvailable, ref lineSerializer.uriToken);
      ushort addressAvailable = ViewCollection.UpdateAddin(lineAvailable, ref lineSerializer.uriToken);
      ushort[] enabled = new ushort[(int) addressAvailable];
      // All sequence offsets are read before any seek, because seeking moves the stream away from
      // the offset array.
      ViewCollection.ReplaceVector(lineAvailable, enabled, ref lineSerializer.uriToken);
      if ((int) lineSerializer.managerMap > PaneManagerContextEditor.SaveLine(1630983))
      {
        long num = lineAvailable.Seek(position + (long) lineSerializer.managerMap, (SeekOrigin) PaneManagerContextEditor.SaveLine(1630987));
        lineSerializer.logInitialized = PathAttribute.QuotePackage(lineAvailable);
      }
      lineSerializer.previousOptions = new ushort[(int) addressAvailable][];
      // Each sequence is a count followed by that many glyph ids, reached through its own offset.
      for (int index = PaneManagerContextEditor.SaveLine(1630991); index < (int) addressAvailable; index += PaneManagerContextEditor.SaveLine(1630999))
      {
        long num = lineAvailable.Seek(position + (long) enabled[index], (SeekOrigin) PaneManagerContextEditor.SaveLine(1630995));
        ushort num1 = ViewCollection.UpdateAddin(lineAvailable, ref lineSerializer.uriToken);
        lineSerializer.previousOptions[index] = new ushort[(int) num1];
        ViewCollection.ReplaceVector(lineAvailable, lineSerializer.previousOptions[index], ref lineSerializer.uriToken);
      }
      return lineSerializer;
    }

    /// <summary>
    /// Returns the input array unchanged when there is no coverage table; otherwise it returns a
    /// new array that may be longer or shorter than the input.
    /// </summary>
    internal override ushort[] RebuildTreeNode(
      params ushort[] lineAvailable)
    {
      // Capacity starts at the input length, since every input glyph yields at least its own slot
      // unless a sequence is empty.
      System.Collections.Generic.List<ushort> ushortList = new System.Collections.Generic.List<ushort>(lineAvailable.Length);
      if (this.logInitialized != null)
      {
        for (int index = PaneManagerContextEditor.SaveLine(1631003); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(1631015))
        {
          int num = this.logInitialized.UncheckDockingPane((int) lineAvailable[index]);
          // Only coverage indices inside the sequence array are replaced; any other result copies
          // the glyph through unchanged.
          if (num >= PaneManagerContextEditor.SaveLine(1631007) ? (num < this.previousOptions.Length ? 1 : 0) != 0 : PaneManagerContextEditor.SaveLine(1631011) != 0)
            ushortList.AddRange((System.Collections.Generic.IEnumerable<ushort>) this.previousOptions[num]);
          else
            ushortList.Add(lineAvailable[index]);
        }
        lineAvailable = ushortList.ToArray();
      }
      return lineAvailable;
    }

    public override string ToString() => IconConverterContextEditor.NavigateXmlFile(180918);
  }
}
