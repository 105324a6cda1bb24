/*
 * Reads two 16-bit fields, a 32-bit byte length and then that many raw bytes, and exposes all four
 * through properties. Reads go through the shared isValid flag, so a short stream or an oversized
 * length marks the table invalid while still returning an object.
 */
namespace MivaFen.Mono
{
  using System.IO;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class QueueTable : OtfTable
  {
    internal QueueTable()
    {
    }

    private ushort reasonPosition;
    private ushort urlDisposed;
    private uint generatorPosition;
    private byte[] colorInstance;

    internal ushort SaveEmulator
    {
      get { return this.reasonPosition; }
      set { this.reasonPosition = value; }
    }

    internal ushort RemoveProcess
    {
      get { return this.urlDisposed; }
      set { this.urlDisposed = value; }
    }

    internal uint OrderPane
    {
      get { return generatorPosition; }
      set { this.generatorPosition = value; }
    }

    internal byte[] UnregisterAction
    {
      get { return this.colorInstance; }
      set { this.colorInstance = value; }
    }

    internal static QueueTable InsertDisk(Stream parentOptions, int valuesPosition)
    {
      QueueTable result = new QueueTable();

      // The declared-length check runs only for a positive valuesPosition.
      if (valuesPosition > 0)
      {
        result.IsValid = parentOptions.Position + valuesPosition <= parentOptions.Length;
      }

      result.reasonPosition = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.urlDisposed = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.generatorPosition = OtfTable.SearchBookmark(parentOptions, ref result.isValid);

      // Example: with 20 bytes left and a stored length of 30, the length becomes 0, so no bytes
      // are read and the allocation never exceeds what the stream holds.
      if (result.generatorPosition > parentOptions.Length - parentOptions.Position)
      {
        result.isValid = false;
        result.generatorPosition = 0;
      }

      result.colorInstance = new byte[result.generatorPosition];
      OtfTable.CloseTeltanex(parentOptions, result.colorInstance, ref result.isValid);

      return result;
    }
  }
}
