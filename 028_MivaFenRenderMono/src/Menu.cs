/*
 * Supplies the index fetch for the palette bilinear filter. Each source pixel is one byte of the
 * first strip, read row-major by image width, and an index outside the strip, or a missing strip,
 * gives palette index 0.
 */
using System;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    // indexed color filter
    internal class Menu : DirectoryCollection
    {
        internal Menu(PdfVisualImage image, NodeInfo interpolator, Byte opacity) : base(image, interpolator, image.Palette, opacity)
        {
            keywordsCollection = 1;
        }

        // getPixel method for source image
        internal override int HideDockingPane(int x, int y)
        {
            Byte[] buffer = ((PdfImageStream)lastWrapper.ImageStream).Strips[0];
            long offset = (long)y * lastWrapper.Width + x;
            if (buffer == null || offset < 0 || offset >= buffer.Length)
                return 0;
            return buffer[offset];
        }
    }
}
