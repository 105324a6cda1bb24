/*
 * Removes a resource's header and returns the remaining bytes. Three bytes are skipped and the
 * fourth is a flag byte; when that byte's 0x20 bit is clear, every following byte is bit-inverted.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class ResourceDecoder
    {
        internal static byte[] Decode(long key, Stream stream)
        {
            int i;
            for (i = 1; i < 4; i++)
            {
                int skipped = stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            byte[] data = new byte[stream.Length - stream.Position];
            int bytesRead = stream.Read(data, 0, data.Length);
            if ((flags & 0x20) != 0)
            {
                for (i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)~data[i];
                }
            }
            return data;
        }
    }
}
