using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
  /// <summary>
  /// Decodes the embedded resource data.
  /// </summary>
  class ResourceDecoder
  {
    internal static byte[] Decode(long key, Stream stream)
    {
      // Skip the first header bytes.
      for (int i = 1; i < 4; i++)
      {
        stream.ReadByte();
      }

      ushort flags = (ushort)stream.ReadByte();
      // The flag byte is stored inverted, so complementing it recovers the flags.
      flags = (ushort)~flags;

      // Needs a seekable stream with a known length.
      byte[] data = new byte[stream.Length - stream.Position];
      // A single Read may return fewer bytes than asked, and the return value is not checked.
      stream.Read(data, 0, data.Length);

      // The data bytes are stored inverted when bit 0x20 of the header byte is clear.
      if ((flags & 0x20) != 0)
      {
        for (int i = 0; i < data.Length; i++)
        {
          data[i] = (byte)~data[i];
        }
      }

      return data;
    }
  }
}
