/*
 * Parses several positioning subtable kinds that share one layout habit: save the subtable start,
 * read a fixed header of counts and offsets, then seek to each nonzero offset and parse that
 * block. PluginOptions builds a three-level SymbolLoader table by record, component and class.
 * ProcessSettings builds a row-by-class matrix. QueueCollection peeks a format and builds either a
 * PathTable of per-entry pair lists or a TextFileAttribute class-by-class grid. Before allocating
 * large arrays, each parser checks the counts against the bytes left, and each OpenTeltanex defers
 * to the first coverage.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
  internal class PluginOptions:ControlOptions
  {
    protected ushort childHandler;
    /// <summary>
    /// The class count is held as an int, though it is read from a 16-bit field, and it sets the
    /// innermost array length of the three-level table.
    /// </summary>
    protected int activeCancel;
    private GroupHelper activeCategory;
    private GroupHelper filterInitialized;
    private MemoryType[] queryHeader;
    /// <summary>
    /// Indexed as [record][component][class]. The innermost arrays are activeCancel long, and a
    /// cell is null where its offset was zero.
    /// </summary>
    private SymbolLoader[][][] optionsAvailable;
    public PluginOptions()
    {
    }
    internal ushort HideEmulator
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
    internal int CloneAssembly
    {
      get
      {
        return this.activeCancel;
      }
      set
      {
        this.activeCancel = value;
      }
    }
    internal GroupHelper BatchBuildAspect
    {
      get
      {
        return this.activeCategory;
      }
    }
    internal GroupHelper CopyStore
    {
      get
      {
        return this.filterInitialized;
      }
    }
    internal MemoryType[] OrderPath
    {
      get
      {
        return this.queryHeader;
      }
    }
    internal SymbolLoader[][][] DisableToolbar
    {
      get
      {
        return this.optionsAvailable;
      }
    }
    internal static PluginOptions ViewDrive(Stream handlerHeader)
    {
      long start_position = handlerHeader.Position;
      PluginOptions item = new PluginOptions();
      // The header is six 16-bit fields read in order: a format, two coverage offsets, the class
      // count and two block offsets.
      item.childHandler = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort firstCoverageOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort secondCoverageOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      item.activeCancel = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort markArrayOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort attachArrayOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      // Each coverage or array block is parsed only when its offset is nonzero, so the matching
      // property stays null otherwise.
      if (firstCoverageOffset > 0)
      {
        handlerHeader.Seek(start_position + firstCoverageOffset, SeekOrigin.Begin);
        item.activeCategory = GroupHelper.ViewDrive(handlerHeader);
      }
      if (secondCoverageOffset > 0)
      {
        handlerHeader.Seek(start_position + secondCoverageOffset, SeekOrigin.Begin);
        item.filterInitialized = GroupHelper.ViewDrive(handlerHeader);
      }
      if (markArrayOffset > 0)
      {
        handlerHeader.Seek(start_position + markArrayOffset, SeekOrigin.Begin);
        item.queryHeader = ConditionType.ViewDrive(handlerHeader);
      }
      // The attach block is a counted list of offsets, each counted from the attach block's start,
      // that point to per-record component blocks.
      if (attachArrayOffset > 0)
      {
        handlerHeader.Seek(start_position + attachArrayOffset, SeekOrigin.Begin);
        ushort version = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
        ushort[] offsets;
        offsets = new ushort[(int)version];
        OtfTable.AllocateMemory(handlerHeader, offsets, ref item.isValid);
        item.optionsAvailable = new SymbolLoader[(int)version][][];
        for (int i = 0; i < version; i++)
        {
          // Each component block starts with its component count, followed by componentCount times
          // activeCancel cell offsets in row-major order.
          handlerHeader.Seek(start_position + attachArrayOffset + offsets[i], SeekOrigin.Begin);
          ushort componentCount = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
          // This is the same fit check as the other matrices. For example, 4 components by 3
          // classes by 2 bytes needs 24 bytes, and if fewer remain the block is treated as empty
          // and the item flagged invalid.
          if ((long)componentCount * item.activeCancel * 2 > handlerHeader.Length - handlerHeader.Position)
          {
            item.isValid = false;
            componentCount = 0;
          }
          // When the check fails, the record still gets an empty array rather than null, so
          // ResolveStream's length checks work.
          item.optionsAvailable[i] = new SymbolLoader[(int)componentCount][];
          ushort[] componentOffsets;
          componentOffsets = new ushort[componentCount * item.activeCancel];
          OtfTable.AllocateMemory(handlerHeader, componentOffsets, ref item.isValid);
          for (int j = 0; j < componentCount; j++)
          {
            item.optionsAvailable[i][j] = new SymbolLoader[item.activeCancel];
            for (int k = 0; k < item.activeCancel; k++)
            {
              // A zero cell offset leaves that entry null.
              if (componentOffsets[j * item.activeCancel + k] != 0)
              {
                // Cell offsets are relative to their own component block, so three bases add up:
                // the subtable start, the attach block offset and the record's block offset.
                handlerHeader.Seek(start_position + attachArrayOffset + offsets[i] + componentOffsets[j * item.activeCancel + k], SeekOrigin.Begin);
                item.optionsAvailable[i][j][k] = SymbolLoader.ViewDrive(handlerHeader);
              }
            }
          }
        }
      }
      return item;
    }
    internal SymbolLoader ResolveStream(int handlerHeader, int timerID, int uriMap)
    {
      // Looks up [record][component][class] and returns null when any index is past the end or the
      // component row is null. Indices must be non-negative, and the attach table must have been
      // parsed.
      SymbolLoader result = null;
      if (handlerHeader < this.optionsAvailable.Length)
      {
        if ((timerID < this.optionsAvailable[handlerHeader].Length) && (this.optionsAvailable[handlerHeader][timerID] != null))
        {
          if (uriMap < this.optionsAvailable[handlerHeader][timerID].Length)
          {
            result = this.optionsAvailable[handlerHeader][timerID][uriMap];
          }
        }
      }
      return result;
    }
    internal override bool OpenTeltanex(int handlerHeader)
    {
      // Expects the first coverage to be present, meaning its offset was nonzero.
      return this.activeCategory.OpenTeltanex(handlerHeader);
    }
    public override string ToString()
    {
      return MemoryInfo.BatchBuildMethod(131126);
    }
  }
  /// <summary>
  /// Parses a subtable with two coverages, a class count, a MemoryType array and a row-by-class
  /// SymbolLoader matrix. Unlike MenuItemStream, it keeps the class count only as a local, so the
  /// row width is known afterwards only from the lengths of the DeployMemory rows.
  /// </summary>
  internal class ProcessSettings:ControlOptions
  {
    protected ushort childHandler;
    private GroupHelper filterCount;
    private GroupHelper managerList;
    private MemoryType[] urlPosition;
    private SymbolLoader[][] queryDisposed;
    public ProcessSettings()
    {
    }
    internal ushort HideEmulator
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
    internal GroupHelper CopyMenuItem
    {
      get
      {
        return this.filterCount;
      }
    }
    internal GroupHelper IncreaseMenuItem
    {
      get
      {
        return this.managerList;
      }
    }
    internal MemoryType[] OrderBookmark
    {
      get
      {
        return this.urlPosition;
      }
    }
    internal SymbolLoader[][] DeployMemory
    {
      get
      {
        return this.queryDisposed;
      }
    }
    internal static ProcessSettings ViewDrive(Stream handlerHeader)
    {
      long start_position = handlerHeader.Position;
      ProcessSettings item = new ProcessSettings();
      item.childHandler = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort firstCoverageOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort secondCoverageOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      // The class count sizes every matrix row and is the stride of the flat offset list read
      // below.
      ushort classCount = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort markArrayOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort anchorMatrixOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      if (firstCoverageOffset > 0)
      {
        handlerHeader.Seek(start_position + firstCoverageOffset, SeekOrigin.Begin);
        item.filterCount = GroupHelper.ViewDrive(handlerHeader);
      }
      if (secondCoverageOffset > 0)
      {
        handlerHeader.Seek(start_position + secondCoverageOffset, SeekOrigin.Begin);
        item.managerList = GroupHelper.ViewDrive(handlerHeader);
      }
      if (markArrayOffset > 0)
      {
        handlerHeader.Seek(start_position + markArrayOffset, SeekOrigin.Begin);
        item.urlPosition = ConditionType.ViewDrive(handlerHeader);
      }
      if (anchorMatrixOffset > 0)
      {
        handlerHeader.Seek(start_position + anchorMatrixOffset, SeekOrigin.Begin);
        ushort version = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
        // Rejects a row count whose 2-byte offsets cannot fit in the bytes left. For example, 50
        // rows by 4 classes needs 400 bytes, and if fewer remain the matrix is left empty and the
        // item flagged invalid. The long cast avoids int overflow.
        if ((long)version * classCount * 2 > handlerHeader.Length - handlerHeader.Position)
        {
          item.isValid = false;
          version = 0;
        }
        ushort[] offsets;
        offsets = new ushort[version * classCount];
        OtfTable.AllocateMemory(handlerHeader, offsets, ref item.isValid);
        item.queryDisposed = new SymbolLoader[(int)version][];
        for (int i = 0; i < version; i++)
        {
          item.queryDisposed[i] = new SymbolLoader[(int)classCount];
          for (int j = 0; j < classCount; j++)
          {
            // Offsets are read row-major at i * classCount + j, and a zero offset leaves that cell
            // null.
            if (offsets[i * classCount + j] != 0)
            {
              // Cell offsets count from the matrix start, so both the matrix and cell offsets are
              // added to the subtable start.
              handlerHeader.Seek(start_position + anchorMatrixOffset + offsets[i * classCount + j], SeekOrigin.Begin);
              item.queryDisposed[i][j] = SymbolLoader.ViewDrive(handlerHeader);
            }
          }
        }
      }
      return item;
    }
    internal SymbolLoader ExtractAspect(int handlerHeader, int timerID)
    {
      // Only upper bounds are checked, so indices must be non-negative and the matrix must have
      // been parsed.
      SymbolLoader result = null;
      if (handlerHeader < this.queryDisposed.Length)
      {
        if ((this.queryDisposed[handlerHeader] != null) && (timerID < this.queryDisposed[handlerHeader].Length))
        {
          result = this.queryDisposed[handlerHeader][timerID];
        }
      }
      return result;
    }
    internal override bool OpenTeltanex(int handlerHeader)
    {
      // Expects the first coverage to be present.
      return this.filterCount.OpenTeltanex(handlerHeader);
    }
    public override string ToString()
    {
      return MemoryInfo.BatchBuildMethod(131217);
    }
  }
  /// <summary>
  /// Base for both formats of the pair subtable. It holds the format, the two value masks and the
  /// coverage that OpenTeltanex and NavigateImage query.
  /// </summary>
  internal class QueueCollection:ControlOptions
  {
    protected ushort childHandler;
    /// <summary>
    /// Together with windowEnabled, these are the bit masks for the first and second value records
    /// of each pair, passed to EditorScope.HideMenu through GroupSettings.
    /// </summary>
    protected short idInstance;
    protected short windowEnabled;
    protected GroupHelper generatorCache;
    public QueueCollection()
    {
    }
    internal ushort HideEmulator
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
    internal static QueueCollection ViewDrive(Stream handlerHeader)
    {
      QueueCollection item = null;
      bool valid = true;
      // The format is only peeked. After a good read, the stream steps back two bytes so the
      // chosen parser sees the subtable from its start, including the format field it stores in
      // childHandler.
      ushort tableType = OtfTable.IncreaseCommand(handlerHeader, ref valid);
      if (valid)
      {
        handlerHeader.Seek(-2, SeekOrigin.Current);
        // An unknown format, or a failed read, returns null.
        switch (tableType)
        {
          case 1:
            item = PathTable.RemoveBitmap(handlerHeader);
            break;
          case 2:
            item = TextFileAttribute.GenerateOptions(handlerHeader);
            break;
        }
      }
      return item;
    }
    internal override bool OpenTeltanex(int handlerHeader)
    {
      return this.generatorCache.OpenTeltanex(handlerHeader);
    }
    /// <summary>
    /// Delegates to the coverage, which must have been parsed because its offset was nonzero.
    /// </summary>
    internal int NavigateImage(int handlerHeader)
    {
      return this.generatorCache.CopyConfig(handlerHeader);
    }
  }
  /// <summary>
  /// Format 1 parser. A counted list of offsets, each from the subtable start, points to sets, and
  /// each set is a counted run of pair records that are read with the leading 16-bit field.
  /// </summary>
  internal class PathTable:QueueCollection
  {
    private GroupSettings[][] activeFont;
    internal PathTable()
    {
    }
    internal GroupSettings[][] ClonePlugin
    {
      get
      {
        return this.activeFont;
      }
    }
    internal static PathTable RemoveBitmap(Stream handlerHeader)
    {
      long start_position = handlerHeader.Position;
      PathTable item = new PathTable();
      item.childHandler = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort coverageOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      // The masks are read as signed shorts but are used only for their bits.
      item.idInstance = OtfTable.CheckSolution(handlerHeader, ref item.isValid);
      item.windowEnabled = OtfTable.CheckSolution(handlerHeader, ref item.isValid);
      ushort version = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort[] offsets;
      offsets = new ushort[(int)version];
      OtfTable.AllocateMemory(handlerHeader, offsets, ref item.isValid);
      item.activeFont = new GroupSettings[(int)version][];
      for (int i = 0; i < version; i++)
      {
        // Each set is reached by seeking to the subtable start plus its offset; for example, start
        // 300 plus offset 20 seeks to 320.
        handlerHeader.Seek(start_position + offsets[i], SeekOrigin.Begin);
        ushort pairCount = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
        item.activeFont[i] = new GroupSettings[(int)pairCount];
        // Pair records lie back to back within a set, and the size of each follows from the two
        // masks.
        for (int j = 0; j < pairCount; j++)
        {
          item.activeFont[i][j] = GroupSettings.ViewDrive(handlerHeader, true, item.idInstance, item.windowEnabled);
        }
      }
      // Every block seeks explicitly to its own offset, so parsing the coverage after the sets
      // does not change either result.
      if (coverageOffset > 0)
      {
        handlerHeader.Seek(start_position + coverageOffset, SeekOrigin.Begin);
        item.generatorCache = GroupHelper.ViewDrive(handlerHeader);
      }
      return item;
    }
    public override string ToString()
    {
      return MemoryInfo.BatchBuildMethod(131300);
    }
  }
  /// <summary>
  /// Format 2 parser. It holds class definitions for the first and second positions and a grid of
  /// pair records with one row per first class and one column per second class. The grid lies
  /// straight after the header, and its records carry no leading field.
  /// </summary>
  internal class TextFileAttribute:QueueCollection
  {
    private PluginContext node;
    private PluginContext captionMap;
    private GroupSettings[][] valuesCount;
    internal TextFileAttribute()
    {
    }
    internal PluginContext DeployClient
    {
      get
      {
        return this.node;
      }
    }
    internal PluginContext DeleteStore
    {
      get
      {
        return this.captionMap;
      }
    }
    internal GroupSettings[][] TestBitmap
    {
      get
      {
        return this.valuesCount;
      }
    }
    internal static TextFileAttribute GenerateOptions(Stream handlerHeader)
    {
      long start_position = handlerHeader.Position;
      TextFileAttribute item = new TextFileAttribute();
      item.childHandler = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort coverageOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      item.idInstance = OtfTable.CheckSolution(handlerHeader, ref item.isValid);
      item.windowEnabled = OtfTable.CheckSolution(handlerHeader, ref item.isValid);
      ushort firstClassDefOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort secondClassDefOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort version = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort secondClassCount = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      // Gives the byte size of one grid cell. For example, masks 0x0005 and 0x0004 have 2 and 1
      // set bits, so the cell is 4 plus 2, or 6 bytes.
      int recordSize = CountFormatBytes(item.idInstance) + CountFormatBytes(item.windowEnabled);
      // Math.Max counts at least one byte per cell, so large counts are still rejected when both
      // masks are zero and cells are empty.
      if ((long)version * secondClassCount * Math.Max(recordSize, 1) > handlerHeader.Length - handlerHeader.Position)
      {
        item.isValid = false;
        version = 0;
      }
      item.valuesCount = new GroupSettings[(int)version][];
      for (int i = 0; i < version; i++)
      {
        item.valuesCount[i] = new GroupSettings[(int)secondClassCount];
        for (int j = 0; j < secondClassCount; j++)
        {
          // Cells are read in order from the current position, which is right after the header,
          // with no seek before the grid.
          item.valuesCount[i][j] = GroupSettings.ViewDrive(handlerHeader, false, item.idInstance, item.windowEnabled);
        }
      }
      // The coverage and class definitions are parsed after the grid because reaching them moves
      // the stream away from it.
      if (coverageOffset > 0)
      {
        handlerHeader.Seek(start_position + coverageOffset, SeekOrigin.Begin);
        item.generatorCache = GroupHelper.ViewDrive(handlerHeader);
      }
      if (firstClassDefOffset > 0)
      {
        handlerHeader.Seek(start_position + firstClassDefOffset, SeekOrigin.Begin);
        item.node = PluginContext.ViewDrive(handlerHeader);
      }
      if (secondClassDefOffset > 0)
      {
        handlerHeader.Seek(start_position + secondClassDefOffset, SeekOrigin.Begin);
        item.captionMap = PluginContext.ViewDrive(handlerHeader);
      }
      return item;
    }
    public override string ToString()
    {
      return MemoryInfo.BatchBuildMethod(131367);
    }
    private static int CountFormatBytes(short format)
    {
      // Works through the unsigned form so a negative short does not sign-extend; with a
      // sign-extended value, the right shift would never reach zero.
      int bits = (ushort)format;
      int count = 0;
      while (bits != 0)
      {
        count += bits & 1;
        bits >>= 1;
      }
      // Each set bit stands for one 2-byte field; for example, 0x0007 has 3 bits and gives 6
      // bytes.
      return count * 2;
    }
  }
}
