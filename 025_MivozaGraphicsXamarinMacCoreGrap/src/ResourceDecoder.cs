/*
 * Skips the stream's first three bytes, reads and inverts a flag byte, and returns every remaining
 * byte; when bit 0x20 of the inverted flag is set, each returned byte is inverted too.
 */
using System.IO;
using System.IO.Compression;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics {
    internal class ResourceDecoder {
        internal static byte[] Decode(long key, Stream stream) {
            int i = 1;

            for (; i < 4; i++) {
                stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            var array = new byte[stream.Length - stream.Position];
            stream.Read(array, 0, array.Length);

            if ((flags & 0x20) != 0) {
                var index = 0;

                while (index < array.Length) {
                    array[index] = (byte)~array[index];
                    index++;
                }
            }

            return array;
        }
    }
}
