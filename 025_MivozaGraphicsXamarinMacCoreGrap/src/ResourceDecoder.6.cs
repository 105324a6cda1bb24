/*
 * Reads a stream's remaining bytes after a four-byte header. Three header bytes are skipped, and
 * the fourth, once inverted, is a flag byte whose bit 5 decides whether every data byte is
 * inverted too.
 */
#pragma warning disable 1591

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    internal class ResourceDecoder
    {
        internal static byte[] ReadData(long key, Stream stream)
        {
            int i;

            for (i = 1; i < 4; i++)
            {
                int magic = stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            // The buffer is sized from Stream.Length and Position, so the stream has to support
            // both.
            byte[] data = new byte[stream.Length - stream.Position];

            int numBytesRead = stream.Read(data, 0, data.Length);

            // Example: a flag byte of 0xDF becomes 0x20 after inversion, so bit 5 is set and every
            // data byte is inverted; a flag byte of 0xFF becomes 0x00 and the data is returned
            // unchanged.
            if ((flags & (1 << 5)) != 0)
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

#pragma warning restore 1591
