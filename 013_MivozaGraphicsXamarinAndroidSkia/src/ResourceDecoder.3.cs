/*
 * Skips a four-byte header in a resource stream and returns the remaining bytes. Every byte is
 * complemented when the header's fourth byte, once inverted, has bit 0x20 set.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class ResourceDecoder
    {
        internal static byte[] Decode(long identifier, Stream stream)
        {
            int index;
            for (index = 1; index < 4; index++)
            {
                stream.ReadByte();
            }
            ushort options = (ushort)stream.ReadByte();
            options = (ushort) ~options;

            // Reads from the current position to the end, so the stream must support Length.
            byte[] data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);

            if ((options & 0x20) != 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte) ~data[i];
                }
            }

            return data;
        }
    }
}
