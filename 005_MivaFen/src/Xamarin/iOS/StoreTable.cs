/*
 * Parses a table that lists a set of replacement values for each covered value, and applies it by
 * always taking the first value in the set. The parser reads a header, the optional
 * DeviceCollection at offset activeId, and one count-prefixed int array per set into SelectAddin.
 * CopyClient maps each input value through the DeviceCollection to a set index and swaps in that
 * set's first entry, keeping any value it cannot map.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
  internal sealed class StoreTable : StoreToken //AlternateSubstFormat1
  {
    private UInt16 firstPropStore;
    private UInt16 activeId;
    private DeviceCollection outputID;
    private int[][] categoryMap;

    #region Properties.

    internal UInt16 TogglePath
    {
      get { return this.firstPropStore; }
      set { this.firstPropStore = value; }
    }

    internal UInt16 OpenDockingPane
    {
      get { return this.activeId; }
      set { this.activeId = value; }
    }

    internal DeviceCollection QuoteTeltanex
    {
      get { return this.outputID; }
      set { this.outputID = value; }
    }

    internal int[][] SelectAddin
    {
      get { return this.categoryMap; }
      set { this.categoryMap = value; }
    }

    #endregion

    internal static StoreTable FindEditor(Stream currentState)
    {
      long initialPosition = currentState.Position;

      StoreTable keywordService = new StoreTable();

      keywordService.firstPropStore = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      keywordService.activeId = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      ushort alternateSetCount = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      UInt16[] alternateSetOffsets = new UInt16[alternateSetCount];
      OtfTable.ToggleIcon(currentState, alternateSetOffsets, ref keywordService.isValid);

      // activeId keeps the offset as it was read, and zero means there is no DeviceCollection.
      if (keywordService.activeId > 0)
      {
        long position = currentState.Seek(initialPosition + keywordService.activeId, SeekOrigin.Begin);
        keywordService.outputID = DeviceCollection.FindEditor(currentState);
      }

      keywordService.categoryMap = new int[alternateSetCount][];

      ushort alternationCount;
      for (int a = 0; a < alternateSetCount; a++)
      {
        // Set offsets are not tested for zero, so every slot of categoryMap gets an array.
        long position = currentState.Seek(initialPosition + alternateSetOffsets[a], SeekOrigin.Begin);
        alternationCount = OtfTable.AddDevice(currentState, ref keywordService.isValid);

        keywordService.categoryMap[a] = new int[alternationCount];
        OtfTable.ToggleIcon(currentState, keywordService.categoryMap[a], ref keywordService.isValid);
      }

      return keywordService;
    }

    #region TT_FuncSubst.

    /// <summary>
    /// Answers through the same DeviceCollection that CopyClient uses.
    /// </summary>
    internal override bool ReduceOutline(int inputComponentIndex)
    {
      return outputID.ReduceOutline(inputComponentIndex);
    }

    #region TT_MapContext.

    internal override ushort[] CopyClient(params UInt16[] currentState)
    {
      // Without a DeviceCollection, the input array itself is returned unchanged.
      if (outputID != null)
      {
        List<UInt16> result = new List<UInt16>();

        for (int c = 0; c < currentState.Length; c++)
        {
          int index = outputID.LoadOptions(currentState[c]);

          // Keeps the original value when the index is -1, out of range, or points at an empty
          // set. Example: input 10,20, where 10 maps to set 0 = [55,56] and 20 is not covered,
          // gives 55,20.
          if (index >= 0 && index < categoryMap.Length && categoryMap[index].Length > 0)
          {
            result.Add((UInt16)categoryMap[index][0]);
          }
          else result.Add(currentState[c]);
        }

        currentState = result.ToArray();
      }

      return currentState;
    }

    #endregion

    public override string ToString()
    {
      return "gsub TT_MapContext Alternate";
    }

    #endregion
    
  }
}
