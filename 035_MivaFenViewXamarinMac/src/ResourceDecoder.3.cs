/*
 * Reads a resource stream after a four-byte header: three bytes are skipped and the fourth is a
 * flag byte. The rest of the stream is read in one call. If bit 32 of the flag's bitwise
 * complement is set, every byte is inverted before the buffer is returned.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System.IO;

    internal class ResourceDecoder
    {
        internal static byte[] ReadResourceData(long key, Stream stream)
        {
            for (int i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)(~flags);
            byte[] buffer = new byte[stream.Length - stream.Position];
            stream.Read(buffer, 0, (int)buffer.Length);
            if ((flags & 32) != 0)
            {
                for (int j = 0; j < (int)buffer.Length; j++)
                {
                    buffer[j] = (byte)(~buffer[j]);
                }
            }

            return buffer;
        }
    }
}
