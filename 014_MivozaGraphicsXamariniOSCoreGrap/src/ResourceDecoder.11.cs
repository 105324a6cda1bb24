/*
 * Strips a header from a stream and returns the bytes that follow, inverting every bit of them
 * when bit 0x20 of the header's fourth byte is clear.
 */
using System.IO;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
        internal class ResourceDecoder
        {
                /// <summary>
                /// The stream must support Length and Position. Content begins at the fifth byte.
                /// If the stream ends first, ReadByte's -1 is cast to 0xFFFF, whose complement is
                /// 0, so no inversion happens.
                /// </summary>
                internal static byte[] Decode(long key, Stream stream)
                {
                        for (int i = 1; i < 4; i++)
                        {
                                int skipped = stream.ReadByte();
                        }

                        var flags = (ushort)stream.ReadByte();
                        flags = (ushort)~flags;
                        var content = new byte[stream.Length - stream.Position];
                        int bytesRead = stream.Read(content, 0, content.Length);

                        if ((flags & 0x20) != 0)
                        {
                                for (int i = 0; i < content.Length; i++)
                                {
                                        content[i] = (byte)~content[i];
                                }
                        }
                        return content;
                }
        }
}
