/*
 * Parses a subtable with two GroupHelper coverages, a class count, a MemoryType array and a matrix
 * of SymbolLoader entries indexed by row and class. All block offsets count from the subtable
 * start, which is saved first. DeleteEditor fetches one matrix cell with bounds checks, and
 * OpenTeltanex defers to the first coverage.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
  internal class MenuItemStream:ControlOptions
  {
    protected ushort childHandler;
    private GroupHelper activeCategory;
    private GroupHelper windowList;
    /// <summary>
    /// The class count, read as 16 bits, sets the width of every matrix row and the stride of the
    /// flat offset list.
    /// </summary>
    private int activeCancel;
    private MemoryType[] queryHeader;
    /// <summary>
    /// Indexed as [row][class]; a cell is null where its offset was zero.
    /// </summary>
    private SymbolLoader[][] childNode;
    public MenuItemStream()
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
    internal GroupHelper BatchBuildAspect
    {
      get
      {
        return this.activeCategory;
      }
    }
    internal GroupHelper DeleteTeltanex
    {
      get
      {
        return this.windowList;
      }
    }
    internal int CloneAssembly
    {
      get
      {
        return this.activeCancel;
      }
    }
    internal MemoryType[] OrderPath
    {
      get
      {
        return this.queryHeader;
      }
    }
    internal SymbolLoader[][] FindMenu
    {
      get
      {
        return this.childNode;
      }
    }
    internal static MenuItemStream ViewDrive(Stream handlerHeader)
    {
      long start_position = handlerHeader.Position;
      MenuItemStream item = new MenuItemStream();
      item.childHandler = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort firstCoverageOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort secondCoverageOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      item.activeCancel = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort markArrayOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      ushort anchorMatrixOffset = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
      // Each block is parsed only when its offset is nonzero, so the matching property stays null
      // otherwise.
      if (firstCoverageOffset > 0)
      {
        handlerHeader.Seek(start_position + firstCoverageOffset, SeekOrigin.Begin);
        item.activeCategory = GroupHelper.ViewDrive(handlerHeader);
      }
      if (secondCoverageOffset > 0)
      {
        handlerHeader.Seek(start_position + secondCoverageOffset, SeekOrigin.Begin);
        item.windowList = GroupHelper.ViewDrive(handlerHeader);
      }
      if (markArrayOffset > 0)
      {
        handlerHeader.Seek(start_position + markArrayOffset, SeekOrigin.Begin);
        item.queryHeader = ConditionType.ViewDrive(handlerHeader);
      }
      if (anchorMatrixOffset > 0)
      {
        handlerHeader.Seek(start_position + anchorMatrixOffset, SeekOrigin.Begin);
        ushort version = OtfTable.IncreaseCommand(handlerHeader, ref item.isValid);
        // Rejects a row count whose 2-byte cell offsets cannot fit in the bytes left. For example,
        // 100 rows by 3 classes by 2 bytes needs 600 bytes, so with 500 left the item is flagged
        // invalid and no rows are built. The long cast keeps the product from overflowing int.
        if ((long)version * item.activeCancel * 2 > handlerHeader.Length - handlerHeader.Position)
        {
          item.isValid = false;
          version = 0;
        }
        ushort[] offsets;
        // Offsets are stored row-major, so cell (i, j) sits at i * activeCancel + j.
        offsets = new ushort[version * item.activeCancel];
        OtfTable.AllocateMemory(handlerHeader, offsets, ref item.isValid);
        item.childNode = new SymbolLoader[(int)version][];
        for (int i = 0; i < version; i++)
        {
          item.childNode[i] = new SymbolLoader[item.activeCancel];
          for (int j = 0; j < item.activeCancel; j++)
          {
            // A zero cell offset leaves that entry null.
            if (offsets[i * item.activeCancel + j] != 0)
            {
              // Cell offsets count from the matrix start, not the subtable start, so both offsets
              // are added.
              handlerHeader.Seek(start_position + anchorMatrixOffset + offsets[i * item.activeCancel + j], SeekOrigin.Begin);
              item.childNode[i][j] = SymbolLoader.ViewDrive(handlerHeader);
            }
          }
        }
      }
      return item;
    }
    internal SymbolLoader DeleteEditor(int handlerHeader, int timerID)
    {
      SymbolLoader result = null;
      // Only upper bounds are checked, so indices must be non-negative and the matrix must have
      // been parsed.
      if (handlerHeader < this.childNode.Length)
      {
        if ((this.childNode[handlerHeader] != null) && (timerID < this.childNode[handlerHeader].Length))
        {
          result = this.childNode[handlerHeader][timerID];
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
      return MemoryInfo.BatchBuildMethod(131043);
    }
  }
}
