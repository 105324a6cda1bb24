/*
 * Base for parsed tables that share a header value, two Int16 values and a DeviceCollection.
 * FindEditor reads the leading 16-bit format and hands the stream to AspectHelper for 1 or to
 * DeviceStream for 2. It returns null for any other format or when the read clears isValid.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
  internal class TextFileAttribute : StoreToken
  {
    protected UInt16 firstPropStore;
    protected Int16 firstOptions;
    protected Int16 nameInitialized;
    protected DeviceCollection outputID;

    #region Properties.

    internal UInt16 TogglePath
    {
      get { return this.firstPropStore; }
      set { this.firstPropStore = value; }
    }

    #endregion

    #region Methods.

    internal static TextFileAttribute FindEditor(System.IO.Stream currentState)
    {
      long initialPosition = currentState.Position;
      
      TextFileAttribute keywordService = null;

      bool isValid = true;

      ushort substFormat = OtfTable.AddDevice(currentState, ref isValid);
      if (isValid)
      {
        // Steps back over the 16-bit value just read, so the chosen parser starts at the table
        // start and reads the format again as its first field.
        currentState.Seek(-2, SeekOrigin.Current);

        switch (substFormat)
        {
          case 1:
            keywordService = AspectHelper.RebuildToolbar(currentState);
            break;
          case 2:
            keywordService = DeviceStream.FindComponent(currentState);
            break;
        }
      }

      return keywordService;
    }

    #endregion

    #region TT_FuncSubst.

    /// <summary>
    /// Answers through outputID, which the subclass parsers fill only when their offset is nonzero.
    /// </summary>
    internal override bool ReduceOutline(int inputComponentIndex)
    {
      return outputID.ReduceOutline(inputComponentIndex);
    }

    #region TT_MapContext.

    /// <summary>
    /// Gives the index that outputID assigns to a value, the same lookup the CopyClient methods use
    /// to decide whether a value is covered.
    /// </summary>
    internal int UncheckBookmark(int currentState)
    {
      return outputID.LoadOptions(currentState);
    }

    #endregion

    #endregion
  }
}
