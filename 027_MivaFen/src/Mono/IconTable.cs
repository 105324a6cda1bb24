/*
 * Parses a category 5 record. Its header layout is the same as DirectorySite's, but the matrix has
 * one more level: a list of tables, each holding rows of namesSet cells. Offsets chain from level
 * to level. Table offsets count from the matrix start, and cell offsets count from their table's
 * start. ToggleCondition fetches one cell by table, row and column.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
  internal class IconTable : TeltanexToken
  {
    #region Fields

    protected UInt16 urlInstance;
    /// <summary>
    /// The number of columns in every row of every table. It also sizes each table's flat offset
    /// array.
    /// </summary>
    protected int namesSet;
    private ComponentQueue addressEnabled;
    private ComponentQueue rootFont;
    private AssemblyLayout[] currentUrl;
    /// <summary>
    /// Indexed as [table][row][column]. Cells with a zero offset stay null.
    /// </summary>
    private PartitionQueue[][][] addressHandle;
    #endregion

    #region Constructors

    public IconTable()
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

    internal int AddVector
    {
      get
      {
        return namesSet;
      }
      set
      {
        namesSet = value;
      }
    }

    internal ComponentQueue SelectDialog
    {
      get
      {
        return addressEnabled;
      }
    }
    internal ComponentQueue TogglePartition
    {
      get
      {
        return rootFont;
      }
    }
    internal AssemblyLayout[] TestGroup
    {
      get
      {
        return currentUrl;
      }
    }
    internal PartitionQueue[][][] OrderProcess
    {
      get
      {
        return addressHandle;
      }
    }



    #endregion
    #region Methods

    /// <summary>
    /// Reads the header in this order: format, primary offset, secondary offset, column count,
    /// layout offset and matrix offset. Each part with a nonzero offset is then read by seeking
    /// from the record start.
    /// </summary>
    internal static IconTable AllocateMenu(Stream syncObjectHandle)
    {
      Int64 startingOffset = syncObjectHandle.Position;

      IconTable objectModelImageFill = new IconTable();

      objectModelImageFill.urlInstance = OtfTable.JoinImage(syncObjectHandle, ref objectModelImageFill.isValid);

      UInt16 primaryOffset = OtfTable.JoinImage(syncObjectHandle, ref objectModelImageFill.isValid);

      UInt16 secondaryOffset = OtfTable.JoinImage(syncObjectHandle, ref objectModelImageFill.isValid);

      objectModelImageFill.namesSet = OtfTable.JoinImage(syncObjectHandle, ref objectModelImageFill.isValid);

      UInt16 layoutOffset = OtfTable.JoinImage(syncObjectHandle, ref objectModelImageFill.isValid);

      UInt16 matrixOffset = OtfTable.JoinImage(syncObjectHandle, ref objectModelImageFill.isValid);

      if (primaryOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + primaryOffset, SeekOrigin.Begin);

        objectModelImageFill.addressEnabled = ComponentQueue.AllocateMenu(syncObjectHandle);
      }
      if (secondaryOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + secondaryOffset, SeekOrigin.Begin);

        objectModelImageFill.rootFont = ComponentQueue.AllocateMenu(syncObjectHandle);
      }
      if (layoutOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + layoutOffset, SeekOrigin.Begin);

        objectModelImageFill.currentUrl = PluginInvoker.AllocateMenu(syncObjectHandle);
      }

      if (matrixOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + matrixOffset, SeekOrigin.Begin);

        // The first matrix level is a table count followed by that many 16-bit offsets, each
        // counted from the matrix start.
        UInt16 tableCount = OtfTable.JoinImage(syncObjectHandle, ref objectModelImageFill.isValid);

        UInt16[] offsets = new UInt16[tableCount];

        OtfTable.RegisterBitmap(syncObjectHandle, offsets, ref objectModelImageFill.isValid);

        objectModelImageFill.addressHandle = new PartitionQueue[tableCount][][];

        for (int i = 0; i < tableCount; i++)
        {
          Int64 tableOffset = syncObjectHandle.Seek(startingOffset + matrixOffset + offsets[i], SeekOrigin.Begin);

          // Each table begins with its own row count, followed by rowCount*namesSet cell offsets
          // in row-major order.
          UInt16 rowCount = OtfTable.JoinImage(syncObjectHandle, ref objectModelImageFill.isValid);

          objectModelImageFill.addressHandle[i] = new PartitionQueue[rowCount][];

          UInt16[] offsets2 = new UInt16[rowCount * objectModelImageFill.namesSet];

          OtfTable.RegisterBitmap(syncObjectHandle, offsets2, ref objectModelImageFill.isValid);

          for (int j = 0; j < rowCount; j++)
          {
            objectModelImageFill.addressHandle[i][j] = new PartitionQueue[objectModelImageFill.namesSet];

            for (int k = 0; k < objectModelImageFill.namesSet; k++)
            {
              // A zero cell offset marks an empty cell, so that cell stays null.
              if (offsets2[j * objectModelImageFill.namesSet + k] != 0)
              {
                // A cell's position adds up four parts. For example, start 1000, matrixOffset 20,
                // table offset 8 and cell offset 6 give 1034.
                Int64 entryOffset = syncObjectHandle.Seek(startingOffset + matrixOffset + offsets[i] + offsets2[j * objectModelImageFill.namesSet + k], SeekOrigin.Begin);

                objectModelImageFill.addressHandle[i][j][k] = PartitionQueue.AllocateMenu(syncObjectHandle);
              }
            }
          }
        }
      }

      return objectModelImageFill;
    }

    /// <summary>
    /// Returns null when the table, row or column index is past its array's length, when the row
    /// array is null, or when the cell is empty.
    /// </summary>
    internal PartitionQueue ToggleCondition(int syncObjectHandle, int firstNode, int nodeInstance)
    {
      PartitionQueue condition = null;

      if (syncObjectHandle < addressHandle.Length && firstNode < addressHandle[syncObjectHandle].Length)
      {
        if (addressHandle[syncObjectHandle][firstNode] != null && nodeInstance < addressHandle[syncObjectHandle][firstNode].Length)
        {
          condition = addressHandle[syncObjectHandle][firstNode][nodeInstance];
        }
      }

      return condition;
    }

    /// <summary>
    /// Delegates only to the primary ComponentQueue.
    /// </summary>
    internal override bool GenerateStore(int syncObjectHandle)
    {
      return addressEnabled.GenerateStore(syncObjectHandle);
    }

    #endregion

    #region Overriden methods

    public override string ToString()
    {
      return ClientSettings.CloneDirectory(131815);
    }

    #endregion
  }
}
