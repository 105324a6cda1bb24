/*
 * Holds four bytes and writes them to a stream in the order the constructor received them.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
  internal class IconLoader
  {
    internal byte lockHeader;
    internal byte urlHandle;
    /// <summary>
    /// Set to 4, which equals the number of bytes that ChangeNode writes.
    /// </summary>
    internal static readonly int addressInstance;

    static IconLoader()
    {
      addressInstance = 4;
    }

    internal IconLoader(byte firstByte, byte secondByte, byte thirdByte, byte fourthByte)
    {
      this.urlHandle = firstByte;
      this.lockHeader = secondByte;
      this.thirdByte = thirdByte;
      this.fourthByte = fourthByte;
    }

    private readonly byte thirdByte;

    private readonly byte fourthByte;

    /// <summary>
    /// Writes at the stream's current position and advances it by four bytes. The stream must be
    /// writable.
    /// </summary>
    internal virtual void ChangeNode(System.IO.Stream stream)
    {
      stream.WriteByte(this.urlHandle);
      stream.WriteByte(this.lockHeader);
      stream.WriteByte(this.thirdByte);
      stream.WriteByte(this.fourthByte);
    }
  }
}
