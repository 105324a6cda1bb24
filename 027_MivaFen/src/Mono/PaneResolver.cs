/*
 * Parses category 1 records, which come in two formats. PaneResolver.AllocateMenu peeks at a
 * 16-bit format, rewinds two bytes and dispatches. Format 1 goes to EmulatorDesigner, which holds
 * one LineResolver; format 2 goes to SolutionTable, which holds a counted array of them. Both read
 * a signed format, an offset to an optional ComponentQueue, and a signed value that is passed to
 * every LineResolver.DisposeTemplate call. GenerateStore delegates to that ComponentQueue.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
  internal class PaneResolver : TeltanexToken
  {
    #region Fields

    /// <summary>
    /// The format, stored signed here and read with ListFile by the subclasses, although
    /// AllocateMenu peeks at it as unsigned.
    /// </summary>
    protected Int16 urlInstance;
    /// <summary>
    /// Signed value passed to every LineResolver.DisposeTemplate call in this record.
    /// </summary>
    protected Int16 timerCount;
    /// <summary>
    /// Optional. It stays null when the record's offset to it is zero.
    /// </summary>
    protected ComponentQueue optionsPosition;
    #endregion

    #region Constructors
    public PaneResolver()
    {

    }
    #endregion

    #region Properties
    internal Int16 ReduceQueue
    {
      get
      {
        return urlInstance;
      }
      set
      {
        urlInstance = value;
      }
    }
    internal Int16 CloseProcess
    {
      get
      {
        return timerCount;
      }
    }
    internal ComponentQueue UncheckBitmap
    {
      get
      {
        return optionsPosition;
      }
    }


    #endregion
    #region Methods

    internal static PaneResolver AllocateMenu(Stream syncObjectHandle)
    {
      Int64 startingOffset = syncObjectHandle.Position;

      PaneResolver value = null;

      bool isValid = true;

      UInt16 format = OtfTable.JoinImage(syncObjectHandle, ref isValid);

      // When the peek fails, null is returned without rewinding.
      if (isValid)
      {
        // Rewinds so the subclass reader starts at the record start, reads the format itself, and
        // counts its component offset from there.
        Int64 offset = syncObjectHandle.Seek(-2, SeekOrigin.Current);

        // Formats other than 1 and 2 leave value null.
        switch (format)
        {
          case 1:
            value = EmulatorDesigner.RemoveDialog(syncObjectHandle);
            break;

          case 2:
            value = SolutionTable.SearchDevice(syncObjectHandle);
            break;
        }

      }

      return value;
    }

    internal override bool GenerateStore(int syncObjectHandle)
    {
      return optionsPosition.GenerateStore(syncObjectHandle);
    }

    #endregion

  }

  internal class EmulatorDesigner : PaneResolver
  {
    #region Fields

    private LineResolver userDataCache;
    #endregion

    #region Constructors
    internal EmulatorDesigner()
    {

    }

    #endregion

    #region Properties
    internal LineResolver ListBitmap
    {
      get
      {
        return userDataCache;
      }
    }

    #endregion
    #region Methods

    /// <summary>
    /// The header order is signed format, component offset and timerCount. A single LineResolver
    /// follows directly after the header, read with timerCount.
    /// </summary>
    internal static EmulatorDesigner RemoveDialog(Stream syncObjectHandle)
    {
      Int64 startingOffset = syncObjectHandle.Position;

      EmulatorDesigner gradientFill = new EmulatorDesigner();

      gradientFill.urlInstance = OtfTable.ListFile(syncObjectHandle, ref gradientFill.isValid);

      UInt16 componentOffset = OtfTable.JoinImage(syncObjectHandle, ref gradientFill.isValid);

      gradientFill.timerCount = OtfTable.ListFile(syncObjectHandle, ref gradientFill.isValid);

      gradientFill.userDataCache = LineResolver.DisposeTemplate(syncObjectHandle, gradientFill.timerCount);

      // The component is read last and by seeking. A zero offset leaves it null.
      if (componentOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + componentOffset, SeekOrigin.Begin);

        gradientFill.optionsPosition = ComponentQueue.AllocateMenu(syncObjectHandle);
      }


      return gradientFill;
    }

    #endregion

    #region Overriden methods

    public override string ToString()
    {
      return ClientSettings.CloneDirectory(132123);
    }

    #endregion

  }

  internal class SolutionTable : PaneResolver
  {
    #region Fields

    private LineResolver[] messageCollection;
    #endregion

    #region Constructors

    internal SolutionTable()
    {
    }

    #endregion

    #region Properties

    internal LineResolver[] DetachSymbol
    {
      get
      {
        return messageCollection;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Uses the same header as EmulatorDesigner, then a count and that many LineResolver records
    /// back to back, all read with the same timerCount. A count of zero gives an empty array.
    /// </summary>
    internal static SolutionTable SearchDevice(Stream syncObjectHandle)
    {
      Int64 startingOffset = syncObjectHandle.Position;

      SolutionTable gradientFill = new SolutionTable();

      gradientFill.urlInstance = OtfTable.ListFile(syncObjectHandle, ref gradientFill.isValid);

      UInt16 componentOffset = OtfTable.JoinImage(syncObjectHandle, ref gradientFill.isValid);

      gradientFill.timerCount = OtfTable.ListFile(syncObjectHandle, ref gradientFill.isValid);

      UInt16 count = OtfTable.JoinImage(syncObjectHandle, ref gradientFill.isValid);

      gradientFill.messageCollection = new LineResolver[count];

      for (int i = 0; i < count; i++)
      {
        gradientFill.messageCollection[i] = LineResolver.DisposeTemplate(syncObjectHandle, gradientFill.timerCount);
      }

      // Seeks only after all LineResolver records are read, so their sequential data is not
      // disturbed. A zero offset leaves the component null.
      if (componentOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + componentOffset, SeekOrigin.Begin);

        gradientFill.optionsPosition = ComponentQueue.AllocateMenu(syncObjectHandle);
      }

      return gradientFill;
    }

    #endregion

    #region Overriden methods

    public override string ToString()
    {
      return ClientSettings.CloneDirectory(132194);
    }

    #endregion

  }
}
