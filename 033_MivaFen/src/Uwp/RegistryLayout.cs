/*
 * Parses a pair adjustment subtable that assigns adjustment records by pairs of glyph classes.
 * ReplaceDrive reads the header and two value formats, then reads a grid of class1Count by
 * class2Count records. After that it seeks to the coverage table and the two class definition
 * tables. The grid is exposed through IncreaseMethod, and the two class definitions through
 * ExitVector and UnregisterConfig.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
  //Pair Adjustment Positioning Subtable - Format 2 - https://www.microsoft.com/typography/OTSPEC/GPOS.htm
  internal class RegistryLayout : ClientLayout
  {
    FileResolver lastVersion;
    FileResolver activeCancel;
    TextFileResolver[][] parentPropStore;

    internal RegistryLayout()
    {

    }

    internal FileResolver ExitVector
    {
      get { return lastVersion; }
    }

    internal FileResolver UnregisterConfig
    {
      get { return activeCancel; }
    }

    internal TextFileResolver[][] IncreaseMethod
    {
      get { return parentPropStore; }
    }

    internal static RegistryLayout ReplaceDrive(Stream nameMap)
    {
      // All offsets read below are added to this starting position.
      long subtableStart = nameMap.Position;

      RegistryLayout table = new RegistryLayout();
      table.lockCollection  = OtfTable.ExtractAssembly(nameMap, ref table.isValid);

      ushort coverageOffset = OtfTable.ExtractAssembly(nameMap, ref table.isValid);
      // These two value formats are stored in inherited fields and are passed to every record read
      // below.
      table.colorAvailable  = OtfTable.UncheckDeployment(nameMap, ref table.isValid);
      table.uriMap = OtfTable.UncheckDeployment(nameMap, ref table.isValid);
      ushort classDef1 = OtfTable.ExtractAssembly(nameMap, ref table.isValid);
      ushort classDef2 = OtfTable.ExtractAssembly(nameMap, ref table.isValid);
      ushort class1Count = OtfTable.ExtractAssembly(nameMap, ref table.isValid);
      ushort class2Count = OtfTable.ExtractAssembly(nameMap, ref table.isValid);

      // The records follow the header directly, so they must be read before any Seek moves the
      // stream.
      table.parentPropStore = new TextFileResolver[(int)class1Count][];
      for (int a = 0; a < class1Count; a++)
      {
        table.parentPropStore[a] = new TextFileResolver[(int)class2Count];
        for (int b = 0; b < class2Count; b++)
        {
          // Records are read row by row; with 2 and 3 classes, the order is [0][0], [0][1],
          // [0][2], [1][0] and so on, six in all.
          table.parentPropStore[a][b] = TextFileResolver.InsertActivity(nameMap, false, table.colorAvailable, table.uriMap);
        }
      }

      // A zero offset leaves the matching table null.
      if (coverageOffset > 0)
      {
        nameMap.Seek(subtableStart + coverageOffset, SeekOrigin.Begin);
        table.wrapperToken = IconFactory.InsertActivity(nameMap);
      }

      if (classDef1 > 0)
      {
        nameMap.Seek(subtableStart + classDef1, SeekOrigin.Begin);
        table.lastVersion = FileResolver.InsertActivity(nameMap);
      }

      if (classDef2 > 0)
      {
        nameMap.Seek(subtableStart + classDef2, SeekOrigin.Begin);
        table.activeCancel = FileResolver.InsertActivity(nameMap);
      }

      return table;
    }

    public override string ToString()
    {
      return "Pair adjustment lookup - format 2";
    }
  }
}
