/*
 * Turns a resource stream into bytes: it skips three header bytes, reads the fourth as a flag
 * byte, then returns every remaining byte, inverting each one bitwise when bit 32 of the inverted
 * flag byte is set.
 */
using CoreGraphics;
using UIKit;
using CoreText;
using CoreImage;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Fonts;
using MivaFen.Graphics;
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class ResourceReader
    {
        public ResourceReader()
        {
        }
        internal static byte[] ReadResource(long key, System.IO.Stream stream)
        {
            int i;
            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;
            // The array is sized from Length minus Position, so the stream must support both.
            byte[] content = new byte[stream.Length - stream.Position];
            int bytesRead = stream.Read(content, 0, content.Length);
            if ((flags & 32) != 0)
            {
                for (int j = 0; j < content.Length; j++)
                {
                    content[j] = (byte)~content[j];
                }
            }
            return (content);
        }
    }
}
