/*
 * Skips three header bytes, reads the fourth as flags and complements them, then copies the rest
 * of the stream. When bit 0x20 of the complemented flags is set, every copied byte is bitwise
 * inverted.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Android {
    internal class ResourceDecoder {

        internal static byte[] Decode(long seed, Stream stream) {
            int i;
            for (i = 1; i < 4; i++) {
                int header = stream.ReadByte();
            }
            ushort flags;
            flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            byte[] data = new byte[stream.Length - stream.Position];
            int len = stream.Read(data, 0, data.Length);
            if ((flags & 0x20) != 0) {
                for (int j = 0; j < data.Length; j++) {
                    data[j] = (byte)~data[j];
                }
            }
            return data;
        }
    }
}
