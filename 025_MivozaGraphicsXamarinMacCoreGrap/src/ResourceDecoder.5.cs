/*
 * Skips the first three bytes of a stream, reads a fourth as a flag byte, and returns the rest;
 * when bit 0x20 of that flag byte is clear, every returned byte is bitwise inverted.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class ResourceDecoder
    {
        internal static byte[] Decode(long key, Stream stream)
        {
            int i;

            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            // Inverting the flag means the later 0x20 test is true when that bit was clear in the
            // stream.
            flags = (ushort)~flags;

            byte[] data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);

            if ((flags & 0x20) != 0)
            {
                for (int j = 0; j < data.Length; j++)
                {
                    data[j] = (byte)(~data[j]);
                }
            }
            return data;
        }
    }
}
