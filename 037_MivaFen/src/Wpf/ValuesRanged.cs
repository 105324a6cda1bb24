/*
 * Parses a value-adjustment subtable in two formats behind one base class. ServerStream peeks the
 * format, steps back, and hands the stream to Memory, which reads one EditorScope record, or to
 * StubContext, which reads a counted array of them. Both read the format, a coverage offset and a
 * value mask, parse their value records straight after that header, and only then seek to the
 * coverage. OpenTeltanex asks the coverage.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
  internal class ServerStream:ControlOptions
  {
    /// <summary>
    /// Holds the format, read here as a signed short.
    /// </summary>
    protected short childHandler;
    /// <summary>
    /// The value mask passed to every EditorScope.HideMenu call, so it fixes the layout of each
    /// value record.
    /// </summary>
    protected short generatorAvailable;
    protected GroupHelper generatorCache;
    public ServerStream()
    {
    }
    internal short HideEmulator
    {
      get
      {
        return this.childHandler;
      }
      set
      {
        this.childHandler = value;
      }
    }
    internal short PublishPlugin
    {
      get
      {
        return this.generatorAvailable;
      }
    }
    internal GroupHelper DeleteXmlFile
    {
      get
      {
        return this.generatorCache;
      }
    }
    internal static ServerStream ViewDrive(Stream handlerHeader)
    {
      ServerStream item = null;
      bool valid = true;
      // The format is peeked; the Seek(-2) below rewinds over it so the chosen parser reads the
      // header from the start.
      ushort tableType = OtfTable.IncreaseCommand(handlerHeader, ref valid);
      if (valid)
      {
        handlerHeader.Seek(-2, SeekOrigin.Current);
        // An unknown format, or a failed read, returns null.
        switch (tableType)
        {
          case 1:
            item = Memory.RemoveBitmap(handlerHeader);
            break;
          case 2:
            item = StubContext.GenerateOptions(handlerHeader);
            break;
        }
      }
      return item;
    }
    internal override bool OpenTeltanex(int handlerHeader)
    {
      // Expects the coverage to be present, meaning its offset was nonzero.
      return this.generatorCache.OpenTeltanex(handlerHeader);
    }
  }
  internal class Memory:ServerStream
  {
    private EditorScope valuesHandle;
    internal Memory()
    {
    }
    internal EditorScope ExtractStream
    {
      get
      {
        return this.valuesHandle;
      }
    }
    internal static Memory RemoveBitmap(Stream handlerHeader)
    {
      long start_position = handlerHeader.Position;
      Memory item = new Memory();
      // Reads again the format that ServerStream peeked.
      item.childHandler = OtfTable.CheckSolution(handlerHeader, ref item.isValid);
      ushort coverageOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      item.generatorAvailable = OtfTable.CheckSolution(handlerHeader, ref item.isValid);
      // The value record follows the header directly, so it is read before any seek moves the
      // stream.
      item.valuesHandle = EditorScope.HideMenu(handlerHeader, item.generatorAvailable);
      if (coverageOffset > 0)
      {
        handlerHeader.Seek(start_position + coverageOffset, SeekOrigin.Begin);
        item.generatorCache = GroupHelper.ViewDrive(handlerHeader);
      }
      return item;
    }
    public override string ToString()
    {
      return MemoryInfo.BatchBuildMethod(131434);
    }
  }
  internal class StubContext:ServerStream
  {
    private EditorScope[] variableID;
    internal StubContext()
    {
    }
    internal EditorScope[] IncreaseStream
    {
      get
      {
        return this.variableID;
      }
    }
    internal static StubContext GenerateOptions(Stream handlerHeader)
    {
      long start_position = handlerHeader.Position;
      StubContext item = new StubContext();
      item.childHandler = OtfTable.CheckSolution(handlerHeader, ref item.isValid);
      ushort coverageOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      item.generatorAvailable = OtfTable.CheckSolution(handlerHeader, ref item.isValid);
      // The count of value records, which are stored back to back after it.
      ushort version = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      item.variableID = new EditorScope[(int)version];
      for (int i = 0; i < version; i++)
      {
        // Every record uses the same mask, so all entries have the same size.
        item.variableID[i] = EditorScope.HideMenu(handlerHeader, item.generatorAvailable);
      }
      // The coverage is read last so the seek does not disturb the in-place value records.
      if (coverageOffset > 0)
      {
        handlerHeader.Seek(start_position + coverageOffset, SeekOrigin.Begin);
        item.generatorCache = GroupHelper.ViewDrive(handlerHeader);
      }
      return item;
    }
    public override string ToString()
    {
      return MemoryInfo.BatchBuildMethod(131505);
    }
  }
}
