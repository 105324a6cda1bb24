/*
 * Holds numeric metrics, flags and lookup tables, and resolves a code to a row of values or to a
 * mapped index. Each table is a flat Int32 array of fixed-width rows whose first two entries give
 * an inclusive code range. CopyTeltanex binary-searches such a table and falls back to a default
 * row, and HideAssembly and RebuildBitmap choose which table and default to use. UncheckPage maps
 * a code through optional converters and the CopyConfig table.
 */
using System;

namespace MivaFen.Render.Mono
{
  /// <summary>
  ///  Font metrics and glyph selection information.
  /// </summary>
  internal class DriveInfo
  {
    /// <summary>
    ///  Creates new font information.
    /// </summary>
    internal DriveInfo()
    {
      // Default 3-value row; its range 0 to 65535 spans every 16-bit code, and its third value is
      // 1000.
      DisconnectStub = new Int32[] { 0, 65535, 1000 };
      // Default 5-value row for ExitVector lookups; it sets the row width to five, so the result
      // array needs at least five slots.
      FindIcon = new Int32[] { 0, 65535, -1000, 500, 880 };
      CheckNetwork = new UInt16[0];
      DeployPackage = true;
    }


    // ------------------------------------- Flags and aspects ------------------------------------

    internal Int32 CloneAspect { get; set; }

    // ------------------------------------- Metrics and metadata ------------------------------------

    internal double BatchBuildTemplate { get; set; }

    internal double InsertStore { get; set; }

    internal double ProcessRegistry { get; set; }

    internal double SelectSolution { get; set; }

    internal double UpdateNode { get; set; }

    internal double CloseServer { get; set; }

    internal BuilderCollection GenerateWindow { get; set; }

    internal Boolean SelectReference { get; set; }

    internal Boolean DeployPackage { get; set; }

    internal CommandSerializer CheckToolbar { get; set; }

    internal CommandSerializer HideDockingPane { get; set; }

    internal CommandSerializer BuildNetwork { get; set; }

    // ------------------------------------- Glyphs selection ----------------------------------

    internal UInt16[] CopyConfig { get; set; }

    internal UInt16[] CheckNetwork { get; set; }

    // ------------------------------------- Encoding ------------------------------------

    internal Int32[] DisconnectStub { get; set; }

    internal Int32[] ProcessOutline { get; set; }

    internal Int32[] FindIcon { get; set; }

    internal Int32[] ExitVector { get; set; }


    #region Searching
    // Code ranges in the lookup tables are sorted ascending without overlaps.

    // Binary search
    internal Boolean HideAssembly(Int32 wrapper, double[] pathEnabled)
    {
      // Looks up 3-value rows; the return value tells whether a matching row was found rather than
      // the default.
      return CopyTeltanex(wrapper, pathEnabled, ProcessOutline, DisconnectStub);
    }

    internal void RebuildBitmap(Int32 wrapper, double[] pathEnabled)
    {
      // When not found use default values
      if (!CopyTeltanex(wrapper, pathEnabled, ExitVector, FindIcon))
      {
        // Sized for one 3-value row, the width of DisconnectStub.
        Double[] tempCharInfo = new Double[3];

        CopyTeltanex(wrapper, tempCharInfo, ProcessOutline, DisconnectStub);

        // Slot 3 is half of the 3-value row's third value, so with the default row 1000 gives 500.
        pathEnabled[3] = tempCharInfo[2] / 2;
      }
    }

    internal Boolean CopyTeltanex(
           Int32 wrapper, 
           Double[] pathEnabled, 
           Int32[] sessionSet, 
           Int32[] managerHeader)
    {
      // The default row's length sets the row width for both copying and indexing into the table.
      int columnSet = managerHeader.Length;

      Boolean result = false;


      if (sessionSet == null)
      {
        Array.Copy(managerHeader, pathEnabled, columnSet);
      }
      else
      {
        int l = 0;
        // Number of rows minus one; for example, 6 entries with width 3 give rows 0 and 1, so u is
        // 1.
        int u = sessionSet.Length / columnSet - 1;
        int c = 0;

        while (l <= u)
        {
          c = (l + u) >> 1;
          // Row c covers codes from sessionSet[columnSet*c] to sessionSet[columnSet*c+1]
          // inclusive, which needs sorted ranges that do not overlap.
          if (wrapper < sessionSet[columnSet * c]) u = c - 1;
          else if (wrapper > sessionSet[columnSet * c + 1]) l = c + 1;
          else
          {
            Array.Copy(sessionSet, columnSet * c, pathEnabled, 0, columnSet);
            result = true;
            break;
          }
        }

        // When not found use default values
        if (!result)
        {
          Array.Copy(managerHeader, pathEnabled, columnSet);
        }
      }

      return result;
    }

    internal int UncheckPage(Int32 wrapper)
    {
      // GenerateWindow is dereferenced here, so it must be assigned before this is called.
      if (GenerateWindow.SelectToolbox != null)
      {
        if (BuildNetwork != null)
        {
          wrapper = BuildNetwork.AttachDialog(wrapper);
          wrapper = GenerateWindow.SelectToolbox.OpenReference(wrapper);
        }

        // Codes outside CopyConfig's bounds, or any code when CopyConfig is null, come back
        // unchanged.
        if (CopyConfig != null && wrapper < CopyConfig.Length && wrapper >= 0)
        {
          return CopyConfig[wrapper];
        }
        else return wrapper;
      }
      return wrapper;
    }

    #endregion

  }
}
