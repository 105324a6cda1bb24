/*
 * Reads the bytes from syncObjectPosition up to previousCaption out of the base class's
 * cancelAvailable source as 4-byte records, then exposes fields of each record by index.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
  internal sealed class DiskEventArgs : SolutionSet
  {
    private int entryCount;

    static DiskEventArgs()
    {
      SolutionSet.pathCollection = 1668112752;
    }

    internal DiskEventArgs(ConfigManager image, int byteOffSet)
      : base(image, byteOffSet)
    {
      this.ExtractRegistry();
    }
    
    readonly List<object> entries = new List<object>(10);

    internal int ShowCommand {
      get
      {
          return this.entryCount;
      }
      private set
      {
          this.entryCount = value;
      }
    }

    /// <summary>
    /// Returns the low 16 bits of the value MemorySet.DetachBuilder reads at offset 0 of the
    /// record. An index outside entries throws.
    /// </summary>
    internal int NavigatePage(int index)
    {
      return MemorySet.DetachBuilder((byte[])this.entries[index], 0) & 65535;
    }

    /// <summary>
    /// Returns byte 2 of the record as 0 to 255. OpenMenuItem does the same for byte 3.
    /// </summary>
    internal short TestAssistant(int index)
    {
      return (short)(((byte[])this.entries[index])[2] & 255);
    }

    internal short OpenMenuItem(int index)
    {
      return (short)(((byte[])this.entries[index])[3] & 255);
    }

    internal void ExtractRegistry()
    {
      this.ShowCommand = (base.previousCaption - base.syncObjectPosition) / 4;

      base.cancelAvailable.DeleteFile(base.syncObjectPosition);

      // Each step reads one 4-byte record, e.g. a span of 12 bytes gives three records and
      // ShowCommand 3.
      for (int i = base.syncObjectPosition; i < base.previousCaption; i += 4)
      {
        byte[] action = new byte[4];

        base.cancelAvailable.SortToolbar(action, 0, 4);

        this.entries.Add(action);
      }
    }
  }
}
