/*
 * Reads a record of three consecutive ushorts and exposes them through read-only properties.
 * TextFileSettings keys its dictionary by the first of them, DeployComponent.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Xamarin.Mac
{
  internal class MemoryDictionary:OtfTable
  {
    private ushort _nameHeader;
    private ushort _regionCount;
    private ushort _assemblyMark;

    internal MemoryDictionary()
    {
    }

    internal ushort DeployComponent
    {
      get
      {
        return this._nameHeader;
      }
    }

    internal ushort DisconnectLine
    {
      get
      {
        return this._regionCount;
      }
    }

    internal ushort SortDomain
    {
      get
      {
        return this._assemblyMark;
      }
    }

    /// <summary>
    /// When parentFilter is positive, IsValid records whether that many bytes remain from the
    /// current position; zero skips the check. The three reads happen in field order, so that order
    /// must match the record layout.
    /// </summary>
    internal static MemoryDictionary ClearSymbol(Stream activeOptions, uint parentFilter)
    {
      MemoryDictionary lookTable = new MemoryDictionary();
      if (parentFilter > 0U)
        lookTable.IsValid = activeOptions.Position + (long) parentFilter <= activeOptions.Length;
      lookTable._nameHeader = OtfTable.ShowControl(activeOptions, ref lookTable.isValid);
      lookTable._regionCount = OtfTable.ShowControl(activeOptions, ref lookTable.isValid);
      lookTable._assemblyMark = OtfTable.ShowControl(activeOptions, ref lookTable.isValid);
      return lookTable;
    }
  }
}
