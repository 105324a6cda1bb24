/*
 * Skips a short header in a stream and returns the remaining bytes. It inverts every payload byte
 * when a flag in the header calls for it.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
  internal class ResourceDecoder
  {
    internal static byte[] Decode(long key, Stream input)
    {
      int i;
      for (i = 1; i < 4; i++)
        input.ReadByte();

      // Three bytes are skipped, and the fourth, inverted, is the flag byte. Bit 0x20 set after
      // inversion turns on payload inversion.
      ushort header = (ushort)input.ReadByte();
      header = (ushort)~header;

      byte[] stream = new byte[input.Length - input.Position];
      int streamIndex = input.Read(stream, 0, stream.Length);

      if ((header & 0x20) != 0)
      {
        for (int b = 0; b < stream.Length; b++)
          stream[b] = (byte)~stream[b];
      }

      return stream;
    }
  }
}
