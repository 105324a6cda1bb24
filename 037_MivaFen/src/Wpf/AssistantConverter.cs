/*
 * Holds eleven mutable settings of one object (six integers, two DiskCollection references, two
 * flags and one ServerSettings value), each behind an internal get/set property that stores and
 * returns the value, so callers can read and write them in any order.
 */
namespace MivaFen.Wpf
{
  internal class AssistantConverter
  {
    private int previousName;

    private DiskCollection nextLog;

    private DiskCollection versionList;

    private bool lockAvailable;

    private bool lockInstance;

    /// <summary>
    /// ChangePage starts at -1 rather than 0, so a caller that reads it before any assignment sees
    /// -1.
    /// </summary>
    private int rootValues = -1;

    /// <summary>
    /// SaveSolution starts as ServerSettings.versionList; every other field starts at its type
    /// default (0, false or null).
    /// </summary>
    private ServerSettings outputLength = ServerSettings.versionList;

    private int wrapperMap;

    private int outputDisposed;

    private int fontCollection;

    private int queryInitialized;

    /// <summary>
    /// Like every property here, the setter takes any value, negatives included, with no range
    /// check.
    /// </summary>
    internal int ReplacePlugin
    {
      get
      {
        return this.previousName;
      }
      set
      {
        this.previousName = value;
      }
    }

    internal DiskCollection ShowConnection
    {
      get
      {
        return this.nextLog;
      }
      set
      {
        this.nextLog = value;
      }
    }

    internal DiskCollection SortMenuItem
    {
      get
      {
        return this.versionList;
      }
      set
      {
        this.versionList = value;
      }
    }

    internal bool ShowOptions
    {
      get
      {
        return this.lockAvailable;
      }
      set
      {
        this.lockAvailable = value;
      }
    }

    internal bool SortStub
    {
      get
      {
        return this.lockInstance;
      }
      set
      {
        this.lockInstance = value;
      }
    }

    internal int ChangePage
    {
      get
      {
        return this.rootValues;
      }
      set
      {
        this.rootValues = value;
      }
    }

    internal ServerSettings SaveSolution
    {
      get
      {
        return this.outputLength;
      }
      set
      {
        this.outputLength = value;
      }
    }

    internal int OpenXmlFile
    {
      get
      {
        return this.wrapperMap;
      }
      set
      {
        this.wrapperMap = value;
      }
    }

    internal int LoadXmlFile
    {
      get
      {
        return this.outputDisposed;
      }
      set
      {
        this.outputDisposed = value;
      }
    }

    internal int AllocateBitmap
    {
      get
      {
        return this.fontCollection;
      }
      set
      {
        this.fontCollection = value;
      }
    }

    internal int TestVector
    {
      get
      {
        return this.queryInitialized;
      }
      set
      {
        this.queryInitialized = value;
      }
    }
  }
}
