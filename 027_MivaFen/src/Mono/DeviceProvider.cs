/*
 * Parses category 2 records, which come in two layouts. DeviceProvider.AllocateMenu peeks at a
 * 16-bit format and rewinds two bytes. DeviceDictionary (format 1) or ProjectAttribute (format 2)
 * then reads the whole record from its start, format included. Both layouts store the format in
 * urlInstance and keep two signed values that are passed to every MenuTable they read. Both also
 * hold an optional ComponentQueue, found through an offset, which GenerateStore and CloneSolution
 * delegate to. DeviceDictionary keeps rows of MenuTable that can differ in length.
 * ProjectAttribute keeps a fixed grid plus two optional DockingPaneStack records.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
  internal class DeviceProvider : TeltanexToken
  {
    #region Fields

    /// <summary>
    /// The format value, read first. For objects built by AllocateMenu it is 1 or 2.
    /// </summary>
    protected UInt16 urlInstance;
    /// <summary>
    /// Signed value passed as the third argument of every MenuTable.AllocateMenu call in this
    /// record.
    /// </summary>
    protected Int16 windowToken;
    /// <summary>
    /// Signed value passed as the last argument of every MenuTable.AllocateMenu call in this
    /// record.
    /// </summary>
    protected Int16 generatorCollection;
    /// <summary>
    /// Optional. It stays null when the record's offset to it is zero.
    /// </summary>
    protected ComponentQueue optionsPosition;
    #endregion

    #region Constructors

    public DeviceProvider()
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

    #endregion

    #region Methods

    internal static DeviceProvider AllocateMenu(Stream syncObjectHandle)
    {
      Int64 startingOffset = syncObjectHandle.Position;

      DeviceProvider value = null;

      bool isValid = true;

      UInt16 format = OtfTable.JoinImage(syncObjectHandle, ref isValid);

      // When the format read fails, null is returned and the stream is not rewound.
      if (isValid)
      {
        // Rewinds so that Position is the record start again. The subclass reader reads the format
        // itself into urlInstance and counts its offsets from this position.
        Int64 offset = syncObjectHandle.Seek(-2, SeekOrigin.Current);

        // Formats other than 1 and 2 leave value null.
        switch (format)
        {
          case 1:
            value = DeviceDictionary.RemoveDialog(syncObjectHandle);
            break;

          case 2:
            value = ProjectAttribute.SearchDevice(syncObjectHandle);
            break;
        }

      }

      return value;
    }

    internal override bool GenerateStore(int syncObjectHandle)
    {
      return optionsPosition.GenerateStore(syncObjectHandle);
    }

    /// <summary>
    /// Passes the index to ComponentQueue.DisposeGroup and returns its result unchanged.
    /// </summary>
    internal int CloneSolution(int syncObjectHandle)
    {
      return optionsPosition.DisposeGroup(syncObjectHandle);
    }

    #endregion

  }

  internal class DeviceDictionary : DeviceProvider
  {
    #region Fields

    /// <summary>
    /// One array per row, each sized by its own item count, so rows can differ in length.
    /// </summary>
    private MenuTable[][] categoryCache;
    #endregion

    #region Constructors

    internal DeviceDictionary()
    {
    }

    #endregion

    #region Properties

    internal MenuTable[][] FormatMenuItem
    {
      get
      {
        return categoryCache;
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// The header is read in a fixed order: format, component offset, two signed values, row count,
    /// then one 16-bit offset per row. For each row the method seeks to start plus the row offset,
    /// reads an item count and reads that many MenuTable records back to back, passing true. For
    /// example, start 200 and offsets[1] = 30 put row 1 at 230.
    /// </summary>
    internal static DeviceDictionary RemoveDialog(Stream syncObjectHandle)
    {
      Int64 startingOffset = syncObjectHandle.Position;

      DeviceDictionary valueSolution = new DeviceDictionary();

      valueSolution.urlInstance = OtfTable.JoinImage(syncObjectHandle, ref valueSolution.isValid);

      UInt16 componentOffset = OtfTable.JoinImage(syncObjectHandle, ref valueSolution.isValid);

      valueSolution.windowToken = OtfTable.ListFile(syncObjectHandle, ref valueSolution.isValid);

      valueSolution.generatorCollection = OtfTable.ListFile(syncObjectHandle, ref valueSolution.isValid);

      UInt16 rowCount = OtfTable.JoinImage(syncObjectHandle, ref valueSolution.isValid);

      // A row count of zero gives empty arrays and no row reads.
      UInt16[] offsets = new UInt16[rowCount];

      OtfTable.RegisterBitmap(syncObjectHandle, offsets, ref valueSolution.isValid);

      valueSolution.categoryCache = new MenuTable[rowCount][];

      for (int i = 0; i < rowCount; i++)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + offsets[i], SeekOrigin.Begin);

        UInt16 itemCount = OtfTable.JoinImage(syncObjectHandle, ref valueSolution.isValid);

        valueSolution.categoryCache[i] = new MenuTable[itemCount];

        for (int j = 0; j < itemCount; j++)
        {
          valueSolution.categoryCache[i][j] = MenuTable.AllocateMenu(syncObjectHandle, true, valueSolution.windowToken, valueSolution.generatorCollection);
        }
      }

      // The component is read last and by seeking, so the row data is not disturbed. A zero offset
      // means there is no component.
      if (componentOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + componentOffset, SeekOrigin.Begin);

        valueSolution.optionsPosition = ComponentQueue.AllocateMenu(syncObjectHandle);
      }

      return valueSolution;
    }

    #endregion

    #region Overriden methods

    public override string ToString()
    {
      return ClientSettings.CloneDirectory(131989);
    }

    #endregion

  }

  internal class ProjectAttribute : DeviceProvider
  {
    #region Fields

    /// <summary>
    /// Filled from the first stack offset. It stays null when that offset is zero.
    /// </summary>
    private DockingPaneStack cancelToken;
    /// <summary>
    /// Filled from the second stack offset. It stays null when that offset is zero.
    /// </summary>
    private DockingPaneStack valuesEnabled;
    /// <summary>
    /// A grid of rowCount by columnCount cells; every row has the same length.
    /// </summary>
    private MenuTable[][] parentSyncObject;
    #endregion

    #region Constructors

    internal ProjectAttribute()
    {
    }

    #endregion

    #region Properties

    internal DockingPaneStack TestAspect
    {
      get
      {
        return cancelToken;
      }
    }
    internal DockingPaneStack UncheckQueue
    {
      get
      {
        return valuesEnabled;
      }
    }

    internal MenuTable[][] CleanWindow
    {
      get
      {
        return parentSyncObject;
      }
    }


    #endregion

    #region Methods

    /// <summary>
    /// The header order is format, component offset, two signed values, first stack offset, second
    /// stack offset, row count and column count. The grid cells follow the header directly with no
    /// per-row offsets and are read in row-major order, passing false. For example, 2 rows by 3
    /// columns reads 6 MenuTable records in sequence. The optional parts are read afterwards by
    /// seeking.
    /// </summary>
    internal static ProjectAttribute SearchDevice(Stream syncObjectHandle)
    {
      Int64 startingOffset = syncObjectHandle.Position;

      ProjectAttribute solution = new ProjectAttribute();

      solution.urlInstance = OtfTable.JoinImage(syncObjectHandle, ref solution.isValid);

      UInt16 componentOffset = OtfTable.JoinImage(syncObjectHandle, ref solution.isValid);

      solution.windowToken = OtfTable.ListFile(syncObjectHandle, ref solution.isValid);

      solution.generatorCollection = OtfTable.ListFile(syncObjectHandle, ref solution.isValid);

      UInt16 firstStackOffset = OtfTable.JoinImage(syncObjectHandle, ref solution.isValid);

      UInt16 secondStackOffset = OtfTable.JoinImage(syncObjectHandle, ref solution.isValid);

      UInt16 rowCount = OtfTable.JoinImage(syncObjectHandle, ref solution.isValid);

      UInt16 columnCount = OtfTable.JoinImage(syncObjectHandle, ref solution.isValid);

      solution.parentSyncObject = new MenuTable[rowCount][];

      for (int i = 0; i < rowCount; i++)
      {
        solution.parentSyncObject[i] = new MenuTable[columnCount];

        for (int j = 0; j < columnCount; j++)
        {
          solution.parentSyncObject[i][j] = MenuTable.AllocateMenu(syncObjectHandle, false, solution.windowToken, solution.generatorCollection);
        }
      }

      // The optional parts come after the grid because each one seeks away from the sequential
      // grid data. A zero offset leaves that part null.
      if (componentOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + componentOffset, SeekOrigin.Begin);

        solution.optionsPosition = ComponentQueue.AllocateMenu(syncObjectHandle);
      }
      if (firstStackOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + firstStackOffset, SeekOrigin.Begin);

        solution.cancelToken = DockingPaneStack.AllocateMenu(syncObjectHandle);
      }
      if (secondStackOffset > 0)
      {
        Int64 offset = syncObjectHandle.Seek(startingOffset + secondStackOffset, SeekOrigin.Begin);

        solution.valuesEnabled = DockingPaneStack.AllocateMenu(syncObjectHandle);
      }

      return solution;
    }

    #endregion

    #region Overriden methods

    public override string ToString()
    {
      return ClientSettings.CloneDirectory(132056);
    }

    #endregion

  }
}
