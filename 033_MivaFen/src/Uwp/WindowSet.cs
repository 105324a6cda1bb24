/*
 * Parses a table that maps each covered input value to a replacement sequence, and applies it:
 * CleanPath reads two header values, a coverage reference and a list of sequence offsets, and
 * GenerateFunction expands each input through that mapping. The properties expose the parsed
 * fields.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Uwp
{
  internal class WindowSet : TreeNodeConverter
  {
    private ushort containerMap;
    private ushort uriCount;
    private EditorProvider filterMap;
    private int[][] managerInitialized;

    public WindowSet()
    {
    }

    internal ushort ClearControl
    {
      get
      {
        return containerMap;
      }

      set
      {
        containerMap = value;
      }
    }

    internal ushort QuoteFunction
    {
      get
      {
        return uriCount;
      }

      set
      {
        uriCount = value;
      }
    }

    internal EditorProvider CloseDialog
    {
      get
      {
        return filterMap;
      }

      set
      {
        filterMap = value;
      }
    }

    internal int[][] FreeFile
    {
      get
      {
        return managerInitialized;
      }

      set
      {
        managerInitialized = value;
      }
    }

    internal static WindowSet CleanPath(Stream logCollection)
    {
      long positions = logCollection.Position;

      WindowSet blank = new WindowSet();
      // Every offset, for the coverage and for each sequence, counts from the position recorded on
      // entry; the isValid flag is passed by reference to every read.
      blank.containerMap = MivaFen.Graphics.Fonts.Otf.OtfTable.LoadVector(logCollection, ref blank.isValid);
      blank.uriCount = MivaFen.Graphics.Fonts.Otf.OtfTable.LoadVector(logCollection, ref blank.isValid);
      ushort keywordsEnabled = MivaFen.Graphics.Fonts.Otf.OtfTable.LoadVector(logCollection, ref blank.isValid);
      ushort[] offset2coverage = new ushort[keywordsEnabled];
      MivaFen.Graphics.Fonts.Otf.OtfTable.ChangePane(logCollection, offset2coverage, ref blank.isValid);

      // A zero offset leaves CloseDialog null; GenerateFunction then returns its input unchanged,
      // while Delete relies on it being set.
      if (blank.uriCount > 0)
      {
        long lSeek2 = logCollection.Seek(positions + blank.uriCount, SeekOrigin.Begin);
        blank.filterMap = EditorProvider.CleanPath(logCollection);
      }

      blank.managerInitialized = new int[keywordsEnabled][];

      for (int i = 0; i < keywordsEnabled; i++)
      {
        // Each sequence is a count followed by that many values; the stream is left after the last
        // one read.
        long lSeek2 = logCollection.Seek(positions + offset2coverage[i], SeekOrigin.Begin);
        ushort keywordsProvide = MivaFen.Graphics.Fonts.Otf.OtfTable.LoadVector(logCollection, ref blank.isValid);
        blank.managerInitialized[i] = new int[keywordsProvide];
        MivaFen.Graphics.Fonts.Otf.OtfTable.ChangePane(logCollection, blank.managerInitialized[i], ref blank.isValid);
      }

      return blank;
    }

    internal override bool Delete(int logCollection)
    {
      return filterMap.Delete(logCollection);
    }

    internal override ushort[] GenerateFunction(params ushort[] logCollection)
    {
      if (filterMap != null)
      {
        List<ushort> listNew = new List<ushort>();
        for (int i = 0; i < logCollection.Length; i++)
        {
          // An index inside the sequence list replaces the input by the whole sequence, which may
          // be empty and so drop it; anything else is copied through. E.g. input [10, 20], where
          // 10 has index 0 with sequence [5, 6] and 20 is uncovered, yields [5, 6, 20].
          int loop = filterMap.CloneReference(logCollection[i]);
          if (loop >= 0 && loop < managerInitialized.Length)
          {
            for (int j = 0; j < managerInitialized[loop].Length; j++)
            {
              listNew.Add((ushort)managerInitialized[loop][j]);
            }
          }
          else
          {
            listNew.Add(logCollection[i]);
          }
        }

        logCollection = listNew.ToArray();
      }

      return logCollection;
    }

    public override string ToString()
    {
      return "Multiple lookup";
    }
  }
}
