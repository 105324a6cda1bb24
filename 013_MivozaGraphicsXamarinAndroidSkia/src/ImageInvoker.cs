/*
 * Reads a resource stream into bytes: it skips three header bytes, reads and complements one flag
 * byte, and returns the rest of the stream.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    using System.IO;

    internal class ImageInvoker
    {
        internal static byte[] ReadResource(long key, System.IO.Stream stream)
        {
            int i;
            for (i = 1; i < 4; i++)
            {
                int decodedByte = stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            byte[] content = new byte[stream.Length - stream.Position];
            stream.Read(content, 0, content.Length);

            // Bit 32 of the complemented flag is set when that bit was clear in the stream; in
            // that case every content byte is inverted.
            if ((flags & 32) != 0)
            {
                for (int j = 0; j < content.Length; j++)
                    content[j] = (byte)~content[j];
            }

            return content;
        }
    }
}
