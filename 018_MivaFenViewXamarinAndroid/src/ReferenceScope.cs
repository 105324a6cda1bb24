/*
 * Skips three bytes, reads a flag byte and complements it; when bit 32 of the result is set, every
 * remaining byte is complemented too, and the rest of the stream is returned. The stream must
 * report Length and Position.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class ReferenceScope {
        internal static byte[] AllocateProcess(long key, System.IO.Stream stream) {
            int index;
            for (index = 1; index < 4; index++) {
                int skipped = stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            byte[] data = new byte[stream.Length - stream.Position];
            int read = stream.Read(data, 0, data.Length);
            if ((flags & 32) != 0) {
                for (int i = 0; i < data.Length; i++) {
                    data[i] = (byte)~data[i];
                }
            }
            return data;
        }
    }
}
