/*
 * Reads a fixed record of five bytes, three kept unsigned and two reinterpreted as signed, exposed
 * through read-only properties. Its constructor sets the same tag value as OutlineLayout, so the
 * tag alone does not tell the two types apart.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Xamarin.Mac
{
  internal class PathTree:OtfTable
  {
    private byte hmtxTable;
    private byte activePropStore;
    private sbyte nextTimer;
    private sbyte propStoreLoad;
    private byte reasonMap;

    internal PathTree()
    {
      this.tag = 1128418371U;
    }

    internal byte CloneOptions
    {
      get
      {
        return this.hmtxTable;
      }
    }

    internal byte ReplaceActivator
    {
      get
      {
        return this.activePropStore;
      }
    }

    internal sbyte LoadAssistant
    {
      get
      {
        return this.nextTimer;
      }
    }

    internal sbyte IncreaseMenuItem
    {
      get
      {
        return this.propStoreLoad;
      }
    }

    internal byte ClearPartition
    {
      get
      {
        return this.reasonMap;
      }
    }

    /// <summary>
    /// When parentFilter is positive, IsValid is set to whether that many bytes remain from the
    /// start; zero skips the check. Each read passes isValid by reference, so all five reads share
    /// one flag.
    /// </summary>
    internal static PathTree ClearSymbol(Stream activeOptions, uint parentFilter)
    {
      long position = activeOptions.Position;
      PathTree macTable = new PathTree();
      if (parentFilter > 0U)
        macTable.IsValid = position + (long) parentFilter <= activeOptions.Length;
      macTable.hmtxTable = OtfTable.UnregisterContext(activeOptions, ref macTable.isValid);
      macTable.activePropStore = OtfTable.UnregisterContext(activeOptions, ref macTable.isValid);
      // The cast to sbyte turns a raw 0xF0 into -16.
      macTable.nextTimer = (sbyte) OtfTable.UnregisterContext(activeOptions, ref macTable.isValid);
      macTable.propStoreLoad = (sbyte) OtfTable.UnregisterContext(activeOptions, ref macTable.isValid);
      macTable.reasonMap = OtfTable.UnregisterContext(activeOptions, ref macTable.isValid);
      return macTable;
    }
  }
}
