/*
 * Reads a seekable stream from its current position. It discards three bytes, reads and inverts a
 * flag byte, and loads the rest. When bit 32 of the inverted flag is set, meaning that bit is
 * clear in the stored byte, every data byte is bitwise-inverted.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class IconManager
    {
        internal static byte[] BatchBuildLine(long key, Stream stream)
        {
            for (int i = 1; i < 4; i++)
            {
                int skipped = stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            // Sized from Length and Position, so the stream must support both.
            byte[] data = new byte[stream.Length - stream.Position];
            int read = stream.Read(data, 0, data.Length);
            if ((flags & 32) != 0)
            {
                for (long j = 0; j < data.Length; j++)
                {
                    data[j] = (byte)~data[j];
                }
            }

            return data;
        }
    }
}
