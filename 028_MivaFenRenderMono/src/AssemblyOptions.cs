/*
 * Reads one byte per pixel from the image's first strip, handing the image's own palette to the
 * base class.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class AssemblyOptions: PluginStream
    {
        internal AssemblyOptions(PdfVisualImage image, Stub stub, byte value)
            : base(image, stub, image.Palette, value)
        {
            rootFilter = 1;
        }

        internal override int LoadConnection(int x, int y)
        {
            // Row-major with one byte per pixel: width 100 and pixel (3, 2) give index 2 * 100 + 3
            // = 203.
            return (lockLength.ImageStream as PdfImageStream).Strips[0][y * lockLength.Width + x];
        }
    }
}
