/*
 * Parses a table whose header is a uint and two ushorts, the first ushort giving how many
 * EmulatorScope records follow. Each record is read by EmulatorScope.ClearSymbol with this table's
 * starting position as its base, so offsets stored in a record are measured from where this table
 * began. Every read passes the inherited isValid flag by reference, so one flag covers the whole
 * parse.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Xamarin.Mac
{
  internal class DeploymentInfo:OtfTable
  {
    private uint activePropStore;
    private ushort _previousUri;
    private ushort _lastData;
    private EmulatorScope[] _parentManager;

    internal DeploymentInfo()
    {
      this.tag = 1146308935U;
    }

    internal uint IncreaseConfig
    {
      get
      {
        return this.activePropStore;
      }
      set
      {
        this.activePropStore = value;
      }
    }

    internal ushort ReduceStream
    {
      get
      {
        return this._previousUri;
      }
      set
      {
        this._previousUri = value;
      }
    }

    internal ushort ViewDockingPane
    {
      get
      {
        return this._lastData;
      }
      set
      {
        this._lastData = value;
      }
    }

    internal EmulatorScope[] RegisterSymbol
    {
      get
      {
        return this._parentManager;
      }
      set
      {
        this._parentManager = value;
      }
    }

    /// <summary>
    /// parentFilter is an optional length. When it is zero no bounds check is made and IsValid
    /// keeps its default. The stream must already be at the table's first byte.
    /// </summary>
    internal static DeploymentInfo ClearSymbol(Stream activeOptions, uint parentFilter)
    {
      DeploymentInfo cfFormatTable = new DeploymentInfo();
      if (parentFilter > 0U)
        cfFormatTable.IsValid = activeOptions.Position + (long) parentFilter <= (long) activeOptions.Length;
      // This position is captured before any reads, so the records can seek relative to the table
      // start.
      long position = activeOptions.Position;
      cfFormatTable.activePropStore = OtfTable.ExitBitmap(activeOptions, ref cfFormatTable.isValid);
      cfFormatTable._previousUri = OtfTable.ShowControl(activeOptions, ref cfFormatTable.isValid);
      cfFormatTable._lastData = OtfTable.ShowControl(activeOptions, ref cfFormatTable.isValid);
      // A record count of 0 yields an empty array, and the loop does not run.
      cfFormatTable._parentManager = new EmulatorScope[(int) cfFormatTable._previousUri];
      for (int index = 0; index < (int) cfFormatTable._previousUri; ++index)
        cfFormatTable._parentManager[index] = EmulatorScope.ClearSymbol(activeOptions, 0, position);
      return cfFormatTable;
    }
  }
}
