/*
 * Turns a stream into a byte array: a short header is skipped, and one header byte decides whether
 * every remaining byte gets bit-inverted.
 */
using System.IO;
using System.IO.Compression;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class ResourceDecoder
    {
        internal static byte[] Decode(long key, System.IO.Stream stream)
        {
            int i;
            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }
            // This byte is complemented, so inversion happens only when its 0x20 bit is stored
            // clear; at end of stream ReadByte's -1 complements to zero, leaving the data
            // unchanged.
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            byte[] buffer = new byte[stream.Length - stream.Position];
            int bytesRead = stream.Read(buffer, 0, buffer.Length);
            if ((flags & 0x20) != 0)
            {
                for (int j = 0; j < buffer.Length; j++)
                {
                    buffer[j] = (byte)~buffer[j];
                }
            }
            return buffer;
        }
    }
}
