/*
 * Reads a resource stream into bytes. It skips three bytes, takes the fourth as a flag byte and
 * inverts it. When bit 0x20 of the result is set, every remaining byte is inverted too. The stream
 * must support Length and Position.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
	class ResourceDecoder
	{
		internal static byte[] Decode(long key, Stream stream)
        {
            for (int i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }
            ushort flags = (ushort)(stream.ReadByte());
            flags = (ushort)~flags;
            byte[] buffer = new byte[stream.Length - stream.Position];
            stream.Read(buffer, 0, buffer.Length);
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
