/*
 * Skips a three-byte header, reads one flag byte, and reads the rest of the stream into the
 * result, bit-inverting each byte when the flag asks for it.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class ResourceDecoder
    {
        internal static byte[] Decode(long key, Stream stream)
        {
            for (var i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            var flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            var data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);

            // The test is on the complemented flag, so inversion applies only when bit 0x20 of the
            // stored byte is clear.
            if ((flags & 32) != 0)
            {
                for (var i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)~data[i];
                }
            }

            return data;
        }
    }
}
