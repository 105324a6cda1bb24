/*
 * Parses a mark-to-base attachment subtable from a stream and exposes its parts for lookup.
 * InsertActivity reads the fixed header, then seeks to each nonzero offset, counted from the
 * subtable's start, to load the two coverage tables, the mark array and a base-by-class grid of
 * anchors. Read failures clear isValid instead of throwing, so callers must check it.
 * OrderCondition then fetches one anchor by base index and class index, and DisconnectContext
 * answers through the mark coverage table.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
  //Mark-to-Base Attachment Positioning Subtable - Format 1 - https://www.microsoft.com/typography/OTSPEC/GPOS.htm
  internal class EmulatorEventArgs : SelectionStream
  {
    protected ushort lockCollection;
    IconFactory addressDisposed;
    IconFactory messageID;
    int managerID;
    ConditionStream[] firstCaption;
    TemplateEventArgs[][] childColor;

    public EmulatorEventArgs()
    {

    }

    internal ushort SearchMemory
    {
      get { return lockCollection; }
      set { lockCollection = value; }
    }

    internal IconFactory AllocateSymbol
    {
      get { return addressDisposed; }
    }

    internal IconFactory InsertMemory
    {
      get { return messageID; }
    }

    internal int IncreasePage
    {
      get { return managerID; }
    }

    internal ConditionStream[] PublishOptions
    {
      get { return firstCaption; }
    }

    internal TemplateEventArgs[][] JoinPage
    {
      get { return childColor; }
    }

    internal static EmulatorEventArgs InsertActivity(Stream nameMap)
    {
      // The stream must sit at the subtable's first byte, because every offset in the header is
      // added to this position.
      long subtableStart = nameMap.Position;

      EmulatorEventArgs table = new EmulatorEventArgs();
      // The header fields are read strictly in stream order, so these reads must not be reordered.
      table.lockCollection  = OtfTable.ExtractAssembly(nameMap, ref table.isValid);

      ushort markCoverageOffset = OtfTable.ExtractAssembly(nameMap, ref table.isValid);
      ushort baseCoverageOffset = OtfTable.ExtractAssembly(nameMap, ref table.isValid);
      table.managerID = OtfTable.ExtractAssembly(nameMap, ref table.isValid);
      ushort markArrayOffset = OtfTable.ExtractAssembly(nameMap, ref table.isValid);
      ushort baseArrayOffset = OtfTable.ExtractAssembly(nameMap, ref table.isValid);

      // An offset of zero means that part is absent, and its field stays null.
      if (markCoverageOffset > 0)
      {
        nameMap.Seek(subtableStart + markCoverageOffset, SeekOrigin.Begin);
        table.addressDisposed = IconFactory.InsertActivity(nameMap);
      }

      if (baseCoverageOffset > 0)
      {
        nameMap.Seek(subtableStart + baseCoverageOffset, SeekOrigin.Begin);
        table.messageID = IconFactory.InsertActivity(nameMap);
      }

      if (markArrayOffset > 0)
      {
        nameMap.Seek(subtableStart + markArrayOffset, SeekOrigin.Begin);
        table.firstCaption = BookmarkSite.InsertActivity(nameMap);
      }

      if (baseArrayOffset > 0)
      {
        nameMap.Seek(subtableStart + baseArrayOffset, SeekOrigin.Begin);
        ushort baseCount = OtfTable.ExtractAssembly(nameMap, ref table.isValid);
        // The product is taken in long so it cannot overflow; for example, 3 bases with 2 classes
        // give 6 anchor offsets.
        long anchorCount = (long)baseCount * table.managerID;
        // Each offset takes two bytes, so 6 offsets need 12 bytes left; on a shortfall the table
        // is returned invalid with no anchors.
        if (anchorCount * sizeof(ushort) > nameMap.Length - nameMap.Position)
        {
          table.isValid = false;
          return table;
        }
        ushort[] anchorOffsets = new ushort[anchorCount];
        OtfTable.CheckPlugin(nameMap, anchorOffsets, ref table.isValid);
        table.childColor = new TemplateEventArgs[(int)baseCount][];
        for (int a = 0; a < baseCount; a++)
        {
          table.childColor[a] = new TemplateEventArgs[table.managerID];
          for (int b = 0; b < table.managerID; b++)
          {
            // Offsets are stored row by row, one row per base, so base 1, class 0 with 2 classes
            // is entry 1*2+0 = 2.
            ushort anchorOffset = anchorOffsets[a * table.managerID + b];
            if (anchorOffset != 0)
            {
              // Anchor offsets count from the base array's start, not the subtable's start; a zero
              // offset leaves that anchor null.
              nameMap.Seek(subtableStart + baseArrayOffset + anchorOffset, SeekOrigin.Begin);
              table.childColor[a][b] = TemplateEventArgs.InsertActivity(nameMap);
            }
          }
        }
      }
      return table;
    }

    /// <summary>
    /// Returns null when the base index or class index is past the end of its row, or when the row
    /// is null.
    /// </summary>
    internal TemplateEventArgs OrderCondition(int nameMap, int currentHandler)
    {
      TemplateEventArgs lookupTable = null;

      if (nameMap < this.childColor.Length)
      {
        if (this.childColor[nameMap] != null && currentHandler < this.childColor[nameMap].Length)
        {
          lookupTable = this.childColor[nameMap][currentHandler];
        }
      }

      return lookupTable;
    }

    /// <summary>
    /// Answers only from the mark coverage table, never the base coverage table.
    /// </summary>
    internal override bool DisconnectContext(int nameMap)
    {
      return this.addressDisposed.DisconnectContext(nameMap);
    }

    public override string ToString()
    {
      return "Mark-to-Base attachment lookup - format 1";
    }
  }
}
