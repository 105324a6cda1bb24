/*
 * Skips three header bytes, reads a fourth as flags, and returns the rest of the stream as a byte
 * array, inverting every byte when bit 32 of the flags is clear.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Android
{
    internal sealed class ComponentConverter
    {
    internal static byte[] UncheckDisk(long seed, Stream stream)
    {
      for (var index = 1; index < 4; ++index)
      {
        stream.ReadByte();
      }
      var flags = (ushort) stream.ReadByte();
      var invertedFlags = (ushort) ~flags;
      var buffer = new byte[stream.Length - stream.Position];
      stream.Read(buffer, 0, buffer.Length);
      // The test runs on the inverted flags, so the bytes are inverted only when bit 32 of the
      // header byte is clear.
      if ((invertedFlags & 32) != 0)
      {
        for (var index = 0; index < buffer.Length; ++index)
          buffer[index] = (byte) ~buffer[index];
      }
      return buffer;
    }
  }
}
