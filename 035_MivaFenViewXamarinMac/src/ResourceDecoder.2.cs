/*
 * Reads the rest of a stream into a byte array. It skips three leading bytes and complements the
 * fourth as a flags value; when that value's 0x20 bit is set, every remaining byte is
 * bit-inverted.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
    internal class ResourceDecoder
    {
        public ResourceDecoder()
        {
        }

        internal static byte[] Decode(long key, Stream stream)
        {
            for (int index = 1; index < 4; index++)
            {
                stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            byte[] data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);
            if ((flags & 0x20) != 0)
            {
                for (int index = 0; index < data.Length; index++)
                {
                    data[index] = (byte)~(data[index]);
                }
            }
            return data;
        }
    }
}
