/*
 * Reads one byte per pixel from the first strip of an image built with its own palette.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class ServerContext : BitmapManager
    {
        internal ServerContext(PdfVisualImage image, DriveStream interpolator, byte opacity)
            : base(image, interpolator, image.Palette, opacity)
        {
            wrapperHandle = 1;
        }

        internal override int ViewOutline(int x, int y)
        {
            // The index is y * Width + x, with no row padding and no vertical flip.
            return (fontEnabled.ImageStream as PdfImageStream).Strips[0][y * fontEnabled.Width + x];
        }
    }
}
