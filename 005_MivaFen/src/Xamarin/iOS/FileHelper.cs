/*
 * Parses one table type from the stream: a header value, an optional DeviceCollection, and an
 * array of BuilderList entries found through offsets from the table start. TogglePath,
 * QuoteTeltanex and IncreaseMethod expose the parsed parts, and ReduceOutline answers through the
 * DeviceCollection.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
  internal sealed class FileHelper : StoreToken
  {
    protected UInt16 firstPropStore;
    protected DeviceCollection outputID;
    protected BuilderList[] timerLength;

    #region Properties.

    internal UInt16 TogglePath
    {
      get { return firstPropStore; }
      set { firstPropStore = value; }
    }

    internal DeviceCollection QuoteTeltanex
    {
      get { return outputID; }
    }

    internal BuilderList[] IncreaseMethod
    {
      get { return this.timerLength; }
    }

    #endregion

    internal static FileHelper FindEditor(Stream currentState)
    {
      long initialPosition = currentState.Position;

      FileHelper keywordService = new FileHelper();

      keywordService.firstPropStore = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      ushort collectionOffset = OtfTable.AddDevice(currentState, ref keywordService.isValid);
      ushort substLookupRecordCount = OtfTable.AddDevice(currentState, ref keywordService.isValid);

      // The array is sized from the header count so its indices line up with the offset array;
      // entries whose offset is zero stay null.
      keywordService.timerLength = new BuilderList[substLookupRecordCount];

      UInt16[] substLookupRecordOffsets = new UInt16[substLookupRecordCount];
      OtfTable.ToggleIcon(currentState, substLookupRecordOffsets, ref keywordService.isValid);

      // ReduceOutline calls outputID directly, so it needs this offset to be nonzero.
      if (collectionOffset > 0)
      {
        long position = currentState.Seek(initialPosition + collectionOffset, SeekOrigin.Begin);
        keywordService.outputID = DeviceCollection.FindEditor(currentState);
      }

      for (int i = 0; i < substLookupRecordOffsets.Length; i++)
      {
        if (substLookupRecordOffsets[i] != 0)
        {
          // Each BuilderList is read at table start plus its own offset (for example 300 + 10 =
          // 310), so it does not depend on where the previous parse stopped.
          currentState.Seek(initialPosition + substLookupRecordOffsets[i], SeekOrigin.Begin);
          keywordService.timerLength[i] = BuilderList.FindEditor(currentState);
        }
      }

      return keywordService;
    }

    #region TT_FuncSubst.

    internal override bool ReduceOutline(int inputComponentIndex)
    {
      return outputID.ReduceOutline(inputComponentIndex);
    }

    public override string ToString()
    {
      return "gsub TT_MapContext Multiple";
    }

    #endregion
  }
}
