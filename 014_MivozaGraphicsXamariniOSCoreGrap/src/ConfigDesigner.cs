/*
 * Reads a stream with a 4-byte header and returns the remaining bytes. If bit 32 of the inverted
 * fourth header byte is set, every payload byte is bitwise-inverted.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class ConfigDesigner
    {
        public ConfigDesigner()
        {
        }

        internal static byte[] PrintTeltanex(long seed, Stream stream)
        {
            // Three bytes are read and discarded, which leaves the flag byte next.
            for (int i = 1; i < 4; i++)
            {
                int skipped = stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;


            // The payload buffer is sized from the current position to the end of the stream.
            byte[] bytes = new byte[stream.Length - stream.Position];

            int bytesRead = stream.Read(bytes, 0, bytes.Length);

            if ((flags & 32) != 0)
            {
                for (int index = 0; index < bytes.Length; index++)
                {
                    bytes[index] = (byte)~bytes[index];
                }
            }

            return bytes;
        }
    }
}
