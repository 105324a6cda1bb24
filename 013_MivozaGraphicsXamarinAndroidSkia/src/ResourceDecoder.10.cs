/*
 * Skips three header bytes and returns the rest of the stream, with every byte inverted when bit
 * 0x20 of the fourth byte is clear. The stream must support Length and Position.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class ResourceDecoder
    {
        public ResourceDecoder()
        {
        }

        internal static byte[] Decode(long key, Stream stream)
        {
            for (var i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            var flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            var content = new byte[stream.Length - stream.Position];

            stream.Read(content, 0, content.Length);

            if ((flags & 0x20) != 0)
            {
                for (var i = 0; i < content.Length; i++)
                {
                    content[i] = (byte)~content[i];
                }
            }

            return content;
        }
    }
}
