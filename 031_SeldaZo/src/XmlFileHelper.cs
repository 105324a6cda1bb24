/*
 * Palette sampler for images with one byte per pixel. It uses the image's own Palette, and each
 * byte is used directly as the palette index.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
    // for sampler
    internal class XmlFileHelper : FileService
    {
        internal XmlFileHelper(PdfVisualImage image, NodeScope mattr, byte alpha)
            : base(image, mattr, image.Palette, alpha)
        {
            currentContainer = 1;
        }

        internal override int BatchBuildSymbol(int vv, int vu)
        {
            byte[] pixels = (handlerHeader.ImageStream as PdfImageStream).Strips[0];

            // Rows are exactly Width bytes with no padding; offsets past the strip return index 0.
            long c = (long)vu * handlerHeader.Width + vv;

            if (c < 0 || c >= pixels.Length)
            {
                return 0;
            }

            return pixels[c];
        }
    }
}
