using System.IO;

namespace MivaFen.Inspector
{
  /// <summary>
  /// Single substitution in two formats: a signed delta added to the glyph id, or a direct lookup
  /// into a substitute array.
  /// </summary>
  internal class SingleSubstitution : ServerEventArgs
  {
    private ushort lastQuery;
    private ushort managerMap;
    private PathAttribute logInitialized;
    private short childFont;
    private ushort idHandle;
    private int[] categoryPosition;

    public SingleSubstitution()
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

    internal short CopyConnection
    {
      get => this.childFont;
      set => this.childFont = value;
    }

    internal ushort DeleteEmulator
    {
      get => this.idHandle;
      set => this.idHandle = value;
    }

    internal int[] FindStream
    {
      get => this.categoryPosition;
      set => this.categoryPosition = value;
    }

    /// <summary>
    /// The format field decides which body follows; any other format marks the record as failed but
    /// still reads the coverage table.
    /// </summary>
    internal static SingleSubstitution QuotePackage(Stream lineAvailable)
    {
      long position = lineAvailable.Position;
      SingleSubstitution assistantHelper = new SingleSubstitution();
      assistantHelper.lastQuery = ViewCollection.UpdateAddin(lineAvailable, ref assistantHelper.uriToken);
      assistantHelper.managerMap = ViewCollection.UpdateAddin(lineAvailable, ref assistantHelper.uriToken);
      if ((int) assistantHelper.lastQuery == PaneManagerContextEditor.SaveLine(1631255))
      {
        // The delta is signed, so a substitute can be lower than the original glyph.
        assistantHelper.childFont = ViewCollection.ShowNetwork(lineAvailable, ref assistantHelper.uriToken);
      }
      else if ((int) assistantHelper.lastQuery == PaneManagerContextEditor.SaveLine(1631259))
      {
        assistantHelper.idHandle = ViewCollection.UpdateAddin(lineAvailable, ref assistantHelper.uriToken);
        // A count of zero leaves an empty substitute array, so no covered glyph in this format can
        // be changed.
        assistantHelper.categoryPosition = new int[(int) assistantHelper.idHandle];
        ViewCollection.ReplaceVector(lineAvailable, assistantHelper.categoryPosition, ref assistantHelper.uriToken);
      }
      else
      {
        assistantHelper.uriToken = PaneManagerContextEditor.SaveLine(1631263) != 0;
      }
      // The coverage table is read after the format body, because reaching it needs a seek from
      // the subtable start.
      if ((int) assistantHelper.managerMap > PaneManagerContextEditor.SaveLine(1631267))
      {
        long num = lineAvailable.Seek(position + (long) assistantHelper.managerMap, (SeekOrigin) PaneManagerContextEditor.SaveLine(1631271));
        assistantHelper.logInitialized = PathAttribute.QuotePackage(lineAvailable);
      }
      return assistantHelper;
    }

    internal override bool ReplaceStream(int lineAvailable) => this.logInitialized.ReplaceStream(lineAvailable);

    /// <summary>
    /// Returns the glyph unchanged when nothing applies, including the direct-lookup format with no
    /// coverage table.
    /// </summary>
    internal override int NavigateGroup(int lineAvailable)
    {
      int num1 = lineAvailable;
      if ((int) this.lastQuery == PaneManagerContextEditor.SaveLine(1631275))
      {
        // The delta format shifts only glyphs in the coverage table.
        // The int result is not wrapped, and RebuildTreeNode truncates it to 16 bits; for example,
        // 65530 plus 10 becomes 4.
        if (this.logInitialized != null && this.logInitialized.ReplaceStream(lineAvailable))
          num1 = lineAvailable + (int) this.childFont;
      }
      else if ((int) this.lastQuery == PaneManagerContextEditor.SaveLine(1631279) && this.logInitialized != null)
      {
        int num2 = this.logInitialized.UncheckDockingPane(lineAvailable);
        // Only an index inside the substitute array is used; anything else keeps the original
        // glyph.
        if (num2 >= PaneManagerContextEditor.SaveLine(1631283) ? (num2 < this.categoryPosition.Length ? 1 : 0) != 0 : PaneManagerContextEditor.SaveLine(1631287) != 0)
          num1 = this.categoryPosition[num2];
      }
      return num1;
    }

    /// <summary>
    /// Changes the caller's array in place and returns that same array, so the input is not
    /// preserved.
    /// </summary>
    internal override ushort[] RebuildTreeNode(
      params ushort[] lineAvailable)
    {
      for (int index = PaneManagerContextEditor.SaveLine(1631291); index < lineAvailable.Length; index += PaneManagerContextEditor.SaveLine(1631295))
        lineAvailable[index] = (ushort) this.NavigateGroup((int) lineAvailable[index]);
      return lineAvailable;
    }

    public override string ToString() => IconConverterContextEditor.NavigateXmlFile(181284);
  }
}
