/*
 * Parses a category 4 record. It holds a 16-bit format, two optional ComponentQueue records, a
 * column count, an optional AssemblyLayout array read through PluginInvoker, and an optional
 * matrix of PartitionQueue records. Header offsets count from the record start, while cell offsets
 * count from the matrix start. CloneAssembly fetches one cell by row and column.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
  internal class DirectorySite : TeltanexToken
  {
    #region Fields

    protected UInt16 urlInstance;
    private ComponentQueue addressEnabled;
    private ComponentQueue reasonInitialized;
    /// <summary>
    /// The column count of every matrix row. It also sizes the flat array of cell offsets.
    /// </summary>
    private int namesSet;
    private AssemblyLayout[] currentUrl;
    /// <summary>
    /// Rows by namesSet columns. A cell stays null where its stored offset is zero.
    /// </summary>
    private PartitionQueue[][] urlHandle;
    #endregion

    #region Constructors

    public DirectorySite()
    {
    }

    #endregion

    #region Properties

    internal UInt16 ReduceQueue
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

    internal ComponentQueue SelectDialog
    {
      get
      {
        return addressEnabled;
      }
    }

    internal ComponentQueue ReduceIcon
    {
      get
      {
        return reasonInitialized;
      }
    }
    internal int AddVector
    {
      get
      {
        return namesSet;
      }
    }
    internal AssemblyLayout[] TestGroup
    {
      get
      {
        return currentUrl;
      }
    }
    internal PartitionQueue[][] UpdateVector
    {
      get
      {
        return urlHandle;
      }
    }



    #endregion
    #region Methods

    /// <summary>
    /// The header order is format, primary offset, secondary offset, column count, layout offset
    /// and matrix offset. Each part with a nonzero offset is read by seeking from the record start,
    /// and parts with a zero offset stay null.
    /// </summary>
    internal static DirectorySite AllocateMenu(Stream syncObjectHandle)
    {
      Int64 startingOffset = syncObjectHandle.Position;

      DirectorySite objectModelState = new DirectorySite();

      objectModelState.urlInstance = OtfTable.JoinImage(syncObjectHandle, ref objectModelState.isValid);

      UInt16 primaryOffset = OtfTable.JoinImage(syncObjectHandle, ref objectModelState.isValid);

      UInt16 secondaryOffset = OtfTable.JoinImage(syncObjectHandle, ref objectModelState.isValid);

      objectModelState.namesSet = OtfTable.JoinImage(syncObjectHandle, ref objectModelState.isValid);

      UInt16 layoutOffset = OtfTable.JoinImage(syncObjectHandle, ref objectModelState.isValid);

      UInt16 matrixOffset = OtfTable.JoinImage(syncObjectHandle, ref objectModelState.isValid);

      if (primaryOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + primaryOffset, SeekOrigin.Begin);

        objectModelState.addressEnabled = ComponentQueue.AllocateMenu(syncObjectHandle);
      }

      if (secondaryOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + secondaryOffset, SeekOrigin.Begin);

        objectModelState.reasonInitialized = ComponentQueue.AllocateMenu(syncObjectHandle);
      }

      if (layoutOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + layoutOffset, SeekOrigin.Begin);

        objectModelState.currentUrl = PluginInvoker.AllocateMenu(syncObjectHandle);
      }

      if (matrixOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + matrixOffset, SeekOrigin.Begin);

        UInt16 rowCount = OtfTable.JoinImage(syncObjectHandle, ref objectModelState.isValid);

        // Cell offsets are stored row-major: row i, column j sits at index i*namesSet+j. For
        // example, with namesSet 3, row 2 column 1 is index 7.
        UInt16[] offsets = new UInt16[rowCount * objectModelState.namesSet];

        OtfTable.RegisterBitmap(syncObjectHandle, offsets, ref objectModelState.isValid);

        objectModelState.urlHandle = new PartitionQueue[rowCount][];

        for (int i = 0; i < rowCount; i++)
        {
          objectModelState.urlHandle[i] = new PartitionQueue[objectModelState.namesSet];

          for (int j = 0; j < objectModelState.namesSet; j++)
          {
            // A zero entry means the cell is empty, so it is left null and nothing is read.
            if (offsets[i * objectModelState.namesSet + j] != 0)
            {
              // The cell offset is added to the matrix start, not the record start. For example,
              // start 500, matrixOffset 40 and cell offset 16 give 556.
              Int64 entryOffset = syncObjectHandle.Seek(startingOffset + matrixOffset + offsets[i * objectModelState.namesSet + j], SeekOrigin.Begin);

              objectModelState.urlHandle[i][j] = PartitionQueue.AllocateMenu(syncObjectHandle);
            }
          }
        }
      }

      return objectModelState;
    }

    /// <summary>
    /// Returns null when the row is past the end, the row array is null, the column is past the
    /// row's length, or the cell itself is empty.
    /// </summary>
    internal PartitionQueue CloneAssembly(int syncObjectHandle, int firstNode)
    {
      PartitionQueue assemblyQueue = null;

      if (syncObjectHandle < urlHandle.Length && urlHandle[syncObjectHandle] != null)
      {
        if (firstNode < urlHandle[syncObjectHandle].Length)
        {
          assemblyQueue = urlHandle[syncObjectHandle][firstNode];
        }
      }


      return assemblyQueue;
    }

    /// <summary>
    /// Delegates only to the primary ComponentQueue; the secondary one is not consulted.
    /// </summary>
    internal override bool GenerateStore(int syncObjectHandle)
    {
      return addressEnabled.GenerateStore(syncObjectHandle);
    }

    #endregion

    #region Overriden methods

    public override string ToString()
    {
      return ClientSettings.CloneDirectory(131732);
    }

    #endregion
  }
}
