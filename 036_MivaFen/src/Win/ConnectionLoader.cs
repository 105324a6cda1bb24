/*
 * Reads a table that lists subtables by count and 16-bit offsets, then parses each subtable at its
 * offset from the table start. Which parser runs depends on the arguments. DatabaseSite is used
 * when a DiskProvider is given, and ActivatorOptions is used otherwise when a ClientManager is
 * given. With neither, the subtable array is allocated but left all null.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using System.IO;

namespace MivaFen.Win
{
  internal class ConnectionLoader : OtfTable
  {
    private ushort subTableCount;
    private ushort[] subTableOffsets;
    private MenuItemResolver[] subTables;

    internal ConnectionLoader()
    {
    }

    internal ushort RegisterAssembly
    {
      get
      {
        return this.subTableCount;
      }
      set
      {
        this.subTableCount = value;
      }
    }

    internal ushort[] IncreaseDockingPane
    {
      get
      {
        return this.subTableOffsets;
      }
      set
      {
        this.subTableOffsets = value;
      }
    }

    internal MenuItemResolver[] EditAddin
    {
      get
      {
        return this.subTables;
      }
      set
      {
        this.subTables = value;
      }
    }

    internal static ConnectionLoader ToggleAspect(System.IO.Stream stream, int length, DiskProvider diskProvider, ClientManager clientManager)
    {
      long pos = stream.Position;
      ConnectionLoader table = new ConnectionLoader();

      // Validity is checked only for a positive length, and the table must end within the stream.
      // For example, pos 100 with length 40 needs a stream of at least 140 bytes.
      if (length > 0)
      {
        table.IsValid = pos + length <= stream.Length;
      }

      table.subTableCount = OtfTable.IncreaseMemory(stream, ref table.isValid);
      table.subTableOffsets = new ushort[table.subTableCount];

      OtfTable.ProcessDirectory(stream, table.subTableOffsets, ref table.isValid);

      table.subTables = new MenuItemResolver[table.subTableCount];

      if (diskProvider != null)
      {
        for (int i = 0; i < table.subTableCount; i++)
        {
          // Offsets are relative to where the table began, not to the current stream position.
          long newPos = stream.Seek(pos + table.subTableOffsets[i], SeekOrigin.Begin);
          table.subTables[i] = DatabaseSite.ToggleAspect(stream, 0, diskProvider);
        }
      }
      else if (clientManager != null)
      {
        for (int i = 0; i < table.subTableCount; i++)
        {
          long newPos = stream.Seek(pos + table.subTableOffsets[i], SeekOrigin.Begin);
          table.subTables[i] = ActivatorOptions.ToggleAspect(stream, 0, clientManager);
        }
      }
      return table;
    }
  }
}
