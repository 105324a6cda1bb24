/*
 * Skips the first three bytes of a stream, reads the fourth as a flag byte, and returns the rest
 * of the stream, with every byte inverted when bit 5 of the inverted flag is set.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class DirectoryResolver
    {
        internal static byte[] GeneratePlugin(long seed, Stream input)
        {
            for (int i = 1; i < 4; i++)
            {
                input.ReadByte();
            }
            ushort flags = (ushort)input.ReadByte();
            flags = (ushort)~flags;
            byte[] data = new byte[input.Length - input.Position];
            int bytesRead = input.Read(data, 0, data.Length);
            // The flag is inverted first, so the data is inverted only when the stored flag byte
            // has bit 32 clear.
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
