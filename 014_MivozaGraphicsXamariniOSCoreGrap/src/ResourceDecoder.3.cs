/*
 * Returns the rest of a stream after a four-byte header, inverting every byte when the fourth
 * header byte has bit 32 clear.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class ResourceDecoder
    {
        public ResourceDecoder()
        {
        }

        internal static byte[] Decode(long key, Stream stream)
        {
            int i;
            // The loop reads and discards three bytes, so the flag byte read next is the fourth.
            for (i = 1; i < 4; i++)
            {
                var skipped = stream.ReadByte();
            }
            var flags = (ushort)stream.ReadByte();
            flags = (ushort)(~flags);

            // The buffer is sized from Length minus Position, so the stream must support seeking.
            var buffer = new byte[stream.Length - stream.Position];
            var read = stream.Read(buffer, 0, buffer.Length);

            if ((flags & 32) != 0)
            {
                for (var j = 0; j < buffer.Length; j++)
                {
                    buffer[j] = (byte)(~buffer[j]);
                }
            }

            return buffer;
        }
    }
}
