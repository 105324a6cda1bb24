/*
 * Turns a resource stream into a byte array. It skips three header bytes, reads one flags byte,
 * copies the rest of the stream, and bitwise-inverts every payload byte when the flags call for
 * it.
 */
using System.IO;
namespace MivaFen.View.Xamarin.Android
{
    class ConfigContext
    {
        public ConfigContext() { }
        internal static byte[] InsertBuilder(long seed, Stream stream)
        {
            for (int i = 1; i < 4; i++)
            {
                int skipped = stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            // The flags byte is stored inverted, so payload inversion happens when bit 0x20 of the
            // stored byte is clear.
            flags = (ushort)~flags;
            // The buffer is sized from Length minus Position, so the stream must support both.
            byte[] data = new byte[stream.Length - stream.Position];
            int bytesRead = stream.Read(data, 0, data.Length);
            if ((flags & 0x20) != 0)
            {
                for (int j = 0; j < data.Length; j++)
                {
                    data[j] = (byte)~data[j];
                }
            }
            return data;
        }
    }
}
