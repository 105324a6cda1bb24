/*
 * Reads a resource stream behind a four-byte header: it skips three bytes, reads the fourth as a
 * flag byte and inverts it. It then returns all remaining bytes, inverting each byte when bit 0x20
 * of the inverted flag is set.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Android
{
    class AddinCollection
    {
        internal static byte[] GetPreferredType(long key, Stream stream)
        {
            for (int index = 1; index < 4; index++)
            {
                stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            byte[] data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);
            if ((flags & 32) != 0)
            {
                
                for (int index = 0; index < data.Length; index++)
                {
                    data[index] = (byte)~data[index];
                }
            }
            return data;
        }
    }
}
