/*
 * Skips three bytes, then reads a fourth byte and inverts it to get flags. If bit 0x20 of the
 * inverted flags is set, every remaining byte is inverted; otherwise the bytes are returned as
 * read.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class ResourceDecoder
    {
        internal static byte[] Decode(long key, System.IO.Stream stream)
        {
            int index = 0;
            for (index = 1; index < 4; index++)
            {
                stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            // Stream Length and Position size the buffer, so the stream must be seekable.
            byte[] buffer = new byte[stream.Length - stream.Position];
            stream.Read(buffer, 0, buffer.Length);

            if ((flags & 0x0020) != 0x0000)
            {
                for (int i = 0; i < buffer.Length; i++)
                {
                    buffer[i] = (byte)~buffer[i];
                }
            }

            return buffer;
        }
    }
}
